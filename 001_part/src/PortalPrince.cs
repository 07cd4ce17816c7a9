/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalPrince : MonoBehaviour
{
    public PortalPrince()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/03a_prince.php");
}
