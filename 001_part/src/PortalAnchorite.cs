/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalAnchorite : MonoBehaviour
{
    public PortalAnchorite()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/03g_anachorete.php");
}
