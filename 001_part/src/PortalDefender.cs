/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalDefender : MonoBehaviour
{
    public PortalDefender()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/11zh_defendeur.php");
}
