/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalController13 : MonoBehaviour
{
    public PortalController13()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/13zh_controleurber.php");
}
