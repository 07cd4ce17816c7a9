/*
 * Clicking this object's collider opens a fixed local file URL through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchQL1 : MonoBehaviour
{
    public LaunchQL1()
    {
    }

    public void OnMouseDown() => Application.OpenURL("file://C:\\CENTRALECONTROLE/QL1");
}
