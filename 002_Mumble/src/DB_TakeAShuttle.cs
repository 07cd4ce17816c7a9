/*
 * Lets the local player board a shuttle by clicking this seat. Awake takes the shared SmartFox
 * connection, or a new instance if none is initialized, and reads the parent's tag; Start then
 * uses that tag to find the vehicle and derive the shuttle number, so Awake must run first. On the
 * first click the player is placed on the seat, the shuttle root is parented under the player, and
 * movement and camera switch to vehicle mode before an "AdSh" request is sent. A delayed coroutine
 * can put a numbered shuttle back on its parking pose.
 */
using Sfs2X;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class DB_TakeAShuttle : MonoBehaviour {

	//Valeurs par défaut pour les paramètres de déplacement modifiable par les inspecteurs d'objets
	public float	DelayBeforeShuttleOnParking = 2;
	/// <summary>
	/// speed, rotateSpeed and verticalMag are handed to set_speed when boarding; maxCamDistance
	/// goes to the follow camera.
	/// </summary>
	public float	speed = 1000f;
	public float 	rotateSpeed = 2f;
	public float	verticalMag = 200f;
	public int 		maxCamDistance = 10000;

	public Vector3	controllerCenterOn;

	public float	speedOff = 10f;
	public float 	rotateSpeedOff = 1.2f;
	public float	verticalMagOff = 50f;
	public int 		maxCamDistanceOff = 10000;
	public float	gravityOff = 15f;
	public bool		gravityFieldOff = true;
	public GUISkin 	gSkin;
	public Texture 	buttonTexture;


	private string		vehicleTagName = string.Empty;
	public Vector3 		controllerCenterOff;
	private	string		loginErrorMessage = string.Empty;
	/// <summary>
	/// Once true, further clicks do nothing and Update replays the sit animation every frame.
	/// </summary>
	public  bool 		seatBusy = false;

	private MAv_UniversalMove_01	mavUnivMove;
	private AvatarAnimController	avatarAnim;
	private WowCamera_003 			wowCamera;
	private DB_RemoteShuttle 		remShutScrpt;

	private CharacterController 	controller;
	private GameObject 		localPlayer;
	private GameObject 		vehicle;
	private GameObject 		camera_01;

	private string			shuttleNr;


	public bool 	debug = false;
	private SmartFox 	smartFox;

	#region METHODS
	private void 			SubscribeEvents() 
	{
	}

	private void 			UnSubscribeEvents() 
	{
	}

	private void 			Awake() 
	{
		SubscribeEvents();
		// Without an initialized shared connection a separate SmartFox instance is created, so
		// requests here only reach the server through the shared one.
		if (SFS2X_Connection.IsInitialized) 		smartFox = SFS2X_Connection.Connection;
		else 										smartFox = new SmartFox();
		
		// Read in Awake because Start needs it for the vehicle lookup and shuttleNr; a seat with
		// no parent throws here.
		vehicleTagName = transform.parent.tag;

		//Coordonnee du collider de vol dans le shuttle
		controllerCenterOn = new Vector3(0f, -5f, -24f);
		controllerCenterOff = new Vector3(0f, 0.75f, 0f);
	}


	private void 			Start() 
	{
		camera_01 = GameObject.FindWithTag ("MainCamera");
		localPlayer = GameObject.FindWithTag ("Player");
		// Start assumes a "Player"-tagged object exists and carries a CharacterController.
		controller = (CharacterController) localPlayer.GetComponent (typeof(CharacterController));
		mavUnivMove = (MAv_UniversalMove_01) localPlayer.GetComponent (typeof(MAv_UniversalMove_01));
		remShutScrpt = (DB_RemoteShuttle)localPlayer.GetComponent (typeof(DB_RemoteShuttle));

		// FindWithTag returns the first active object carrying the parent's tag.
		vehicle = GameObject.FindWithTag (vehicleTagName);
		wowCamera = (WowCamera_003) camera_01.GetComponent (typeof(WowCamera_003));
	
		// Strips the 8-character "vehicle_" prefix, e.g. tag "vehicle_07" gives "07", the same
		// form ReplaceShuttleOnParking expects; a tag shorter than 8 characters throws.
		shuttleNr = vehicleTagName.Remove (0,8) ;
	}


	private void 			Update() 
	{

		if (seatBusy) 	{
			// avatarAnim is only assigned in OnMouseDown, so it stays null until the player has
			// boarded.
			if (avatarAnim != null) 														// !!!! pb, le joueur local n'a pas forcement le tag Player !!!!!
				avatarAnim.sit_down_avatar();
			else {
				print (" dans MoveVehicleMonoPlay, pas trouvé SimpleMove06_Anims");
			}
		}
	}


	private void 				OnMouseDown() 										// Si vaisseau de type shuttle*******
	{  
		if (!seatBusy) {																// on repositionne le joueurlocal, complétement à l'intérieur du shuttle pour prise des commendes dans le cockpit
			// The player is moved onto the seat pose before the reparenting below, so the shuttle
			// keeps its world pose while becoming a child of the player.
			localPlayer.transform.position = transform.position ;
			localPlayer.transform.rotation = transform.rotation ;
			seatBusy		= true;
			avatarAnim 		= (AvatarAnimController) localPlayer.GetComponentInChildren (typeof(AvatarAnimController));
			// The whole shuttle hierarchy now follows the player, so moving the player flies the
			// shuttle.
			transform.root.parent = localPlayer.transform ;
			// Uses the Awake value (0, -5, -24), moving the collider away from the avatar's own
			// center.
			controller.center = controllerCenterOn;

			// The server is told after local state has already changed; nothing waits for a reply.
			SendChoosenShuttle(shuttleNr) ;

			if (mavUnivMove != null) {													// Gestion déplacements cotés joueur
				mavUnivMove.drivingVehicle 	= true;
				mavUnivMove.set_speed(speed, rotateSpeed, verticalMag);
				// No gravity so the shuttle can hold altitude while driven.
				mavUnivMove.gravity			= 0f;
				mavUnivMove.gravityField	= false;
			}

			if (camera_01 != null) {													// caméra autonome derriere le shuttle
				// Raises the camera's follow distance (10000 by default) so the shuttle stays in
				// view.
				wowCamera.maxDistance = maxCamDistance;
			}
		}
	}

	#endregion METHODS

	// Send choosen shuttle to GameServer to be recorded to right Room UserVariable. 
	private void					SendChoosenShuttle(string shuttle)
	{
		// The command name is repeated under "cmd" and as the extension request name, with the
		// shuttle number as its only data.
		ISFSObject sfsObject = new SFSObject ();
		sfsObject.PutUtfString ("cmd", "AdSh");
		sfsObject.PutUtfString ("shuttle", shuttle);

		ExtensionRequest request = new ExtensionRequest ("AdSh", sfsObject);
		smartFox.Send (request);
	}

	// Send left shuttle to GameServer. 
	private void					SendShuttleLeft(string shuttle)
	{
		ISFSObject sfsObject = new SFSObject ();
		sfsObject.PutUtfString ("cmd", "DlSh");
		sfsObject.PutUtfString ("shuttle", shuttle);

		ExtensionRequest request = new ExtensionRequest ("DlSh", sfsObject);
		smartFox.Send (request);
	}

	/// <summary>
	/// Coroutine, to be run with StartCoroutine; waits the given seconds, then looks the shuttle up
	/// by "vehicle_" plus its number.
	/// </summary>
	IEnumerator 			ReplaceShuttleOnParking(string shutt, float delay)
	{
		yield return new WaitForSeconds (delay);
		
		GameObject localshuttle = GameObject.FindWithTag ("vehicle_" + shutt);
		if (shutt != null) {
			// Only two-digit strings "01" to "12" have a parking pose; "7" or "13" match no case
			// and the shuttle stays where it is.
			switch (shutt) {
			case("01"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_01_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_01_Rot;
				break;		
			case("02"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_02_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_02_Rot;
				break;		
			case("03"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_03_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_03_Rot;
				break;		
			case("04"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_04_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_04_Rot;
				break;		
			case("05"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_05_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_05_Rot;
				break;		
			case("06"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_06_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_06_Rot;
				break;
			case("07"):  	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_07_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_07_Rot;
				break;
			case("08"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_08_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_08_Rot;
				break;		
			case("09"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_09_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_09_Rot;
				break;		
			case("10"): 	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_10_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_10_Rot;
				break;
			case("11"):  	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_11_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_11_Rot;
				break;
			case("12"):  	
				localshuttle.transform.position = ShuttlesParkingPositions.vehicle_12_Pos;
				localshuttle.transform.rotation = ShuttlesParkingPositions.vehicle_12_Rot;
				break;
			}		
		}
	}	

	#region UNITY_CALLBACKS
	private void				OnApplicationQuit()
	{
		UnSubscribeEvents();
	}

	#endregion

}
