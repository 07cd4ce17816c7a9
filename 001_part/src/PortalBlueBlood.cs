/*
 * Clicking this object's collider opens one fixed web page through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalBlueBlood : MonoBehaviour
{
    public PortalBlueBlood()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/05t_sangbleu.php");
}
