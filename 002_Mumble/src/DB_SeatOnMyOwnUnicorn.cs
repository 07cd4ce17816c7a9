/*
 * Lets the local player mount a unicorn they own and mirrors other riders. Unlike the shuttle
 * seat, the player is parented under the unicorn's PilotSeat. Control moves by disabling the
 * player's movement script, CharacterController and transform sender and enabling the unicorn
 * root's own. Mounting needs the unicorn's layer-0 clip to be "idle" and no vessel, robot or
 * unicorn link already active. OffSeat sends the unicorn's last pose, then MakeThePlayerFree
 * detaches the player, hands control back and sends the off state. "OnSt" responses whose spell
 * code matches spell_05_Code swap which network receiver, the avatar's or the unicorn's, drives a
 * remote rider.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

[ExecuteInEditMode]
public class DB_SeatOnMyOwnUnicorn: DB_SeatOnMyOwnObject {

	private float controllerradius_off ;
	public float offsetY_seat_player = -0.45f ;
	
	public int maxCamDistance = 10000;	
	public float speedOff = 10f ;
	public float rotateSpeedOff = 1.2f ;
	public float verticalMagOff = 50f ; 
	
	public int maxCamDistanceOff = 10000;
	
	public float gravityOff = 15f;
	public bool gravityFieldOff = true;
	
	/// <summary>
	/// Has no default. It is used both to filter incoming "OnSt" messages and to build the child
	/// name spell_05_Code + "(Clone)".
	/// </summary>
	public string spell_05_Code ;
	
	public bool seatBusy = false ;
	
	////////// TEST PART ///////////////
	private MAv_UniversalMove_01 mavUnivMove_00 ;	
	private MAv_UniversalMove_01 mavUnivMove_01 ;	
	
	/// <summary>
	/// The _00 fields belong to the local player and the _01 fields to the unicorn root;
	/// controler_unicorn_on and controler_unicorn_off swap which side is enabled.
	/// </summary>
	private CharacterController controller_00 ; // for local player
	private CharacterController controller_01 ; // for unicorn
	
	private NetworkTransformSender ntwkTrSender_00 ; // for local player
	private NetworkTransformSender ntwkTrSender_01 ; // for unicorn
	
	private AvatarAnimController avatarAnim ; // for local player
	
	
	private WowCamera_003 wowCamera ; 
	
	private GameObject localPlayer ;
	private GameObject camera_01 ;
	
	private bool onOff = false ;
	private int onOf = 0 ;
	
	private SmartFox smartFox = new SmartFox();
	
	private int unicornId ;
	
	public bool readyToFire ;
	public bool debug ;

	////////// METHODS ///////////////
	
	void SubscribeEvents() {
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	void UnSubscribeEvents() {
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	void Awake (){
		if(SFS2X_Connection.IsInitialized){
			smartFox = SFS2X_Connection.Connection ;
		}
		SubscribeEvents() ;
		// Forced here, so the inspector value for maxCamDistance is discarded.
		maxCamDistance = 10000 ;
	}
	
	void Start () {
		camera_01 = GameObject.FindWithTag("MainCamera") ; // should be tagged MainCamera BTW
		localPlayer = GameObject.FindWithTag("Player") ;
		controller_00 = localPlayer.GetComponent<CharacterController>() ;
		// The unicorn root must carry its own CharacterController, MAv_UniversalMove_01 and
		// NetworkTransformSender, because the on/off handover uses them without null checks.
		controller_01 = transform.root.GetComponent<CharacterController>() ;
		mavUnivMove_00 = localPlayer.GetComponent<MAv_UniversalMove_01>() ;
		mavUnivMove_01 = transform.root.GetComponent<MAv_UniversalMove_01>() ;
		ntwkTrSender_00 = localPlayer.GetComponent<NetworkTransformSender>() ;
		ntwkTrSender_01 = transform.root.GetComponent<NetworkTransformSender>() ;
		
		
		wowCamera = camera_01.GetComponent<WowCamera_003>() ;
	} // fin start
	
	// Update is called once per frame
	void Update () {
		if( smartFox != null){
			// ProcessEvents dispatches queued SmartFox events, which is how OnExtensionResponse
			// gets called.
			smartFox.ProcessEvents();
		}// fin sfs events run
	} // fin fct update
	
	
	void FixedUpdate () {
	
		if(Input.GetMouseButtonUp(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
				
				if( hit.collider.tag == "Unicorn") {
                	hit.collider.SendMessage("OnMouseUp");
				}// fin if self object
            }
        }
	}//fin fixed update

	void OnMouseUp() {
		// Needs an Animator on the root with at least one clip playing on layer 0, because element
		// 0 of the clip info is read directly.
		string nameAnim = transform.root.gameObject.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name ;
		if( (nameAnim.Equals("idle")) && (StaticSwitches.LinkedToVessel == false) && (StaticSwitches.LinkedToRobot == false) && (StaticSwitches.LinkedToUnicorn == false) ) { 
			
			MA_SpellOwner spellOwner = transform.root.GetComponent<MA_SpellOwner>();
			if( spellOwner != null) { 
		
				unicornId = spellOwner.ownerCode ;
				// Same ownership rule as the shuttle: the owner code must equal this client's user
				// id, and the seat must be free.
				if( unicornId == smartFox.MySelf.Id && ! seatBusy ) { 
					
					GameObject root = transform.root.gameObject ;
					// FindInChildren searches the whole hierarchy, inactive objects included, so
					// PilotSeat may sit at any depth under the root.
					GameObject pilotSeatTest = FindInChildren(root, "PilotSeat") ;
					localPlayer.transform.position = pilotSeatTest.transform.position + new Vector3(0f, offsetY_seat_player, 0f);
					localPlayer.transform.rotation = transform.root.rotation ;
					seatBusy = true ;
					avatarAnim = localPlayer.GetComponentInChildren<AvatarAnimController>() ;
					avatarAnim.sit_avatar(2f) ;
					// The opposite direction from the shuttle: here the player becomes a child of
					// the seat. SendNetworkLastUnicornState tests exactly this with
					// localPlayer.IsChildOf.
					localPlayer.transform.parent = pilotSeatTest.transform ;	
					
					SendOnSeat( true) ;
					
					StaticSwitches.walking = false ; // launch player actionRock
					
					controler_unicorn_on() ;
					
					GameObject gic = GameObject.FindWithTag("GlobalInterfaceController");
					GlobalInterfaceController gicScrpt = gic.GetComponent<GlobalInterfaceController>();
					gicScrpt.MAJ_Seat_Unicorn() ;
					
					if( camera_01 != null) {
						wowCamera.maxDistance = maxCamDistance ; // normalement pas utile maintenant		
					}// gestion camera ->zoom distance 
					
					NetworkTransformSender transformSender = localPlayer.GetComponent<NetworkTransformSender>() ;
					if(transformSender) { 
						transformSender.ForceSendTransform() ;
					}// fin if
					
				}// fin if
			}// fin if spellOwner != null
		}// fin if avatar walking or comming (cf left walk too)
	}// fin method on mouse up
	
	
	
	/// <summary>
	/// From here the unicorn root moves and broadcasts its transform while the player's own
	/// components are idle. Vitesse is given the unicorn's movement script.
	/// </summary>
	public void controler_unicorn_on () {
		
		StaticSwitches.LinkedToUnicorn= true ;
		
		mavUnivMove_00.enabled = false ;
		mavUnivMove_01.enabled = true ;
		controller_00.enabled = false ;
		controller_01.enabled = true ;
		
		ntwkTrSender_00.enabled = false ;
		ntwkTrSender_01.enabled = true ;
		// The newly enabled sender is told by message to begin sending, so other clients start
		// receiving the unicorn's transform.
		ntwkTrSender_01.SendMessage("StartSending") ;
		
		mavUnivMove_01.humanoid = true ;
		mavUnivMove_01.gravity = 0f ;
		mavUnivMove_01.gravityField = false ;
		mavUnivMove_01.grounded = false ;
		
		mavUnivMove_00.drivingUnicorn = true ;
		
		transform.root.gameObject.GetComponent<UnicornAnimController>().setdriver_unicorn( true) ;
		
		localPlayer.GetComponent<Vitesse>().activate_vitesse_unicorn(mavUnivMove_01) ;
	}
	
	/// <summary>
	/// Restores the player's components and gravity values from the Off fields, and starts the
	/// player's sender again.
	/// </summary>
	public void controler_unicorn_off () {
		
		StaticSwitches.LinkedToUnicorn= false ;

		mavUnivMove_00.enabled = true ;
		mavUnivMove_01.enabled = false ;
		controller_00.enabled = true ;
		controller_01.enabled = false ;
		
		ntwkTrSender_00.enabled = true ;
		ntwkTrSender_01.enabled = false ;
		ntwkTrSender_00.SendMessage("StartSending") ;
		
		mavUnivMove_00.drivingUnicorn = false ;
		
		mavUnivMove_00.gravity = gravityOff ;
		mavUnivMove_00.gravityField = gravityFieldOff ;

		transform.root.gameObject.GetComponent<UnicornAnimController>().setdriver_unicorn( false) ;
		
		localPlayer.GetComponent<Vitesse>().activate_vitesse_avatar() ;
	}


	
	public override void OffSeat() {
		if( seatBusy) { 
			// Sends the pose before MakeThePlayerFree removes the parenting that the IsChildOf
			// test relies on.
			SendNetworkLastUnicornState() ;
			MakeThePlayerFree() ;
		}// fin if seatBusy etc...
	}// fin method OffSeat
	
	private void SendNetworkLastUnicornState () {
		 
		GameObject[] myUnicorns = GameObject.FindGameObjectsWithTag ("myUnicorn");
		foreach (GameObject myUnicorn in myUnicorns) { 
			// Only the unicorn that currently holds the local player in its hierarchy is reported.
			// Its rotation goes out as quaternion components t, u, v and w.
			bool on = localPlayer.transform.IsChildOf(myUnicorn.transform) ;
			if( on) {
				
				string animationToLaunch = string.Empty ;
				
				float xPos = myUnicorn.transform.position.x ;
				float yPos = myUnicorn.transform.position.y ;
				float zPos = myUnicorn.transform.position.z ;
				
				float xRot = myUnicorn.transform.rotation.x ;
				float yRot = myUnicorn.transform.rotation.y ;
				float zRot = myUnicorn.transform.rotation.z ;
				float wRot = myUnicorn.transform.rotation.w ;
				
				int link = 2 ; // see in main server side script, not used here (old server) 

				ISFSObject dataObj = new SFSObject ();
				dataObj.PutUtfString ("cmd", "SpSt");
				dataObj.PutUtfString ("anim", animationToLaunch);
				dataObj.PutUtfString("spellCode", this.spell_05_Code) ; // 05			
				dataObj.PutFloat ("x", xPos);
				dataObj.PutFloat ("y", yPos);
				dataObj.PutFloat ("z", zPos);
				dataObj.PutFloat ("t", xRot);
				dataObj.PutFloat ("u", yRot);
				dataObj.PutFloat ("v", zRot);
				dataObj.PutFloat ("w", wRot);
				dataObj.PutInt ("link", link);		 
				smartFox.Send(new ExtensionRequest ("SpSt", dataObj));
				
			}// fin if
		}// fin for each
		
	}// fin method SendNetworkLastUnicornState

	
	
	
	public void MakeThePlayerFree() {
		// Detaching comes first, so the player stops following the unicorn before its own
		// controller is enabled again.
		localPlayer.transform.parent = null ; // // root	
		
		controler_unicorn_off () ;
		
		// Sends 2 right after a seat (onOf was 1), and 0 on any later call.
		SendOnSeat( false) ;
		
		if( camera_01 != null) {
			wowCamera.maxDistance = maxCamDistanceOff ; // normalement pas utile maintenant
		}		
		seatBusy = false ;
		StaticSwitches.LinkedToUnicorn = false ;
		
		if( avatarAnim != null) {
			avatarAnim.walk_idle_avatar() ;
		}	
		
	}// fin method
	

	/// <summary>
	/// onOf moves the same way as on the shuttle: true gives 1, the first false after that gives 2,
	/// and any other false gives 0.
	/// </summary>
	private void SendOnSeat( bool onOff ) {
		
		if( onOff == false ) {
			if( onOf == 1) { 
				onOf = 2 ; // player and unicorn are ready to take off
			}else {
				onOf = 0 ; // off
			}	
		}else{
			onOf = 1 ; // on
		}// onOff == false
		
		ISFSObject onSeatObj = new SFSObject() ;
		onSeatObj.PutUtfString("cmd", "onSt") ;
		onSeatObj.PutInt("onOf", onOf) ;
		onSeatObj.PutUtfString("spellCode", this.spell_05_Code) ; // 05  
		smartFox.Send(new ExtensionRequest("onSt", onSeatObj));
	}// fin method SendOnSeat
	
	
	private void OnExtensionResponse(BaseEvent evt){
		
		string cmd = (string)evt.Params["cmd"];
		ISFSObject dataObj = (SFSObject)evt.Params["params"];
		
		switch(cmd) {
		
			case "OnSt": // seat or off A1
				int remotePlayerId = dataObj.GetInt("sid");
				string spId = dataObj.GetUtfString("spellCode") ; // 05
				int state = dataObj.GetInt("onOf") ; // on == 1, off == 2
				
				if( remotePlayerId != smartFox.MySelf.Id ) {
					// Each unicorn seat whose spell_05_Code matches handles the message, and each
					// one scans every myUnicorn object.
					if(spId.Equals(this.spell_05_Code)) {
						ManageRemotePlayersOnSeat(remotePlayerId, state) ;
					}// fin if
				}// fin if
				
				break ;
			
		}// fin switch
		
	}// fin method
	
	/// <summary>
	/// State 1 seats the named remote avatar on the PilotSeat of the unicorn its id owns. It hands
	/// network updates from the avatar's receiver to the unicorn's, and marks that unicorn's own
	/// seat busy. Any state other than 1 reaches the branch at the end, which reverses all of this
	/// for the unicorn owned by that id.
	/// </summary>
	public void ManageRemotePlayersOnSeat(int remotePlayerId, int state ) {
		
		GameObject[] myUnicorns = GameObject.FindGameObjectsWithTag ("myUnicorn");
		GameObject[] remotePlayers = GameObject.FindGameObjectsWithTag ("Humanoid");
		Transform link_test_A = null ; 
		Transform link_test_B = null ; 
		Transform pilotSeatTest = null ; 
		if( remotePlayers != null) { 
			foreach (GameObject remotePlayer in remotePlayers) { 
				string nom = remotePlayer.transform.name ;
				if( nom == ("remote_" + remotePlayerId) ) { 
					if( myUnicorns != null) {
						foreach (GameObject myUnicorn in myUnicorns) {
					
							pilotSeatTest = null ;
							MA_SpellOwner mSpellOwner = null ;
							if( state == 1 ) { // seat
								mSpellOwner = myUnicorn.transform.root.GetComponent<MA_SpellOwner>() ;
							}else if( state == 0 ) {
								// For state 0, ownership is read from a clone child of the avatar
								// named after spell_05_Code; for state 2, mSpellOwner stays null.
								string spellCode = spell_05_Code + "(Clone)" ;
								link_test_A = remotePlayer.transform.Find(spellCode) ;
								if( link_test_A != null) {
									mSpellOwner = link_test_A.GetComponent<MA_SpellOwner>() ;
								}
							}															
							
							if( mSpellOwner != null ) { 
								if( mSpellOwner.ownerCode == remotePlayerId) { // attention dans version finale, ownerCode -1 si pas de possesseur
									pilotSeatTest = FindInChildren(myUnicorn, "PilotSeat").transform ;
								}// fin if
							}// fin if mSpellOwner			

							if( state == 1 ) { //  seat
								if( pilotSeatTest != null) {

									remotePlayer.transform.position = pilotSeatTest.transform.position + new Vector3(0f, offsetY_seat_player, 0f) ;
									remotePlayer.transform.rotation = myUnicorn.transform.root.rotation ;
									remotePlayer.transform.parent = pilotSeatTest.transform ;
									AvatarAnimController remoteAnim = remotePlayer.GetComponentInChildren<AvatarAnimController>() ;
									remoteAnim.sit_avatar(2f) ;

									NetworkTransformReceiver receiver00 = remotePlayer.GetComponent<NetworkTransformReceiver>();
									receiver00.enabled = false ;
									NetworkTransformReceiverUnicorn receiver01 = myUnicorn.GetComponent<NetworkTransformReceiverUnicorn>();
									receiver01.enabled = true ;
									receiver01.StartReceiving();
									
									AudioSource thruster = myUnicorn.GetComponent<AudioSource>() ;
									// Raises the priority of the ridden unicorn's AudioSource to
									// 80.
									thruster.priority = 80 ;
									
									myUnicorn.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>().seatBusy = true ; // the remote player's unicorn, not this seat
									
									// Requires a GameObject named NetworkController carrying
									// DB_PlayerSpawnController_02. It asks that player to resend
									// their transform so the new seated pose shows at once.
									GameObject netCtrl = GameObject.Find("NetworkController") ;
									DB_PlayerSpawnController_02 instNetCtrlScrpt = netCtrl.GetComponent<DB_PlayerSpawnController_02>() ;
									instNetCtrlScrpt.ForceRemotePlayerToSendTransform(remotePlayerId);
									
								}// fin if
					
							}else if( myUnicorn.transform.root.GetComponent<MA_SpellOwner>().ownerCode == remotePlayerId ) { // the unicorn the remote player leaves
								// Runs for the unicorn whose root owner is the leaving player,
								// whether state is 0 or 2.
								remotePlayer.transform.parent = null ; // root

								// anim idle for both
								AvatarAnimController remoteAnim = remotePlayer.GetComponentInChildren<AvatarAnimController>() ;
								remoteAnim.fly_idle_avatar() ;
						
								NetworkTransformReceiverUnicorn receiver01 = myUnicorn.GetComponent<NetworkTransformReceiverUnicorn>();
								receiver01.enabled = false ;
								NetworkTransformReceiver receiver00 = remotePlayer.GetComponent<NetworkTransformReceiver>();
								receiver00.enabled = true ;	
								// The avatar's own receiver takes over again once the unicorn's
								// receiver is disabled.
								receiver00.StartReceiving();
								
								UnicornAnimController uAC = myUnicorn.GetComponent<UnicornAnimController>() ;
								uAC.setdriver_unicorn(false) ;
								
								myUnicorn.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>().seatBusy = false ;						
							}// fin state == 1
					
						}// fin foreach myUnicorn
					}// fin if myUnicorns != null
				}// fin if id remote player == nom remotePlayer
			}// fin foreach remotePlayer		
		}// fin if remotePlayers	
	}// fin method
	
	
	/// <summary>
	/// Walks the object itself and all descendants, inactive ones included, in the order
	/// GetComponentsInChildren returns them. It returns the first exact name match, or null when
	/// none matches.
	/// </summary>
	public static GameObject FindInChildren(GameObject gameObject, string name)
    {
        foreach (Transform transform in gameObject.GetComponentsInChildren<Transform>(true))
        {
            if (transform.name == name)
            {
                return transform.gameObject;
            }
        }

        return null;
    }// fin method
	
	/// <summary>
	/// Removes the listener from the shared connection when this component is destroyed or the
	/// application quits.
	/// </summary>
	void OnDestroy() {
		UnSubscribeEvents();
	}
	
	void OnApplicationQuit() {
		UnSubscribeEvents();
	}

} // fin classe
