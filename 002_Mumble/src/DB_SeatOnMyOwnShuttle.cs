/*
 * Lets the local player sit in the pilot seat of a shuttle they own, and mirrors other players
 * doing the same. A click on a pilot seat checks ownership, moves the player onto the seat,
 * parents the whole shuttle under the player, switches the player's movement to shuttle settings
 * and sends an "onSt" request to the server. OffSeat first sends the shuttle's last pose as an
 * "SpSt" request, then detaches the shuttle and restores walking settings. Incoming "OnSt"
 * responses about other players are handled in OnExtensionResponse, which only runs because Update
 * pumps ProcessEvents on the connection chosen in Awake.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;

[ExecuteInEditMode]
public class DB_SeatOnMyOwnShuttle: DB_SeatOnMyOwnObject {

	/// <summary>
	/// Start overwrites this with 10000, so an inspector value does not survive into play.
	/// </summary>
	public int maxCamDistance = 10000;
	public int maxCamDistanceOff = 10000;
	
	public float gravityOff = 15f;
	public bool gravityFieldOff = true;
	
	/// <summary>
	/// Start sets this to (0, -1, 10) and captures the Off value from the player's controller, so
	/// controler_shuttle_off can restore the original centre.
	/// </summary>
	public Vector3 controllerCenterOn ;
	public Vector3 controllerCenterOff ;
	
	public string spell_03_Code = "151" ;
	
	/// <summary>
	/// Keeps OnMouseUp from seating twice, and lets OffSeat do nothing when nobody is seated.
	/// </summary>
	public bool seatBusy = false ;
	
	////////// TEST PART ///////////////
	
	private MAv_UniversalMove_01 mavUnivMove ;	
	private AvatarAnimController avatarAnim ; // for local player
	private WowCamera_003 wowCamera ; 
	private CharacterController controller ; // for local player
	private GameObject localPlayer ;
	private GameObject camera_01 ;
	
	private bool onOff = false ;
	/// <summary>
	/// Seat state last sent to the server: 1 when seated, 2 on the first leave after sitting, 0
	/// otherwise (see SendOnSeat).
	/// </summary>
	private int onOf = 0 ;
	
	/// <summary>
	/// Awake replaces this with the shared connection when it is initialized; otherwise this
	/// unconnected instance is kept.
	/// </summary>
	private SmartFox smartFox = new SmartFox();
	
	private int shuttleId ;
	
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
		// Subscribing in Awake means responses can be handled before Start has found the player
		// and camera.
		SubscribeEvents() ;
	}
	
	/// <summary>
	/// Objects tagged MainCamera and Player must exist when Start runs, because their components
	/// are read without null checks.
	/// </summary>
	void Start () {
		camera_01 = GameObject.FindWithTag("MainCamera") ;
		localPlayer = GameObject.FindWithTag("Player") ;
		controller = localPlayer.GetComponent<CharacterController>() ;
		mavUnivMove = localPlayer.GetComponent<MAv_UniversalMove_01>() ;
		wowCamera = camera_01.GetComponent<WowCamera_003>() ;
		
		maxCamDistance = 10000 ;
		controllerCenterOn = new Vector3(0f,-1f,10f) ;
		controllerCenterOff = localPlayer.GetComponent<CharacterController>().center ;
	} // fin start
	
	// Update is called once per frame
	void Update () {
		if( smartFox != null){
			// ProcessEvents dispatches queued SmartFox events, so OnExtensionResponse runs here on
			// the main thread.
			smartFox.ProcessEvents();
		}// fin sfs events run
	} // fin fct update
	
	
	void FixedUpdate () {
	
		if(Input.GetMouseButtonUp(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
				
				// Any instance of this script can forward the click; the seat that was hit then
				// runs its own OnMouseUp, which performs the ownership check.
				if( hit.collider.tag == "pilotSeat") {
                	hit.collider.SendMessage("OnMouseUp");
				}// fin if self object
            }
        }
	}//fin fixed update

	void OnMouseUp() {
		MA_SpellOwner spellOwner = transform.root.GetComponent<MA_SpellOwner>();
		if( spellOwner != null) { 
			shuttleId = spellOwner.ownerCode ;
			// Only the owner may sit: the root's MA_SpellOwner.ownerCode must equal this client's
			// SmartFox user id, and the seat must be free.
			if( shuttleId == smartFox.MySelf.Id && ! seatBusy ) { 
				
				localPlayer.transform.position = transform.position - new Vector3(0f, 0.7f, 0f);
				localPlayer.transform.rotation = transform.rotation ;
				seatBusy = true ;
				avatarAnim = localPlayer.GetComponentInChildren<AvatarAnimController>() ;
				avatarAnim.sit_avatar(1f) ;
				// Parenting the shuttle root under the player makes the shuttle follow the
				// player's movement. SendNetworkLastShuttleState and MakeThePlayerFree depend on
				// this hierarchy.
				transform.root.parent = localPlayer.transform ;	
				
				SendOnSeat( true) ;
				StaticSwitches.walking = false ; // launch player actionRock
				
				GameObject gic = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController gicScrpt = gic.GetComponent<GlobalInterfaceController>();
				gicScrpt.MAJ_Seat_Shuttle() ;
				
				controler_shuttle_on() ;
				
				if( camera_01 != null) {
					wowCamera.maxDistance = maxCamDistance ; // normalement pas utile maintenant		
				}// gestion camera ->zoom distance 
				
				NetworkTransformSender transformSender = localPlayer.GetComponent<NetworkTransformSender>() ;
				if(transformSender) { 
					// Sends the new seated transform at once, so other clients do not wait for the
					// next regular update.
					transformSender.ForceSendTransform() ;
				}// fin if
				
			}// fin if
		}// fin if
	}// fin method on mouse up


	/// <summary>
	/// Moves the controller centre forward to cover the shuttle. It turns off gravity and grounding
	/// and switches the speed profile, but only when the player has MAv_UniversalMove_01.
	/// </summary>
	public void controler_shuttle_on() {
		StaticSwitches.LinkedToVessel= true ;
		controller.center = controllerCenterOn ;

		if( mavUnivMove != null) { 
			mavUnivMove.drivingShuttle = true ;
			mavUnivMove.gravity = 0f ;
			mavUnivMove.gravityField = false ;
			mavUnivMove.grounded = false ;

			localPlayer.GetComponent<Vitesse>().activate_vitesse_shuttle() ;
		}
	}// fin method controler_shuttle_on()

	/// <summary>
	/// Mirrors controler_shuttle_on and restores the centre, gravity and gravity-field values held
	/// in the Off fields.
	/// </summary>
	public void controler_shuttle_off() {
		StaticSwitches.LinkedToVessel= false ;
		controller.center = controllerCenterOff ;
		
		if( mavUnivMove != null) {
			mavUnivMove.drivingShuttle = false ;
			mavUnivMove.gravity = gravityOff ;
			mavUnivMove.gravityField = gravityFieldOff ;
			localPlayer.GetComponent<Vitesse>().activate_vitesse_avatar() ;
		}

	}// fin method controler_shuttle_off()
	
	
	public override void OffSeat() {
		if( seatBusy) { 
			// The pose is sent while the shuttle is still a child of the player, because
			// SendNetworkLastShuttleState only picks a shuttle that passes IsChildOf.
			SendNetworkLastShuttleState() ;
			MakeThePlayerFree() ;
		}// fin if seatBusy etc...
	}// fin method OffSeat


	private void SendNetworkLastShuttleState () {
		 
		GameObject[] myShuttles = GameObject.FindGameObjectsWithTag ("myShuttle");
		// Every shuttle tagged myShuttle is scanned, but only one parented under the local player
		// is reported. The rotation is sent as raw quaternion components in t, u, v and w.
		foreach (GameObject myShuttle in myShuttles) { 
			bool on = myShuttle.transform.IsChildOf(localPlayer.transform) ;
			if( on) {
				
				string animationToLaunch = string.Empty ;
				
				float xPos = myShuttle.transform.position.x ;
				float yPos = myShuttle.transform.position.y ;
				float zPos = myShuttle.transform.position.z ;
				
				float xRot = myShuttle.transform.rotation.x ;
				float yRot = myShuttle.transform.rotation.y ;
				float zRot = myShuttle.transform.rotation.z ;
				float wRot = myShuttle.transform.rotation.w ;
				
				int link = 2 ; // see in main server side script, not used here (old server) 

				ISFSObject dataObj = new SFSObject ();
				dataObj.PutUtfString ("cmd", "SpSt");
				dataObj.PutUtfString ("anim", animationToLaunch);
				dataObj.PutUtfString("spellCode", this.spell_03_Code) ; // 151			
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
		
	}// fin method SendNetworkLastShuttleState

	
	
	
	public void MakeThePlayerFree() {
		// After seating, transform.root is the player, so these direct-child lookups find the
		// attached shuttle by its clone name. Only the first name found is detached.
		Transform link_test_A = transform.root.Find("151(Clone)") ; 
		Transform link_test_B = transform.root.Find("151_1(Clone)") ; 
		if( link_test_A != null) {
			link_test_A.transform.parent = null ; // // root	
		}else if(link_test_B != null) { 
			link_test_B.transform.parent = null ; // // root				
		}
		
		// onOf is 1 at this point, so this sends 2. A second call without sitting again would send
		// 0.
		SendOnSeat( false) ;
		controler_shuttle_off() ;
		
		if( camera_01 != null) {
			wowCamera.maxDistance = maxCamDistanceOff ; // normalement pas utile maintenant
		}		
		seatBusy = false ;
		if( avatarAnim != null) {
			avatarAnim.walk_idle_avatar() ;
		}	
		
	}// fin method
	

	/// <summary>
	/// For example, with onOf at 0: true gives 1; false then gives 2; another false gives 0.
	/// </summary>
	private void SendOnSeat( bool onOff ) {
		
		if( onOff == false ) {
			if( onOf == 1) { 
				onOf = 2 ; // player and shuttle are ready to take off
			}else {
				onOf = 0 ; // off
			}	
		}else{
			onOf = 1 ; // on
		}// onOff == false
		
		ISFSObject onSeatObj = new SFSObject() ;
		onSeatObj.PutUtfString("cmd", "onSt") ;
		onSeatObj.PutInt("onOf", onOf) ;
		onSeatObj.PutUtfString("spellCode", this.spell_03_Code) ; // 151,  
		smartFox.Send(new ExtensionRequest("onSt", onSeatObj));
	}// fin method SendOnSeat
	
	
	private void OnExtensionResponse(BaseEvent evt){
		
		// Only responses whose cmd is "OnSt" are acted on. A player's own echo is ignored, and the
		// spell code is compared with the literal "151", not with spell_03_Code.
		string cmd = (string)evt.Params["cmd"];
		ISFSObject dataObj = (SFSObject)evt.Params["params"];
		
		switch(cmd) {
		
			case "OnSt": // seat or off A1
				int remotePlayerId = dataObj.GetInt("sid");
				string spId = dataObj.GetUtfString("spellCode") ; // 151
				int state = dataObj.GetInt("onOf") ; // on == 1, off == 2
				
				if( remotePlayerId != smartFox.MySelf.Id ) {
					if(spId.Equals("151")) {
						ManageRemotePlayersOnSeat(remotePlayerId, state) ;
					}// fin if
				}// fin if
				
				break ;
			
		}// fin switch
		
	}// fin method
	
	/// <summary>
	/// The remote avatar is matched by its GameObject name "remote_" plus the id, among objects
	/// tagged Humanoid. For state 1, the shuttle whose root owner is that player has its root
	/// parented under the avatar, which sits on its PilotSeat. Any other state detaches the
	/// avatar's clone children and plays the fly-idle animation, once for each myShuttle object
	/// found.
	/// </summary>
	public void ManageRemotePlayersOnSeat(int remotePlayerId, int state ) {
		
		GameObject[] myShuttles = GameObject.FindGameObjectsWithTag ("myShuttle");
		GameObject[] remotePlayers = GameObject.FindGameObjectsWithTag ("Humanoid");
		Transform link_test_A = null ; 
		Transform link_test_B = null ;
		Transform pilotSeatTest = null ; 
		if( remotePlayers != null) { 
			foreach (GameObject remotePlayer in remotePlayers) { 
				string nom = remotePlayer.transform.name ;
				if( nom == ("remote_" + remotePlayerId) ) { 
					if( myShuttles != null) {
						foreach (GameObject myShuttle in myShuttles) {
					
							pilotSeatTest = null ;
							MA_SpellOwner mSpellOwner = null ;
							if( state == 1 ) { // seat
								mSpellOwner = myShuttle.transform.root.GetComponent<MA_SpellOwner>() ;
							}else if( state == 0 ) {
								link_test_A = remotePlayer.transform.Find("151(Clone)") ; 
								link_test_B = remotePlayer.transform.Find("151_1(Clone)") ; 
								if( link_test_A != null) {
									mSpellOwner = link_test_A.GetComponent<MA_SpellOwner>() ;
								}
								if( link_test_B != null) {
									mSpellOwner = link_test_B.GetComponent<MA_SpellOwner>() ;
								}// fin if
							}															
							
							if( mSpellOwner != null ) { 
								if( mSpellOwner.ownerCode == remotePlayerId) { // attention dans version finale, ownerCode -1 si pas de possesseur
									// Transform.Find with a plain name searches direct children
									// only, so PilotSeat must be an immediate child of the
									// shuttle.
									pilotSeatTest = myShuttle.transform.Find("PilotSeat") ;
								}// fin if
							}// fin if mSpellOwner			
	
							if( state == 1 ) { //  seat
								if( pilotSeatTest != null) {
									remotePlayer.transform.position = pilotSeatTest.transform.position ;
									remotePlayer.transform.rotation = pilotSeatTest.transform.rotation ;
									pilotSeatTest.transform.root.parent = remotePlayer.transform ;
									AvatarAnimController remoteAnim = remotePlayer.GetComponentInChildren<AvatarAnimController>() ;
									remoteAnim.sit_down_avatar() ;
								}// fin if
							}else{				
								link_test_A = remotePlayer.transform.Find("151(Clone)") ; 
								link_test_B = remotePlayer.transform.Find("151_1(Clone)") ; 
								if( link_test_A != null) {
									link_test_A.transform.parent = null ; // // root	
								}
								if( link_test_B != null) {
									link_test_B.transform.parent = null ; // // root		
								}//fin if
							// anim idle
							AvatarAnimController remoteAnim = remotePlayer.GetComponentInChildren<AvatarAnimController>() ;
							remoteAnim.fly_idle_avatar() ;								
							}// fin state == 1
					
						}// fin foreach myShuttle
					}// fin if myShuttles != null
				}// fin if id remote player == nom remotePlayer
			}// fin foreach remotePlayer
		}// fin if remotePlayers
	}// fin method

	/// <summary>
	/// Both OnDestroy and OnApplicationQuit remove the listener, so the shared connection stops
	/// calling into a destroyed component.
	/// </summary>
	void OnDestroy() {
		UnSubscribeEvents();
	}
	
	void OnApplicationQuit() {
		UnSubscribeEvents();
	}

} // fin classe
