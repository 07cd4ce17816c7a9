/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalMoonPriestess : MonoBehaviour
{
    public PortalMoonPriestess()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/03zh_pretresselune.php");
}
