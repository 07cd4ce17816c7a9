using Sfs2X;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

[ExecuteInEditMode]
public class DB_VesselSeatsManagement_02 : MonoBehaviour {

	private int 		idplayer_onseat = -1 ;

	public 	GameObject 	seat;
	public 	bool 		isPilotSeat ;
	public 	bool 		occupiedSeat ;

	public Vector3 			controllerCenter;

	public 	bool 		debug = false ;
	private GameObject 	localPlayer ;
	public 	GameObject 	vessel ;
	private GameObject 	camera_01 ;
	private GameObject	chairN ;
	
	private GameObject 	remPlayerOnSeat ;

	private GameObject	remotePax ;									// passager distant à virer de son siège
	private GameObject	newPax ;									// passager distant à mettre sur son siège
	private NetworkTransformReceiver 	scriptToDisabled ;
	private NetworkTransformReceiver 	disabledScript ;
	private NetworkTransformSender 		scriptNTS ;
	private MAv_UniversalMove_01		mavUnivMove;
	private AvatarAnimController		avatarAnim;
	private WowCamera_003 				wowCamera ;
	private CharacterController			controller ;

	public	int			id_seater ;

	public bool 		seatBusy = false ;
	public Vector3 		controllerCenterOn;
	public Vector3 		controllerCenterOff;
	private	bool 		oneClick = false ;	
	public	bool 		onChair00 = false ;
	private bool		write = false;
	public  bool 		paxOnSeat = false ;
	
	public	float		sendOffDelay = 10 ;
	public	float 		maxCamDistance = 100f;
	public	float		speedOff = 10f;
	public	float 		rotateSpeedOff = 1.2f;
	public	float		verticalMagOff = 50f;
	public	int			maxCamDistanceOff = 10000;
	public	float		gravityOff = 15f;
	
	private SmartFox 	smartFox = new SmartFox();							// objet alimenté avec la SmartFox finale passé par la séquence Unity, appelant [login] ! 
	private string 		choosenSeat = string.Empty; //récupère title au démarrage, envoyé au serveur de jeu lors du clique pour occuper le siège ;
	public 	string 		seatName = string.Empty; // récupère la slave en train de s'occper du siège à utiliser un peu partout, constitué ainsi : seatOccupier5, seatOccupier6 etc
	private string 		rem_newPaxId = string.Empty; 
	private string 		rem_newPaxSeat = string.Empty; 
	private string 		rem_dbSfsId = string.Empty; 
	private string 		rem_dbSeat = string.Empty ; 
	private string 		rem_LeavingPaxId = string.Empty ; 
	private string 		rem_SeatLeft = string.Empty ; 

	#region METHODS
	private void 			SubscribeEvents() 
	{
		smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
	}

	private void 			UnSubscribeEvents() 
	{
		smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
	}

	private void 			Awake() 
	{
		if (SFS2X_Connection.IsInitialized) 		smartFox = SFS2X_Connection.Connection ;
		SubscribeEvents();
	}

	private void 			OnDestroy() 
	{
		UnSubscribeEvents();
	}


	private void 			Start() 
	{
		seat = gameObject;
		
		seatName = transform.name ;										// alimente la variable seatName, locale à ce script, avec le nom du gameObject en cours (chair00 par exemple...)
		camera_01 = GameObject.FindWithTag ("MainCamera");
		localPlayer = GameObject.FindWithTag ("Player") ;				// tagger le joueur sur lequel le gameObject [localPlayer] est parenté même si c'est le Viewer.
		wowCamera = (WowCamera_003) camera_01.GetComponent (typeof(WowCamera_003));
		
	}


	private void 			Update() 
	{
		if (smartFox != null) 			smartFox.ProcessEvents();
	}


	private void				OnMouseUp()	
	{	
		attribuer_siege () ;
	}
	#endregion METHODS

	#region SFSOBJECT_INTERACCTIONS

	#endregion SFSOBJECT_INTERACCTIONS


