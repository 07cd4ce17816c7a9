/*
 * Lets the local player sit in and drive a robot they own, and mirrors other players doing the
 * same. Clicking the seat, or the LateUpdate raycast hitting a collider tagged robotSeat, runs
 * OnMouseUp, which parents the humanoid to the seat and calls controler_robot_on. That method
 * turns off the humanoid's movement, character controller and transform sender and turns on the
 * robot's. MakeThePlayerFree reverses this through controler_robot_off. Each change is sent to the
 * server as an "onSt" request with spell code "152". Replies with cmd "OnSt" from other players
 * reach ManageRemotePlayersOnSeat, which parents their remote humanoid to their robot's PilotSeat
 * bone or detaches it. Start must run before any seat change, because every toggle uses the
 * components it caches.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Logging;


/// <summary>
/// when client starting card 152 : seat on my own robot, enable everything that needs to be enabled
/// when 152 switched off, turn everything off to allow client from moving from robot to humanoid
/// </summary>
[ExecuteInEditMode]
public class DB_SeatOnMyOwnRobot : DB_SeatOnMyOwnObject 
{
    /// <summary>
    /// Center given to the humanoid's CharacterController while driving; Awake always resets it to
    /// (0, -1, 10).
    /// </summary>
    public Vector3 controllerCenterOn;
    public GUISkin gSkin;
    public int guiDepth = 0;
    public Texture buttonTexture;

    /// <summary>
    /// Humanoid controller center put back on leaving the seat; Awake resets it to (0, 1.5, 0).
    /// </summary>
    public Vector3 controllerCenterOff;

    /// <summary>
    /// Suffix _00 marks the local humanoid's component and _01 the robot root's; the on/off methods
    /// flip each pair in opposite directions.
    /// </summary>
    private MAv_UniversalMove_01 mavUnivMove_00;
    private MAv_UniversalMove_01 mavUnivMove_01;

    private CharacterController controller_00; //avatarController
    private CharacterController controller_01; //robotController
    private NetworkTransformSender ntwkTrSender_00;
	private NetworkTransformSender ntwkTrSender_01;
	private NetworkTransformReceiver ntwkTrReceiver_00;
	private NetworkTransformReceiverRobot ntwkTrReceiver_01;

    private AvatarAnimController avatarAnim;
  
    private WowCamera_003 wowCamera;

    private GameObject localPlayer;
	private GameObject camera_01;
    private bool onOff;
    /// <summary>
    /// Owner id read from the robot root's MA_SpellOwner on each click, compared with
    /// smartFox.MySelf.Id.
    /// </summary>
    private int robotId = 0;

    /// <summary>
    /// Guards against seating twice and against leaving when not seated; ManageRemotePlayersOnSeat
    /// also sets it on seats of remote robots.
    /// </summary>
    public bool seatBusy;
    public bool linkedToR;
    public bool readyToFire;
    public bool debug = false;
    /// <summary>
    /// Last seat state sent: "1" seated, "2" just left, "0" left again; SendOnSeat parses it to an
    /// int for the request.
    /// </summary>
    private string onOf = string.Empty;
	/// <summary>
	/// Camera distance while seated; Awake overwrites any inspector value with 10000.
	/// </summary>
	public int maxCamDistance = 10000;
	public int maxCamDistanceOff = 10000;
	/// <summary>
	/// Gravity restored on the humanoid's MAv_UniversalMove_01 when leaving the robot.
	/// </summary>
	public float gravityOff = 15.0f;
    public bool gravityFieldOff = true;

    /// <summary>
    /// Code sent with every seat request; incoming OnSt replies are filtered on the literal "152",
    /// not on this field.
    /// </summary>
    public string spell_04_Code = "152";

    #region Network Management

    /// <summary>
    /// A new client is kept only if the shared SFS2X_Connection is not yet initialized when Awake
    /// runs.
    /// </summary>
    Sfs2X.SmartFox smartFox = new Sfs2X.SmartFox();

    private void SubscribeEvents()
    {
        smartFox.AddEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    private void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse); 
    } 

    #endregion

    // Use this for initialization
    private void Awake()
    {
        // Obtain shortcut reference to SmartFox client instance
        if (SFS2X_Connection.IsInitialized)
        {
            // Using the shared connection makes Send and MySelf.Id refer to the logged-in session.
            smartFox = SFS2X_Connection.Connection;
        }
        // Register callback delegates
        SubscribeEvents();

        // Camera distances and controller centers are set here, so inspector values for them have
        // no effect.
        maxCamDistance = 10000;
        controllerCenterOn = new Vector3(0, -1, 10);
        controllerCenterOff = new Vector3(0, 1.5f, 0);
    }

    // Use this for initialization
	void Start () 
    {
    
        // Main camera and player are looked up by tag; if either is missing, the GetComponent
        // calls below throw.
        camera_01 = GameObject.FindWithTag("MainCamera");
        localPlayer = GameObject.FindWithTag("Player");

        controller_00 = localPlayer.GetComponent<CharacterController>();
        // transform.root is the robot, so the _01 components come from the whole robot even though
        // this script sits on its seat.
        controller_01 = transform.root.GetComponent<CharacterController>();

        mavUnivMove_00 = localPlayer.GetComponent<MAv_UniversalMove_01>();
        mavUnivMove_01 = transform.root.GetComponent<MAv_UniversalMove_01>();

        ntwkTrSender_00 = localPlayer.GetComponent<NetworkTransformSender>();
        ntwkTrSender_01 = transform.root.GetComponent<NetworkTransformSender>();
        ntwkTrReceiver_01 = transform.root.GetComponent<NetworkTransformReceiverRobot>();

        avatarAnim = localPlayer.GetComponentInChildren<AvatarAnimController>();
	
        wowCamera = camera_01.GetComponent<WowCamera_003>();

        // The robot starts inert: no controller, movement or transform sending until someone sits.
        controller_01.enabled = false;
        mavUnivMove_01.enabled = false;
        ntwkTrSender_01.enabled = false;

        linkedToR = false;
	}

    /// <summary>
    /// ProcessEvents dispatches queued SmartFox events, OnExtensionResponse included, from Unity's
    /// main thread.
    /// </summary>
    void Update()
    {
        // This is a good place to process SmartFox events, as Update is called every frame
        if (smartFox != null) smartFox.ProcessEvents();

    }


    /// <summary>
    /// Mouse release raycasts from the main camera; a hit on a robotSeat collider gets OnMouseUp
    /// sent to it, so seating still works when Unity's own mouse events do not reach the seat.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray aimRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(aimRay, out hit))
            {
                if (hit.collider.tag == "robotSeat")
                {
                    hit.collider.SendMessage("OnMouseUp");
                }
            }
        }
    }

    /// <summary>
    /// Seating runs only when the player is linked to no vessel, robot or unicorn, and only for the
    /// robot's owner.
    /// </summary>
    void OnMouseUp()
	{
		if (!StaticSwitches.LinkedToVessel && !StaticSwitches.LinkedToRobot && !StaticSwitches.LinkedToUnicorn)
		{
			MA_SpellOwner ownerScrpt = transform.root.GetComponent<MA_SpellOwner>();
			if (ownerScrpt != null)
			{
                robotId = ownerScrpt.ownerCode;
				// seatBusy stops repeated OnMouseUp messages from seating the player again.
				if (robotId == smartFox.MySelf.Id && !seatBusy)
				{
					//1/ position humanoid localPlayer exactement identique a celle du robot seat
					localPlayer.transform.position = transform.position;
                    localPlayer.transform.rotation = transform.rotation;
					seatBusy = true;
                    avatarAnim = localPlayer.GetComponentInChildren<AvatarAnimController>();
					avatarAnim.sit_avatar(1);
					// Parenting after copying the seat's pose, then localPosition puts the player
					// one unit along the seat's local z axis.
					localPlayer.transform.parent = transform;
					localPlayer.transform.localPosition = new Vector3(0, 0, 1);
                    // The network state is sent before the local control switch.
                    SendOnSeat(true);
                    controler_robot_on();

                    // The interface controller is found by tag and MAJ_Seat_Robot is called on it;
                    // no null check is made on the lookup.
                    GameObject gICGO = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController gICscrpt = gICGO.GetComponent<GlobalInterfaceController>();
                    gICscrpt.MAJ_Seat_Robot();
					// The check is on camera_01, but the value is written to the WowCamera_003
					// cached from it in Start.
					if(camera_01 != null)
					{
						wowCamera.maxDistance = maxCamDistance;
					}
				}
			}
		}
	}

    /// <summary>
    /// Gives control back to the humanoid: enables its movement, controller and sender, disables
    /// the robot's, and clears StaticSwitches.LinkedToRobot.
    /// </summary>
    public void controler_robot_off()
    {
        StaticSwitches.LinkedToRobot = false;

        mavUnivMove_00.enabled = true;
        mavUnivMove_01.enabled = false;

        controller_00.enabled = true;
        controller_01.enabled = false;

        ntwkTrSender_00.enabled = true;
        ntwkTrSender_01.enabled = false;
        // StartSending is sent after the sender is enabled, so the humanoid's transform goes out
        // again.
        ntwkTrSender_00.SendMessage("StartSending");

        linkedToR = false;

        // With the example value, the center is back at (0, 1.5, 0).
        controller_00.center = controllerCenterOff;

        mavUnivMove_00.drivingRobot = false;
        mavUnivMove_00.set_vitesse(1);

        // gravityOff and gravityFieldOff are set before InitComponents is called.
        mavUnivMove_00.gravity = gravityOff;
        mavUnivMove_00.gravityField = gravityFieldOff;
        mavUnivMove_00.InitComponents();

        localPlayer.GetComponent<Vitesse>().activate_vitesse_avatar();

        transform.root.gameObject.GetComponent<RobotAnimController>().setdriver_robot(false);

    }

    /// <summary>
    /// Mirror of controler_robot_off: hands movement, controller and transform sending to the robot
    /// and sets StaticSwitches.LinkedToRobot.
    /// </summary>
    public void controler_robot_on()
    {
        StaticSwitches.LinkedToRobot = true;

        mavUnivMove_00.enabled = false;
        mavUnivMove_01.enabled = true;

        controller_00.enabled = false;
        controller_01.enabled = true;

        ntwkTrSender_00.enabled = false;
        ntwkTrSender_01.enabled = true;
        ntwkTrSender_01.SendMessage("StartSending");

        linkedToR = true;

        // The disabled humanoid controller gets the seated center; the robot's own controller
        // center is left as is.
        controller_00.center = controllerCenterOn;

        mavUnivMove_01.drivingRobot = true;
        mavUnivMove_01.gravity = 10;
        mavUnivMove_01.gravityField = true;
        mavUnivMove_01.grounded = true;
        // Example: gravity 10 and a 0.02 s frame give verticalSpeed -0.2, pressing the robot down
        // on its first move.
        mavUnivMove_01.verticalSpeed = -mavUnivMove_01.gravity * Time.deltaTime; //first move presses on the ground, as on each grounded frame
        mavUnivMove_01.InitComponents();


        // Vitesse is handed the robot's move script here; controler_robot_off calls
        // activate_vitesse_avatar instead.
        localPlayer.GetComponent<Vitesse>().activate_vitesse_robot(mavUnivMove_01);
        transform.root.gameObject.GetComponent<RobotAnimController>().setdriver_robot(true);

    }

    /// <summary>
    /// Override used when the local player leaves; does nothing unless seated.
    /// </summary>
    public override void OffSeat() //for the player
    {
        if (seatBusy)
        {
            MakeThePlayerFree();
        }

    }

    //si le seatRobot belongs to a remotRobot, c'est que le joueur distant doit s'y assoir
    public void OffSeat(int spel_owner_id)
    {
        // Only unparents the object named "remote_" plus the id; seatBusy and network receivers
        // stay unchanged.
        if (seatBusy)
        {
            string spel_owner_string = "remote_" + spel_owner_id;
            GameObject remote_c;
            remote_c = GameObject.Find(spel_owner_string);
            if (remote_c != null)
            {
                remote_c.transform.parent = null;

            }
        }

    }

    /// <summary>
    /// Sends a "SpSt" request with the robot root's position, its rotation quaternion's raw x, y,
    /// z, w under keys t, u, v, w, the given animation, the spell code and link 2.
    /// </summary>
    private void SendNetworkLastRobotState(int anim)
    {
        float posxr = transform.root.position.x;
        float posyr = transform.root.position.y;
        float poszr = transform.root.position.z;

        float rotxr = transform.root.rotation.x;
        float rotyr = transform.root.rotation.y;
        float rotzr = transform.root.rotation.z;
        float rotwr = transform.root.rotation.w;
        int link = 2;

        SFSObject spellParams = new SFSObject();
        spellParams.PutUtfString("cmd", "SpSt");
        spellParams.PutInt("anim", anim);
        spellParams.PutUtfString("spellCode", spell_04_Code);
        spellParams.PutFloat("x", posxr);
        spellParams.PutFloat("y", posyr);
        spellParams.PutFloat("z", poszr);
        spellParams.PutFloat("t", rotxr);
        spellParams.PutFloat("u", rotyr);
        spellParams.PutFloat("v", rotzr);
        spellParams.PutFloat("w", rotwr);
        spellParams.PutInt("link", link);

        smartFox.Send(new ExtensionRequest("SpSt", spellParams));
    }

    /// <summary>
    /// Leaving is done in a set order: unparent, send state, hand back control, restore camera,
    /// then clear seatBusy last.
    /// </summary>
    public void MakeThePlayerFree()
    {
        StaticSwitches.LinkedToRobot = false;
        // StaticSwitches.LinkedToRobot is cleared first, and cleared again in controler_robot_off.
        if (localPlayer != null)
        {
            localPlayer.transform.parent = null;
        }
        else
        {
            Debug.Log("localPlayer dans Maketheplayerfree-Robot n'existe pas");
        }
        // Only one seat clone is detached: "152(Clone)" if found, otherwise "152_1(Clone)".
        Transform seat152_4 = transform.root.Find("152(Clone)");
        Transform seat152_5 = transform.root.Find("152_1(Clone)");
        if (seat152_4 != null)
        {
            seat152_4.transform.parent = null;
        }
        else if (seat152_5 != null)
        {
            seat152_5.transform.parent = null;
        }
        avatarAnim.walk_idle_avatar();
        // Must run before controler_robot_off so the robot's current animation is read while the
        // driver is still set.
        SendOnSeat(false);
        controler_robot_off();
        if (camera_01 != null)
        {
            wowCamera.maxDistance = maxCamDistanceOff;
        }
        seatBusy = false;

    }

    /// <summary>
    /// Sendig Network Seat state
    /// </summary>
    /// <param name="onOff"></param>
    private void SendOnSeat(bool onOff)
    {
        // Example: sit sends 1 with anim 0; the next leave sends 2 with the robot's current
        // animation; a leave after that sends 0.
        int anim = 0;
        if (onOff == false)
        {
            if (onOf.Equals("1"))
            {
                onOf = "2";
                anim = transform.root.gameObject.GetComponent<RobotAnimController>().get_no_current_anim_mvnt();
            }
            else
            {
                onOf = "0";
            }
        }
        else
        {
            onOf = "1";
        }
        // The request name and its cmd field are both "onSt".
        SFSObject spellParams = new SFSObject();
        spellParams.PutUtfString("cmd", "onSt");
        spellParams.PutInt("onOf", int.Parse(onOf));
        spellParams.PutInt("anim", anim);
        spellParams.PutUtfString("spellCode", spell_04_Code);
        smartFox.Send(new ExtensionRequest("onSt", spellParams));
    }

    /// <summary>
    /// Receiving Network Seat State from other players
    /// </summary>
    /// <param name="evt"></param>
    private void OnExtensionResponse(BaseEvent evt)
    {
        // cmd and params come from the SmartFox extension response; each case reads its own keys
        // from params.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObject = (SFSObject)evt.Params["params"];
        switch (cmd)
        {
            // Events from the local player are skipped, since its own seat change was already
            // applied locally.
            case "OnSt":
                //attention : ce spellCode doit provenir de la console !
                //attention : cas ou le ownwer dit qu'il est oFS, mais ou le SpSt signale le contraire                
                int playerId = dataObject.GetInt("sid");
                int state = dataObject.GetInt("onOf");
                string spellCode = dataObject.GetUtfString("spellCode");
                if ((playerId != smartFox.MySelf.Id) && (spellCode.Equals("152")))
                {
                    ManageRemotePlayersOnSeat(playerId, state);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// si un autre joueru se met sur ou dans son robot, il faut que je montre a ma console ce que je vois
    /// </summary>
    /// <param name="remotePlayerId">le joueur distant qui a invoqué l'acte</param>
    /// <param name="state">"oui:1" ou "non:0"</param>
    public void ManageRemotePlayersOnSeat(int remotePlayerId, int state)
    {
        //remotePlayerId is the id of the player just sending the SpSt event with seat152 anim
        //1/ find the corresponding seat within my own scene
        GameObject[] remotesRobot = GameObject.FindGameObjectsWithTag("myRobot");
        // The remote humanoid is found by its name "remote_" plus the id, among objects tagged
        // Humanoid.
        GameObject[] remotesPlayers = GameObject.FindGameObjectsWithTag("Humanoid");

        // remotesRobotSeat is reset for each robot, so only a robot whose owner matches gets a
        // PilotSeat.
        Transform remotesRobotSeat152_4 = null;
        Transform remotesRobotSeat152_5 = null;
        Transform remotesRobotSeat = null;
        MA_SpellOwner remotesRobotMA_SpellOwner = null;
        Debug.Log("state = " + state + ", et remotePlayerId = " + remotePlayerId);

        if (remotesPlayers != null)
        {
            foreach (GameObject remotePlayer in remotesPlayers)
            {
                string checkingName = remotePlayer.transform.name;
                Debug.Log(" In RemotePlayersContainer, " + checkingName + " is present !");
                if (checkingName == "remote_"+remotePlayerId)
                {
                    if (remotesRobot != null)
                    {
                        foreach (GameObject robot in remotesRobot)
                        {
                            // Every robot tagged myRobot is checked against the sender's id.
                            remotesRobotSeat = null;
                            // When seated, the owner comes from the robot root; when leaving, from
                            // a seat clone under the remote player's root, which is the robot
                            // while the player is still parented to it.
                            if (state == 1)
                            {
                                Debug.Log("je suis dans remRobot qui existe, avec state == " + state);
                                remotesRobotMA_SpellOwner = robot.transform.root.GetComponent<MA_SpellOwner>();
                            }
                            else
                            {
                                Debug.Log("je suis dans remRobot qui existe, avec state == " + state);
                                remotesRobotSeat152_4 = remotePlayer.transform.root.Find("152(Clone)");
                                remotesRobotSeat152_5 = remotePlayer.transform.root.Find("152_1(Clone)");
                                if(remotesRobotSeat152_4 != null)
                                {
                                    remotesRobotMA_SpellOwner = remotesRobotSeat152_4.GetComponent<MA_SpellOwner>();
                                }
                                if(remotesRobotSeat152_5 != null)
                                {
                                    Debug.Log("je suis dans remRobot_1 qui existe, avec state == " + state);
                                    remotesRobotMA_SpellOwner = remotesRobotSeat152_5.GetComponent<MA_SpellOwner>();
                                }
                            }

                            
                            if (remotesRobotMA_SpellOwner != null)
                            {
                                Debug.Log("ownerScrpt2.ownerCode = " + remotesRobotMA_SpellOwner.ownerCode + ", et remotePlayerId = " + remotePlayerId);
                                if (remotesRobotMA_SpellOwner.ownerCode == remotePlayerId)
                                {
                                    Debug.Log("(ownerScrpt2.ownerCode == remotePlayerId)");
                                    // PilotSeat is a fixed bone path inside the robot's skeleton;
                                    // if the hierarchy differs, Find returns null and the else
                                    // branch below only logs.
                                    remotesRobotSeat =  robot.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head/PilotSeat");
                                }
                            }
                                
                            // The humanoid receiver switches with the robot receiver so only one
                            // of them moves the remote player.
                            NetworkTransformReceiver rP_Ntwe = remotePlayer.GetComponent<NetworkTransformReceiver>();

                            //3/ if the remote player is on seat
                            if (state == 1)
                            {
                                Debug.Log("Dans state == 1, state == " + state);
                            //4/ define if the rp is on the seat152_4 ot on seat152_5
                                if (remotesRobotSeat != null)
                                {
                                    Debug.Log("j'attache le remote player : " + remotePlayer.name + " a son Robot !");
                                    // The robot's receiver is stored in the shared field,
                                    // replacing the one cached in Start.
                                    ntwkTrReceiver_01 = robot.GetComponent<NetworkTransformReceiverRobot>();
                                    rP_Ntwe.enabled = false;  //Humanoid's NetworkReceivedScript
                                    ntwkTrReceiver_01.enabled = true; //Robot's NetworkReceiverScript
                                    ntwkTrReceiver_01.StartReceiving();
                                
                                    // Parent first, then copy the seat's world pose, so the remote
                                    // player sits exactly on the bone.
                                    remotePlayer.transform.parent = remotesRobotSeat.transform;
                                    remotePlayer.transform.position = remotesRobotSeat.transform.position;
                                    remotePlayer.transform.rotation = remotesRobotSeat.transform.rotation;
                                    // Marks the seat component on the PilotSeat bone, not this
                                    // instance, as busy.
                                    remotesRobotSeat.GetComponent<DB_SeatOnMyOwnRobot>().seatBusy = true;
                                    AvatarAnimController remPla_Anim = remotePlayer.GetComponent<AvatarAnimController>();
                                    remPla_Anim.sit_avatar(1);
                                }
                                else
                                {
                                    Debug.Log("remRobotSeat EST null");
                                }
                            }
                            else // means player is turning OFF seat152
                            {
                                // Leaving detaches the remote player on every robot iteration,
                                // whatever that robot's owner is.
                                remotePlayer.transform.parent = null;
                                // Only the robot owned by the sender loses its receiver and busy
                                // flag.
                                if (robot.transform.root.GetComponent<MA_SpellOwner>().ownerCode == remotePlayerId)
                                {
                                    robot.GetComponent<NetworkTransformReceiverRobot>().enabled = false;
                                    robot.GetComponentInChildren<DB_SeatOnMyOwnRobot>().seatBusy = false;
                                }
                                // The humanoid receiver is re-enabled and the player goes back to
                                // the fly idle animation.
                                rP_Ntwe.enabled = true; //desactivating robot's NetworkReceiverScript, reactivating Humanoid's NetworkReceivedScript
                                AvatarAnimController remPla_Anim = remotePlayer.GetComponent<AvatarAnimController>();
                                remPla_Anim.fly_idle_avatar();
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Unsubscribing here and on quit stops a destroyed component from getting later responses on
    /// the shared client.
    /// </summary>
    void OnDestroy()
    {
        UnSubscribeEvents();
    }

    void OnApplicationQuit()
    {
        UnSubscribeEvents();
    }
}
