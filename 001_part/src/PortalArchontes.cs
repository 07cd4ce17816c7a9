/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalArchontes : MonoBehaviour
{
    public PortalArchontes()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/13a_archontes.php");
}
