using System;
using System.Collections;
using UnityEngine;
public class TeleportAllianceTemple : MonoBehaviour
{
    public Transform destination;//where we want to be teleported? (destination)
    GameObject cam;//needed for fade in, fade out animation
    GameObject flyship;// new object instance
    GameObject player;
    NetworkTransformSender scriptNTS;// to sync Other player fast then avatar
    NetworkTransformReceiver scriptNTR;// to sync Other player fast then avatar (not used in this scenario, because plane is not controlled)

    private  Sfs2X.SmartFox smartFox;
    private string extensionName1 = "SA";
    public Boolean debug = true;
    private string loginErrorMessage = string.Empty;

    private void Awake()//singleton connection
    {
        //prepare SFS connection
        smartFox = SFS2X_Connection.Connection;
    }
    // Use this for initialization
    void Start()
    {
        cam = GameObject.FindWithTag("MainCamera");
        flyship= GameObject.FindWithTag("Vessel");
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && cam)
        {
            cam.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(1);
            if (destination != null)
            {
                other.transform.position = destination.transform.position;
              
            }
            yield return new WaitForSeconds(0.05f);

        }
        if (other.CompareTag("passenger") && cam)
        {
            cam.GetComponent<Animation>().Play();
        }
    }
}
