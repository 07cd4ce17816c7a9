/*
 * Each frame, rotates the object about its local Y axis by rotationAmount degrees; the default of
 * -0.02 turns it the opposite way.
 */
using System;
using UnityEngine;

[Serializable]
public class tourgaucheef10 : MonoBehaviour
{
    public float rotationAmount;

    public tourgaucheef10() => this.rotationAmount = -0.02f;

    public void Update() => this.transform.Rotate(new Vector3(0, this.rotationAmount, 0));
}
