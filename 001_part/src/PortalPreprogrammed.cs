/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalPreprogrammed : MonoBehaviour
{
    public PortalPreprogrammed()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/10a_preprogramme.php");
}
