/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalArchangel : MonoBehaviour
{
    public PortalArchangel()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/01g_archange.php");
}
