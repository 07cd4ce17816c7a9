/*
 * Clicking this object's collider opens a fixed web page through Application.OpenURL, not a local
 * file.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchRentALoft : MonoBehaviour
{
    public LaunchRentALoft()
    {
    }

    public void OnMouseDown() => Application.OpenURL("http://www.loftrental.example/lofts");
}
