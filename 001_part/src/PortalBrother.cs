/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalBrother : MonoBehaviour
{
    public PortalBrother()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/05a_frere.php");
}
