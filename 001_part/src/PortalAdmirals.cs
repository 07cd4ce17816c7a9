/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAdmirals : MonoBehaviour
{
    public PortalAdmirals()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/06t_amiraux.php");
}
