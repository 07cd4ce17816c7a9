/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalSoul : MonoBehaviour
{
    public PortalSoul()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/08g_ame.php");
}
