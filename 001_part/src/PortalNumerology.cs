/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalNumerology : MonoBehaviour
{
    public PortalNumerology()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/02a_numer.php");
}
