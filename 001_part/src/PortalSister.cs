/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalSister : MonoBehaviour
{
    public PortalSister()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/06a_soeur.php");
}
