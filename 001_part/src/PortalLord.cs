/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalLord : MonoBehaviour
{
    public PortalLord()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/01zh_seigneur.php");
}