	#region SEATS_ATTRIBUTION
	public bool					attribuer_siege()														// appele coté joueur et télécommande
	{	
		controller 			= (CharacterController) localPlayer.GetComponent (typeof(CharacterController));

		controllerCenterOn	= controllerCenter;
 		
		if (!StaticSwitches.LinkedToVessel && !StaticSwitches.LinkedToRobot && !StaticSwitches.LinkedToUnicorn) 
		{	
			if (!seatBusy && !occupiedSeat)																// siege pas encore occupé, on s'installe !
			{ 
				controllerCenterOff = (localPlayer.GetComponent (typeof(CharacterController)) as CharacterController).center;
				scriptNTS 			= localPlayer.GetComponent<NetworkTransformSender>();
				mavUnivMove 		= (MAv_UniversalMove_01) localPlayer.GetComponent (typeof(MAv_UniversalMove_01));
				if (isPilotSeat) 
				{																						// si pilot chair
					if (StaticSwitches.levelCode.Equals ("111111"))	
					{
							vessel.GetComponent<DB_FlyShipCentralCommand>().id_pilote = StaticSwitches.sfs_id;

							vessel.GetComponent<DB_FlyShipCentralCommand>().update_position_quand_seatoff = true;		// pour mise à jour position si quitte la chaise pilote
							localPlayer.transform.position 		= transform.position - new Vector3(0,0.7f,0);
							localPlayer.transform.rotation 		= transform.rotation ;
							seatBusy							= true ;
							onChair00							= true ;
														
							vessel.transform.parent 			= localPlayer.transform;

							avatarAnim 			= (AvatarAnimController) localPlayer.GetComponentInChildren (typeof(AvatarAnimController));
							avatarAnim.sit_avatar(1f);	//bool assis

							string 				thisseatName = seat.name;		// récupère le nom du siege occupé
							write								= true ;		// true = on écrit notre avatar sure le siège
							SendChoosenSeat(thisseatName, write);				// on prévient le gameServerManager sur quel siège, en mode écrire notre avatar

							controler_vessel_on();
							
							vessel.tag 							= DB_FlyShipCentralCommand.tag_vessel_in_translation;
							id_seater 							= StaticSwitches.sfs_id ;				// investit la boutique de notre identité 

							GameObject 					cical 		= GameObject.FindWithTag("GlobalInterfaceController");
							GlobalInterfaceController	gic 		= cical.GetComponent<GlobalInterfaceController>(); 
							gic.MAJ_Seat_Great_Shuttle(this);
							gic.activer_menu_Mounts(false);

							return (true);
					}
				} 		else 	
				{																						// pas pilot chair								
						StaticSwitches.LinkedToVessel						= true;
						localPlayer.transform.position 		= transform.position;
						localPlayer.transform.rotation 		= transform.rotation ;
						seatBusy							= true ;									// siege pris
						Transform 					parentTransform 		= transform ;
		
						avatarAnim 			= (AvatarAnimController) localPlayer.GetComponentInChildren (typeof(AvatarAnimController));
						avatarAnim.sit_avatar(1f);	//bool assis

						localPlayer.transform.parent 		= parentTransform ;
						localPlayer.transform.localPosition = new Vector3(0f,0.2f,0.2f) ;
						
						onChair00 							= false ;
						write								= true ;
						string 						thisseatName 			= seatName;	
						SendChoosenSeat(thisseatName, write);

						localPlayer.tag 					= "passenger" ;

						(localPlayer.GetComponent (typeof(MAv_UniversalMove_01)) as	MAv_UniversalMove_01).enabled = false ;	

						scriptNTS.enabled = false ;

						vessel.tag							= DB_FlyShipCentralCommand.tag_vessel_in_translation;
						id_seater 							= StaticSwitches.sfs_id ;				// investit la boutique de notre identité 

						GameObject 					cical 		= GameObject.FindWithTag("GlobalInterfaceController");
						GlobalInterfaceController	gic 		= cical.GetComponent<GlobalInterfaceController>(); 
						gic.MAJ_Seat_Great_Shuttle(this);
						gic.activer_menu_Mounts(false);
						return (true);
				}
			}	else if (seatBusy && id_seater == StaticSwitches.sfs_id)	{	// idem 		

				return (true);
			} 
		} 
		return (false);
	}

