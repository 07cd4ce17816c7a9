/*
 * Places the local player at a spawn transform and creates avatars for other users from SmartFox
 * extension responses. Awake takes the shared SmartFox connection, or a new one, and subscribes
 * OnExtensionResponse. Start reads the local avatar type and finds the VesselController. The spawn
 * methods look up spawn transforms by scene object name on every call through init_spawn_points.
 * Outgoing extension requests are answered in OnExtensionResponse, which picks a prefab by avatar
 * type and gender in SpawnRemotePlayer, clones it under the name "remote_" + id and asks that user
 * to send its transform. Counting "RmPl" replies up to the total the server reports triggers one
 * round of follow-up requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Entities;

public class DB_PlayerSpawnController_02 : MonoBehaviour
{
// --------------------- Connexion data
    private SmartFox smartFox;
    /// <summary>
    /// Incremented once per "RmPl" reply, including replies whose player is not spawned. When it
    /// equals the Nb_RmPl value carried by a reply, the follow-up block in OnExtensionResponse
    /// runs.
    /// </summary>
    private int remotePlayerCount;
    /// <summary>
    /// Static, so every instance of this component draws random spawn indices from one generator.
    /// </summary>
    private static System.Random random = new System.Random();
// --------------------- Foreseen Vessel
    private GameObject flyship_01;
// --------------------- Vessel Passenegers & Vars
    private bool existingPaxVerified;
    private bool onceOnly;
    public bool vesselpassengersChecked;
// --------------------- SFS vars
    private SFSObject myObject;

    // A, B, C, D et E
    public Transform unitaryM;
    public Transform unitaryF;
    //Blanche
    public Transform RaceBlancheM;
    public Transform RaceBlancheF;
    //Jaune
    public Transform RaceJauneM;
    public Transform RaceJauneF;
    //Noire
    public Transform RaceNoireM;
    public Transform RaceNoireF;
    //Rouge
    public Transform RaceRougeM;
    public Transform RaceRougeF;


    public bool debug = true;

    /// <summary>
    /// Its root transform is what gets moved at spawn, and the root is also what receives the
    /// "StartSending" message.
    /// </summary>
    public Transform localPlayerObject;
    
    /// <summary>
    /// Set in Start from the object tagged "ntwkCtrl". It decides whether remote avatars are
    /// skipped at spawn and kept on leave while their user is a passenger of a vessel in
    /// translation.
    /// </summary>
    VesselController VessCtrler; 
    
    /// <summary>
    /// Read once in Start from StaticSwitches.avatarType and compared with "A" to "E" in
    /// SpawnLocalPlayer.
    /// </summary>
    private string localAvType = string.Empty;
    /// <summary>
    /// After init_spawn_points this holds the first "Sphere" child found under SpawnPoint_101, not
    /// SpawnPoint_101 itself, and is null if there is no such child.
    /// </summary>
    private Transform spawnPoint1;           // Objet 'SpawnPoint_101'
    private GameObject spawngroup2; 
    /// <summary>
    /// The four arrays are rebuilt on every init_spawn_points call, so they reflect the scene at
    /// spawn time and not at load time.
    /// </summary>
    private Transform[] spawnPoints2;        // Sphères éparpillés à spawner Blanche
    private GameObject spawngroup3; 
    private Transform[] spawnPoints3;        // Sphères éparpillés à spawner Jaune
    private GameObject spawngroup4; 
    private Transform[] spawnPoints4;        // Sphères éparpillés à spawner Noire
    private GameObject spawngroup5; 
    private Transform[] spawnPoints5;        // Sphères éparpillés à spawner Rouge-Pomme
    
// ---------------------
    private void Awake()
    {
        // On Obtient toujours la même référence globale à l'instance de SmartFox.
        // Cela éviterait de devoir trimbaler une référence via le jeu entier ou de devoir utiliser des singletons.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }
        else
        {
            // A new SmartFox instance is not connected, so the listener added below hears nothing
            // until that instance connects.
            smartFox = new SmartFox();
        }

        SubscribeEvents();
    }

    /// <summary>
    /// GameObject.Find returns null for missing or inactive objects. If any of the five named
    /// objects is absent, the .transform access throws NullReferenceException and no spawn point is
    /// set.
    /// </summary>
    private void init_spawn_points()
    {
        spawnPoint1 = GameObject.Find("SpawnPoint_101").transform;   // Objet 'SpawnPoint_101'
        spawnPoint1 = get_sphere_in_spawnpoint(spawnPoint1);
        // 
        spawngroup2 = GameObject.Find("SpawnPointGroup_RaceBlanche");
        spawnPoints2 = get_spheres_in_spawngroup(spawngroup2.transform); // Une fois déniché le GameObject spawngroup, on va y rechercher les bulles
        //
        spawngroup3 = GameObject.Find("SpawnPointGroup_RaceJaune");
        spawnPoints3 = spawnPoints3 = get_spheres_in_spawngroup(spawngroup3.transform);
        //
        spawngroup4 = GameObject.Find("SpawnPointGroup_RaceNoire");
        spawnPoints4 = get_spheres_in_spawngroup(spawngroup4.transform);
        //
        spawngroup5 = GameObject.Find("SpawnPointGroup_RaceRouge");
        spawnPoints5 = get_spheres_in_spawngroup(spawngroup5.transform);
    }

    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Start()
    {
        localAvType = StaticSwitches.avatarType;
        
        // Throws NullReferenceException if no object carries the "ntwkCtrl" tag. If the object has
        // no VesselController, VessCtrler stays null and the later
        // is_passenger_of_vesselInTranslation calls fail.
        VessCtrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(5);
    }

// --------
    public void SpawnLocalPlayer()
    {
            // Spawning happens only if this container object exists. Otherwise the local player is
            // not moved and never gets "StartSending".
            GameObject SpawnPointsGroups = GameObject.Find("SpawnPointsGroups_monoScene");
            
            if (SpawnPointsGroups != null)
            {
                init_spawn_points ();
                // Left null unless the vessel branch below fills it. That null then lets the
                // per-type choice run.
                Transform spawnPoint = null;

                
                int spawnpointsNbr;
// ----- Enfin s'il retourne sur un vaisseau !
                if (StaticSwitches.LinkedToVessel) 
                {
                    // For a player linked to a vessel, the scene's ArriveeVessel object wins when
                    // present, and spawnPoint1 is the fallback.
                    GameObject arrivee = GameObject.Find("ArriveeVessel");
                    if (arrivee == null)
                    {
                        spawnPoint = spawnPoint1;
                    }
                    else
                    {
                        spawnPoint = arrivee.transform;
                    }
                }
// ----- Sinon ben il se ballade et spawME raçe par raçe !!
                if (spawnPoint == null)
                {
                    // Type "A" always uses the single spawnPoint1 sphere. B to E pick a uniform
                    // random sphere from their group; for example, 4 spheres give random.Next(4)
                    // in 0..3. An empty group throws IndexOutOfRangeException because Next(0)
                    // returns 0.
                    if (localAvType == "A") // In our case DEFAULT RACE
                    {
                        spawnPoint = spawnPoint1;
                    }
                    else if (localAvType == "B")
                    {
                        spawnpointsNbr = spawnPoints2.Length;
                        spawnPoint =  spawnPoints2[random.Next(spawnpointsNbr)];
                    }
                    else if (localAvType == "C")
                    {
                        spawnpointsNbr = spawnPoints3.Length;
                        spawnPoint =  spawnPoints3[random.Next(spawnpointsNbr)];
                    }
                    else if (localAvType == "D")
                    {
                        spawnpointsNbr = spawnPoints4.Length;
                        spawnPoint =  spawnPoints4[random.Next(spawnpointsNbr)];
                    }
                    else if (localAvType == "E") 
                    {
                        spawnpointsNbr = spawnPoints5.Length;
                        spawnPoint =  spawnPoints5[random.Next(spawnpointsNbr)];
                    }
                }
                
                // If localAvType matches none of A to E and no vessel point was set, or
                // spawnPoint1 found no sphere, spawnPoint is null here and this throws. Rotation
                // is copied as well as position.
                localPlayerObject.root.transform.position = spawnPoint.transform.position;
                localPlayerObject.root.transform.rotation = spawnPoint.transform.rotation;
                // Sent only after the move, so whatever StartSending does begins with the root at
                // the spawn pose. SendMessage reaches every component on the root that has that
                // method.
                localPlayerObject.root.SendMessage("StartSending");
            }
    }

// -------- 
    public void SpawnPiloteVessel(string nom_pilote)
    {
        // Calls init_spawn_points first, so all four spawn groups must exist in the scene even
        // though only spawnPoint1 may be used.
        init_spawn_points();
        Transform spawnPoint;                                                               
        GameObject arrivee = GameObject.Find("ArriveeVessel");                              // Si  "ArriveeVessel"  existe
        if (arrivee == null)
        {
            spawnPoint = spawnPoint1;
        }
        else
        {
            spawnPoint = arrivee.transform;
        }
        
        // Moves the object whose scene name equals nom_pilote to the same
        // ArriveeVessel-or-spawnPoint1 pose chosen for a vessel arrival. It throws if no active
        // object has that name.
        GameObject Pilote = GameObject.Find(nom_pilote);
        Pilote.transform.position = spawnPoint.transform.position;
        Pilote.transform.rotation = spawnPoint.transform.rotation;
    }
// ---------
    public void SpawnRemotePlayers()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "RmPl"); // cmd=RmPl
        // Each "RmPl" reply describes one player and counts once toward Nb_RmPl in
        // OnExtensionResponse.
        smartFox.Send(new ExtensionRequest("RmPl", myObject));
    }

// --------
    public void SpawnRemotePlayersWithSpells()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "ListRmPlSpObe");
        smartFox.Send(new ExtensionRequest("ListRmPlSpObe", myObject));
    }

// --------
    void CheckRemotePlayer(User user)
    {
        string userName = user.Name;

        // Filters out users with an empty name and the local user, so the local avatar is never
        // requested as a remote one.
        if (!userName.Equals(string.Empty) && user != smartFox.MySelf)
        {
            GetRemoteAndSpells(user);
        }
    }
// --------
    void RetrieveDataFromDB(User user)
    {
        // The SFS user id goes under "Remid". The "RmDa" reply spawns that user straight away,
        // with neither the vessel-passenger check nor the counting used for "RmPl".
        int reqUserId = user.Id;
        SFSObject SendOb = new SFSObject();
        SendOb.PutUtfString("cmd", "RmDa");
        SendOb.PutInt("Remid", reqUserId);
        smartFox.Send(new ExtensionRequest("RmDa", SendOb));
    }
// --------
    void GetRemoteAndSpells(User user)
    {
        int reqUserId = user.Id;
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "RmPlSpObe");
        myObject.PutInt("Remid", reqUserId);
        smartFox.Send(new ExtensionRequest("RmPlSpObe", myObject));
    }
// --------

    void OnExtensionResponse(BaseEvent evt)
    {
        // Get the data in the form of ISFSObject.
        string cmd          = (string)evt.Params["cmd"];
        // Every extension response on the connection reaches this handler, including commands
        // meant for other components such as DB_RemoteShuttle. Commands with no case here fall
        // through the switch and are ignored.
        ISFSObject param    = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
// ###############################################################################################################
            case "RmPl":
                string rmPlUnNme    = param.GetUtfString("USERNAME");
                string rmPlAvTyp    = param.GetUtfString("AV_TYP");
                string rmPlDbAvG    = param.GetUtfString("GENDER");
                int rmPlUnId        = param.GetInt("SFS_ID");
                int totalPlayers    = param.GetInt("Nb_RmPl");
                // A passenger of a vessel in translation is not spawned but is still counted
                // below, so the total can still be reached.
                if (!VessCtrler.is_passenger_of_vesselInTranslation(rmPlUnId))
                {
                    SpawnRemotePlayer(rmPlUnId, rmPlDbAvG, rmPlAvTyp, rmPlUnNme);
                }
                remotePlayerCount++;
                // For example, with Nb_RmPl = 3, the third reply brings the count to 3 and enters
                // this block. existingPaxVerified then stops the follow-up requests from being
                // sent again by this component.
                if (remotePlayerCount == totalPlayers) // we count the number of remote players.
                {
                    
                    if (!existingPaxVerified)
                    {
                        existingPaxVerified = true;
                        // The follow-up sends "GtEl" and "gtIt", then one "GtSt" per object tagged
                        // DB_FlyShipCentralCommand.tag_vessel_libre, identified by that object's
                        // name.
                        AskForElementsPresenceAtArrival();
                        GetItemsList();
                        GameObject[] gameObjs = GameObject.FindGameObjectsWithTag(DB_FlyShipCentralCommand.tag_vessel_libre);
                        foreach (var gameObj in gameObjs)
                        {
                            CheckExistingVesselPassengers(gameObj.name);
                        }
                    }
                }
                break;

                // ##############################################################################################
            case "RmDa":

                string rmDaAvTyp = param.GetUtfString("AV_TYP");
                string rmDaDbAvG = param.GetUtfString("GENDER");
                int rmDaUnId = param.GetInt("SFS_ID");
                string rmDaUnNme = param.GetUtfString("USERNAME");

                SpawnRemotePlayer(rmDaUnId, rmDaDbAvG, rmDaAvTyp, rmDaUnNme);
                
                break;
        }
    }

// -------- SpawnRemotePlayer
    void SpawnRemotePlayer(int rem_UnitId, string rem_db_avG, string rem_av_typ, string rem_UnitName)
    {
        // RaceRougeM is the prefab for an unknown type. A known type whose gender is neither "M"
        // nor "F" also keeps it; for example, type "A" with gender "X" spawns RaceRougeM.
        Transform remotePlayerPrefab = RaceRougeM;

        switch (rem_av_typ)
        {
            case "A":

                switch (rem_db_avG)
                {
                    case "M":
                        remotePlayerPrefab = unitaryM; break;
                    case "F":
                        remotePlayerPrefab = unitaryF; break;
                }
                break;

            case "B":
                switch (rem_db_avG)
                {
                    case "M":
                        remotePlayerPrefab = RaceBlancheM; break;
                    case "F":
                        remotePlayerPrefab = RaceBlancheF; break;
                }
                break;

            case "C":
                switch (rem_db_avG)
                {
                    case "M":
                        remotePlayerPrefab = RaceJauneM; break;
                    case "F":
                        remotePlayerPrefab = RaceJauneF; break;
                }
                break;

            case "D":
                switch (rem_db_avG)
                {
                    case "M":
                        remotePlayerPrefab = RaceNoireM; break;
                    case "F":
                        remotePlayerPrefab = RaceNoireF; break;
                }
                break;

            case "E":
                switch (rem_db_avG)
                {
                    case "M":
                        remotePlayerPrefab = RaceRougeM; break;
                    case "F":
                        remotePlayerPrefab = RaceRougeF; break;
                }
                break;

        }

        // The name "remote_" + id is the key that UserLeaveRoom and DB_RemoteShuttle look up. A
        // second reply for an id that already has an avatar therefore spawns nothing.
        string remPlayerName = "remote_" + rem_UnitId;
        GameObject remotePlayer = GameObject.Find(remPlayerName);    // We search for an instance of the object with name "remote_" + id
        if (remotePlayer == null)
        {                                                       //Not found, so we need to spawn remote player
            // Cloning a Transform prefab returns the clone's Transform. It starts far from the
            // origin, at (-10000, -10000, -10000) with identity rotation, and stays there until
            // something else moves it.
            UnityEngine.Object remotePlayerTransform = Instantiate(remotePlayerPrefab,                              // Spawn from the prefab
                        new Vector3(-10000, -10000, -10000),
                        new Quaternion(0, 0, 0, 1));

            remotePlayerTransform.name = remPlayerName;                                                             // We change its name
            //
            if (remotePlayerTransform != null)
            {
                // Is this remotePlayerTransform able to receive the network transforms we will send to it.
                (remotePlayerTransform as Component).GetComponent<NetworkTransformReceiver>().StartReceiving();

                (remotePlayerTransform as Component).SendMessage("GetAvatarName", rem_UnitName);
                // Only a newly created avatar triggers this request, so an existing avatar is not
                // asked to send its transform again.
                ForceRemotePlayerToSendTransform(rem_UnitId);
            }
        }
    }

    
    public void ForceRemotePlayerToSendTransform(int unit_Id)
    {
        try
        {
            // Sends an object message with _cmd "f" to the one user with this id in the last
            // joined room. Any exception thrown here is swallowed, so a failed lookup or send
            // passes without notice.
            User user = smartFox.UserManager.GetUserById(unit_Id); // This remote player which was instantiated and name changed > get ID

            List<User> recipients = new List<User>();
            recipients.Add(user);

            ISFSObject data = new SFSObject();
            data.PutUtfString("_cmd", "f");

            if (smartFox != null)
            {
                smartFox.Send(new ObjectMessageRequest(data, smartFox.LastJoinedRoom, recipients));
            }
        }
        catch 
        {
        }
    }
// -------- DEMANDE D'UN SPELL

    void RequestRemotePersonalSpell()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "GtSp");
        smartFox.Send(new ExtensionRequest("GtSp", myObject));
    }

    /// <summary>
    /// The parameterless overload sends "GtSp" with no payload. This one sends "SpRPl" and names
    /// the target user under "UsrID".
    /// </summary>
    void RequestRemotePersonalSpell(int User_ID)
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "SpRPl"); myObject.PutInt("UsrID", User_ID); smartFox.Send(new ExtensionRequest("SpRPl", myObject));
    }
// ------- DEMANDE DE SHUTTLE
    void RequestRemotePersonalShuttle()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "GtSh");
        smartFox.Send(new ExtensionRequest("GtSh", myObject));
    }
// -------  VESSEL PASSENGER
    void CheckExistingVesselPassengers(string nom_vessel)
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "GtSt");
        // The vessel is identified by its GameObject name under "shipID", and
        // Application.productName is added under "base".
        myObject.PutUtfString("shipID", nom_vessel);
        myObject.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("GtSt", myObject));
    }


    void AskForElementsPresenceAtArrival()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "GtEl");// GtEl
        smartFox.Send(new ExtensionRequest("GtEl", myObject));
    }
    void GetItemsList()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "gtIt");
        smartFox.Send(new ExtensionRequest("gtIt", myObject));
    }
// ========= OBE   

    void AskForOBE_Situation()
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "ObUp");
        smartFox.Send(new ExtensionRequest("ObUp", myObject));
    }

// ==============================
// ==============================
// ========= Translation / AvatarTeleportControl 

    void AskTr_player(int sfsid)
    {
        SFSObject myObject = new SFSObject();
        myObject.PutUtfString("cmd", "askTr");
        myObject.PutInt("IDUsr", sfsid);
        // The target user's SFS id goes under "IDUsr".
        smartFox.Send(new ExtensionRequest("askTr", myObject));
    }

 // --------
    public void UserEnterRoom(User user)
    {
        // Entry point for a user joining the room. It goes through CheckRemotePlayer's filter
        // before any request is sent.
        CheckRemotePlayer(user);
    }

// -------- onUserLeaveRoom
    public void UserLeaveRoom(int userid)
    {
        GameObject delAv = GameObject.Find("remote_" + userid);
        if (delAv != null) 
        {
            // A leaving user's avatar is kept while that user is a passenger of a vessel in
            // translation. Otherwise the object named "remote_" + id is destroyed.
            if (!VessCtrler.is_passenger_of_vesselInTranslation(userid)) 
            { 
                Destroy(delAv); 
            } 
        }
    }



    /// <summary>
    /// Makes two passes over the same hierarchy. The first counts transforms named exactly "Sphere"
    /// to size the array, and the second fills it in hierarchy order. GetComponentsInChildren
    /// includes the group itself and skips inactive children. For example, three active spheres
    /// give a length-3 array, and none gives an empty one.
    /// </summary>
    private Transform[] get_spheres_in_spawngroup(Transform spawngroup) 
    {                                                               // Une fois obtenu le GameObject, on va y rechercher ces enfants bulles ayant le nom de "Sphere"
        int SpawnPointsCounter = 0;                                 // Comment connaitre le nombre de "Sphere" trouvés dans 'spawngroup' pour initialiser 'spawnPoints[]"
        foreach (var child in spawngroup.GetComponentsInChildren<Transform>())
        {
            if (child.name.Equals("Sphere")) SpawnPointsCounter++;
        }
        Transform[] spawnPoints = new Transform[SpawnPointsCounter];
        SpawnPointsCounter = 0;
        foreach (var child in spawngroup.GetComponentsInChildren<Transform>())
        {
            if (child.name.Equals("Sphere"))
            {
                spawnPoints[SpawnPointsCounter] = child;
                SpawnPointsCounter++;
            }
        }
        return spawnPoints;
    }
    
    /// <summary>
    /// The search includes spawnPoint itself and inactive children are skipped. If no match is
    /// found, the null result becomes spawnPoint1.
    /// </summary>
    private Transform get_sphere_in_spawnpoint(Transform spawnPoint)    // Retourne la première bulle "Sphere" du point de spawn.
    {
        foreach (var child in spawnPoint.GetComponentsInChildren<Transform>())
        {
            if (child.name.Equals("Sphere")) 
                return child;
        }
        return null;
    }

    /// <summary>
    /// The search includes inactive descendants and the object itself, and returns the first
    /// transform whose tag matches, or null.
    /// </summary>
    public GameObject FindInChildrenWithTag(GameObject gameObject, string tag)      
    {
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
        {
            if (t.tag == tag) {return t.gameObject; }    
        }
        return null;
    }
 
    void OnApplicationQuit()
    {
        UnSubscribeEvents();
    }

    /// <summary>
    /// The connection can outlive this component, so the listener is removed both here and on quit
    /// to keep it from calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        UnSubscribeEvents();
    }
} // end of class
