/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalHierarchy : MonoBehaviour
{
    public PortalHierarchy()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/01a_hhierarch.php");
}
