/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAwakenedMother : MonoBehaviour
{
    public PortalAwakenedMother()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/04g_mereveil.php");
}
