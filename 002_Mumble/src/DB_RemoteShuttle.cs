/*
 * Mirrors other users' shuttles from SmartFox extension responses. "Sh" and "ShLi" clone a shuttle
 * prefab onto the matching "remote_" avatar, and "DSh" destroys the clone whose owner matches.
 * Responses about the local user are ignored. For "Sh" only, the local shuttle with the matching
 * vehicle tag is hidden for hideShuttleTime seconds if its seat is free. Listeners are added in
 * Awake and removed only on application quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class DB_RemoteShuttle : MonoBehaviour 
{
    /// <summary>
    /// Prefab cloned per remote shuttle. It must carry MA_ShuttleOwner, which both creation and
    /// deletion read.
    /// </summary>
    public GameObject remoteShuttle;
    /// <summary>
    /// Seconds that a local shuttle stays deactivated after a "Sh" response, passed to
    /// HideLocalShuttleLittleTime.
    /// </summary>
    public float hideShuttleTime;
    public bool debug;
    // ----- 
    private GameObject[] remotePlayersContainer;
    private GameObject sch1;
    private GameObject localShuttle;
    /// <summary>
    /// Set just before CreateRemoteAvatarShuttle for "Sh" and cleared at its end. It is what
    /// separates "Sh" from "ShLi", which creates the same clone without hiding the local shuttle.
    /// </summary>
    private bool uniqueShuttleCreation;
    private NetworkTransformReceiver ntwkTransfReceiverScrpt;
    //
    private SmartFox smartFox;


// ---- 
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Awake()
    {
        // Reads the shared connection with no IsInitialized check, so the connection must already
        // be set up before this object awakes.
        smartFox = SFS2X_Connection.Connection;
        SubscribeEvents();
    }

// ---- 
    void Start()
    {
    }

    void Update()
    {
    }

// ---- 
    void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject param = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            // ######################
            case "Sh":
                string shShlter = param.GetUtfString("shuttle");
                int shShldOwnr = param.GetInt("sid");
                string shShldOwnrNme = param.GetUtfString("snme");
                if (shShldOwnr != smartFox.MySelf.Id)
                {
                    uniqueShuttleCreation = true;
                    CreateRemoteAvatarShuttle(shShlter, shShldOwnr, shShldOwnrNme);
                }
                break;
// ######################
            case "DSh": 
                string delShShlter = param.GetUtfString("shuttle");
                int delShShldOwnr = param.GetInt("sid");
                string delShShldOwnrName = param.GetUtfString("snme");
                if (delShShldOwnr != smartFox.MySelf.Id)
                { 
                    DeleteRemoteAvatarShuttle(delShShlter, delShShldOwnr, delShShldOwnrName); 
                }
                break;

            case "ShLi":
                string shShlter2 = param.GetUtfString("shuttle");
                int shShldOwnr2 = param.GetInt("sid");
                string shShldOwnrNme2 = param.GetUtfString("snme");
                if (shShldOwnr2 != smartFox.MySelf.Id)
                {
                    CreateRemoteAvatarShuttle(shShlter2, shShldOwnr2, shShldOwnrNme2);
                }

                break;
        }//endOfSwitch
    } // endOfFunction



// --------    
    void CreateRemoteAvatarShuttle(string nav, int navOwnerId, string navOwnerName)
    {
        // Avatars are matched by the "remote_" + id name given at spawn, and only objects tagged
        // "Humanoid" are searched.
        remotePlayersContainer = GameObject.FindGameObjectsWithTag("Humanoid");
                                                                                                                                                        // If there are remote players
        if (remotePlayersContainer != null)
        {
            foreach (GameObject remotePlayer in remotePlayersContainer)
            {
                string remCurrExistingPlayerName = remotePlayer.transform.name;

                if (remCurrExistingPlayerName == "remote_" + navOwnerId)                                                                                                       // If this player matches the shuttle owner
                {
                    float x = remotePlayer.transform.position.x;
                    float y = remotePlayer.transform.position.y;
                    float z = remotePlayer.transform.position.z;

                    float xr = remotePlayer.transform.rotation.x;
                    float yr = remotePlayer.transform.rotation.y;
                    float zr = remotePlayer.transform.rotation.z;
                    float wr = remotePlayer.transform.rotation.w;

                    // The clone starts at the avatar's world pose and is then parented to it, so
                    // it keeps that pose and follows the avatar afterwards.
                    sch1 = (GameObject)Instantiate(remoteShuttle
                                                    ,new Vector3  (x, y, z)
                                                    ,new Quaternion(xr, yr, zr, wr) );

                    sch1.transform.parent = remotePlayer.transform;

                    // The owner id and name stored here are the values DeleteRemoteAvatarShuttle
                    // compares later.
                    MA_ShuttleOwner maShuOwn = sch1.GetComponent<MA_ShuttleOwner>();
                    maShuOwn.ownerCode = navOwnerId;
                    maShuOwn.ownerName = navOwnerName;

                    //
                    ntwkTransfReceiverScrpt = remotePlayer.GetComponent<NetworkTransformReceiver>();
                    ntwkTransfReceiverScrpt.emptyQueue = true;
                }
            }
        }

        if (uniqueShuttleCreation)
        {
            // obtain local shuttle
            localShuttle = GameObject.FindGameObjectWithTag("vehicle_" + nav);
            if (localShuttle != null)
            {
                DB_TakeAShuttle tAS = localShuttle.GetComponentInChildren<DB_TakeAShuttle>();
                if (!tAS.seatBusy)
                {
                    localShuttle.SetActive(false);
                    StartCoroutine(HideLocalShuttleLittleTime(localShuttle, hideShuttleTime));
                }
            }
            uniqueShuttleCreation = false;
        }
    }

    IEnumerator HideLocalShuttleLittleTime(GameObject hiddenShuttle, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        hiddenShuttle.SetActive(true);
    }


// ----- Lorsqu'un avatar quitte sa navette
    void DeleteRemoteAvatarShuttle(string delNav, int delNavOwnerId, string delNavOwnerName)
    {
        // get remote shuttles and delete the owner's one
        GameObject[] remShu = GameObject.FindGameObjectsWithTag("RemoteShuttle");
        // A shuttle is destroyed when either its owner id or its owner name matches, so a name
        // match alone is enough even when the ids differ.
        if (remShu != null)
        {
            foreach (GameObject shu in remShu)
            {
                MA_ShuttleOwner chkSh = shu.GetComponent<MA_ShuttleOwner>();
                string bdName = chkSh.ownerName;
                int bdCode = chkSh.ownerCode;
                if (shu.tag == "RemoteShuttle" )    // ----
                {
                    if (delNavOwnerId == bdCode) { Destroy(shu); }
                    else if (bdName == delNavOwnerName) { Destroy(shu); }
                }
            }
        }
    }
// ------ !!!
    void OnUserLeaveRoom(BaseEvent evt)
    {
        User user = (SFSUser)evt.Params["user"];
        
        string userId = user.Id.ToString();

        string remPlId = "remote_" + userId; 
    }
    
    void OnApplicationQuit()
    {
        UnSubscribeEvents();
    }
}
