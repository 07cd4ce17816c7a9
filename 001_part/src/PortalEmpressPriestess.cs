/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalEmpressPriestess : MonoBehaviour
{
    public PortalEmpressPriestess()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/02zh_pretresseemp.php");
}
