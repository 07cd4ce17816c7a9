/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalSynthetic : MonoBehaviour
{
    public PortalSynthetic()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/10t_synthetique.php");
}
