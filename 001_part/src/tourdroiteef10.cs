/*
 * Each frame, rotates the object about its local Y axis by rotationAmount degrees; 0.02 at 60 fps
 * gives 1.2 degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class tourdroiteef10 : MonoBehaviour
{
    public float rotationAmount;

    public tourdroiteef10() => this.rotationAmount = 0.02f;

    public void Update() => this.transform.Rotate(new Vector3(0, this.rotationAmount, 0));
}
