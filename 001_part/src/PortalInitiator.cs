/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalInitiator : MonoBehaviour
{
    public PortalInitiator()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/11a_initiateur.php");
}
