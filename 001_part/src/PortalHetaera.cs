/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalHetaera : MonoBehaviour
{
    public PortalHetaera()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/11t_hetaire.php");
}
