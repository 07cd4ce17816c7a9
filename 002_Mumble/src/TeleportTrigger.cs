/*
 * Moves the local player next to a destination object when any collider enters this trigger. A
 * coroutine plays the camera animation and waits one second. It then places the player's root at a
 * slightly randomized point, copies the destination rotation and forces a network position resend.
 */
using UnityEngine;
using System;
using System.Collections;

public class TeleportTrigger : MonoBehaviour
{
    public GameObject Destination;
    private GameObject localPlayer, cam;
    void Start()
    {
        gameObject.layer = 10;
        localPlayer = GameObject.FindWithTag("Player");
        cam = GameObject.FindWithTag("MainCamera");
    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        StartCoroutine(deplacer_joueur());
    }

  

    IEnumerator deplacer_joueur()
    {
        System.Random r = new System.Random();
        Vector3 destpos = Destination.transform.position;

        // Next(3) adds 0, 1 or 2, and Ceiling rounds up: a destpos.x of 4.2 plus 2 gives 6.2,
        // which is stored as 7.
        int x = (int)Math.Ceiling(destpos.x + r.Next(3));
        int y = (int)Math.Ceiling(destpos.y);
        int z = (int)Math.Ceiling(destpos.z + r.Next(3));

        Vector3 newpos = new Vector3(x, y, z);

        cam.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1);
        localPlayer.transform.root.position = newpos;
        localPlayer.transform.root.rotation = Destination.transform.rotation;

        // force a rebroadcast of position (ignores the other values of NetworkTransformSender)
        NetworkTransformSender ntwts = localPlayer.GetComponent<NetworkTransformSender>();
        ntwts.ForceSendTransform();

        yield return new WaitForSeconds(0.05f);
    }

}
