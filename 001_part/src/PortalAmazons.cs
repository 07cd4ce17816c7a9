/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAmazons : MonoBehaviour
{
    public PortalAmazons()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/12t_amazones.php");
}
