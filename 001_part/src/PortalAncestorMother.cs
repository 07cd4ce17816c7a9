/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAncestorMother : MonoBehaviour
{
    public PortalAncestorMother()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/13g_mereancest.php");
}