	public void					controler_vessel_on()
	{
		StaticSwitches.LinkedToVessel						= true;
		StaticSwitches.walking 				= false ;

		controller.center 					= controllerCenterOn;
		if (mavUnivMove != null) 
		{																					// Gestion déplacements coté joueur
			mavUnivMove.drivingShuttle 	= true;
			mavUnivMove.gravity			= 0f;
			mavUnivMove.gravityField	= false;
			mavUnivMove.InitComponents ();	

			localPlayer.GetComponent <Vitesse> ().activate_vitesse_vessel ();						// inhibe l'action des vitesses d'avatar
		}
	}
	public void 				controler_vessel_off()												// sort le passager du bateau mais pas du siège
	{						
		StaticSwitches.LinkedToVessel						= false;
		StaticSwitches.walking 				= true ;

		controller.center					= controllerCenterOff;
		if (mavUnivMove != null) 																// gestion déplacements coté joueur
		{																						

			mavUnivMove.drivingShuttle  	= false;
			mavUnivMove.gravity 			= 15f;
			mavUnivMove.gravityField		= true;
			mavUnivMove.InitComponents ();	

			localPlayer.GetComponent <Vitesse> ().activate_vitesse_avatar ();						// reactive l'action des vitesses d'avatar


			(localPlayer.GetComponent(typeof(CharacterController)) as CharacterController) .enabled= true ;
	
		}	
	}

	private void 				SendChoosenSeat(string seatName, bool write)	
	{
		// on décape le nom pour ne garder que la position logique de level Unity
		choosenSeat = seatName.Remove (0,5);
		
		ISFSObject 						sfsObject = new SFSObject();
		
		sfsObject.PutUtfString			("cmd", "AdSt");
		sfsObject.PutUtfString			("choosenSeat", choosenSeat);
		sfsObject.PutUtfString			("shipID", vessel.name);
		sfsObject.PutUtfString			("base", Application.productName);

		ExtensionRequest 					request = new ExtensionRequest("AdSt", sfsObject);

		smartFox.Send(request);	
	} 
	 
	public void					OffSeat()
	{	
		if (onChair00) {
			vessel.GetComponent<DB_FlyShipCentralCommand>().UpdateVesselPosition();
			vessel.transform.parent					= null;
			controler_vessel_off();
			onChair00 								= false ;
			avatarAnim.walk_idle_avatar();										// retour walk
			vessel.tag 								= DB_FlyShipCentralCommand.tag_vessel_libre;

			VisiteGuidee scrptVG 					= vessel.GetComponent<VisiteGuidee>();	
			if (scrptVG != null)			scrptVG.interrompre_visite();
		} else {
			localPlayer.transform.parent = null;											// dé parente le pax du siege
			localPlayer.tag					= "Player" ;
			(localPlayer.GetComponent(typeof(MAv_UniversalMove_01)) as MAv_UniversalMove_01).enabled = true ;

			localPlayer.GetComponent<NetworkTransformSender>().enabled				= true ;
			localPlayer.GetComponent<NetworkTransformSender>().SendMessage ("StartSending");

			avatarAnim.walk_idle_avatar();										// retour walk
		}

		GameObject 						cical	= GameObject.FindWithTag("GlobalInterfaceController");
		GlobalInterfaceController		gic 	= (GlobalInterfaceController) cical.GetComponent (typeof(GlobalInterfaceController)) ; 
		gic.activer_menu_Mounts(true);
		
		seatBusy								= false;											// siege devient libre
		AskForUnInstallingPax();																// on informe le Mmo de récupérer notre pax sur siège
		
		StaticSwitches.LinkedToVessel						= false;
	}




	private void 				AskForUnInstallingPax()
	{	
		write										= false;	
		ISFSObject sfsObject = new SFSObject();
		
		sfsObject.PutUtfString		("cmd", "DlSt");
		sfsObject.PutUtfString		("choosenSeat", choosenSeat);
		sfsObject.PutUtfString		("shipID", vessel.name);
		sfsObject.PutUtfString		("base", Application.productName);
			
		ExtensionRequest request = new ExtensionRequest("DlSt", sfsObject);
		
		smartFox.Send(request);
	}



