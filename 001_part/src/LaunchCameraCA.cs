/*
 * When the object's collider is clicked, Unity opens a fixed local file URL.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchCameraCA : MonoBehaviour
{
    public LaunchCameraCA()
    {
    }

    public void OnMouseDown() => Application.OpenURL("file://C:\\CENTRALECONTROLE/CameraCA");
}
