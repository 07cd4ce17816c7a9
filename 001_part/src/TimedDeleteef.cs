/*
 * switchOn chooses how the game object is removed. When it is false, Start destroys the object
 * after timeLine seconds (10 by default). When it is true, which is the default, Start sets
 * appuis, and Update then destroys the object on the first press of the M key.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TimedDeleteef : MonoBehaviour
{
    public   bool switchOn;
    public   float timeLine;
    public   bool switchMode;
    public   bool alphaOn;
    private  bool appuis;

    public TimedDeleteef()
    {
        this.switchOn = true;
        this.timeLine = 10f;
    }

    public IEnumerator Start()
    {
        if (this.switchOn) this.appuis = true;
        if (!this.switchOn)
            {
                yield return new WaitForSeconds(this.timeLine);
                UnityEngine.Object.Destroy(this.gameObject);
            }
    }

    public void Update()
    {
        if (this.appuis)
            if (Input.GetKeyDown("m")) this.Disparition();
    }

    public void Disparition() => UnityEngine.Object.Destroy(this.gameObject);
}
