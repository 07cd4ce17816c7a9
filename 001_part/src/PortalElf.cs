/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalElf : MonoBehaviour
{
    public PortalElf()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/12g_elfe.php");
}
