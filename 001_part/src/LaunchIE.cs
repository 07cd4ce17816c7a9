/*
 * Clicking this object's collider opens a fixed local file URL through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchIE : MonoBehaviour
{
    public LaunchIE()
    {
    }

    public void OnMouseDown() => Application.OpenURL("file://C:\\CENTRALECONTROLE/IE");
}
