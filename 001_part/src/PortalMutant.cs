/*
 * When the object's collider is clicked, Unity opens one fixed web page.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalMutant : MonoBehaviour
{
    public PortalMutant()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/07zh_mutant.php");
}
