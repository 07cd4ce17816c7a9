/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAtlantisReason : MonoBehaviour
{
    public PortalAtlantisReason()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/02t_raisatlante.php");
}
