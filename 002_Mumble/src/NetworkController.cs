/*
 * Connects the scene to the shared SmartFox connection and turns server events into local actions:
 * spawning the local and remote avatars on room join, forwarding user enter and leave events,
 * routing remote transform and animation updates to the matching "remote_<id>" objects, and
 * answering server requests to resend the local transform. Awake must find an initialized
 * connection before it subscribes; otherwise it loads the login scene and smartFox stays null.
 * Update then pumps the connection each frame, so every handler runs from there. Losing the
 * connection removes all listeners and returns to the login scene.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Exceptions;
using UnityEngine.SceneManagement;
///////CODE QUI RÉCUPÉRAIT LES MESSAGES SFS ET LES DISTRIBUAIT (AINSI QUE LA CRÉATION DES ROBOTS)////////////////


public class NetworkController : MonoBehaviour
{

    /// <summary>
    /// Set by SendDBTransformToRemotePlayerObject to the root, tagged myRobot, of the remote
    /// player whose transform arrived.
    /// </summary>
    private GameObject robot;
    private SmartFox smartFox;
    private DB_PlayerSpawnController_02 mon_SF2X_DB_PlayerSpawnController;
    private GlobalInterfaceController controller_menu;
    private VesselController vessctrler;
    /// <summary>
    /// When true, Update also calls keep_connect every frame.
    /// </summary>
    private bool Is_WebGL = false;

    /// <summary>
    /// Counts Update calls since the last keep-alive message; only keep_connect reads and resets
    /// it.
    /// </summary>
    private int no_frame = 0;

    /// <summary>
    /// Keep this list identical to UnsubscribeEvents so that every handler added here can be
    /// removed again.
    /// </summary>
    void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
        smartFox.AddEventListener(SFSEvent.OBJECT_MESSAGE, OnObjectReceived);
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    void UnsubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
        smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
        smartFox.RemoveEventListener(SFSEvent.OBJECT_MESSAGE, OnObjectReceived);
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    void Awake()
    {
        Application.runInBackground = true;

        // The interface controller is looked up before the connection check because its login
        // scene name is needed even when there is no connection.
        GameObject controller_menu_go = GameObject.FindWithTag("GlobalInterfaceController");
        controller_menu = controller_menu_go.GetComponent<GlobalInterfaceController>();

        vessctrler = this.gameObject.GetComponent<VesselController>();

        // Without an initialized connection the login scene is loaded and the method returns
        // early, so no listeners are added, smartFox stays null, and Update does nothing.
        if (!SFS2X_Connection.IsInitialized)
        {
            SceneManager.LoadScene(controller_menu.get_nom_scene_login());

            return;
        }

        smartFox = SFS2X_Connection.Connection;

        SubscribeEvents();
    }

    //Force l'exécution de la Coroutine Update même si l'application est tombée en arrière plan
    private bool started = false;
    void Start()
    {
        Application.runInBackground = true;

        started = true;
    }

    void Update()
    {

        if (smartFox != null)
        {
            // Queued server events are dispatched from here, so all the handlers below run inside
            // Update.
            smartFox.ProcessEvents();

            if (Is_WebGL)
            {//On envoie un petit message qui s'appelle keep_connect (qui ne contient rien du coup) toutes les 300 frames
                keep_connect();
            }
        }
    }

    //Méthode envoyée toutes les 300 frames pour garder la connexion active (version webgl)
    void keep_connect()
    {
        // The counter must pass 300, so a message goes out on the 301st call, after which it
        // restarts from 0.
        no_frame++;

        if (no_frame > 300)
        {
            no_frame = 0;

            SFSObject data = new SFSObject();
            // The request carries only this command string and no other data.
            data.PutUtfString("cmd", "WGL"); //WebGl Client
            smartFox.Send(new ExtensionRequest("WGL", data));

            Debug.Log("WebSocket KeepConnect envoyee");
        }
    }

    // Handle debed message
    public void OnDebugMessage(string message)
    {
        Debug.Log("[SFS DEBUG] " + message);
    }

    //When the user join their first room, a player properly called "Player" is created and spawned on the currently loaded map
    private void OnJoinRoom(BaseEvent evt)
    {

        // A pilot of a vessel in translation first updates the vessel's room and then spawns
        // normally; a passenger is spawned through SpawnPiloteVessel with the pilot's name; anyone
        // else gets a plain local spawn.
        if (vessctrler.is_local_player_pilot_of_vesselInTranslation())
        {
            vessctrler.MAJ_room_vessel_in_translation();
            this.gameObject.GetComponent<DB_PlayerSpawnController_02>().SpawnLocalPlayer();
        }
        else
        if (vessctrler.is_local_player_passenger_of_vesselInTranslation())
        {
            string nom_pilote = vessctrler.get_nom_pilote_vesselInTranslation();
            this.gameObject.GetComponent<DB_PlayerSpawnController_02>().SpawnPiloteVessel(nom_pilote);
        }
        else
        {
            this.gameObject.GetComponent<DB_PlayerSpawnController_02>().SpawnLocalPlayer();
        }

        //On envoie une requete pour avoir son corps formel s'il en a un
        obe System_Evo_pers = GameObject.Find("LocalPlayer").GetComponent<obe>();
        System_Evo_pers.RequestFormalBodyInScene();

        //On envoie une requete au serve pour connaitre les différents véhicules ou pousse de la scène afin de les instancier
        vessctrler.Get_Vessels_Scene();

        //Pour chercher les vaisseaux dans l'inventaire du joueur résident sur le serveur central, puis les transmettre sur le serveur de la scene courante.
        DB_PersonalSpells_03 MySpells = GameObject.Find("LocalPlayer").GetComponent<DB_PersonalSpells_03>();
        MySpells.RequestPlayerPersonalVehicles();

        //On spawn les autres joueurs
        DB_PlayerSpawnController_02 mon_SF2X_DB_PlayerSpawnController = GetComponent<DB_PlayerSpawnController_02>();
        mon_SF2X_DB_PlayerSpawnController.SpawnRemotePlayersWithSpells();

        /////Multi-scenes, on ferme le panel de chargement de scène s'il est ouvert

        string active_scene = SceneManager.GetActiveScene().name;

        // The loading panel is only closed, the time set and the voice channel switched when the
        // joined scene is not the initial multi-scene scene.
        if (!active_scene.Equals(SFS_Login.nom_scene_initiale_multiscene))
        {//NOuvelle scene plus courte, donc on met l'heure pour ne pas avoir le changement d'orientation de soleil



            //On change l'heure
            GameObject.Find("Main Camera").GetComponent<SkyboxSwitch>().launch_time();



            MultiSceneControler controleur_multisc = this.GetComponent<MultiSceneControler>();
            controleur_multisc.fermer_panel_chargement_et_rematerialiser_joueur();



            ////On change de channel vocal en même temps (les scènes ont le mêm nom que les channeles vocaux en touts cas !
                GameObject mumbleholder = MumbleComponent.get_mumble_object();
                // MumbleComponent.get_mumble_object may return null, in which case the voice
                // channel is left unchanged.
                if (mumbleholder != null)
                {
                    MumbleComponent mumble = mumbleholder.GetComponent<MumbleComponent>();
                    // The channel name passed is the active scene's name.
                    mumble.change_channel(SceneManager.GetActiveScene().name);
                }

        }
    }

    private void OnUserEnterRoom(BaseEvent evt)
    {

        User user = (User)evt.Params["user"];
        // SendMessage reaches every component on this GameObject that defines UserEnterRoom, such
        // as a spawn controller.
        SendMessage("UserEnterRoom", user);
    }

    private void OnUserLeaveRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        // Only the user's numeric id is forwarded.
        SendMessage("UserLeaveRoom", user.Id);

    }

    private void OnObjectReceived(BaseEvent evt)
    {
        SFSObject data = (SFSObject)evt.Params["message"];
        User sender = (User)evt.Params["sender"];

        // The "_cmd" value chooses the action; codes with no matching case are ignored.
        string opcode = data.GetUtfString("_cmd");

        switch (opcode)
        {
            //ForceSendTransform
            case "f":
                ForceSendTransform();
                break;

            //ForceRobotSendTransform
            case "r":
                ForceRobotSendTransform();
                break;

            //ForceUnicornSendTransform
            case "u":
                ForceUnicornSendTransform();
                break;

            //Multi-scenes, changer de scène
            //"CSc" = ChangeScene
            //"_scene" = nom de la scene en question
            case "CSc":

                string cp_name_scene = data.GetUtfString("_scene");

                MultiSceneControler controleur_multisc = this.gameObject.GetComponent<MultiSceneControler>();
                controleur_multisc.charger_scene(cp_name_scene, null, false);
                break;

        }
    }

    private void OnExtensionResponse(BaseEvent evt)
    {

        // Any exception raised while reading or dispatching a response is caught below, logged,
        // and that response is dropped.
        try
        {

            string cmd = (string)evt.Params["cmd"];
            ISFSObject data = (SFSObject)evt.Params["params"];

            switch (cmd)
            {

                // Both "tr" and "an" carry the sender's user id in "sid".
                case "tr":
                    int sender = data.GetInt("sid");
                    SendDBTransformToRemotePlayerObject(sender, data);
                    break;

                case "an":
                    int sender_a = data.GetInt("sid");
                    PlayAnimationMessageToRemotePlayerObject(sender_a, data);
                    break;

            }


        }
        catch (System.Exception e) { Debug.LogException(e); }

    }

    private void SendDBTransformToRemotePlayerObject(int sender, ISFSObject data)
    {

        // Updates that echo this client's own id are ignored, so the local avatar is never moved
        // by its own messages.
        if (sender != smartFox.MySelf.Id)
        {

            // Remote avatars are named "remote_" plus the sender's SmartFox user id, for example
            // "remote_42".
            GameObject ThePlayer = GameObject.Find("remote_" + sender);

            if (ThePlayer)
            {

                // The root's tag picks the receiver: for myRobot or myUnicorn, the root object;
                // otherwise the "remote_" object itself.
                if (ThePlayer.transform.root.tag.Equals("myRobot"))
                {

                    robot = ThePlayer.transform.root.gameObject;

                    robot.SendMessage("ReceiveTransform", data);

                }
                else if (ThePlayer.transform.root.tag.Equals("myUnicorn"))
                {//Mon joueur est un unicorn

                    GameObject root_go = ThePlayer.transform.root.gameObject;
                    root_go.SendMessage("ReceiveTransform", data);

                }
                else
                {

                    ThePlayer.SendMessage("ReceiveTransform", data);

                }


            }


        }

    }

    //Dans le cas d'un robot ou d'une licorne, on envoie en "force" leur transform ; hors licorne on envoie aussi le transform du "joueur local AvatarSynApp"
    private void ForceSendTransform()
    {

        // The two checks are independent: when linked to a robot but not a unicorn, both the robot
        // and the "Player" object send; when linked to a unicorn, the unicorn sends and the
        // "Player" object does not.
        if (StaticSwitches.LinkedToRobot)
        {//Si on contrôle le robot

            ForceRobotSendTransform();
        }

        if (StaticSwitches.LinkedToUnicorn)
        {//Si on contrôle une licorne

            ForceUnicornSendTransform();
        }
        else
        {//Pas de licorne : c'est l'avatarSPhysique qui envoi le TR

            // Uses the first object tagged "Player"; only its NetworkTransformSender, if present,
            // is asked to send.
            GameObject player_go = GameObject.FindGameObjectWithTag("Player");

            NetworkTransformSender tr_sender_script = player_go.GetComponent<NetworkTransformSender>();

            if (tr_sender_script)
            {//On envoie "tout de suite" le transform réseau s'il s'agit du composant NetworkTransformSender

                tr_sender_script.ForceSendTransform();
            }
        }
    }

    void ForceRobotSendTransform()
    {

        // Does nothing when no object has the myRobot tag or when it has no
        // NetworkTransformSender.
        GameObject robot = GameObject.FindGameObjectWithTag("myRobot");

        if (robot)
        {

            NetworkTransformSender tr_sender_script = robot.GetComponent<NetworkTransformSender>();

            if (tr_sender_script)
            {//On envoie "tout de suite" le transform réseau s'il s'agit du composant NetworkTransformSender

                tr_sender_script.ForceSendTransform();
            }

        }
    }

    void ForceUnicornSendTransform()
    {

        // Among all objects tagged myUnicorn, the one whose MA_SpellOwner.ownerCode equals
        // StaticSwitches.sfs_id is chosen; if several match, the last one in the array wins.
        GameObject[] licornes = GameObject.FindGameObjectsWithTag("myUnicorn");

        GameObject licorne_away = null;

        foreach (GameObject mt_licorne in licornes)
        {

            MA_SpellOwner myspOw = mt_licorne.GetComponent<MA_SpellOwner>();

            if (myspOw.ownerCode == StaticSwitches.sfs_id)
            {

                licorne_away = mt_licorne;
            }

        }


        if (licorne_away)
        {

            NetworkTransformSender tr_sender_script = licorne_away.GetComponent<NetworkTransformSender>();

            if (tr_sender_script)
            {//On envoie "tout de suite" le transform réseau s'il s'agit du composant NetworkTransformSender

                tr_sender_script.ForceSendTransform();
            }

        }
    }

    private void PlayAnimationMessageToRemotePlayerObject(int sender, ISFSObject data)
    {

        // Animation messages from this client's own id are skipped, as for transforms.
        if (sender != smartFox.MySelf.Id)
        {

            string anim = data.GetUtfString("anim");

            // The "no" value is passed on unchanged to playAnimation_remote.
            float no = data.GetFloat("no");

            GameObject ThePlayer = GameObject.Find("remote_" + sender);

            // The robot is the one the sender rides: the root of its avatar, when tagged myRobot.
            GameObject robot = ThePlayer.transform.root.tag.Equals("myRobot") ? ThePlayer.transform.root.gameObject : null;

            if (robot != null)
            {//le joueur en question possède un robot

                //Si c'est notre robot on met à jour ses animations ici
                if (robot.transform.IsChildOf(this.transform.root))
                {

                    // A robot under this object's root has its animation crossfaded directly;
                    // otherwise the remote avatar's controller plays it.
                    AvatarAnimController MyRobotAnimController = robot.GetComponent<AvatarAnimController>();

                    MyRobotAnimController.GetComponent<Animation>().CrossFade(anim);

                }
                else
                {//Si c'est un robot distant (donc un robot monitoré dans les player distants

                    AvatarAnimController myAnimController = ThePlayer.GetComponent<AvatarAnimController>();
                    myAnimController.playAnimation_remote(anim, no);
                }
            }
            else
            {//Pas de robot, on met juste à jour les animations d'avatarSp distants
                AvatarAnimController myAnimController = ThePlayer.GetComponent<AvatarAnimController>();
                myAnimController.playAnimation_remote(anim, no);
            }

        }

    }

    public void OnConnectionLost(BaseEvent evt)
    {
        // All listeners are removed before the scene change, so no handler of this object is
        // called after it is destroyed.
        smartFox.RemoveAllEventListeners();
        SceneManager.LoadScene(controller_menu.get_nom_scene_login());
    }


    void OnApplicationQuit()
    {
        // Also clears every listener on the shared connection when the application quits.
        smartFox.RemoveAllEventListeners();
    }

    void OnDestroy()
    {
        // Only this controller's handlers leave the shared connection; smartFox is null when Awake
        // found no connection.
        if (smartFox != null)
        {
            UnsubscribeEvents();
        }
    }

}
