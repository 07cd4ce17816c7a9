/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalExternalController : MonoBehaviour
{
    public PortalExternalController()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/12zh_controleurext.php");
}
