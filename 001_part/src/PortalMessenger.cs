/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalMessenger : MonoBehaviour
{
    public PortalMessenger()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/08a_messager.php");
}
