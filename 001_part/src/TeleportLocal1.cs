/*
 * Moves a Player-tagged collider that enters this trigger to destination's position, after playing
 * the main camera's animation and waiting one second. Start must have found the MainCamera-tagged
 * object first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TeleportLocal1 : MonoBehaviour
{
    public   Transform destination;
    public   Transform joueur;
    private  GameObject cam;

    public TeleportLocal1()
    {
    }

    public void Start() => this.cam = GameObject.FindWithTag("MainCamera");

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) this.StartCoroutine(this.TeleportPlayer(other));
    }

    public IEnumerator TeleportPlayer(Collider other)
    {
        // If no camera was found at Start, the player is not moved at all; only a message is
        // printed.
        if (this.cam)
            {
                this.cam.GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1);
                other.transform.position = this.destination.transform.position;
                yield return new WaitForSeconds(0.05f);
            }
        else
            {
                print(" ne trouve pas la camera");
            }
    }
}
