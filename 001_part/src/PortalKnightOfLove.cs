/*
 * When the object's collider is clicked, Unity opens one fixed web page in the browser.
 */
using System;
using UnityEngine;

[Serializable]
public class PortalKnightOfLove : MonoBehaviour
{
    public PortalKnightOfLove()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.portals.example/portails/10zh_chevaliemor.php");
}