	public void 				InstallRemotePlayersOnSeat			(string remoteNewPaxId, string involvedSeat)				// Passager distant recoit un message serveur pour mise en place sur slot libre (parant la fonction ici !)
	{	
		newPax 										= GameObject.Find("remote_" + remoteNewPaxId);
		
		if (involvedSeat == seat.name) {
			
			occupiedSeat = true;
			seatBusy = true;

			id_seater = int.Parse (remoteNewPaxId);

			if (involvedSeat == "chair00") {							// pilote
				
				newPax.transform.position 				= seat.transform.position + new Vector3 (0f, -0.6f, 0f);
				newPax.transform.rotation 				= seat.transform.rotation;

				vessel.transform.parent 				= newPax.transform;
				
				avatarAnim 			= (AvatarAnimController) newPax.GetComponentInChildren (typeof(AvatarAnimController));
				avatarAnim.sit_avatar(1f);	//bool assis

				idplayer_onseat 						= int.Parse (remoteNewPaxId);	// code sfsId, doit impérativement être repris par les scripts NetworkTransformSender/Receiver pour la mise à jour de ceux-ci
				vessel.GetComponent<DB_FlyShipCentralCommand>().id_pilote 				= idplayer_onseat;

				vessel.tag 								= DB_FlyShipCentralCommand.tag_vessel_in_translation;
				
			} else {
				disabledScript 							= (NetworkTransformReceiver) newPax.GetComponent (typeof(NetworkTransformReceiver));
				disabledScript.enabled					= false ;

				newPax.transform.position 				= seat.transform.position;
				newPax.transform.rotation 				= seat.transform.rotation;			
				newPax.transform.parent 				= seat.transform ;
				newPax.transform.localPosition 			= new Vector3(0f,0.2f,0.2f) ;
				
				paxOnSeat								= true ;

				avatarAnim 			= (AvatarAnimController) newPax.GetComponentInChildren (typeof(AvatarAnimController));
				avatarAnim.sit_avatar(1f);	//bool assis

				idplayer_onseat 						= int.Parse (remoteNewPaxId);	// code sfsId, doit impérativement être repris par les scripts NetworkTransformSender/Receiver pour la mise à jour de ceux-ci
			}
			
			vessel.GetComponent<DB_FlyShipCentralCommand>().ajouter_liste_passager (idplayer_onseat) ;
		} else {

			occupiedSeat = false;
			paxOnSeat = false;
		}
		
	}


	public void 				UnInstallRemotePlayersOnSeat		(string rem_LeavingPaxId, string chairLeft)					// Passager distant recoit un message serveur pour virer un pax de siège
	{
		remotePax 								= GameObject.Find("remote_" + rem_LeavingPaxId);
		vessel.GetComponent<DB_FlyShipCentralCommand> ().supprimer_liste_passager (int.Parse (rem_LeavingPaxId));
		
		if (remotePax != null && chairLeft == seat.name) {

			occupiedSeat = false;
			seatBusy = false ;
			paxOnSeat 								= false ;

			if (chairLeft == "chair00") {
				vessel.transform.parent 				= null;
				vessel.tag								= DB_FlyShipCentralCommand.tag_vessel_libre;
			} else {
				remotePax.transform.parent 				= null;
			}
			
			scriptToDisabled 						= (NetworkTransformReceiver) remotePax.GetComponentInChildren (typeof(NetworkTransformReceiver));
			scriptToDisabled.enabled				= true ;
			scriptToDisabled.emptyQueue				= true;
			scriptToDisabled.StartReceiving();


			avatarAnim 			= (AvatarAnimController) remotePax.GetComponentInChildren (typeof(AvatarAnimController));
			avatarAnim.walk_idle_avatar();										// retour walk

		} 
	}

	public void OnUserExitRoom(BaseEvent evt)																// réceptionneur que le joueur quitté a laissé la pièce
	{																										// ==> on met à jour les info simlaire à un départ de siège à un remotePlayer quelconque de la pièce
		User 				user 				= (User)evt.Params["user"];

		if (user.Id == idplayer_onseat) {																	// si le joueur disconnected est un remote qui occupait un siège
			occupiedSeat = false;
			paxOnSeat = false ;
			if (!vessel.GetComponent<DB_FlyShipCentralCommand>().is_local_player_passenger())				// sauf si ce pilote nous emmène dans sa scène
				UnInstallRemotePlayersOnSeat(string.Empty + user.Id, seat.name);							// libère le siège et détache le pax (ou le vaisseau du pilote)
		}
	}
	#endregion SEATS_ATTRIBUTION
}
