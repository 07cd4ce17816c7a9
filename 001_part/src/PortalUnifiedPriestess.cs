/*
 * Clicking this object's collider opens one fixed web page through Unity's Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalUnifiedPriestess : MonoBehaviour
{
    public PortalUnifiedPriestess()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/09g_pretresseuni.php");
}
