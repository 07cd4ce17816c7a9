/*
 * Each frame, turns this object so that its forward axis points at cible.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAts : MonoBehaviour
{
    public Transform cible;

    public void Update() => this.transform.LookAt(this.cible);
}
