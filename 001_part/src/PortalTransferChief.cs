/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalTransferChief : MonoBehaviour
{
    public PortalTransferChief()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/07a_cheftransfert.php");
}
