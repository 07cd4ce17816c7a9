/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalConqueror : MonoBehaviour
{
    public PortalConqueror()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/08zh_conquerant.php");
}
