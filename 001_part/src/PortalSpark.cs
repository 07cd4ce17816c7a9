/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalSpark : MonoBehaviour
{
    public PortalSpark()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/11g_etincelle.php");
}
