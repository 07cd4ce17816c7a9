/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalTraveller : MonoBehaviour
{
    public PortalTraveller()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/05zh_voyageur.php");
}
