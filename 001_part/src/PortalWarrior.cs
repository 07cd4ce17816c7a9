/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalWarrior : MonoBehaviour
{
    public PortalWarrior()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/06zh_baroudeur.php");
}
