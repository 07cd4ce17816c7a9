/*
 * When the object's collider is clicked, Unity opens a fixed local file URL.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchTS : MonoBehaviour
{
    public LaunchTS()
    {
    }

    public void OnMouseDown() => Application.OpenURL("file://C:\\CENTRALECONTROLE/TS3");
}
