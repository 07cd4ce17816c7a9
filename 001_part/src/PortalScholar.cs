/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalScholar : MonoBehaviour
{
    public PortalScholar()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/08t_savant.php");
}
