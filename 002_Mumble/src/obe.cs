/*
 * Splits the local player's avatar into a formal body that stays in place and an etheric body the
 * player then drives, later pulls the player back to the formal body and merges them, and mirrors
 * the same split and merge for other players from server messages. EtherOn records the pose, sends
 * an "ObSa" extension request, picks prefabs by avatar type and gender, spawns the etheric body
 * under this transform and detaches the formal body along with any mount or carried vehicle.
 * EtherOff either sets moveBack, so Update calls MoveToPoint each frame until the bodies meet, or
 * asks for the formal body's scene when none is held and waits for the server's "formal" reply.
 * OnExtensionResponse handles the "formal", "oba", "obu", "obo" and "usrleave" commands. Remote
 * bodies are found by the names "remote_<id>" and "formalRemote_<id>" and the tags Humanoid and
 * Standby, and swapping those names decides which object receives a player's network transforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;


/// <summary>
/// With this attribute, Awake, Start and Update also run in the editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class obe : MonoBehaviour
{
    /// <summary>
    /// Pairs of formal and etheric prefabs for each avatar type A to E and gender M or F, with only
    /// an M pair for type A; the Loc pairs are chosen for the local player by
    /// SelectLocalTypeAndGenre.
    /// </summary>
    public GameObject formel_Loc_A_M;
    public GameObject etheric_Loc_A_M;

    public GameObject formel_Loc_B_M;
    public GameObject etheric_Loc_B_M;

    public GameObject formel_Loc_B_F;
    public GameObject etheric_Loc_B_F;

    public GameObject formel_Loc_C_M;
    public GameObject etheric_Loc_C_M;

    public GameObject formel_Loc_C_F;
    public GameObject etheric_Loc_C_F;

    public GameObject formel_Loc_D_M;
    public GameObject etheric_Loc_D_M;

    public GameObject formel_Loc_D_F;
    public GameObject etheric_Loc_D_F;

    public GameObject formel_Loc_E_M;
    public GameObject etheric_Loc_E_M;

    public GameObject formel_Loc_E_F;
    public GameObject etheric_Loc_E_F;

    /// <summary>
    /// Remote counterparts; SelectRemoteTypeAndGenre picks one of the etheric prefabs here for
    /// another player's split body.
    /// </summary>
    public GameObject formel_Rem_A_M;
    public GameObject etheric_Rem_A_M;

    public GameObject formel_Rem_B_M;
    public GameObject etheric_Rem_B_M;

    public GameObject formel_Rem_B_F;
    public GameObject etheric_Rem_B_F;

    public GameObject formel_Rem_C_M;
    public GameObject etheric_Rem_C_M;

    public GameObject formel_Rem_C_F;
    public GameObject etheric_Rem_C_F;

    public GameObject formel_Rem_D_M;
    public GameObject etheric_Rem_D_M;

    public GameObject formel_Rem_D_F;
    public GameObject etheric_Rem_D_F;

    public GameObject formel_Rem_E_M;
    public GameObject etheric_Rem_E_M;

    public GameObject formel_Rem_E_F;
    public GameObject etheric_Rem_E_F;

    /// <summary>
    /// Approach speed in units per second used by MoveToPoint; at 100 and a frame time of 0.02 s
    /// each step is at most 2 units.
    /// </summary>
    public float reintegrationSpeed = 100f;

    /// <summary>
    /// Turned on at the split, restarted by EtherOff and turned off at the merge.
    /// </summary>
    public GameObject flashPrefab;
    /// <summary>
    /// Added to the formal position when spawning both the local and the remote etheric bodies.
    /// </summary>
    public Vector3 etherOffset;
    public GUISkin gSkin;

    /// <summary>
    /// Prefab set by SelectLocalTypeAndGenre and instantiated by EtherOn, so it must be chosen
    /// before the spawn.
    /// </summary>
    private GameObject etheric;
    private GameObject formel;

    private GameObject cam;

    private bool switchy;
    private bool moveBack;
    private bool obe_on;
    /// <summary>
    /// Pose of this object at the moment of the split, sent to the server in the "ObSa" request.
    /// </summary>
    private Vector3 formalPos = Vector3.zero;
    private Quaternion formalRot = Quaternion.identity;
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 formallocalPos;
    
    Effet_OBE glowScrpt;
    /// <summary>
    /// Replaced in Awake by the shared connection when that is initialized; otherwise this new
    /// client instance stays in use.
    /// </summary>
    SmartFox smartFox = new SmartFox();
   

    string loginErrorMessage = string.Empty;
    public bool debug = true;

    /// <summary>
    /// Local etheric body, parented to this transform while split and destroyed by Suppress at the
    /// merge.
    /// </summary>
    private GameObject ethericCreature;
    /// <summary>
    /// Most recently spawned remote etheric body; each remote split overwrites it.
    /// </summary>
    private GameObject remoteEthericCreature;
    /// <summary>
    /// Local formal body left behind during the split, found by tag in EtherOn or rebuilt from the
    /// "formal" reply; when it is null, EtherOff has to request it first.
    /// </summary>
    private GameObject formal;

    private AvatarAnimController formalSimpleScrpt;
    private MAv_UniversalMove_01 formalMavUnvMove_script;
    private Animator formalanim;
    private AvatarAnimController etherSimpleScrpt;

    private CharacterController controller;
    private NetworkTransformSender ntwtrsender;

    /// <summary>
    /// Value of activate_fly before EtherOn forces flying on, so MoveToPoint can turn it back off
    /// at the merge.
    /// </summary>
    private bool activation_fly_original;

    private VesselController VessCtrler;

   
   
    /// <summary>
    /// True from EtherOn until MoveToPoint completes the merge; Update moves back only while this
    /// and moveBack are both set.
    /// </summary>
    public bool ether_on;
    /// <summary>
    /// Set by EtherOff when no formal body is held, so the later "formal" reply starts the move
    /// back by setting moveBack.
    /// </summary>
    private bool reintegrer_formal;

    /// <summary>
    /// Offset to the formal body from the latest approach frame.
    /// </summary>
    private Vector3 LastmovDiff;



    /// <summary>
    /// Paired with UnSubscribeEvents in OnDestroy so the connection stops calling into this
    /// component once it is destroyed.
    /// </summary>
    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
    }

    private void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
    }

    /// <summary>
    /// Swaps in the shared connection before subscribing, so the listeners are attached to the same
    /// client whose events Update pumps.
    /// </summary>
    private void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }
        SubscribeEvents();
     
    }

    private void OnDestroy()
    {
        UnSubscribeEvents();
    }



    /// <summary>
    /// Caches the camera glow effect, the character controller and the vessel controller; EtherOn,
    /// MoveToPoint and the "obu" handler use them, and the lookups assume objects with those tags
    /// exist.
    /// </summary>
    void Start ()
    {
       
        cam = GameObject.FindWithTag("MainCamera");
        glowScrpt = cam.GetComponent<Effet_OBE>();
        controller = transform.GetComponent<CharacterController>();
        VessCtrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();

    }

	
	
	/// <summary>
	/// Queued server events are dispatched to the listeners when ProcessEvents is called here, once
	/// per frame, after any approach step.
	/// </summary>
	void Update ()
    {
        // moveBack is set by EtherOff, or by the "formal" reply when EtherOff had to wait, and
        // MoveToPoint clears it once the bodies meet.
        if(ether_on && moveBack)
        {
            MoveToPoint();
        }

        // Process SmartFoxServer events
        if (smartFox != null)
            smartFox.ProcessEvents();
	}

    /// <summary>
    /// Starts the local split; the pose and wing state are read before any re-parenting, and the
    /// server is told before the bodies are separated.
    /// </summary>
    public void EtherOn()
    {

        // Wing state of the formal body, sent to the server and mirrored onto the etheric body
        // further down.
        bool  Wings = GetComponent<DB_PersonalSpells_03>().is_wingsOn();
         formalPos = transform.position;
        formalRot = transform.rotation;

        formal = GameObject.FindGameObjectWithTag("localAvatar");
        formallocalPos = formal.transform.localPosition;
        formalSimpleScrpt = formal.GetComponent<AvatarAnimController>();
       
        string hierarchy = StaticSwitches.avatarType;
        string gender = StaticSwitches.avatarGenre;

        // Current movement animation number, sent so other clients can keep playing it on the body
        // left behind.
        int currentAnim = formalSimpleScrpt.get_no_current_anim_mvnt();

        SendOBE_Start(formalPos, formalRot, hierarchy, gender, currentAnim, Wings);

        Debug.Log("Local Avatar hierarchy is  : "+hierarchy+ ", le genre est : "+ gender);
        // Must run before the Instantiate below because it sets the etheric prefab; an unmatched
        // type or gender leaves the previous choice in place.
        SelectLocalTypeAndGenre(hierarchy, gender);

        flashPrefab.SetActive(true);
        glowScrpt.enabled = true;
        StartCoroutine(Delay(0.3f));

        // Spawned at the formal pose plus etherOffset and parented to this transform, so the
        // character controller now carries the etheric body.
        ethericCreature = Instantiate(etheric, transform.position + etherOffset, transform.rotation);
        formalMavUnvMove_script = GetComponent<MAv_UniversalMove_01>();
        // Puts the formal body's animation controller in its split mode and disables it, and
        // unparents the formal body so it stays put while this object moves.
        formalSimpleScrpt.Obe_avatar(true);
        formalSimpleScrpt.enabled = false;
        formal.transform.parent = null;
        ethericCreature.transform.parent = transform;
        formalMavUnvMove_script.start_stop_Obe();
        
        // On simule un perte de trame pour que les bodies distants mettent à jour leur Animator
        ntwtrsender = GetComponent<NetworkTransformSender>();
        ntwtrsender.MAJ_animCtrler();

        // Layer 9 while split; EtherOff sets 11 and the merge sets 0.
        transform.gameObject.layer = 9;

        // When this object's root is tagged myUnicorn, the formal body stays on the mount under
        // this object's old parent while this object is detached, the mount's control is turned
        // off and the formal body idles on the ground or in the air depending on grounded.
        bool unicorn = transform.root.gameObject.tag.Equals("myUnicorn");

        if (unicorn)
        {
            GameObject FormelUnicorn = transform.root.gameObject;
            formal.transform.parent = transform.parent;
            transform.parent = null;
            DB_SeatOnMyOwnUnicorn synchro_unicorn = FormelUnicorn.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
            synchro_unicorn.controler_unicorn_off();

            if (formalMavUnvMove_script.grounded)
            {
                formalMavUnvMove_script.StartIdle();
            }
            else
            {
                formalMavUnvMove_script.StartFlyIdle();
            }

            GameObject GlobalInterface = GameObject.FindWithTag("GlobalInterfaceController");
            GlobalInterfaceController interfaceScript = GlobalInterface.GetComponent<GlobalInterfaceController>();
            interfaceScript.MAJ_Seat_Unicorn();
            interfaceScript.activer_menu_Mounts(false);
        }

        // A child named "151_1(Clone)" carried by this object is handed to the formal body so it
        // stays behind with it; MoveToPoint hands it back at the merge.
        Transform shuttle = transform.Find("151_1(Clone)");
        if (shuttle != null)
        {
            shuttle.parent = formal.transform;
            DB_SeatOnMyOwnShuttle synchro_shuttle = shuttle.GetComponentInChildren<DB_SeatOnMyOwnShuttle>();
            synchro_shuttle.controler_shuttle_off();

            if (formalMavUnvMove_script.grounded)
            {
                formalMavUnvMove_script.StartIdle();
            }
            else
            {
                formalMavUnvMove_script.StartFlyIdle();
            }
        }

        // GameObject.Find returns any active object with that name, so IsChildOf confirms it is
        // the one carrying this player before the robot case is chosen.
        GameObject robot = GameObject.Find("152_1(Clone)");
        if (robot != null && transform.IsChildOf(robot.transform))
        {
            formal.transform.parent = transform.parent;
            transform.parent = null;
            DB_SeatOnMyOwnRobot synchro_robot = robot.GetComponentInChildren<DB_SeatOnMyOwnRobot>();
            synchro_robot.controler_robot_off();
            formalMavUnvMove_script.StartFlyIdle();

            GameObject GlobalInterface = GameObject.FindWithTag("GlobalInterfaceController");
            GlobalInterfaceController interfaceScript = GlobalInterface.GetComponent<GlobalInterfaceController>();
            interfaceScript.MAJ_Seat_Robot();
            interfaceScript.activer_menu_Mounts(false);


        }

        // Mirrors the formal body's active wings onto the etheric body when it has a "FaeAiles"
        // child.
        if (Wings)
        {
            GameObject ether_wings = Tools_modele.FindInChildren(ethericCreature, "FaeAiles");
            if (ether_wings != null) { ether_wings.SetActive(true); }
        }


        GetComponent<Vitesse>().activate_vitesse_avatar();
        switchy = true;
        ether_on = true;

        // Flying is forced on for the split body, and the original setting is kept for the merge.
        activation_fly_original = formalMavUnvMove_script.activate_fly;
        if(activation_fly_original == false)
        {
            formalMavUnvMove_script.activate_fly = true;
        }
       
        // Registered with DontDestroyOnLoadManager here and removed again in MoveToPoint when the
        // bodies merge.
        DontDestroyOnLoadManager.add_to_list__objects_to_destroy(formal.transform.root.gameObject);
    }

    /// <summary>
    /// Starts the return: either the approach begins at once, or the formal body is first loaded
    /// and the approach starts when the "formal" reply arrives.
    /// </summary>
    public void EtherOff()
    {

        transform.gameObject.layer = 11;

        // With no formal body held, MultiSceneControler loads its scene and reintegrer_formal
        // makes the "formal" reply set moveBack.
        if (formal == null)
        {
            reintegrer_formal = true;
            MultiSceneControler msc = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<MultiSceneControler>();
            msc.ChargerFormalScene_Obe();
        }
        else
        {
            // Turning the flash off and on again reactivates it so it starts over for the return.
            flashPrefab.SetActive(false);
            flashPrefab.SetActive(true);
            moveBack = true;
            switchy = false;
        }
    }


    /// <summary>
    /// Each frame moves this object toward the formal body, and once within 0.3 units merges the
    /// two, restoring parents, controllers, mounts and wings.
    /// </summary>
    void MoveToPoint()
    {
        Vector3 movDiff = formal.transform.position - transform.position;

        float dist = Vector3.Distance(formal.transform.position, transform.position);

        // CharacterController.Move can stop short against colliders, so the merge uses a distance
        // tolerance instead of an exact match.
        if (dist < 0.3)
        {

            DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(formal.transform.root.gameObject);

            // Both wing states are read before Suppress destroys the etheric body.
            bool wingsEther = is_wing_on(ethericCreature);

            bool wingsFormel = is_wing_on(formal);

            // The mount is detected on the formal body's root, the unicorn by its tag and the
            // robot by its object name.
            bool unicorn = formal.transform.root.gameObject.tag.Equals("myUnicorn");

            bool robot = formal.transform.root.gameObject.name.Equals("152_1(Clone)");

            // Puts this object back under the mount the formal body sits on, matches its rotation,
            // gives control back to the mount and selects the unicorn speed profile.
            if (unicorn)
            {
                Transform FormelUnicorn = formal.transform.root;
                transform.parent = formal.transform.parent;
                transform.rotation = formal.transform.rotation;
                DB_SeatOnMyOwnUnicorn synchro_unicorn = FormelUnicorn.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
                synchro_unicorn.controler_unicorn_on();

                GameObject GlobalInterface = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController interfaceScript = GlobalInterface.GetComponent<GlobalInterfaceController>();
                interfaceScript.MAJ_Seat_Unicorn();
                interfaceScript.activer_menu_Mounts(true);
                GetComponent<Vitesse>().activate_vitesse_unicorn(FormelUnicorn.GetComponent<MAv_UniversalMove_01>());
            }
            else
            { if (robot)
                {
                    Transform FormelRobot = formal.transform.root;
                    transform.parent = formal.transform.parent;
                    transform.rotation = formal.transform.rotation;
                    DB_SeatOnMyOwnRobot synchro_robot = FormelRobot.GetComponentInChildren<DB_SeatOnMyOwnRobot>();
                    synchro_robot.controler_robot_on();

                    GameObject GlobalInterface = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController interfaceScript = GlobalInterface.GetComponent<GlobalInterfaceController>();
                    interfaceScript.MAJ_Seat_Robot();
                    interfaceScript.activer_menu_Mounts(true);
                    GetComponent<Vitesse>().activate_vitesse_robot(FormelRobot.GetComponent<MAv_UniversalMove_01>());
                }
                else
                {
                    // No mount: the plain avatar speed profile is restored.
                    GetComponent<Vitesse>().activate_vitesse_avatar();
                }
            }



            Transform accueil = formal.transform.parent;
            Quaternion accueilAngle = formal.transform.rotation;

            // Snaps the formal body onto this object, which is at most 0.3 units away here.
            formal.transform.position = transform.position;
          
            ether_on = false;

            flashPrefab.SetActive(false);
            glowScrpt.enabled = false;

            // Destroys the etheric body and notifies the server before the formal body is
            // re-parented below.
            Suppress();

            // On simule un perte de trame pour que les bodies distants mettent à jour leur Animator
            ntwtrsender.MAJ_animCtrler(formal);

            // Undoes the detach from EtherOn: the formal body goes back under this transform with
            // its controller enabled, and start_stop_Obe is called as the counterpart of the call
            // made at the split.
            formal.transform.parent = transform;
            formal.transform.rotation = transform.rotation;
            formalSimpleScrpt.enabled = true;
            formalSimpleScrpt.Obe_avatar(false);
            formalMavUnvMove_script.start_stop_Obe();
            // Clearing moveBack stops Update from calling this method again.
            moveBack = false;

            transform.gameObject.layer = 0;

            // Turns flying back off only when EtherOn had forced it on.
            if(activation_fly_original == false)
            {
                formalMavUnvMove_script.activate_fly = false;
            }

            // If the formal body holds the "151_1(Clone)" child, it moves back under this object,
            // the avatar sits and the shuttle's control and speed profile are restored.
            Transform shuttle = formal.transform.Find("151_1(Clone)");
            if (shuttle != null)
            {
                shuttle.parent = transform;
                GetComponentInChildren<AvatarAnimController>().sit_down_avatar();
                DB_SeatOnMyOwnShuttle synchro_shuttle = shuttle.GetComponentInChildren<DB_SeatOnMyOwnShuttle>();
                synchro_shuttle.controler_shuttle_on();

                GetComponent<Vitesse>().activate_vitesse_shuttle();
            }

            // launch_wings is called only when the two wing states differ: etheric off and formal
            // on sets the wings button on, etheric on and formal off sets it off, and equal states
            // change nothing.
            if (wingsEther == false && wingsFormel)
            {
                GameObject GlobalInterface = GameObject.FindGameObjectWithTag("GlobalInterfaceController");
                if (GlobalInterface != null) { GlobalInterface.GetComponent<GlobalInterfaceController>().MAJ_Bt_wings(true); }
                GetComponent<DB_PersonalSpells_03>().launch_wings();
            }
            else if (wingsEther && wingsFormel == false)
            {
                GameObject GlobalInterface = GameObject.FindGameObjectWithTag("GlobalInterfaceController");
                if (GlobalInterface != null) { GlobalInterface.GetComponent<GlobalInterfaceController>().MAJ_Bt_wings(false); }
                GetComponent<DB_PersonalSpells_03>().launch_wings();
            }

        }
        else
        {
            // Step length is reintegrationSpeed × deltaTime, capped at the remaining offset: with
            // an offset of 1.5, speed 100 and deltaTime 0.02, the step of 2 exceeds 1.5, so the
            // whole offset is moved and the next frame merges.
            LastmovDiff = movDiff;
            Vector3 motormov = movDiff.normalized * reintegrationSpeed * Time.deltaTime;

            if (motormov.sqrMagnitude < movDiff.sqrMagnitude)
            {
                controller.Move(motormov);
               
            }
            else
            {
                controller.Move(movDiff);
            }
        }
      
        
    }


    /// <summary>
    /// Reports whether the body has an active "FaeAiles" child; a missing child counts as no wings.
    /// </summary>
    bool is_wing_on(GameObject body)
    {
        bool wing = false;
        GameObject ether_wings = Tools_modele.FindInChildren(body, "FaeAiles");
        if (ether_wings) { wing = ether_wings.activeSelf; }
        return wing;
    }

    IEnumerator Delay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
    }

    /// <summary>
    /// Finds the first object tagged LocalEther anywhere in the scene and removes it at once with
    /// DestroyImmediate; "ObSo" is sent only when such an object was found.
    /// </summary>
    void Suppress()
    {

        GameObject etherBody = GameObject.FindGameObjectWithTag("LocalEther");

        if (etherBody != null)
        {
            Debug.Log("etherBody exists !");
            DestroyImmediate(etherBody);
            SendOBE_Stop();
        }

            else
            {
                Debug.Log("etherBody doesn't exist !");
            }

    }

 

    /// <summary>
    /// Sets both the formel and etheric prefabs; type A ignores the gender, and the other types
    /// leave both fields unchanged for any gender other than M or F.
    /// </summary>
    void SelectLocalTypeAndGenre(string type, string genre)
    {
        switch (type)
        {
            case "A":
                formel = formel_Loc_A_M;
                etheric = etheric_Loc_A_M;
                break;
            case "B":
                if (genre.Equals("M"))
                {
                    formel = formel_Loc_B_M;
                    etheric = etheric_Loc_B_M;
                }
                else if (StaticSwitches.avatarGenre.Equals("F"))
                {
                    formel = formel_Loc_B_F;
                    etheric = etheric_Loc_B_F;
                }
                break;
            case "C":
                if (StaticSwitches.avatarGenre.Equals("M"))
                {
                    formel = formel_Loc_C_M;
                    etheric = etheric_Loc_C_M;
                }
                else if (StaticSwitches.avatarGenre.Equals("F"))
                {
                    formel = formel_Loc_C_F;
                    etheric = etheric_Loc_C_F;
                }
                break;
            case "D":
                if (StaticSwitches.avatarGenre.Equals("M"))
                {
                    formel = formel_Loc_D_M;
                    etheric = etheric_Loc_D_M;
                }
                else if (StaticSwitches.avatarGenre.Equals("F"))
                {
                    formel = formel_Loc_D_F;
                    etheric = etheric_Loc_D_F;
                }
                break;
            case "E":
                if (StaticSwitches.avatarGenre.Equals("M"))
                {
                    formel = formel_Loc_E_M;
                    etheric = etheric_Loc_E_M;
                }
                else if (StaticSwitches.avatarGenre.Equals("F"))
                {
                    formel = formel_Loc_E_F;
                    etheric = etheric_Loc_E_F;
                }
                break;

        }
    }

    /// <summary>
    /// Position goes out as x, y, z and the rotation quaternion as t, u, v, w; wings are sent as 0
    /// or 1 and the animation number under "an", together with the active scene name.
    /// </summary>
    void SendOBE_Start(Vector3 pos, Quaternion rot, string type, string genre, int no_anim, bool formal_wings)
    {
        ISFSObject obj = new SFSObject();

        obj.PutUtfString("cmd", "ObSa");
        obj.PutUtfString("type", type);
        obj.PutUtfString("genre", genre);

        obj.PutFloat("x", pos.x); //x
        obj.PutFloat("y", pos.y); //y
        obj.PutFloat("z", pos.z); //z

        obj.PutFloat("t", rot.x); //x
        obj.PutFloat("u", rot.y); //y
        obj.PutFloat("v", rot.z); //z
        obj.PutFloat("w", rot.w); //w

        int wings = 0;
        if (formal_wings) { wings = 1; }
        obj.PutInt("wings", wings);

        obj.PutInt("an", no_anim);

        string nom_sc = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        obj.PutUtfString("nom_sc", nom_sc);

        smartFox.Send(new ExtensionRequest("ObSa", obj));
    }

    /// <summary>
    /// Tells the server the local split has ended; other clients are told to merge this player's
    /// bodies by an "obo" message.
    /// </summary>
    void SendOBE_Stop()
    {
        ISFSObject obj = new SFSObject();

        obj.PutUtfString("cmd", "ObSo");

        smartFox.Send(new ExtensionRequest("ObSo", obj));
    }

    /// <summary>
    /// Asks the server for this player's formal body only while this object has a child tagged
    /// LocalEther, that is while split; the "formal" reply rebuilds it.
    /// </summary>
    public void RequestFormalBodyInScene()
    {
        GameObject etherBody = Tools_modele.FindInChildrenwithTag(transform.gameObject, "LocalEther");

        if (etherBody != null)
        {
            SFSObject obj = new SFSObject();
            obj.PutUtfString("cmd", "formal");

            smartFox.Send(new ExtensionRequest("formal", obj));
        }
        
    }

    #region Reponses serveur

    /// <summary>
    /// Dispatches on the "cmd" value; commands not listed below are ignored.
    /// </summary>
    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {

            // Rebuilds the local formal body at the received pose and puts it in the same split
            // state as EtherOn does; if EtherOff was waiting for it, the move back starts now.
            case "formal":

                int sid = dataObj.GetInt("sid");
                string name = dataObj.GetUtfString("name");
                int room_id = dataObj.GetInt("room_id");

                string type = dataObj.GetUtfString("type");
                string genre = dataObj.GetUtfString("genre");

                float x = dataObj.GetFloat("x");
                float y = dataObj.GetFloat("y");
                float z = dataObj.GetFloat("z");

                float t = dataObj.GetFloat("t");
                float u = dataObj.GetFloat("u"); ;
                float v = dataObj.GetFloat("v"); ;
                float w = dataObj.GetFloat("w");

                int wings = dataObj.GetInt("wings");
                int anim = dataObj.GetInt("anim");

                Transform formal_ = gameObject.GetComponent<DB_DefineLocalPlayer_02>().CreateFormal(genre, type, x, y, z, t, u, v, w);
                formal = formal_.gameObject;
                formalSimpleScrpt = formal.GetComponent<AvatarAnimController>();
                formalMavUnvMove_script = GetComponent<MAv_UniversalMove_01>();
                formalSimpleScrpt.Obe_avatar(true);
                formalSimpleScrpt.enabled = false;
                formalMavUnvMove_script.start_stop_Obe();

                if (reintegrer_formal)
                {
                    reintegrer_formal = false;
                    moveBack = true;
                }

                break;
            // Another player has split: their body is split immediately, with -1 as the wing value
            // so the etheric body copies whatever wings the formal body already shows.
            case "oba":

                int sid_rem = dataObj.GetInt("sid");
                string name_rem = dataObj.GetUtfString("name");
                int room_id_remfor = dataObj.GetInt("room_id");

                string etype = dataObj.GetUtfString("type");
                string egenre = dataObj.GetUtfString("genre");

                float xrem = dataObj.GetFloat("x");
                float yrem = dataObj.GetFloat("y");
                float zrem = dataObj.GetFloat("z");

                float trem = dataObj.GetFloat("t");
                float urem = dataObj.GetFloat("u");
                float vrem = dataObj.GetFloat("v");
                float wrem = dataObj.GetFloat("w");

                Vector3 formalPos_ = new Vector3(xrem, yrem, zrem);
                Quaternion formalRot_ = new Quaternion(trem, urem, vrem, wrem);

                // The server's echo of this player's own split is ignored, because EtherOn already
                // handled it locally.
                if (sid_rem != smartFox.MySelf.Id)
                {
                    //split le body etherique de l'avatar distant
                    StartRemoteSplitting(sid_rem, etype, egenre, formalPos_, formalRot_, -1);
                }

                break;

            // Another player's split seen on arrival: passengers of a vessel in translation and
            // this player are skipped.
            case "obu":

                int remoteid = dataObj.GetInt("sid");
                string name_en = dataObj.GetUtfString("name");
                int room_id_en = dataObj.GetInt("room_id");

                string type_en = dataObj.GetUtfString("type");
                string genre_en = dataObj.GetUtfString("genre");

                float xen = dataObj.GetFloat("x");
                float yen = dataObj.GetFloat("y");
                float zen = dataObj.GetFloat("z");

                float ten = dataObj.GetFloat("t");
                float uen = dataObj.GetFloat("u"); ;
                float ven = dataObj.GetFloat("v"); ;
                float wen = dataObj.GetFloat("w");

                int wings_remoteObu = dataObj.GetInt("wings");
                int anim_Obu = dataObj.GetInt("anim");

              
                if (VessCtrler.is_passenger_of_vesselInTranslation(remoteid) == false && remoteid != smartFox.MySelf.Id)
                {
                    //on teste d'abord si le demi tour est en cours
                    string nomDemiTour = "formalRemote_" + remoteid;
                    // An existing "formalRemote_<id>" means that player is already split here, so
                    // only the remote_<id> body is swapped for an etheric one.
                    GameObject demiTour = GameObject.Find(nomDemiTour);

                    if(demiTour == null)
                    {
                        Vector3 formalPos_Obu = new Vector3(xen, yen, zen);
                        Quaternion formalRot_Obu = new Quaternion(ten, uen, ven, wen);

                        //Send animation to remote avatar
                        string remNamePA = "remote_" + remoteid;                     
                        // Plays the received animation on the remote body, then splits it after 2
                        // seconds.
                        GameObject remote_player = GameObject.Find(remNamePA);
                        AvatarAnimController remotePlayerSimpleScript = remote_player.GetComponent<AvatarAnimController>();
                        remotePlayerSimpleScript.playAnimation_Mvnt_remote(anim_Obu);

                        //start délayed splitting of the remote body
                        StartCoroutine(DelayedRemoteSplit(2.0f, remoteid, remoteid, type_en, genre_en, formalPos_Obu, formalRot_Obu, wings_remoteObu));


                    }
                    else
                    {
                        create_etheric_body_remote(remoteid, type_en, genre_en);
                    }
                   

                }
                           
                break;
            // Another player has merged: their bodies are reintegrated after 2.5 seconds.
            case "obo":

                int remoteidObo = dataObj.GetInt("sid");
                string name_enObo = dataObj.GetUtfString("name");
                int room_id_enObo = dataObj.GetInt("room_id");

                if (remoteidObo != smartFox.MySelf.Id)
                {
                StartCoroutine(DelayedReintegrateTheRemoteFormal(2.5f, remoteidObo));
                }

                break;
            // Removes the body a departed player left behind while split.
            case "usrleave":

                int uLeavId = dataObj.GetInt("sid");

                GameObject formalRemote = GameObject.Find("formalRemote_" + uLeavId);
                if (formalRemote != null)
                {
                    Destroy(formalRemote);
                }

                break;

        }
    }

    /// <summary>
    /// After the wait, splits the remote body and asks the spawn controller to make that player
    /// resend their transform, so the new etheric body is placed right away; the "obu" handler
    /// passes the same id as both obuOwnerId and remID.
    /// </summary>
    IEnumerator DelayedRemoteSplit(float sec, int obuOwnerId, int remID, string hierarchy, string gender, Vector3 formal_Pos, Quaternion formal_Rot, int formal_wings)
    {
        yield return new WaitForSeconds(sec);
           StartRemoteSplitting(remID, hierarchy, gender, formal_Pos, formal_Rot, formal_wings); //splitting de l'etheric body remote

            GameObject ntwrkCtrlr = GameObject.Find("NetworkController");
            DB_PlayerSpawnController_02 dbpl = ntwrkCtrlr.GetComponent<DB_PlayerSpawnController_02>();
            dbpl.ForceRemotePlayerToSendTransform(obuOwnerId);
        
    }

    IEnumerator DelayedReintegrateTheRemoteFormal(float sec, int obuOwnerId)
    {
        yield return new WaitForSeconds(sec);
        ReintegrateTheRemoteFormal(obuOwnerId);
    }

    /// <summary>
    /// Replaces the object named remote_&lt;id&gt; with an etheric prefab at the same pose, name
    /// and Humanoid tag; DestroyImmediate removes the old object at once, so a later Find by that
    /// name returns only the new one.
    /// </summary>
    void create_etheric_body_remote(int obuOwnerId, string hierarchy, string gender)
    {
        string formelname = "remote_" + obuOwnerId;

        GameObject formel = GameObject.Find(formelname);

        if (formel != null)
        {
            GameObject remBody = SelectRemoteTypeAndGenre(hierarchy, gender);

            remoteEthericCreature = Instantiate(remBody, formel.transform.position, formel.transform.rotation);
            remoteEthericCreature.name = formelname;
            remoteEthericCreature.tag = "Humanoid";

            DestroyImmediate(formel);
        }
      

    }

    /// <summary>
    /// Splits another player's body: the Humanoid named remote_&lt;id&gt; stops receiving
    /// transforms, is pinned at the sent pose (or its mount root is), and a new etheric body takes
    /// over its name, tag and network receiver.
    /// </summary>
    void StartRemoteSplitting(int remID,string hierarchy, string gender, Vector3 formal_Pos, Quaternion formal_Rot, int formal_wings)
    {

        GameObject[] humanoids = GameObject.FindGameObjectsWithTag("Humanoid");
        GameObject formelRemote = null;
        NetworkTransformReceiver ntwtrreceiver = null;
        AvatarAnimController formalSScriptRem = null;
        Animation formalanimRem = null;

        int count = humanoids.Length;

        if (humanoids != null)
        {
            foreach (GameObject humanoid in humanoids)
            {
                
                string myname = humanoid.transform.name;

                if (myname == "remote_" + remID)
                {
                    formelRemote = GameObject.Find(myname);

                    if(formelRemote != null)
                    {
                        ntwtrreceiver = formelRemote.GetComponent<NetworkTransformReceiver>();
                        ntwtrreceiver.enabled = false;

                        formalSScriptRem = formelRemote.GetComponent<AvatarAnimController>();
                        formalSScriptRem.Obe_avatar(true);

                        Debug.Log("hierarchy, gender = " + hierarchy + ", " + gender);

                        GameObject remBody = SelectRemoteTypeAndGenre(hierarchy, gender);

                        Debug.Log("EthericRemoteCreature is " + remBody);
                        // Spawned at the sent formal pose plus etherOffset rather than at the
                        // body's current position.
                        remoteEthericCreature = Instantiate(remBody, formal_Pos + etherOffset, formal_Rot);

                         

                        if (remoteEthericCreature != null)
                        {
                            // La moto est gérée par un autre scrpit, le script gere le root
                            bool unicorn = formelRemote.transform.root.gameObject.tag.Equals("myUnicorn");

                                bool robot = formelRemote.transform.root.gameObject.tag.Equals("myRobot");

                                // On a unicorn or robot, the whole mount root is placed at the
                                // sent pose and its own transform receiver is disabled; otherwise
                                // the body itself is placed.
                                if (unicorn)
                                {
                                    GameObject unicorn_ = formelRemote.transform.root.gameObject;
                                    unicorn_.transform.position = formal_Pos;
                                    unicorn_.transform.rotation = formal_Rot;
                                    unicorn_.GetComponent<NetworkTransformReceiverUnicorn>().enabled = false;


                                }
                            else if (robot)
                                {
                                    GameObject robot_ = formelRemote.transform.root.gameObject;
                                    robot_.transform.position = formal_Pos;
                                    robot_.transform.rotation = formal_Rot;
                                    robot_.GetComponent<NetworkTransformReceiverRobot>().enabled = false;
                                }
                            else
                                {
                                    formelRemote.transform.position = formal_Pos;
                                    formelRemote.transform.rotation = formal_Rot;
                                }
                            

                            // Appartient a l'avatar et me donne un switch, je vais chercher l'objet ici pour l'attraper
                            GameObject Wings = Tools_modele.FindGameObjectInChildWithTag(formelRemote, "AvSpell");
                            if (Wings != null)
                            {
                                Wings.transform.parent = remoteEthericCreature.transform;
                                Wings.transform.localPosition = new Vector3(0f, 2.4f, 0f);
                            }

                            // A value of 1 activates the formal body's wings; 0 or -1 instead
                            // copies the formal body's already active wings onto the etheric body.
                            if (formal_wings == 1)
                            {
                                GameObject formal_wings_go = Tools_modele.FindInChildren(formelRemote, "FaeAiles");
                                if (formal_wings_go != null)
                                {
                                    formal_wings_go.SetActive(true);
                                }
                            }
                            else
                            {
                                GameObject formal_wings_go = Tools_modele.FindInChildren(formelRemote, "FaeAiles");
                                if (formal_wings_go != null && formal_wings_go.activeSelf)
                                {
                                    GameObject ether_wings = Tools_modele.FindInChildren(remoteEthericCreature, "FaeAiles");
                                    if (ether_wings != null)
                                    {
                                        ether_wings.SetActive(true);
                                    }
                                }
                            }


                            // After this swap, updates addressed to remote_<id> reach the etheric
                            // body, and ReintegrateTheRemoteFormal finds the formal body through
                            // the Standby tag and the formalRemote_<id> name.
                            remoteEthericCreature.name = myname;
                            remoteEthericCreature.tag = "Humanoid";

                            formelRemote.name = "formalRemote_" + remID;
                            formelRemote.tag = "Standby";

                            

                            Debug.Log("EthericRemoteCreature is " + remoteEthericCreature);
                            ntwtrreceiver = remoteEthericCreature.GetComponent<NetworkTransformReceiver>();
                            ntwtrreceiver.enabled = true;
                            ntwtrreceiver.StartReceiving();

                        }


                    }

 
                }

            }
        }
        

    }

    /// <summary>
    /// Reverses StartRemoteSplitting: the Standby body formalRemote_&lt;id&gt; (or its mount root)
    /// receives transforms again, the AvSpell child returns to it, the etheric remote_&lt;id&gt; is
    /// destroyed, and the formal body takes back the remote_&lt;id&gt; name and Humanoid tag.
    /// </summary>
    void ReintegrateTheRemoteFormal(int id)
    {
        //Find the formalBody to reintegrate on remote client
        GameObject[] standByFormals = GameObject.FindGameObjectsWithTag("Standby");
        GameObject etherFormel = null;
        GameObject[] humanoids = GameObject.FindGameObjectsWithTag("Humanoid");
        GameObject formelRemote = null;
        NetworkTransformReceiver ntwtrreceiver = null;
        AvatarAnimController formalSScriptRem1 = null;
        AvatarAnimController formalSScriptRem2 = null;

        int count = standByFormals.Length;

        if (standByFormals != null)
        {
            foreach (GameObject standByFormal in standByFormals)
            {
                string myname = standByFormal.transform.name;

                if (myname == "formalRemote_" + id)
                {
                    etherFormel = GameObject.Find(myname);

                    if(etherFormel != null)
                    {
                        bool unicorn = etherFormel.transform.root.gameObject.tag.Equals("myUnicorn");
                        bool robot = etherFormel.transform.root.gameObject.tag.Equals("myRobot");
                        if (unicorn)
                        {
                        
                            GameObject unicorn_ = etherFormel.transform.root.gameObject;
                            NetworkTransformReceiverUnicorn ntwtrunrecv = unicorn_.GetComponent<NetworkTransformReceiverUnicorn>();
                            ntwtrunrecv.enabled = true;
                            ntwtrunrecv.StartReceiving();
                        
                        }
                        else if (robot)
                        {
                            NetworkTransformReceiverRobot ntwtrrobrecv = etherFormel.transform.root.GetComponent<NetworkTransformReceiverRobot>();
                            ntwtrrobrecv.enabled = true;
                            ntwtrrobrecv.StartReceiving();
                        }
                        else
                        {
                        
                            ntwtrreceiver = etherFormel.GetComponent<NetworkTransformReceiver>();
                            ntwtrreceiver.enabled = true;
                            ntwtrreceiver.StartReceiving();
                        }
                    

                        // Leaves the split animation mode and re-enables the controller that was
                        // disabled during the split.
                        formalSScriptRem1 = etherFormel.GetComponent<AvatarAnimController>();
                        formalSScriptRem1.Obe_avatar(false);

                        formalSScriptRem2 = etherFormel.GetComponent<AvatarAnimController>();
                        formalSScriptRem2.enabled = true;
                    
                    }

                }
            }

        }

        if (humanoids != null)
        {
            foreach (GameObject humanoid in humanoids)
            {
                string myname = humanoid.transform.name;

                if (myname == "remote_" + id)
                {
                    formelRemote = GameObject.Find(myname);

                    if(formelRemote != null)
                    {
                        GameObject Wings = Tools_modele.FindGameObjectInChildWithTag(formelRemote, "AvSpell");
                        if (Wings != null && etherFormel != null)
                        {
                            Wings.transform.parent = etherFormel.transform;
                            // The child named "141(Clone)" is placed at local height 2.4 on the
                            // returning formal body.
                            Transform fae = etherFormel.transform.Find("141(Clone)");
                            if (fae != null)
                            {
                                fae.localPosition = new Vector3(0f, 2.4f, 0f);
                            }

                        }

                        StartCoroutine(Delay(2.0f));

                        // Destroy takes effect at the end of the frame, so the etheric body keeps
                        // its name until then, and the formal body is renamed after this loop.
                        Destroy(formelRemote);

                    }

                }

            }

        }

        // Renaming happens only when the standby body was found, so the id keeps pointing at the
        // etheric body otherwise.
        if (etherFormel != null)
        {
            etherFormel.name = "remote_" + id;
            etherFormel.tag = "Humanoid";
        }
       
    }

    /// <summary>
    /// Unknown types fall back to the type E prefabs; a gender other than M or F returns null
    /// except for type A.
    /// </summary>
    GameObject SelectRemoteTypeAndGenre(string type, string genre)
    {
        GameObject remBody = null;
        Debug.Log("type = " + type + ", genre = " + genre);
        switch (type)
        {
            case "A":
                    remBody = etheric_Rem_A_M;
                break;
            case "B":
                if (genre.Equals("M"))
                {
                    remBody = etheric_Rem_B_M;
                }
                else if (genre.Equals("F"))
                {
                    remBody = etheric_Rem_B_F;
                }
                break;
            case "C":
                if (genre.Equals("M"))
                {
                    remBody = etheric_Rem_C_M;
                }
                else if (genre.Equals("F"))
                {
                    remBody = etheric_Rem_C_F;
                }
                break;
            case "D":
                if (genre.Equals("M"))
                {
                    remBody = etheric_Rem_D_M;
                }
                else if (genre.Equals("F"))
                {
                    remBody = etheric_Rem_D_F;
                }
                break;
            case "E":
                if (genre.Equals("M"))
                {
                    remBody = etheric_Rem_E_M;
                }
                else if (genre.Equals("F"))
                {
                    remBody = etheric_Rem_E_F;
                }
                break;
            default:
                if (genre.Equals("M"))
                {
                    remBody = etheric_Rem_E_M;
                }
                else if (genre.Equals("F"))
                {
                    remBody = etheric_Rem_E_F;
                }
                break;
        }
        return remBody;
    }

    /// <summary>
    /// Removes the leaving user's remote_&lt;id&gt; object only when it carries the RemEther tag.
    /// </summary>
    public void OnUserLeaveRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];

        GameObject remoteEther = GameObject.Find("remote_" + user.Id);
        if (remoteEther != null)
            if (remoteEther.tag.Equals("RemEther"))
            {
                Destroy(remoteEther);
            }

            // Runs whatever the tag check found, since the if above has no braces and covers only
            // that check.
            GameObject formalRemote = GameObject.Find("formalRemote_" + user.Id);
            if (formalRemote != null)
        {
            Destroy(formalRemote);
        }
    }

    #endregion
}
