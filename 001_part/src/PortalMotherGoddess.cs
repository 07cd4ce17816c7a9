/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalMotherGoddess : MonoBehaviour
{
    public PortalMotherGoddess()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/05g_deessemere.php");
}
