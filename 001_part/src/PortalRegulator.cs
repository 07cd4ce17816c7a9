/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalRegulator : MonoBehaviour
{
    public PortalRegulator()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/12a_regulateur.php");
}
