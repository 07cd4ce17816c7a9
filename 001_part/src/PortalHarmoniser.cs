/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalHarmoniser : MonoBehaviour
{
    public PortalHarmoniser()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/06g_harmonisatrice.php");
}
