/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalLawGuardian : MonoBehaviour
{
    public PortalLawGuardian()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/01t_gardienloi.php");
}
