/*
 * Turns player actions into SmartFox extension requests for avatar effects and vehicles, and
 * rebuilds those effects in the scene when the server answers. The launch_ methods and
 * activer_Local_spell_perso go through PrepareSpell or PrepareVessel, which check rights and a
 * per-spell toggle bit, then SendNetworkPersonalSpell or DeleteNetworkPersonalSpell post a
 * request; nothing is spawned locally at that point. Replies arrive in OnExtensionResponse, which
 * Update pumps, and are routed by command and owner id to the Create and Delete methods. Those
 * methods instantiate prefabs, tag them with an MA_SpellOwner, and for vehicles play particles
 * first and build the vehicle in a delayed coroutine. Awake must subscribe before any reply can be
 * handled, and Start must set the level code and VessCtrler before the first Update processes
 * events. Room-exit events remove a leaving user's objects, or this player's stray vehicles when
 * the leaver is this player.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

/// <summary>
/// ExecuteInEditMode makes Unity run Awake, Update and OnDestroy in the editor as well, so the
/// event subscription and the SmartFox event pump also run outside play mode.
/// </summary>
[ExecuteInEditMode]
public class DB_PersonalSpells_03 : MonoBehaviour {
	
	/// <summary>
	/// Length of the toggle bit array tab built in Awake. PrepareSpell and PrepareVessel index tab
	/// with spell numbers 1 to 7, so this value must be at least 8 or those calls throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public int NombreDePersoSpells;
	
	public Texture buttonTexture;
	
	
	[Header("Aura")]
	public GameObject spell01;
	/// <summary>
	/// When true, launch_aura sends the aura and schedules its removal after time_01 seconds
	/// instead of toggling it on and off; the other fugace_ and time_ pairs work the same way for
	/// their spell numbers.
	/// </summary>
	public bool fugace_01 = false;
	public float time_01;

	private float spell01X_Offset;
	/// <summary>
	/// The aura is placed by adding these three values to the avatar position along world axes, so
	/// the offset does not turn with the avatar's facing.
	/// </summary>
	public float spell01Y_Offset;
	private float spell01Z_Offset;
	
	[Header("Laser")]
	public GameObject spell02;
	public bool fugace_02 = false;
	public float time_02;
	
	/// <summary>
	/// Offset of the ray start. In the local case it is converted with TransformPoint, so it
	/// follows the avatar's rotation and scale; in the remote case it is added along world axes.
	/// </summary>
	public float spell02X_Offset;
	public float spell02Y_Offset;
	public float spell02Z_Offset;
	
	private Vector3 offsetSpell_02;
	private Vector3 relativeStartPoint;
	
	private Quaternion spellSourceOrientation;
	private Quaternion spellTargetOrientation;
	private Quaternion spellExternOrientation;

	private Vector3 sourceDir;
	private Vector3 targetDir;
	private Vector3 externDir;
	
	public float spell02LengthEmitCoeff = (float)1.0;
	public float spell02LengthReceptCoeff = (float)1.0;
	public float spell02LengthExternCoeff = (float)1.0;
	
	public Vector3 receptionCorrectionFromMe = Vector3.zero;
	public Vector3 receptionCorrectionToMe = Vector3.zero;
	public Vector3 receptionCorrectionOther = Vector3.zero;

	/// <summary>
	/// Gate for MessageFromRemote. FugaceShutDown sets it to false once a timed spell has been
	/// removed, and after that MessageFromRemote does nothing until something sets it back to true.
	/// </summary>
	public bool readyToFire = true;
	
	public bool readyToFire_01 = true;
	public bool readyToFire_02 = true;
	public bool readyToFire_03 = true;
	public bool readyToFire_04 = true;

	
	/// <summary>
	/// Set by CreateRemoteAvatarSpell from the receiver id of an incoming spell, and reset to false
	/// by DeleteOwnAvatarSpell when a matching spell is removed.
	/// </summary>
	public bool spellToMe = false;
	public bool spellToOther = false;
	
	[Header("Shuttle")]
	
	public GameObject spell03_1;
	public GameObject spell03;
	public GameObject shuttleParticles;
	/// <summary>
	/// Seconds between spawning the shuttle particles and instantiating the shuttle itself in
	/// WaitAfterParticles.
	/// </summary>
	public float timeForShuttle = 2.0f;
	
	public bool fugace_03 = false;
	public float time_03;
	
	public float spell03X_Offset;
	public float spell03Y_Offset;
	public float spell03Z_Offset;

	[Header("Robot")]
	
	public GameObject spell04_1;
	public GameObject spell04;
	public GameObject botParticles;
	/// <summary>
	/// Extra position added only when a remote robot is created directly, without the particle
	/// delay.
	/// </summary>
	public Vector3 StLi_04_Offset = Vector3.zero;
	public float timeForBot = 2.0f;
	
	public bool fugace_04 = false;
	public float time_04;
	
	public float spell04X_Offset;
	public float spell04Y_Offset;
	public float spell04Z_Offset;
	
	[Header("Unicorn")]
	
	public GameObject UnicornFemmes;
	public GameObject UnicornHommes;
	public GameObject unicornParticles;
	public float timeForUnicorn = 2.0f;
	
	public bool fugace_05 = false;
	public float time_05;
	
	public float spell05X_Offset;
	public float spell05Y_Offset;
	public float spell05Z_Offset;
	
	public bool fugace_06 = false;
	/// <summary>
	/// Spell code sent for the wings. CreateLocalAvatarSpell, CreateRemoteAvatarSpell and
	/// DeleteOwnAvatarSpell recognise the same value "142" and switch a child named FaeAiles on or
	/// off instead of spawning a prefab.
	/// </summary>
	[Header("Wings")]
	private string spell_wings = "142";

	
	public GameObject spell07;
	public GameObject vesselParticles;
	public float timeForVessel = 2.0f;
	
	public bool fugace_07 = false;
	public float time_07;
	
	public float spell07X_Offset;
	public float spell07Y_Offset;
	public float spell07Z_Offset;
	
	/// <summary>
	/// Sentinel effect name. SendNetworkPersonalSpell and DeleteNetworkPersonalSpell compare
	/// against it to switch to the AdVessel and DlVessel commands, and it also prefixes the vessel
	/// object name, e.g. "Vessel_12" for sfs_id 12.
	/// </summary>
	[Header("Vessel")]
	private string spell_vessel = "Vessel";
	
	public Vector3 StLi_07_Offset = Vector3.zero;
	
	
	
	/// <summary>
	/// Each ListeSpells_ array holds prefabs for one genre and hierarchie pair, and the NomsSpells_
	/// array beside it holds names for the same pair. get_list_spells_perso and
	/// get_list_nom_spells_perso choose a pair by the same rules, and the no_spell index of
	/// activer_Local_spell_perso indexes the ListeSpells_ array.
	/// </summary>
	[Header("Spells Perso Avatars")]
	
	
	
	[Header("    Unitor")]
	public GameObject[] ListeSpells_unitaryM;
	public string[] NomsSpells_unitaryM;
	
	
	
	[Header("    RaceBlanche")]
	public GameObject[] ListeSpells_RaceBlancheM;
	public string[] NomsSpells_RaceBlancheM;
	
	public GameObject[] ListeSpells_RaceBlancheF;
	public string[] NomsSpells_RaceBlancheF;
	
	
	
	[Header("    RaceJaune")]
	public GameObject[] ListeSpells_RaceJauneM;
	public string[] NomsSpells_RaceJauneM;
	
	public GameObject[] ListeSpells_RaceJauneF;
	public string[] NomsSpells_RaceJauneF;
	
	
	
	[Header("    RaceNoire")]
	public GameObject[] ListeSpells_RaceNoireM;
	public string[] NomsSpells_RaceNoireM;
	
	public GameObject[] ListeSpells_RaceNoireF;
	public string[] NomsSpells_RaceNoireF;
	
	
	
	[Header("    RaceRouge")]
	public GameObject[] ListeSpells_RaceRougeM;
	public string[] NomsSpells_RaceRougeM;
	
	public GameObject[] ListeSpells_RaceRougeF;
	public string[] NomsSpells_RaceRougeF;
	
	
	/// <summary>
	/// The single personal spell instance attached to this avatar. create_local_spellperso sets it
	/// and delete_local_spellperso clears it, so only one instance is tracked at a time.
	/// </summary>
	private GameObject current_spell_Perso_avatar;
	

	
	
	private int receiverId;
	
	private GameObject spell;
	
	private GameObject sp1, sp2, sp3, sp3a, sp4, sp4a, sp5, sp5a;
	
	/// <summary>
	/// Remote avatar found by the last CreateRemoteAvatarSpell call. WaitAfterParticles reads this
	/// field when its delay ends, so a link-1 shuttle is seated on whichever player was stored here
	/// most recently.
	/// </summary>
	private GameObject remPlayer;
	
	private GameObject[] remotePlayersContainer;
	
	
	private bool debug = true;
	/// <summary>
	/// Replaced in Awake by the shared connection when that connection is initialized; otherwise
	/// this new instance, which has not connected, stays in use.
	/// </summary>
	private SmartFox smartFox = new SmartFox();
	
	/// <summary>
	/// Name of the spell last set by a launch_ method; MessageFromRemote resends whatever is stored
	/// here.
	/// </summary>
	private string spellName = String.Empty;
	/// <summary>
	/// Set by MessageFromRemote to "remote_" plus the sender id, and compared in OnUserLeaveRoom
	/// against the leaving user.
	/// </summary>
	private string remoteName = String.Empty;
	private string id = String.Empty;
	private string receivingRemName = String.Empty;
	
	/// <summary>
	/// Static, so every instance shares the level code copied from StaticSwitches in Start. Before
	/// Start it is empty, which CheckRights maps to spellArrayZero.
	/// </summary>
	static string levelCod = String.Empty;
	
	private int index;
	/// <summary>
	/// One bit per spell number: true means the next PrepareSpell or PrepareVessel call for that
	/// number sends a create request, false means it sends a delete request.
	/// </summary>
	private System.Collections.BitArray tab;
	
	private bool waiti;
	
	private RobotAnimController robotAnimController;
	
	/// <summary>
	/// Taken in Start from the object tagged ntwkCtrl. The SpLi handler needs it, and it is set in
	/// time because events are only processed in Update, which Unity runs after Start.
	/// </summary>
	private VesselController VessCtrler;
	
	/// <summary>
	/// Returns null when no personal spell is active.
	/// </summary>
	public GameObject getCurrent_spell_Perso_avatar ()
	{
		return current_spell_Perso_avatar;
	}
	
	void Awake() 
	{			
			// Get a reference to the already initialized SmartFox C# API instance
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;	
		}
		
		//Subscribe for SmartFoxServer events
		SubscribeEvents();
		
		// Every bit starts true, so the first request for each spell number is a create.
		tab = new System.Collections.BitArray(NombreDePersoSpells);
		
		for(int i = 0; i < tab.Length; i++)
		{
			tab[i] = true;
		}
	
	}

	//Method subscribingSmartFoxEvents
	private void SubscribeEvents() 
	{
		
		// Only extension responses and room exits are listened to. The same pair is removed in
		// UnSubscribeEvents, which runs from OnDestroy and OnApplicationQuit.
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
		
	}
	private void UnSubscribeEvents() 
	{
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);
	}
	
	
	// Use this for initialization
	
	void Start () 
	{
		// Read once per Start; CheckRights uses this copy, not StaticSwitches directly.
		levelCod = StaticSwitches.levelCode;
		
		// Throws NullReferenceException if no object carries the ntwkCtrl tag.
		VessCtrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		
		
		if(smartFox != null) 
		{
			// Queued SmartFox events are dispatched from here, so OnExtensionResponse and
			// OnUserLeaveRoom run on the Unity main thread, once per frame.
			smartFox.ProcessEvents();
		}

		
		
	}
	
	
	
	/// <summary>
	/// Returns true only if spell appears in the rights array selected by the current level code. A
	/// code that matches no case selects no array, and the result is false.
	/// </summary>
	bool CheckRights(string spell)
	{
		
		
		bool retour = false;
		String levelCodi;
		
		
		//restriction sur le niveau.
		
		string[] spellArrayGM = Rights.spellArrayGM;
		string[] spellArrayRC = Rights.spellArrayRC;
		string[] spellArrayAlpha = Rights.spellArrayAlpha;
		string[] spellArrayLambda = Rights.spellArrayLambda;
		string[] spellArrayZero = Rights.spellArrayZero;
		
		
		// Any code containing "01Reg" is treated as exactly "01Reg", so "A01Reg7" falls into the
		// spellArrayRC case. Every other code must match a case exactly.
		if(levelCod.Contains("01Reg"))
		{
			levelCodi = "01Reg";
		}
		else
		{
			levelCodi = levelCod;
		}
		switch (levelCodi)	
		{
		
		// An empty level code, which is also the value before Start runs, uses spellArrayZero.
		case "" :
			
			for (int i =0; i < spellArrayZero.Length; i++)
			{
				if (spellArrayZero[i] == spell)
				{
					retour = true;
					return retour; 
					
				}
				
			}
			break;
		
		case "111111" :
			
			for (int i =0; i < spellArrayGM.Length; i++)
			{
				if (spell == spellArrayGM[i])
				{
					retour = true;
					return retour; 
					
				}
				
			}
			break;
		
		case "01Reg" :
			
			for (int i =0; i < spellArrayRC.Length; i++)
			{
				if (spellArrayRC[i] == spell)
				{
					retour = true; 
					return retour; 
					
				}
				
			}
			break;
		
		case "001" :
			
			for (int i =0; i < spellArrayAlpha.Length; i++)
			{
				if (spellArrayAlpha[i] == spell)
				{
					retour = true; 
					return retour; 
					
				}
				
			}
			break;
		
		case "123456" :
				for (int i =0; i < spellArrayLambda.Length; i++)
			{
				if (spellArrayLambda[i] == spell)
				{
					retour = true; 
					return retour; 
					
				}
				
			}
			break;
		
		}
		
		return retour;
	}
	
	
	
	/// <summary>
	/// Stores the sender as remoteName so OnUserLeaveRoom can react when that user leaves, then
	/// fires the spell stored in spellName toward that id, under the toggle bit and timing of spell
	/// number 2.
	/// </summary>
	public void MessageFromRemote (string message, string id )
	{
		
		if (readyToFire)
		{
			
			remoteName = "remote_" + id;
			
			PrepareSpell(spellName, id, 2, fugace_02, time_02);
		}	
		
	}
	
	
	
	/// <summary>
	/// Skips CheckRights and the fugace timer: the vessel only toggles bit 7 of tab between
	/// AdVessel and DlVessel requests.
	/// </summary>
	public void launch_vessel()
	{
		
		PrepareVessel(spell_vessel, 7, time_07);
		
		
	}
	
	public void launch_robot()
	{
		spellName = spell04.name; //without parenthesis, just "100" easier
		
		PrepareSpell(spellName, String.Empty, 4, fugace_04, time_04);
		
	}
	
	public void launch_aura()
	{
		spellName = spell01.name; //without parenthesis, just "100" easier
		
		// Spell number 1 selects bit 1 of tab. With fugace_01 false the first call sends a create
		// and the next call sends a delete.
		PrepareSpell(spellName, String.Empty, 1, fugace_01, time_01);
		
	}
	public void launch_ray()
	{
		spellName = spell02.name; //without parenthesis, just "100" easier
		
		PrepareSpell(spellName, id, 2, fugace_02, time_02);

		
	}
	
	public void launch_shuttle()
	{
		spellName = spell03.name; //without parenthesis, just "100" easier
		
		
		PrepareSpell(spellName, String.Empty, 3, fugace_03, time_03);
	}
	
	public void launch_unicorn()
	{
		// Only avatarGenre "F" selects the female prefab; any other value, including an empty one,
		// selects UnicornHommes.
		if (StaticSwitches.avatarGenre.Equals("F"))
		{
			spellName = UnicornFemmes.name;
		}
		else
		{
			spellName = UnicornHommes.name;
		}
		
		
		PrepareSpell(spellName, String.Empty, 5, fugace_05, time_05);
	}
	
	public void launch_wings()
	{
		spellName = spell_wings; //without parenthesis, just "100" easier
		
		// Wings are passed fugace false, so after the rights check they always toggle through bit
		// 6 instead of being timed.
		PrepareSpell(spellName, String.Empty, 6, false, (float)0.0);
	}
	void PrepareVessel(string spell, int spellNr, float time)
	{
		// Sends a create when tab[spellNr] is true and flips the bit to false; otherwise sends a
		// delete and flips it back to true.
		if(tab[spellNr])
		{
			SendNetworkPersonalSpell(spell, String.Empty);
			tab[spellNr] = false;
		}
		else
		{
			DeleteNetworkPersonalSpell(spell);
			tab[spellNr] = true;
		}
		
	}
	
	/// <summary>
	/// Does nothing when CheckRights rejects the spell. Non-fugace spells alternate create and
	/// delete through tab[spellNr]: for spellNr 3 the first call sends AdTSp and sets tab[3] false,
	/// the second sends DlSp and sets it true. Fugace spells always send a create and schedule
	/// FugaceShutDown, leaving tab untouched.
	/// </summary>
	void PrepareSpell(string spell, string toRemoteId, int spellNr, bool fugace, float time)
	{

		if(CheckRights(spell))
		{
			if (!fugace)
			{
				if(tab[spellNr])
				{
					SendNetworkPersonalSpell(spell, toRemoteId);
					tab[spellNr] = false;
				}
				else
				{
					DeleteNetworkPersonalSpell(spell);
					tab[spellNr] = true;
				}	
			}
			else 
			{
				SendNetworkPersonalSpell(spell, toRemoteId);
				StartCoroutine(FugaceShutDown(time, spell));
			}
		}
		
	}

	
	/// <summary>
	/// Sends the delete for a timed spell after time seconds, then closes the readyToFire gate used
	/// by MessageFromRemote. Each call runs its own timer, so firing twice sends two deletes.
	/// </summary>
	private IEnumerator FugaceShutDown(float time, string spell)
	{
		yield return new WaitForSeconds(time);
		
		DeleteNetworkPersonalSpell(spell);
		
		readyToFire = false;
	
	}
	
	
	
	//Envoi des requêtes réseau correspondantes
	
	
	
	
	private void SendNetworkPersonalSpell(string effect, string destinary)
	{
		
		// The vessel has its own server command and is identified by "Vessel_" plus this client's
		// sfs_id, with the application product name sent as base.
		if (effect.Equals(spell_vessel)) 
		{
			string vessel_name = spell_vessel + "_" + StaticSwitches.sfs_id;
			
			SFSObject sendObject = new SFSObject();
			sendObject.PutUtfString("cmd", "AdVessel");
			sendObject.PutUtfString("idvessel", vessel_name);
			sendObject.PutUtfString("base", Application.productName); 
			
			smartFox.Send( new ExtensionRequest("AdVessel",sendObject));
			
		}
		else 
		{
		
			// The fugace flag sent to the server is read from the prefab's SpellPersoFugace
			// component, not from the fugace argument given to PrepareSpell; effects that are not
			// personal avatar spells always send false.
			bool fugace = is_spell_fugace(effect);
			
			SFSObject sendObject = new SFSObject();
	
			sendObject.PutUtfString("cmd", "AdTSp");
			sendObject.PutUtfString("effect", effect);
			// destinary is empty for self-targeted spells; the Sp reply handler then substitutes
			// the owner id.
			sendObject.PutUtfString("destinary", destinary);
			sendObject.PutBool("fugace", fugace);
	
			smartFox.Send( new ExtensionRequest("AdTSp",sendObject));
		
		}
		
	}
	
	
	
	/// <summary>
	/// Because "(Clone)" is stripped first, e.g. "142(Clone)" becomes "142", callers may pass
	/// either an instance name or a prefab name.
	/// </summary>
	void DeleteNetworkPersonalSpell(string effect)
	{
		effect = effect.Replace("(Clone)", String.Empty);     //on enlève le clone puisq'on utilise le nom du prefab pour la suppression
		
		
		if (effect.Equals(spell_vessel)) 
		{
			string vessel_name = spell_vessel + "_" + StaticSwitches.sfs_id;
			
			SFSObject sendObject = new SFSObject();
			sendObject.PutUtfString("cmd", "DlVessel");
			sendObject.PutUtfString("idvessel", vessel_name);
			sendObject.PutUtfString("base", Application.productName); 
			
			smartFox.Send( new ExtensionRequest("DlVessel",sendObject));
			
		}
		else
		{

		
			SFSObject sendObject = new SFSObject();
			sendObject.PutUtfString("cmd", "DlSp");
			sendObject.PutUtfString("effect", effect);
			
			
			smartFox.Send( new ExtensionRequest("DlSp",sendObject));
			
		}
		
		
	}
	
	public void RequestPlayerPersonalVehicles()
	{
		SFSObject sendObject = new SFSObject();
		// The request carries only its cmd field.
		sendObject.PutUtfString("cmd", "SpVPl");
		
		
		smartFox.Send( new ExtensionRequest("SpVPl",sendObject));
		
		
	}
	
	/// <summary>
	/// Destroys this player's own shuttles, unicorns and robots that are outside this object's
	/// hierarchy, so a vehicle left behind goes and the one being ridden stays. Ownership matches
	/// on either SmartFox id or name. DestroyImmediate removes them before the call returns.
	/// </summary>
	public void DeleteUnlinkedVehiclesPlayer()
	{
		GameObject[] unics = GameObject.FindGameObjectsWithTag("myUnicorn");
		GameObject[] bots = GameObject.FindGameObjectsWithTag("myRobot");
		GameObject[] shutls = GameObject.FindGameObjectsWithTag("myShuttle");
		
		// The three tag searches are packed into one array in the order unicorns, robots,
		// shuttles.
		GameObject[] allVehicles = new GameObject[(shutls.Length + unics.Length + bots.Length)];
		unics.CopyTo(allVehicles, 0);
		bots.CopyTo(allVehicles, unics.Length);
		shutls.CopyTo(allVehicles, unics.Length + bots.Length);
		
		GameObject localPlayer = transform.gameObject;
		
		if (allVehicles != null)
		{
			foreach (GameObject vehicle in allVehicles) 
			{
				
				// Every tagged vehicle must carry MA_SpellOwner; if it is missing, reading its
				// fields throws.
				MA_SpellOwner ownerScript = vehicle.GetComponent<MA_SpellOwner>();
                    
                
                
                string spellOwnerName = smartFox.MySelf.Name;
                int spellOwnerId = smartFox.MySelf.Id;

                string effOwnerName = ownerScript.ownerName;
                int effOwnerId = ownerScript.ownerCode;
				
				if (vehicle.tag == "myShuttle"  ||  vehicle.tag == "myUnicorn"  ||  vehicle.tag == "myRobot")
				{
					if (spellOwnerId == effOwnerId  || effOwnerName == spellOwnerName )
					{
						
						// A vehicle sharing this object's root is the one currently ridden, and it
						// is kept.
						if (vehicle.transform.root != localPlayer.transform.root)
						{
							DestroyImmediate(vehicle);
						}
						
						
					}
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Each reply carries its command in cmd and its data in params. Commands other than AdVessel,
	/// DlVessel, Sp, DSp and SpLi fall through the switch and are ignored.
	/// </summary>
	public void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		ISFSObject dt = (SFSObject)evt.Params["params"];
		
		
		
		Vector3 spl_Pos;
		Quaternion spl_Rot;
		
		
		switch(cmd)
		{
		case "AdVessel":
			
			string idvessel = dt.GetUtfString("idvessel");
			
			// Vessel particles appear spell07X_Offset along this object's forward direction and
			// spell07Y_Offset straight up, computed from this object's own transform. The vessel
			// is built at the same pose after timeForVessel seconds.
			Vector3 position_particles2 = transform.position + (transform.forward * spell07X_Offset) + (Vector3.up * spell07Y_Offset);
			Quaternion rotation_particles2 = transform.rotation;
			
			GameObject VPart = (GameObject) Instantiate (vesselParticles, position_particles2, rotation_particles2);
			
			// The vessel takes idvessel as its name, so DlVessel can later find it with
			// GameObject.Find.
			StartCoroutine(CreateVesselAfterParticles(timeForVessel, position_particles2, rotation_particles2, idvessel));	
			
			break;
			
			
		case "DlVessel":

			string idvessel2 = dt.GetUtfString("idvessel");
			
            // GameObject.Find only sees active objects, so an inactive vessel with this name is
            // not found here.
            GameObject vessel_to_suppress = GameObject.Find(idvessel2);

            if (vessel_to_suppress != null)
            {
				Vector3 position_particles3 = vessel_to_suppress.transform.position;
				Quaternion rotation_particles3 = vessel_to_suppress.transform.rotation;
			
				GameObject VPart2 = (GameObject) Instantiate (vesselParticles, position_particles3, rotation_particles3);

            	
            	

				// Players are detached before Destroy, because destroying the vessel also destroys
				// every object still parented to it.
				DB_FlyShipCentralCommand CommScriptVessel = vessel_to_suppress.GetComponent<DB_FlyShipCentralCommand>();
            	
            	
            	//attention à bien le détacher de ses joueurs 
            	CommScriptVessel.detacher_joueurs_sieges();
            	
            	
                Destroy(vessel_to_suppress); 
            }

			
			
			break;
			
			
		// Sp announces a created effect. sid and snme identify the owner, while linked and
		// levelcode steer how remote vehicles are built.
		case "Sp":
			
			string effect = dt.GetUtfString("effect");
			int spellOwnerId = dt.GetInt("sid");
			string spellOwnerName = dt.GetUtfString("snme");
			
			int link = dt.GetInt("linked");
			
			
			string spellReceiverId = dt.GetUtfString("destinary");
			// An empty destinary means the spell targets its owner, so the owner id is appended:
			// sid 7 gives "7", which CreateRemoteAvatarSpell then parses as a number.
			if (spellReceiverId.Equals(string.Empty))
			{
				spellReceiverId += spellOwnerId;
			}
			
			

			string levelCodi = dt.GetUtfString("levelcode");
			
			
			int last_Anim = 0;
			
			
			
			// For this player's own effects, personal avatar spells are attached to this avatar
			// and all others go through CreateLocalAvatarSpell, which for vehicles also sends out
			// the starting pose.
			if (spellOwnerId == smartFox.MySelf.Id) 
			{
				GameObject specificSpell = get_spell_perso_avatar(effect);
				
				if (specificSpell != null)
				{
					create_local_spellperso(specificSpell);
				}
				
				else
				{
	
					CreateLocalAvatarSpell(effect, spellOwnerId, spellOwnerName, levelCodi);
				}
				
			} 
			else 
			{
				
				GameObject specificSpell = get_spell_perso_avatar(effect);
				
				if (specificSpell != null)
				{
					create_remote_spellperso(spellOwnerId,  spellOwnerName, specificSpell);
				}

				
				else
				{
					// For another user's effect, directCreation is false, so vehicles first show
					// particles and appear after their delay. spl_Pos and spl_Rot are zero and
					// identity here and are only applied when link is 2.
					spl_Pos = Vector3.zero;
					spl_Rot = Quaternion.identity;
					
					bool directCreation = false;
					
					CreateRemoteAvatarSpell(effect, spellOwnerId, spellOwnerName, spellReceiverId, link, directCreation, levelCodi, last_Anim, spl_Pos, spl_Rot);
				}
				
				
				
			}
			break;
			
		// Personal avatar spells are removed from the owner's remote avatar by instance name,
		// which Instantiate suffixes with "(Clone)". Every other effect goes to
		// DeleteOwnAvatarSpell, which handles both local and remote owners.
		case "DSp":

			string effect2 = dt.GetUtfString("effect");
			int spellOwnerId2 = dt.GetInt("sid");
			string spellOwnerName2 = dt.GetUtfString("snme");
			
			GameObject specificSpell2 = get_spell_perso_avatar(effect2);
				
			if (specificSpell2 != null)
			{
				delete_remote_spellperso(spellOwnerId2, specificSpell2.name + "(Clone)");
			}
			else
			{
				DeleteOwnAvatarSpell(effect2, spellOwnerId2, spellOwnerName2);
			}
				
			break;
			
		case "SpLi":
			
			string effectZ = dt.GetUtfString("effect");
			int spellOwnerIdZ = dt.GetInt("sid");
			string spellOwnerNameZ = dt.GetUtfString("snme");
			int linkZ = dt.GetInt("linked");
			
			
			string spellReceiverIdZ = dt.GetUtfString("destinary");

			
			
			string levelCodiZ = dt.GetUtfString("levelcode");
			int last_AnimZ = dt.GetInt("last_rb_anim");

			if (!VessCtrler.is_passenger_of_vesselInTranslation(spellOwnerIdZ))   //pour pas dédoubler avec translation vaisseau
			{
			
				if (spellOwnerIdZ != smartFox.MySelf.Id )
				{
					
					GameObject specificSpell = get_spell_perso_avatar(effectZ);
					
					if (specificSpell != null)
					{
						create_remote_spellperso(spellOwnerIdZ,  spellOwnerNameZ, specificSpell);
					}
					else
					{
						// With link 2 the pose comes from X, Y, Z and from T, U, V, W in the
						// payload, the last four being the quaternion x, y, z, w; any other link
						// uses zero and identity.
						if (linkZ == 2)
						{
							float spl_Pos_X, spl_Pos_Y, spl_Pos_Z, spl_Rot_T, spl_Rot_U, spl_Rot_V, spl_Rot_W;
							
	            			spl_Pos_X = dt.GetFloat("X");
							spl_Pos_Y = dt.GetFloat("Y");
							spl_Pos_Z = dt.GetFloat("Z");
							spl_Rot_T = dt.GetFloat("T");
							spl_Rot_U = dt.GetFloat("U");
							spl_Rot_V = dt.GetFloat("V");
							spl_Rot_W = dt.GetFloat("W");
							
							spl_Pos = new Vector3( spl_Pos_X, spl_Pos_Y, spl_Pos_Z);
							spl_Rot = new Quaternion( spl_Rot_T, spl_Rot_U, spl_Rot_V, spl_Rot_W);
							
						
						
						}
						else
						{
							spl_Pos = Vector3.zero;
							spl_Rot = Quaternion.identity;
							
							
						}
						
						// Creation waits half a second and is then done directly, without
						// particles.
						StartCoroutine(WaitABit(0.5f, effectZ, spellOwnerIdZ, spellOwnerNameZ, spellReceiverIdZ, linkZ, levelCodiZ, last_AnimZ, spl_Pos, spl_Rot));	
				
					}

					
				}
				else
				{

					// This player's own vehicle is always rebuilt at the pose in the payload,
					// whatever the link value, and with no particle delay.
					float spl_Pos_X, spl_Pos_Y, spl_Pos_Z, spl_Rot_T, spl_Rot_U, spl_Rot_V, spl_Rot_W;
						
	            	spl_Pos_X = dt.GetFloat("X");
					spl_Pos_Y = dt.GetFloat("Y");
					spl_Pos_Z = dt.GetFloat("Z");
					spl_Rot_T = dt.GetFloat("T");
					spl_Rot_U = dt.GetFloat("U");
					spl_Rot_V = dt.GetFloat("V");
					spl_Rot_W = dt.GetFloat("W");
						
					spl_Pos = new Vector3( spl_Pos_X, spl_Pos_Y, spl_Pos_Z);
					spl_Rot = new Quaternion( spl_Rot_T, spl_Rot_U, spl_Rot_V, spl_Rot_W);
					
					CreateLocalAvatarVehicleSpell(effectZ, spellOwnerIdZ, spellOwnerNameZ, levelCodiZ, last_AnimZ, spl_Pos, spl_Rot);
					
				}
			}
            break;
			
			
		}
		
	}
	
	
	/// <summary>
	/// Half-second pause used by SpLi before a direct remote build. It does not check that the
	/// remote avatar exists; if the avatar is still missing, CreateRemoteAvatarSpell builds
	/// nothing.
	/// </summary>
	private IEnumerator WaitABit(float sec, string ef, int spellOwnId, string spellOwnName, string spellReceivId, int link, string rmlvlCod, int lastAnim, Vector3 spl_Pos, Quaternion spl_Rot)
	{
		yield return new WaitForSeconds(sec);
		bool directCreation = true;
		CreateRemoteAvatarSpell(ef, spellOwnId, spellOwnName, spellReceivId, link, directCreation, rmlvlCod, lastAnim, spl_Pos, spl_Rot);	
	}
	
	private IEnumerator LoopUntilRemoteCreated(float sec, string ef, int spellOwnId, string spellOwnName, string spellReceivId, int link, string rmlvlCod, int lastAnim, Vector3 spl_Pos, Quaternion spl_Rot)
	{
		string rem_pl_id = "remote_" + spellOwnId;
		GameObject remPlayer = GameObject.Find(rem_pl_id);
		
		while(remPlayer == null)
		{
			yield return new WaitForSeconds(1.0f);
			remPlayer = GameObject.Find(rem_pl_id);
		}

		
		bool directCreation = true;
		CreateRemoteAvatarSpell(ef, spellOwnId, spellOwnName, spellReceivId, link, directCreation, rmlvlCod, lastAnim, spl_Pos, spl_Rot);	
		
	}
	
	
	/// <summary>
	/// Builds an effect announced for this player. Effects without a vehicle are instantiated at
	/// once and parented to this object. Vehicles first show particles and send their pose with
	/// SpSt, and WaitAfterParticles instantiates them after their delay with link 0, so the player
	/// is not seated automatically. Codes without a case do nothing.
	/// </summary>
	private void CreateLocalAvatarSpell(string effect, int spellOwnerId, string spellOwnerName, string levelCodi)
	{
		
		Quaternion startRot, startRot2;
		
		
		float localPos_x = transform.position.x;
		float localPos_y = transform.position.y;
		float localPos_z = transform.position.z;
		
			
		
		Vector3 spl_Pos;
		Quaternion spl_Rot;
	
		
		switch (effect)
		{
		
			case "141":

				// The aura offsets are added along world axes, so they do not turn with the
				// avatar.
				sp1 = (GameObject) Instantiate(spell01, new Vector3(localPos_x + spell01X_Offset, localPos_y + spell01Y_Offset, localPos_z + spell01Z_Offset ), transform.rotation);
						
						
				sp1.transform.rotation = transform.rotation;
				
				sp1.transform.parent = transform;
				
				MA_SpellOwner ownerScript = sp1.GetComponent<MA_SpellOwner>();
				ownerScript.ownerCode = spellOwnerId;
				ownerScript.ownerName = spellOwnerName;
				
				break;
				
			case "142":
				
				// Wings are a child named FaeAiles, searched first under the object tagged
				// LocalEther and, only if that tag is absent, under localAvatar. FindInChildren
				// also finds the inactive child, so it can be switched on.
				GameObject avy = GameObject.FindGameObjectWithTag("LocalEther");
				//attention il faut que l'avatar ait été passé localAvatar pour ça!!
				
				
				if (avy != null)
				{
					GameObject wings = FindInChildren(avy, "FaeAiles");
					
					if (wings != null)
					{
					    wings.SetActive(true);
					}
				}
				else 
				{
					GameObject unityAvatar = GameObject.FindGameObjectWithTag("localAvatar");
				
					if (unityAvatar != null)
					{
						GameObject wings = FindInChildren(unityAvatar, "FaeAiles");
						
						if (wings != null)
						{
						    wings.SetActive(true);
						}
					}
				}
				
				
				
				break;
				
			case "150":

				offsetSpell_02 = new Vector3(spell02X_Offset,spell02Y_Offset,spell02Z_Offset);
				// TransformPoint converts the offset from this object's local space, so the ray
				// start turns and scales with the avatar: offset (0, 1.5, 0.3) on an unrotated,
				// unscaled avatar at (10, 0, 5) gives (10, 1.5, 5.3).
				relativeStartPoint = transform.TransformPoint(offsetSpell_02);
				
				sp2 = (GameObject) Instantiate(spell02, relativeStartPoint, transform.rotation);
				
				sp2.transform.position = relativeStartPoint;			
				sp2.transform.parent = transform;
				
				MA_SpellOwner ownerScript2 = sp2.GetComponent<MA_SpellOwner>();
				ownerScript2.ownerCode = spellOwnerId;
				ownerScript2.ownerName = spellOwnerName;
				
				break;
				
			case "151":
				
				int typeSpell151 = 151;
				int link151 = 0;
				
				// The particle point is spell03X_Offset along the facing direction plus
				// spell03Y_Offset straight up: at (0, 0, 0) facing +Z with X 2 and Y 1 it is (0,
				// 1, 2).
				Vector3 position_particles = transform.position + (transform.forward * spell03X_Offset) + (Vector3.up * spell03Y_Offset);
				Quaternion rotation_particles = transform.rotation;
				
				sp3a = (GameObject) Instantiate (shuttleParticles, position_particles, rotation_particles);
				
				
				
				// The pose goes out now, during the particle delay, tagged with link 2, the same
				// link value under which SpLi replies carry a pose.
				SendSpellTransformDataAtCreation("151", position_particles, rotation_particles);
				
				StartCoroutine(WaitAfterParticles(timeForShuttle, position_particles, rotation_particles, typeSpell151, spellOwnerId, spellOwnerName, link151, levelCodi, 0));	
				
				break;
			
			case "153":
				
				int typeSpell153 = 153;
				int link153 = 0;
				
				// Both unicorn codes share the spell05 offsets and unicornParticles; they differ
				// only in the prefab WaitAfterParticles builds.
				Vector3 position_particles3 = transform.position + (transform.forward * spell05X_Offset) + (Vector3.up * spell05Y_Offset);
				Quaternion rotation_particles3 = transform.rotation;
				
				sp5a = (GameObject) Instantiate (unicornParticles, position_particles3, rotation_particles3);
				
				SendSpellTransformDataAtCreation("153", position_particles3, rotation_particles3);
				
				StartCoroutine(WaitAfterParticles(timeForUnicorn, position_particles3, rotation_particles3, typeSpell153, spellOwnerId, spellOwnerName, link153, levelCodi, 0));	
				
				break;
				
			case "154":
				
				int typeSpell154 = 154;
				int link154 = 0;
				
				Vector3 position_particles4 = transform.position + (transform.forward * spell05X_Offset) + (Vector3.up * spell05Y_Offset);
				Quaternion rotation_particles4 = transform.rotation;
				
				sp5a = (GameObject) Instantiate (unicornParticles, position_particles4, rotation_particles4);
				
				
				
				SendSpellTransformDataAtCreation("154", position_particles4, rotation_particles4);
				
				StartCoroutine(WaitAfterParticles(timeForUnicorn, position_particles4, rotation_particles4, typeSpell154, spellOwnerId, spellOwnerName, link154, levelCodi, 0));	
				break;
				
			case "152":
				
				int typeSpell152 = 152;
				int link152 = 0;
				
				Vector3 position_particles2 = transform.position + (transform.forward * spell04X_Offset) + (Vector3.up * spell04Y_Offset);
				Quaternion rotation_particles2 = transform.rotation;
				
				sp4a = (GameObject) Instantiate (botParticles, position_particles2, rotation_particles2);
				
				SendSpellTransformDataAtCreation("152", position_particles2, rotation_particles2);
				
				StartCoroutine(WaitAfterParticles(timeForBot, position_particles2, rotation_particles2, typeSpell152, spellOwnerId, spellOwnerName, link152, levelCodi, 0));	
				
				
				break;
				
			
				
		}
		
	}
	
	
	/// <summary>
	/// Rebuilds this player's own vehicle at a pose taken from the server, with zero delay and no
	/// particles. Link 0 leaves the player unseated, and only the robot case passes lastanim on to
	/// Play_Animation. Codes outside 151 to 154 do nothing.
	/// </summary>
	private void CreateLocalAvatarVehicleSpell(string effect, int spellOwnerId, string spellOwnerName, string levelCodi, int lastanim, Vector3 spl_Pos, Quaternion spl_Rot)
	{
		
		switch (effect)
		{				
			case "151":
				
				int typeSpell151 = 151;
				int link151 = 0;
				
				Vector3 position_particles = spl_Pos;
				Quaternion rotation_particles = spl_Rot;
				
				
				StartCoroutine(WaitAfterParticles(0.0f, position_particles, rotation_particles, typeSpell151, spellOwnerId, spellOwnerName, link151, levelCodi, 0));	
				
				break;
			
			case "153":
				
				int typeSpell153 = 153;
				int link153 = 0;
				
				Vector3 position_particles3 = spl_Pos;
				Quaternion rotation_particles3 = spl_Rot;
				
				StartCoroutine(WaitAfterParticles(0.0f, position_particles3, rotation_particles3, typeSpell153, spellOwnerId, spellOwnerName, link153, levelCodi, 0));		
				
				break;
				
			case "154":
				
				int typeSpell154 = 154;
				int link154 = 0;
				
				Vector3 position_particles4 = spl_Pos;
				Quaternion rotation_particles4 = spl_Rot;
				
				StartCoroutine(WaitAfterParticles(0.0f, position_particles4, rotation_particles4, typeSpell154, spellOwnerId, spellOwnerName, link154, levelCodi, 0));	
				break;
				
			case "152":
				
				int typeSpell152 = 152;
				int link152 = 0;
				
				Vector3 position_particles2 =  spl_Pos;
				Quaternion rotation_particles2 = spl_Rot;
				
				
				StartCoroutine(WaitAfterParticles(0.0f, position_particles2, rotation_particles2, typeSpell152, spellOwnerId, spellOwnerName, link152, levelCodi, lastanim));	
				
				
				break;
				
			
				
		}
		
	}
	
	/// <summary>
	/// Splits the pose into floats: position in x, y, z and the quaternion components x, y, z, w in
	/// t, u, v, w, with link fixed at 2.
	/// </summary>
	private void SendSpellTransformDataAtCreation(string sp, Vector3 sp_pos, Quaternion sp_rot)
	{
	
		float x = sp_pos.x;
		float y = sp_pos.y;
		float z = sp_pos.z;
		
		float t = sp_rot.x; 
		float u = sp_rot.y;
		float v = sp_rot.z;
		float w = sp_rot.w;
		
		int nLink = 2;
		
		SFSObject sendObject = new SFSObject();
		sendObject.PutUtfString("cmd", "SpSt");
		sendObject.PutUtfString("spellCode", sp);
		sendObject.PutFloat("x", x);
		sendObject.PutFloat("y", y);
		sendObject.PutFloat("z", z);
		sendObject.PutFloat("t", t); 
		sendObject.PutFloat("u", u);
		sendObject.PutFloat("v", v);
		sendObject.PutFloat("w", w);
		sendObject.PutInt("link", nLink);
		
		smartFox.Send( new ExtensionRequest("SpSt",sendObject));
		
		
	}
	
	
	/// <summary>
	/// Builds another user's effect on the object named "remote_" plus the owner id among those
	/// tagged Humanoid; if that avatar is absent nothing is built. directCreation false means
	/// particles first and a WaitAfterParticles build. With true the vehicle is instantiated now
	/// and link decides the rest: 1 seats the owner, 2 applies spl_Pos and spl_Rot, and other
	/// values leave it where it was created.
	/// </summary>
	private void CreateRemoteAvatarSpell(string effect, int spellOwnerId, string spellOwnerName, string spellReceiverId, int link, bool directCreation, string rmlvlcode, int last_Anim, Vector3 spl_Pos, Quaternion spl_Rot)
	{
		
		// A receiver of "z" skips targeting. Any other value must parse as an integer, or
		// int.Parse throws FormatException; the result sets spellToMe when it equals this client's
		// id and spellToOther otherwise.
		if (spellReceiverId != "z")
		{
			
			receivingRemName = "remote_" + spellReceiverId;
			receiverId = int.Parse(spellReceiverId);
			if (receiverId == smartFox.MySelf.Id)
			{
				spellToMe = true;
			}
			else
			{
				spellToOther = true;
			}	
		}
		
	
		
		
		// Remote avatars are expected to carry the Humanoid tag and to be named "remote_" plus
		// their SmartFox id.
		remotePlayersContainer = GameObject.FindGameObjectsWithTag("Humanoid");
		
		
		int remoteCount = remotePlayersContainer.Length;
		
		if (remotePlayersContainer != null) 
		{
			
			Vector3 startPos;
			
			Quaternion startRot;
			
			float remoteRot, remotePos_x, remotePos_y, remotePos_z, remoteRot_w, rStartx, rStarty, rStartz;
			
			
			
			foreach(GameObject av in remotePlayersContainer)
			{
				
				String tobeuserName = av.transform.name;
				
				if (tobeuserName == "remote_" + spellOwnerId)
				{
					
					remPlayer = GameObject.Find(tobeuserName);
						
					if (remPlayer != null )
					{
						remotePos_x = remPlayer.transform.position.x;
						remotePos_y = remPlayer.transform.position.y;
						remotePos_z = remPlayer.transform.position.z;
						
						rStartx = remPlayer.transform.rotation.x;
						rStarty = remPlayer.transform.rotation.y;
						rStartz = remPlayer.transform.rotation.z;
						remoteRot_w = remPlayer.transform.rotation.w;
						
						switch (effect)
						{
						
						case "141":
							
							
							// Aura and ray copy the remote avatar's rotation and use world-axis
							// offsets, then are parented to that avatar so they move with it.
							sp1 = (GameObject) Instantiate(spell01, new Vector3(remotePos_x + spell01X_Offset, remotePos_y + spell01Y_Offset, remotePos_z + spell01Z_Offset), new Quaternion(rStartx, rStarty, rStartz, remoteRot_w));
							
							sp1.transform.parent = remPlayer.transform;
							
							MA_SpellOwner ownerScript = sp1.GetComponent<MA_SpellOwner>();
							ownerScript.ownerCode = spellOwnerId;
							ownerScript.ownerName = spellOwnerName;
							
							break;
							
						case "142":
							
							GameObject wings = FindInChildren(av, "FaeAiles");
						
							if (wings != null)
							{
							    wings.SetActive(true);
							}
							
							
							
							break;
							
						case "150":
							
							
							sp2 = (GameObject) Instantiate(spell02, new Vector3(remotePos_x + spell02X_Offset, remotePos_y + spell02Y_Offset, remotePos_z + spell02Z_Offset), new Quaternion(rStartx, rStarty, rStartz, remoteRot_w));
							
							sp2.transform.parent = remPlayer.transform;
							
							MA_SpellOwner ownerScript2 = sp2.GetComponent<MA_SpellOwner>();
							ownerScript2.ownerCode = spellOwnerId;
							ownerScript2.ownerName = spellOwnerName;
							
							break;
							
							
						
						case "151":
							
							int typeSpell151 = 151;
							
							
							startRot = remPlayer.transform.rotation;
							
							
							if (!directCreation)
							{
								// The particle start uses the remote avatar's forward and up
								// directions with the shuttle offsets, the same rule as in the
								// local case.
								startPos = remPlayer.transform.position + (remPlayer.transform.forward * spell03X_Offset) + (Vector3.up * spell03Y_Offset);
								
								sp3a = (GameObject) Instantiate (shuttleParticles, startPos, startRot);
							
								StartCoroutine(WaitAfterParticles(timeForShuttle, startPos, startRot, typeSpell151, spellOwnerId, spellOwnerName, link, rmlvlcode, 0));
							
							}
							else
							{
								startPos = remPlayer.transform.position;
								
								if (rmlvlcode == "111111")
								{
									sp3 = (GameObject) Instantiate(spell03_1, startPos, startRot);
									
								}
								else
								{
									sp3 = (GameObject) Instantiate(spell03, startPos, startRot);
								}
								
								
								// MA_SpellOwner records who owns the vehicle; DeleteOwnAvatarSpell
								// and the leave handlers match on these two fields.
								MA_SpellOwner ownerScript3 = sp3.GetComponent<MA_SpellOwner>();
								ownerScript3.ownerCode = spellOwnerId;
								ownerScript3.ownerName = spellOwnerName;
								
		
								
								
								// Link 1 moves the remote avatar onto the shuttle's PilotSeat
								// child, then parents the shuttle to the avatar so the shuttle
								// moves with it.
								if (link == 1)
								{
									
									Transform pilotSeat = sp3.transform.Find("PilotSeat");
										
									if(pilotSeat != null)
									{
										
										remPlayer.transform.position = pilotSeat.transform.position;
										remPlayer.transform.rotation = pilotSeat.transform.rotation;
										sp3.transform.parent = remPlayer.transform;
									
									}

								}
								else if(link == 2)
								{
									
									sp3.transform.position = spl_Pos;
									sp3.transform.rotation = spl_Rot;
									
								}
								
							
							}
							
	
							break;
							
						case "153": //femme
							
							int typeSpell153 = 153;
							
							
							startRot = remPlayer.transform.rotation;
							
							if (!directCreation)
							{
								startPos = remPlayer.transform.position + (remPlayer.transform.forward * spell05X_Offset) + (Vector3.up * spell05Y_Offset);
								
								sp5a = (GameObject) Instantiate (unicornParticles, startPos, startRot);
							
								StartCoroutine(WaitAfterParticles(timeForUnicorn, startPos, startRot, typeSpell153, spellOwnerId, spellOwnerName, link, rmlvlcode, 0));
							
							}
							else
							{
								// A directly created unicorn is lowered 0.8 units below the avatar
								// position; the 154 case lowers by 1.2 instead.
								startPos = remPlayer.transform.position + new Vector3(0.0f, -0.8f, 0.0f);
								
								if (rmlvlcode == "111111")
								{
									sp5 = (GameObject) Instantiate(UnicornFemmes, startPos, startRot);
									
								}
								else
								{
									sp5 = (GameObject) Instantiate(UnicornFemmes, startPos, startRot);
								}
								
								MA_SpellOwner ownerScript3 = sp5.GetComponent<MA_SpellOwner>();
								ownerScript3.ownerCode = spellOwnerId;
								ownerScript3.ownerName = spellOwnerName;
								
								AudioUnicorn auni = sp5.GetComponent<AudioUnicorn>();
								auni.local = false;
								
								if (link == 1)
								{
									
									DB_SeatOnMyOwnUnicorn script = sp5.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
									
									// Seats the owner through the unicorn's seat script with mode
									// 1, then sends the owner an object message whose _cmd is "u".
									script.ManageRemotePlayersOnSeat(spellOwnerId, 1);
									
									ForceRemoteVehicleToSendTransform(spellOwnerId, "u");
									
								}
								else if(link == 2)
								{
									
									sp5.transform.position = spl_Pos;
									sp5.transform.rotation = spl_Rot;
									
								}
								
							
							}
							
							
							
							break;
							
						case "154": //homme
							
							int typeSpell154 = 154;
							
							
							startRot = remPlayer.transform.rotation;
							
							if (!directCreation)
							{
								startPos = remPlayer.transform.position + (remPlayer.transform.forward * spell05X_Offset) + (Vector3.up * spell05Y_Offset);
								
								sp5a = (GameObject) Instantiate (unicornParticles, startPos, startRot);
							
								StartCoroutine(WaitAfterParticles(timeForUnicorn, startPos, startRot, typeSpell154, spellOwnerId, spellOwnerName, link, rmlvlcode, 0));
							
							}
							else
							{
								startPos = remPlayer.transform.position + new Vector3(0.0f, -1.2f, 0.0f);
								
								
								
								if (rmlvlcode == "111111")
								{
									sp5 = (GameObject) Instantiate(UnicornHommes, startPos, startRot);
									
								}
								else
								{
									sp5 = (GameObject) Instantiate(UnicornHommes, startPos, startRot);
								}
								
								
								
								MA_SpellOwner ownerScript3 = sp5.GetComponent<MA_SpellOwner>();
								ownerScript3.ownerCode = spellOwnerId;
								ownerScript3.ownerName = spellOwnerName;
								
								AudioUnicorn auni = sp5.GetComponent<AudioUnicorn>();
								auni.local = false;
								
								if (link == 1)
								{
									
									DB_SeatOnMyOwnUnicorn script = sp5.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
									
									script.ManageRemotePlayersOnSeat(spellOwnerId, 1);
									
									ForceRemoteVehicleToSendTransform(spellOwnerId, "u");
									
								}
								else if(link == 2)
								{
									
									sp5.transform.position = spl_Pos;
									sp5.transform.rotation = spl_Rot;
									
								}
								
							
							}
							
							
							
							break;	
							
						case "152":							
							
							int typeSpell152 = 152;
							
							// Unlike the shuttle and the unicorns, the robot start always includes
							// the forward and up offsets, even for direct creation, where
							// StLi_04_Offset is added on top.
							startPos = remPlayer.transform.position + (remPlayer.transform.forward * spell04X_Offset) + (Vector3.up * spell04Y_Offset);
							
							
							startRot = remPlayer.transform.rotation;
							
							
							if (!directCreation)
							{
								
								
								sp4a = (GameObject) Instantiate (botParticles, startPos, startRot);
							
								StartCoroutine(WaitAfterParticles(timeForBot, startPos, startRot, typeSpell152, spellOwnerId, spellOwnerName, link, rmlvlcode, 0));
							
							}
							else
							{
								
								if (rmlvlcode == "111111")
								{
									sp4 = (GameObject) Instantiate(spell04_1, (startPos + StLi_04_Offset) , startRot);
									
								}
								else
								{
									sp4 = (GameObject) Instantiate(spell04, (startPos + StLi_04_Offset) , startRot);
								}
								
								
								MA_SpellOwner ownerScript3 = sp4.GetComponent<MA_SpellOwner>();
								ownerScript3.ownerCode = spellOwnerId;
								ownerScript3.ownerName = spellOwnerName;
								
								NetworkTransformReceiver remoteNetTransRcvCompon = remPlayer.GetComponent<NetworkTransformReceiver>();
								NetworkTransformReceiverRobot robotNetTransRcvCompon = sp4.GetComponent<NetworkTransformReceiverRobot>();
								
								
								
								if (link == 1)
								{
									// The robot seat sits at the end of this bone path; if any
									// bone name differs, Find returns null and only a log line is
									// written.
									Transform place = sp4.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head/PilotSeat");
									
									if(place != null)
									{
										place.GetComponent<DB_SeatOnMyOwnRobot>().ManageRemotePlayersOnSeat(spellOwnerId, 1);
										
										ForceRemoteVehicleToSendTransform(spellOwnerId, "r");
									}
									else
									{
										Debug.Log ("DONT FIND (1) the pilotSeat");
									}

								}
								else
								{
									
									// For any link other than 1, the owner is unparented and the
									// avatar's own NetworkTransformReceiver takes over from the
									// robot's.
									remPlayer.transform.parent = null;
									
									robotNetTransRcvCompon.enabled = false;
									remoteNetTransRcvCompon.enabled = true;
									
									if(link == 2)
									{
										
										sp4.transform.position = spl_Pos;
										sp4.transform.rotation = spl_Rot;
										
										robotAnimController = sp4.GetComponent<RobotAnimController>();
								
										// With link 2 the robot is placed at the received pose and
										// its animation index is replayed through
										// playAnimation_remote.
										robotAnimController.playAnimation_remote(last_Anim);
									}
								
								
								}
							}

							break;
							
	
						
						} //end switch for "for" loop
						
					} //end if remPlayer != null
				}
				
				
			} //end for
		
		} //end if remotePlayersContainer != null
		
		
		
	}
	
	/// <summary>
	/// Builds the vessel after the particle delay at the pose computed in the AdVessel case, names
	/// it idvessel, then calls GivingOrRetrievingVesselPosition on its DB_FlyShipCentralCommand.
	/// </summary>
	private IEnumerator CreateVesselAfterParticles(float waiti, Vector3 pos, Quaternion rot, string idvessel)
	{
		
		yield return new WaitForSeconds(waiti);
		
		GameObject new_vessel = (GameObject) Instantiate(spell07, pos, rot);
		
		new_vessel.name = idvessel;
		
		DB_FlyShipCentralCommand script_vessel = new_vessel.GetComponent<DB_FlyShipCentralCommand>();
		
		script_vessel.GivingOrRetrievingVesselPosition();
	}
	
	/// <summary>
	/// Instantiates the vehicle for spellType 151 to 154 after waiti seconds, picks the "111111"
	/// variant for the shuttle and the robot, and tags the vehicle with its owner. With link 1 it
	/// seats the owner: the shuttle case moves the remPlayer field onto PilotSeat, while the
	/// unicorn and robot cases call ManageRemotePlayersOnSeat with mode 1. Other types do nothing.
	/// </summary>
	private IEnumerator WaitAfterParticles(float waiti, Vector3 pos, Quaternion rot, int spellType, int spellOwnerId, string spellOwnerName, int link, string rmlvlCodo, int lastanim = 0)
	{
		yield return new WaitForSeconds(waiti);
		
		switch(spellType)
		{
			case 151:
				
				if (rmlvlCodo == "111111")
				{
					sp3 = (GameObject) Instantiate(spell03_1, pos, rot);
									
				}
				else
				{
					sp3 = (GameObject) Instantiate(spell03, pos, rot);
				}
				
				
				MA_SpellOwner ownerScript3 = sp3.GetComponent<MA_SpellOwner>();
				ownerScript3.ownerCode = spellOwnerId;
				ownerScript3.ownerName = spellOwnerName;
				
				
				if (link == 1)
				{
					
					Transform pilotSeat = sp3.transform.Find("PilotSeat");
						
					if(pilotSeat != null)
					{
						
						// remPlayer is the field last set by CreateRemoteAvatarSpell, not a value
						// captured when this coroutine started.
						remPlayer.transform.position = pilotSeat.transform.position;
						remPlayer.transform.rotation = pilotSeat.transform.rotation;
						sp3.transform.parent = remPlayer.transform;
					
					}
					
					else 
					{
						Debug.Log("DONT FIND (2) the pilotSeat");
					}
				
				}
								
				break;
				
			case 153:
				
				if (rmlvlCodo == "111111")
				{
					sp5 = (GameObject) Instantiate(UnicornFemmes, pos, rot);
									
				}
				else
				{
					sp5 = (GameObject) Instantiate(UnicornFemmes, pos, rot);
				}
				
				
				MA_SpellOwner ownerScript53 = sp5.GetComponent<MA_SpellOwner>();
				ownerScript53.ownerCode = spellOwnerId;
				ownerScript53.ownerName = spellOwnerName;
				
				if (link == 1)
				{
					
					// The unicorn seat is used only when a direct PilotSeat child exists, but the
					// seat script itself is fetched from any descendant.
					Transform pilotSeat = sp5.transform.Find("PilotSeat");
						
					if(pilotSeat != null)
					{
						
						DB_SeatOnMyOwnUnicorn script = sp5.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
									
						script.ManageRemotePlayersOnSeat(spellOwnerId, 1);
						
					
					}
					
					else 
					{
						Debug.Log("DONT FIND (2) the pilotSeat");
					}
				
				}
				
				AudioUnicorn auni = sp5.GetComponent<AudioUnicorn>();
				auni.local = false;
				break;
				
			case 154:
				
				if (rmlvlCodo == "111111")
				{
					sp5 = (GameObject) Instantiate(UnicornHommes, pos, rot);
									
				}
				else
				{
					sp5 = (GameObject) Instantiate(UnicornHommes, pos, rot);
				}
				
				
				MA_SpellOwner ownerScript6 = sp5.GetComponent<MA_SpellOwner>();
				ownerScript6.ownerCode = spellOwnerId;
				ownerScript6.ownerName = spellOwnerName;
				
				if (link == 1)
				{
					
					Transform pilotSeat = sp5.transform.Find("PilotSeat");
						
					if(pilotSeat != null)
					{
						
						DB_SeatOnMyOwnUnicorn script = sp5.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
									
						script.ManageRemotePlayersOnSeat(spellOwnerId, 1);
						
					
					}
					
					else 
					{
						Debug.Log("DONT FIND (2) the pilotSeat");
					}
				
				}
				
				break;
				
			case 152:
			
				if (rmlvlCodo == "111111")
				{
				
					sp4 = (GameObject) Instantiate(spell04_1, pos, rot);
								
				}
				else
				{
					sp4 = (GameObject) Instantiate(spell04, pos, rot);
				}
				
				
				MA_SpellOwner ownerScript2 = sp4.GetComponent<MA_SpellOwner>();
				ownerScript2.ownerCode = spellOwnerId;
				ownerScript2.ownerName = spellOwnerName;
				
				if (link == 1)
				{
					
					
					Transform pilotSeat = sp4.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head/PilotSeat");
						
					if(pilotSeat != null)
					{
						
						DB_SeatOnMyOwnRobot script = pilotSeat.GetComponent<DB_SeatOnMyOwnRobot>();
						script.ManageRemotePlayersOnSeat(spellOwnerId, 1);
						
					
					}
					
				}
				
				RobotAnimController animRobotScript = sp4.GetComponent<RobotAnimController>();

				// The animation comes from lastanim, which is 0 unless
				// CreateLocalAvatarVehicleSpell passed the value from an SpLi reply.
				animRobotScript.Play_Animation(lastanim);
				
				break;
				
			
		}
		
	}
	
	/// <summary>
	/// Sends a SmartFox object message to one user only, the one with unit_Id, carrying the vehicle
	/// letter under _cmd.
	/// </summary>
	private void ForceRemoteVehicleToSendTransform(int unit_Id, string vehicle)
	{
		
			
		User unit = smartFox.UserManager.GetUserById(unit_Id);
	  	
	  	List<User> target = new List<User>();
	
		target.Add(unit); 
			
		
		//command = 'r' for robot, 'u' for unicorn, 's' for shuttle
		
		SFSObject obj = new SFSObject();
		obj.PutUtfString("_cmd", vehicle);
				

		smartFox.Send(new ObjectMessageRequest(obj, null, target));
		
	}
	
	/// <summary>
	/// Removes an effect for any owner, not only this player. Wings are hidden rather than
	/// destroyed. All other effects are looked up among objects tagged AvSpell, myShuttle,
	/// myUnicorn and myRobot whose name contains eff and whose MA_SpellOwner matches the owner id
	/// or name.
	/// </summary>
	private void DeleteOwnAvatarSpell(string eff, int spOwnerId, string spOwnerName)
	{
		if (eff.Equals(spell_wings))
		{
			if (spOwnerId == smartFox.MySelf.Id)
			{
				
				
				
				GameObject lavy = GameObject.FindGameObjectWithTag("LocalEther");
				//attention il faut que l'avatar ait été passé localAvatar pour ça!!
				
				if (lavy != null)
				{
					GameObject wings = FindInChildren(lavy, "FaeAiles");
					
					if (wings != null)
					{
					    wings.SetActive(false);
					}
				}
				else 
				{
					
					GameObject unityAvatar = GameObject.FindGameObjectWithTag("localAvatar");
				
					if (unityAvatar != null)
					{
						GameObject wings = FindInChildren(unityAvatar, "FaeAiles");
			
						if (wings != null)
						{
						    wings.SetActive(false);
						}
					}
				}
				
			}
			else
			{
				// A remote avatar is looked up as "remote_" plus the id and, if that is not found,
				// as "formalRemote_" plus the id.
				string namex = "remote_" + spOwnerId;
				string effNamex = "formalRemote_" + spOwnerId;
				
				GameObject avx = GameObject.Find(namex);
           		if (avx != null)
				{
					GameObject wingsx = FindInChildren(avx, "FaeAiles");
		
					if (wingsx != null)
					{
					    wingsx.SetActive(false);
					}
				}
				else
				{
					GameObject formavx = GameObject.Find(effNamex);
           			if (formavx != null)
					{
						GameObject wingsx = FindInChildren(formavx, "FaeAiles");
		
						if (wingsx != null)
						{
						    wingsx.SetActive(false);
						}
					}
				}
				
							
			
			}
		}
		else
		{
			 
		     //mise à jour de la requete ci-dessous en récupérant également les vaisseaux, mais uniquement si on est le propriétaire. 
            GameObject[] spells = GameObject.FindGameObjectsWithTag("AvSpell");
            
            GameObject[] shutls = GameObject.FindGameObjectsWithTag("myShuttle");
            GameObject[] unics = GameObject.FindGameObjectsWithTag("myUnicorn");
            GameObject[] bots = GameObject.FindGameObjectsWithTag("myRobot");
            
            GameObject[] allSpells = new GameObject[(spells.Length + shutls.Length + unics.Length + bots.Length)];
            spells.CopyTo(allSpells, 0);
            shutls.CopyTo(allSpells, spells.Length);
            unics.CopyTo(allSpells, spells.Length + shutls.Length);
            bots.CopyTo(allSpells, spells.Length + shutls.Length + unics.Length);
            
            if (allSpells != null)
            {
                foreach (GameObject spellLeaf in allSpells) 
                {
                    // Contains is a substring test: eff "151" matches "151(Clone)", and a shorter
                    // code such as "15" would match both "150(Clone)" and "151(Clone)".
                    if (spellLeaf.name.Contains(eff))
                    {
                    	
                        MA_SpellOwner ownerScript = spellLeaf.GetComponent<MA_SpellOwner>();
                        
                        string spellOwnerName = ownerScript.ownerName;
                        int spellOwnerId = ownerScript.ownerCode;
                        
                        
                        
                        if (spellLeaf.tag == "AvSpell" || spellLeaf.tag == "myShuttle"  ||  spellLeaf.tag == "myUnicorn"  ||  spellLeaf.tag == "myRobot")
						{
						
							
							// Either a matching id or a matching name is enough to count as the
							// owner.
							if (spOwnerId == spellOwnerId  || spellOwnerName == spOwnerName )
							{
								
								if (spellLeaf.tag == "AvSpell")
								{
									Destroy(spellLeaf);
								}
								
								if (spellLeaf.tag == "myShuttle")
								{
									GameObject shutParticles = (GameObject)Instantiate(shuttleParticles, spellLeaf.transform.position, spellLeaf.transform.rotation);
								
									DB_SeatOnMyOwnShuttle script = spellLeaf.GetComponentInChildren<DB_SeatOnMyOwnShuttle>();
									
									// A busy shuttle seat is freed before the shuttle is
									// destroyed.
									if(script.seatBusy)
									{
										script.MakeThePlayerFree();
									}
									
									Destroy(spellLeaf);
									
								}
								else if(spellLeaf.tag == "myUnicorn")
								{
									GameObject unicParticles = (GameObject)Instantiate(unicornParticles, spellLeaf.transform.position, spellLeaf.transform.rotation);

									DB_SeatOnMyOwnUnicorn script = spellLeaf.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
									
									if(script.seatBusy)
									{
										
										// The local player is freed directly; a remote rider goes
										// through ManageRemotePlayersOnSeat with mode 2, whereas
										// seating uses mode 1.
										if (spOwnerId == smartFox.MySelf.Id)
										{
											script.MakeThePlayerFree();
										}
										else
										{
											script.ManageRemotePlayersOnSeat(spOwnerId, 2);
										}
										
									}
									
									Destroy(spellLeaf);
									
								}
								else if (spellLeaf.tag == "myRobot")
								{
									
									GameObject botParticles2 = (GameObject)Instantiate(botParticles, spellLeaf.transform.position, spellLeaf.transform.rotation);

									DB_SeatOnMyOwnRobot script = spellLeaf.GetComponentInChildren<DB_SeatOnMyOwnRobot>();
									
									if(script.seatBusy)
									{
										
										// This object itself is unparented before OffSeat runs,
										// whoever the rider is.
										transform.parent = null;

										if (spOwnerId == smartFox.MySelf.Id)
										{
											script.OffSeat();
										}
										else
										{
											script.OffSeat(spOwnerId);	
										}
										
										GameObject GlobalInterface = GameObject.FindWithTag("GlobalInterfaceController");
										GlobalInterfaceController globIC = GlobalInterface.GetComponent<GlobalInterfaceController>();
									
										globIC.MAJ_Delete_Robot();
										
									}
									
									// The robot is destroyed half a second later, after OffSeat
									// and the interface update have run.
									StartCoroutine(delayBeforeDestroying(0.5f, spellLeaf));
									
								}
								
								// The targeting flags are cleared for each removed match.
								spellToMe = false;
								spellToOther = false;
							}
						
						}
						
                    }
                }
            }
			
		}
		
	}
	
	/// <summary>
	/// Destroys every tagged effect and vehicle whose owner matches the leaving user's id or name,
	/// with no particles and no seat handling.
	/// </summary>
	private void DeleteRemoteAvatarSpellWhenLeaving(int spOwnerId, string spOwnerName)
	{
		//mise à jour de la requete ci-dessous en récupérant également les vaisseaux, même si l'on n'est pas le propriétaire. (seul le créateur du vaisseau devant le supprimer sinon problème 
		//de délai)
		
		

            GameObject[] spells = GameObject.FindGameObjectsWithTag("AvSpell");
            
            GameObject[] shutls = GameObject.FindGameObjectsWithTag("myShuttle");
            GameObject[] unics = GameObject.FindGameObjectsWithTag("myUnicorn");
            GameObject[] bots = GameObject.FindGameObjectsWithTag("myRobot");
            
            GameObject[] allSpells = new GameObject[(spells.Length + shutls.Length + unics.Length  + bots.Length)];
            spells.CopyTo(allSpells, 0);
            shutls.CopyTo(allSpells, spells.Length);
            unics.CopyTo(allSpells, spells.Length + shutls.Length);
            bots.CopyTo(allSpells, spells.Length + unics.Length + shutls.Length);
            
            
            if (allSpells != null)
            {
                foreach (GameObject spellLeaf in allSpells) 
                {
                    
                        // Each of these objects must have MA_SpellOwner; otherwise reading its
                        // fields throws.
                        MA_SpellOwner ownerScript = spellLeaf.GetComponent<MA_SpellOwner>();

                        string spellOwnerName = ownerScript.ownerName;
                        int spellOwnerId = ownerScript.ownerCode;
                        
                        if (spellOwnerId == spOwnerId  || spellOwnerName == spOwnerName )
                        {
                            Destroy(spellLeaf);
                        }

                    
                }
            }
	}
	
	/// <summary>
	/// Reports the active state of the FaeAiles child of the localAvatar-tagged object only. It
	/// returns false when that avatar or child is missing, and it does not look under LocalEther as
	/// the wing toggles do.
	/// </summary>
	public bool is_wingsOn()
	{
		
		//attention il faut que l'avatar ait été passé localAvatar pour ça!!
		GameObject unityAvatar = GameObject.FindGameObjectWithTag("localAvatar");
				
		if (unityAvatar != null)
		{
			GameObject wings = FindInChildren(unityAvatar, "FaeAiles");
			
			if (wings != null)
			{
				if (wings.activeSelf)
				{
			    	return true;
				}
				else
				{
					return false;
				}
			}
		}
		
		return false;
		
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////
	
	//spells perso avatars
	
	public string[] get_liste_noms_spells_perso_localplayer()
	{
		// Uses the local player's genre and type from StaticSwitches to pick the name list.
		string g_genre = StaticSwitches.avatarGenre;
		string g_hierarchie = StaticSwitches.avatarType;
		
		string[] liste_noms_spells = get_list_nom_spells_perso(g_genre, g_hierarchie);
		
		return liste_noms_spells;
		
	}
	
	/// <summary>
	/// Genre "M" or "F" with hierarchie "A" to "E" selects a list. "A" gives the unitaryM list for
	/// both genres, an unknown hierarchie falls back to the RaceRouge list of that genre, and an
	/// unknown genre falls back to NomsSpells_RaceRougeM. So ("F", "C") gives NomsSpells_RaceJauneF
	/// and ("X", "B") gives NomsSpells_RaceRougeM.
	/// </summary>
	private string[] get_list_nom_spells_perso(string genre, string hierarchie)
	{
		string[] liste_noms_spells;
		
		switch(genre)
		{
		case "M":
			switch(hierarchie)
			{
				case "A" :
					liste_noms_spells = NomsSpells_unitaryM;
					break;
				case "B" :
					liste_noms_spells = NomsSpells_RaceBlancheM;
					break;
				case "C" :
					liste_noms_spells = NomsSpells_RaceJauneM;
					break;
				case "D" :
					liste_noms_spells = NomsSpells_RaceNoireM;
					break;
				case "E" :
					liste_noms_spells = NomsSpells_RaceRougeM;
					break;
				default :
					liste_noms_spells = NomsSpells_RaceRougeM;
					break;
			}
			break;
		case "F":
			switch(hierarchie)
			{
				case "A" :
					liste_noms_spells = NomsSpells_unitaryM;
					break;
				case "B" :
					liste_noms_spells = NomsSpells_RaceBlancheF;
					break;
				case "C" :
					liste_noms_spells = NomsSpells_RaceJauneF;
					break;
				case "D" :
					liste_noms_spells = NomsSpells_RaceNoireF;
					break;
				case "E" :
					liste_noms_spells = NomsSpells_RaceRougeF;
					break;
				default :
					liste_noms_spells = NomsSpells_RaceRougeF;
					break;
			}
			break;
		default:
					liste_noms_spells = NomsSpells_RaceRougeM;
			
				break;
		
		}
		
		return liste_noms_spells;
		
	}
	
	/// <summary>
	/// Same selection rules as get_list_nom_spells_perso, but returns the prefab arrays.
	/// </summary>
	private GameObject[] get_list_spells_perso(string genre, string hierarchie)
	{
		GameObject[] liste_spells;
		
		switch(genre)
		{
		case "M":
			switch(hierarchie)
			{
				case "A" :
					liste_spells = ListeSpells_unitaryM;
					break;
				case "B" :
					liste_spells = ListeSpells_RaceBlancheM;
					break;
				case "C" :
					liste_spells = ListeSpells_RaceJauneM;
					break;
				case "D" :
					liste_spells = ListeSpells_RaceNoireM;
					break;
				case "E" :
					liste_spells = ListeSpells_RaceRougeM;
					break;
				default :
					liste_spells = ListeSpells_RaceRougeM;
					break;
			}
			break;
		case "F":
			switch(hierarchie)
			{
				case "A" :
					liste_spells = ListeSpells_unitaryM;
					break;
				case "B" :
					liste_spells = ListeSpells_RaceBlancheF;
					break;
				case "C" :
					liste_spells = ListeSpells_RaceJauneF;
					break;
				case "D" :
					liste_spells = ListeSpells_RaceNoireF;
					break;
				case "E" :
					liste_spells = ListeSpells_RaceRougeF;
					break;
				default :
					liste_spells = ListeSpells_RaceRougeF;
					break;
			}
			break;
		default:
					liste_spells = ListeSpells_RaceRougeM;
			
				break;
		
		}
		
		return liste_spells;
		
	}
	
	/// <summary>
	/// Returns null for an index past the end, but a negative no_spell throws
	/// IndexOutOfRangeException.
	/// </summary>
	private GameObject get_spell_perso(string genre, string hierarchie, int no_spell)
	{
		
		GameObject[] liste_spells_perso = get_list_spells_perso(genre, hierarchie);
		
		if (liste_spells_perso != null && no_spell < liste_spells_perso.Length)
		{
			return liste_spells_perso[no_spell];
		}
		
		return null;
		
	}
	
	/// <summary>
	/// Searches every prefab list in a fixed order and returns the first prefab whose name equals
	/// nom_spell, so a name present in several lists resolves to the earliest. Null means the
	/// effect is not a personal avatar spell, which the Sp and DSp handlers and is_spell_fugace use
	/// to choose their other branch.
	/// </summary>
	private GameObject get_spell_perso_avatar(string nom_spell)
	{
		
		GameObject valeur = get_spell_perso(nom_spell, ListeSpells_unitaryM);
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceBlancheM);
			
		}
		else
		{
			return valeur;
		}
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceBlancheF);
			
		}
		else
		{
			return valeur;
		}
		
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceJauneM);
			
		}
		else
		{
			return valeur;
		}
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceJauneF);
			
		}
		else
		{
			return valeur;
		}
		
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceNoireM);
			
		}
		else
		{
			return valeur;
		}
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceNoireF);
			
		}
		else
		{
			return valeur;
		}
		
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceRougeM);
			
		}
		else
		{
			return valeur;
		}
		
		if (valeur == null)
		{
			valeur = get_spell_perso(nom_spell, ListeSpells_RaceRougeF);
			
		}
		else
		{
			return valeur;
		}
		
		return null;
		
	}
	
	/// <summary>
	/// Exact, case-sensitive name comparison; an empty array gives null.
	/// </summary>
	private GameObject get_spell_perso(string nom_spell, GameObject[] liste_spells)
	{
		
		if (liste_spells.Length > 0)
		{
			foreach (GameObject spellLeaf in liste_spells) 
            {
            	if (spellLeaf.name.Equals(nom_spell))
            	{
            		return spellLeaf;
            	}
			}
		}
		
		return null;
		
	}
	
	//local spells_perso_avatars
	
	public void activer_Local_spell_perso(int no_spell)
	{
		// Only one personal spell is kept: an active one is destroyed and its delete request sent
		// first.
		if(current_spell_Perso_avatar != null)
		{
			desactiver_Local_spell_perso();
		}
		
		string spellPersoName = get_local_spellpersoName(no_spell);
		
		// Only a request is sent here; the instance is created when the Sp reply comes back and
		// create_local_spellperso(GameObject) runs.
		SendNetworkPersonalSpell(spellPersoName, String.Empty);
		
	}
	
	
	/// <summary>
	/// True only for personal avatar spells whose prefab has an enabled SpellPersoFugace component.
	/// </summary>
	bool is_spell_fugace(string effect)
	{
		
		GameObject spell = get_spell_perso_avatar(effect);
		
		if (spell != null)
		{
			SpellPersoFugace FSScript = spell.GetComponent<SpellPersoFugace>();
	
			if (FSScript != null && FSScript.enabled)
			{
				return true;
			}
		}
		
		
		return false;
		
	}
	
	
	/// <summary>
	/// Destroys the local instance and, if there was one, sends its delete; the instance name ends
	/// in "(Clone)", which DeleteNetworkPersonalSpell strips.
	/// </summary>
	public void desactiver_Local_spell_perso()
	{
		string nom = delete_local_spellperso();
		
		if(nom != null)
		{
			DeleteNetworkPersonalSpell(nom);
		}
		
	}
	
	/// <summary>
	/// no_spell must be a valid index into the player's prefab list; past the end get_spell_perso
	/// returns null, and reading name then throws.
	/// </summary>
	private string get_local_spellpersoName(int no_spell)
	{
		string g_genre = StaticSwitches.avatarGenre;
		string g_hierarchie = StaticSwitches.avatarType;
		int g_id = StaticSwitches.sfs_id;
		string g_name = StaticSwitches.avatarName;
		
		GameObject specificSpell = get_spell_perso(g_genre, g_hierarchie, no_spell);
	
		return specificSpell.name;
		
	}
	
	private string create_local_spellperso(int no_spell)
	{
		string g_genre = StaticSwitches.avatarGenre;
		string g_hierarchie = StaticSwitches.avatarType;
		
		int g_id = StaticSwitches.sfs_id;
		string g_name = StaticSwitches.avatarName;

		GameObject specificSpell = get_spell_perso(g_genre, g_hierarchie, no_spell);
	
		
		GameObject current_spell_Perso = (GameObject)Instantiate(specificSpell, transform.position, transform.rotation);
		
		current_spell_Perso.transform.rotation = transform.rotation;
		current_spell_Perso.transform.parent = transform;
		
		current_spell_Perso.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		MA_SpellOwner ownerScript = current_spell_Perso.GetComponent<MA_SpellOwner>();
		ownerScript.ownerCode = g_id;
		ownerScript.ownerName = g_name;
						
		current_spell_Perso_avatar =  current_spell_Perso;
		
		return specificSpell.name;		
			
	}
	
	/// <summary>
	/// Instantiates the prefab as a child of this object at local origin, records this client's
	/// sfs_id and avatarName as owner, and makes it the current personal spell without destroying
	/// any earlier one.
	/// </summary>
	private void create_local_spellperso(GameObject spell)
	{
		string g_genre = StaticSwitches.avatarGenre;
		string g_hierarchie = StaticSwitches.avatarType;
		
		int g_id = StaticSwitches.sfs_id;
		string g_name = StaticSwitches.avatarName;
		
		GameObject current_spell_Perso = (GameObject)Instantiate(spell, transform.position, transform.rotation);
		
		current_spell_Perso.transform.rotation = transform.rotation;
		current_spell_Perso.transform.parent = transform;
		
		current_spell_Perso.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		MA_SpellOwner ownerScript = current_spell_Perso.GetComponent<MA_SpellOwner>();
		ownerScript.ownerCode = g_id;
		ownerScript.ownerName = g_name;
						
		current_spell_Perso_avatar =  current_spell_Perso;
		
	}
	
	public string delete_local_spellperso()
	{
		string spellPersoName = null;
		
		if(current_spell_Perso_avatar != null)
		{
			spellPersoName = current_spell_Perso_avatar.name;
			// DestroyImmediate removes the object at once, so it is already gone when the caller
			// sends the delete request.
			DestroyImmediate(current_spell_Perso_avatar);
			current_spell_Perso_avatar = null;
		}
		
		return spellPersoName;
		
	}
	
	
	/// <summary>
	/// Attaches a copy of the prefab at the local origin of the object named "remote_" plus
	/// remote_ID and sets its owner; does nothing if that avatar is not in the scene.
	/// </summary>
	private void create_remote_spellperso(int remote_ID, string remote_name, GameObject spell)
	{
		GameObject rem_head = GameObject.Find("remote_" + remote_ID);
		
		if (rem_head != null && spell != null)
		{
			
			GameObject current_spell_Perso_Rem = (GameObject)Instantiate(spell, rem_head.transform.position, rem_head.transform.rotation);
		
			current_spell_Perso_Rem.transform.rotation = rem_head.transform.rotation;
			current_spell_Perso_Rem.transform.parent = rem_head.transform;
			
			current_spell_Perso_Rem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
			MA_SpellOwner ownerScript = current_spell_Perso_Rem.GetComponent<MA_SpellOwner>();
			ownerScript.ownerCode = remote_ID;
			ownerScript.ownerName = remote_name;
			
		}
		
			
	}
	
	/// <summary>
	/// Finds the instance by exact name anywhere under the remote avatar, inactive children
	/// included, and destroys the first match.
	/// </summary>
	private void delete_remote_spellperso(int remote_ID, string nom_spell)
	{
		GameObject rem_head = GameObject.Find("remote_" + remote_ID);
		
		if (rem_head != null)
		{
			GameObject rspell = FindInChildren(rem_head, nom_spell);
			if (rspell != null)
			{
				DestroyImmediate(rspell);
			}
			
		}
		
	}
	
	
	
	private void delete_remote_spellperso(int remote_ID, string genre, string hierarchie, int no_spell)
	{
		GameObject rem_head = GameObject.Find("remote_" + remote_ID);
		
		if (rem_head != null)
		{
			GameObject specificSpell = get_spell_perso(genre, hierarchie, no_spell);
			
			
		}
		
		if(current_spell_Perso_avatar != null)
		{
			DestroyImmediate(current_spell_Perso_avatar);
			current_spell_Perso_avatar = null;
		}
		
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////
	
	private void OnUserLeaveRoom(BaseEvent evt)
	{
		User user = (User)evt.Params["user"];
		
		string idnum = user.Id.ToString();
		
		string id = "remote_" + idnum;
						
		// remoteName holds "remote_" plus the targeted user's id, so this match is on SmartFox
		// user id.
		if( id.Equals(remoteName) )
		{
			//switch off eye beam spells in case of leaving !!
			
			DeleteNetworkPersonalSpell(spell02.name);
		}
		
		// Another user leaving removes all of that user's effects; this player leaving only clears
		// this player's own vehicles that lie outside this object's hierarchy.
		if (smartFox.MySelf.Id != user.Id) 
		{
		
			DeleteRemoteAvatarSpellWhenLeaving(user.Id, user.Name);
		}
		else
		{

			DeleteUnlinkedVehiclesPlayer();

		}
		
	}
	
	
	void OnApplicationQuit () 
		{
			UnSubscribeEvents();
		}
	
	/// <summary>
	/// Listeners are removed whenever the component is destroyed, so the connection no longer calls
	/// into it.
	/// </summary>
	void OnDestroy () 
		{
			UnSubscribeEvents();
		}
	
	/// <summary>
	/// Destroys sp after sec seconds; used for robots so their seat release runs first.
	/// </summary>
	private IEnumerator delayBeforeDestroying(float sec, GameObject sp)
	{
		yield return new WaitForSeconds(sec);
		
		Destroy(sp);
	}
		
	/// <summary>
	/// Depth-first search over gameObject and all its descendants, inactive ones included because
	/// of the true argument; the root itself is tested too. Returns the first transform with
	/// exactly that name, or null.
	/// </summary>
	public static GameObject FindInChildren(GameObject gameObject, string name)
	{
		foreach (var transform in gameObject.GetComponentsInChildren<Transform>(true))
		{
			if (transform.name == name)
				return transform.gameObject;
		}
		return null;
	}
}
