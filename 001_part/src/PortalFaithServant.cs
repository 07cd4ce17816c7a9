/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalFaithServant : MonoBehaviour
{
    public PortalFaithServant()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/02g_servantfoi.php");
}
