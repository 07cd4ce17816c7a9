/*
 * Clicking this object's collider opens a fixed local file URL through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchSplitCam : MonoBehaviour
{
    public LaunchSplitCam()
    {
    }

    public void OnMouseDown() => Application.OpenURL("file://C:\\CENTRALECONTROLE/SplitCam");
}
