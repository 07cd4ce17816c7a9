/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAnimator : MonoBehaviour
{
    public PortalAnimator()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/03t_animateur.php");
}
