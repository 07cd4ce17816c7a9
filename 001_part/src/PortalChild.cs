/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalChild : MonoBehaviour
{
    public PortalChild()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/10g_enfant.php");
}
