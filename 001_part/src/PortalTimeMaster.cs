/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalTimeMaster : MonoBehaviour
{
    public PortalTimeMaster()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/09a_maitretemps.php");
}
