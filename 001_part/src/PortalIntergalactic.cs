/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalIntergalactic : MonoBehaviour
{
    public PortalIntergalactic()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/09t_intergalac.php");
}
