/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalFairies : MonoBehaviour
{
    public PortalFairies()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/07g_fees.php");
}
