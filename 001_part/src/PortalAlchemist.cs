/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAlchemist : MonoBehaviour
{
    public PortalAlchemist()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/07t_alchimiste.php");
}
