/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalFather : MonoBehaviour
{
    public PortalFather()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/04a_pere.php");
}
