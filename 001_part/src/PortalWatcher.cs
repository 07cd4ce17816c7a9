/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalWatcher : MonoBehaviour
{
    public PortalWatcher()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/13t_surveilleur.php");
}
