/*
 * Links a SmartFoxServer client to the vessel objects in the Unity scene. Awake reuses the shared
 * SFS2X_Connection client if it is initialized, otherwise creates a new one, and subscribes to
 * extension responses. The public request methods send the "ListV", "GtVsslSc", "InitV" and
 * "UpRoomV" commands. OnExtensionResponse handles the "ListV", "VsslSc" and "InitV" replies by
 * updating the menu or by spawning, moving or destroying vessels, which are looked up by a
 * GameObject name equal to their ID. The query methods inspect the one object with the
 * in-translation tag through its DB_FlyShipCentralCommand.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

public class VesselController : MonoBehaviour {

	/// <summary>
	/// The same client sends requests and receives responses, so it must be set before
	/// SubscribeEvents or any send runs.
	/// </summary>
	private SmartFox smartFox;
	/// <summary>
	/// Instantiated for each reported vessel that has no scene object of the same name yet.
	/// </summary>
	public GameObject FlyShipPrefab;
	
	private void SubscribeEvents() {
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	private void UnSubscribeEvents() 
	{
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	/// <summary>
	/// The connection is resolved before subscribing because SubscribeEvents dereferences smartFox.
	/// </summary>
	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
		}
		else {
			smartFox = new SmartFox();
		}
		
		SubscribeEvents();
	}

	void Start () {
		
	}
	
	/// <summary>
	/// Dispatches on the "cmd" string, and commands with no case are ignored. The payload fields
	/// are read from the "params" object.
	/// </summary>
	void OnExtensionResponse(BaseEvent evt) 
	{
		string cmd = (string) evt.Params ["cmd"];
		
		ISFSObject ParamExtension = (SFSObject) evt.Params ["params"];

		switch (cmd) 
		{
			// The whole list arrives as one string under "vesselId" and is handed unparsed to the
			// controller found by the GlobalInterfaceController tag.
			case "ListV": 
				//envoi liste des vessel présent en zone
				string liste_vessels = ParamExtension.GetUtfString("vesselId");
				GameObject GlobaleObject = GameObject.FindWithTag("GlobalInterfaceController");
				GlobalInterfaceController GIC = GlobaleObject.GetComponent<GlobalInterfaceController> ();
				GIC.init_and_display_PosVessels_Menu(liste_vessels);
				break;
			
			// A lookup by name serves as the existence check, so a vessel that is already present
			// is left untouched.
			case "VsslSc": //création initiale
				string vesselID = ParamExtension.GetUtfString("vesselId");
				GameObject soloVessel = GameObject.Find(vesselID);
				if(soloVessel==null){
					float x = ParamExtension.GetFloat("x");
					float y = ParamExtension.GetFloat("y");
					float z = ParamExtension.GetFloat("z");
					float t = ParamExtension.GetFloat("t");//t et rotation en quartenion
					float u = ParamExtension.GetFloat("u");
					float v = ParamExtension.GetFloat("v");
					float w = ParamExtension.GetFloat("w");
					// The t, u, v and w values become the quaternion's x, y, z and w in that
					// order. Naming the instance with the ID lets later Find calls locate it.
					GameObject flyShip = Instantiate(FlyShipPrefab, new Vector3(x, y, z), new Quaternion(t,u,v,w));
					flyShip.name = vesselID;
				}
				break;

			case "InitV": 
				string shipID = ParamExtension.GetUtfString("shipID");
				float x1 = ParamExtension.GetFloat("x");
				float y1 = ParamExtension.GetFloat("y");
				float z1 = ParamExtension.GetFloat("z");
				float t1 = ParamExtension.GetFloat("t");
				float u1 = ParamExtension.GetFloat("u");
				float v1 = ParamExtension.GetFloat("v");
				float w1 = ParamExtension.GetFloat("w");
				int room=ParamExtension.GetInt("ROOM"); //envoi id room

				// An existing ship has its seated players detached first. If the server's room
				// equals LastJoinedRoom.Id (for example 5 and 5), it is repositioned. Otherwise
				// (for example 7 and 5) it is destroyed because it belongs to another zone. A
				// missing ship is created at the given pose.
				GameObject soloVessel1 = GameObject.Find(shipID);
				if(soloVessel1!=null){//si déjà présent

					DB_FlyShipCentralCommand CentralCommandControllerScript_Of_Target = soloVessel1.GetComponent<DB_FlyShipCentralCommand> ();

					if(shipID.Equals(soloVessel1.name)){
						CentralCommandControllerScript_Of_Target.detacher_joueurs_sieges();

						//si même zone, alors maj position
						if(room==smartFox.LastJoinedRoom.Id){
							CentralCommandControllerScript_Of_Target.PositioningVessel(x1, y1, z1, t1, u1, v1, w1);//déplacement Vessel sur point grille navigation
						}
						else{
							Object.Destroy(soloVessel1);
						}
					}
				}
				else{
					GameObject flyShip = Instantiate(FlyShipPrefab, new Vector3(x1, y1, z1), new Quaternion(t1,u1,v1,w1));
					flyShip.name = shipID;
				}


				break;
				
		}
	}
	
	/// <summary>
	/// Returns false when no object carries the in-translation tag. Because FindGameObjectWithTag
	/// returns a single object, only that one vessel's passenger list is checked.
	/// </summary>
	public bool is_passenger_of_vesselInTranslation (int rem_Id ){
		//recherche si on est dans eventuel vessel en translation et true or false
		GameObject vessel_in_translation = GameObject.FindGameObjectWithTag (DB_FlyShipCentralCommand.tag_vessel_in_translation) ;
		
		//si vaisseau en déplacement
		if(vessel_in_translation != null){
			
			// true si id du joueur dans liste passagers, sinon false
			bool is_remote_passenger = vessel_in_translation.GetComponent <DB_FlyShipCentralCommand>().is_remote_passenger_of_vessel(rem_Id); 
			if (is_remote_passenger){
				return true;
			}
		}
		return false;
	}
	
	public bool is_local_player_passenger_of_vesselInTranslation (){
		GameObject vessel_in_translation = GameObject.FindGameObjectWithTag (DB_FlyShipCentralCommand.tag_vessel_in_translation) ;
		
		//si vaisseau en déplacement
		if(vessel_in_translation != null){

			// true si le joueur local présent dans liste passagers, sinon false
			bool pass_vesselInTra = vessel_in_translation.GetComponent <DB_FlyShipCentralCommand>().is_local_player_passenger(); 
			if (pass_vesselInTra){
				return true;
			}
		}
		return false;
	}
	
	public bool is_local_player_pilot_of_vesselInTranslation (){
		GameObject vessel_in_translation = GameObject.FindGameObjectWithTag (DB_FlyShipCentralCommand.tag_vessel_in_translation) ;
		
		//si vaisseau en déplacement
		if(vessel_in_translation != null){
			
			//si joueur local pilot du vessel
			bool pilot_vesselInTra = vessel_in_translation.GetComponent <DB_FlyShipCentralCommand>().is_local_player_pilot(); 
			if (pilot_vesselInTra){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only a local passenger gets the pilot's name. A pilot or a player who is not aboard gets
	/// string.Empty.
	/// </summary>
	public string get_nom_pilote_vesselInTranslation (){//si passager local
		
		GameObject vessel_in_translation = GameObject.FindGameObjectWithTag (DB_FlyShipCentralCommand.tag_vessel_in_translation) ;
		
		//si vaisseau en déplacement
		if(vessel_in_translation != null){
			
			//si joueur local passager du vessel
			bool pass_vesselInTra = vessel_in_translation.GetComponent <DB_FlyShipCentralCommand>().is_local_player_passenger(); 
			if (pass_vesselInTra){
				return vessel_in_translation.GetComponent <DB_FlyShipCentralCommand>().get_nom_pilote(); 
			}
		}
		return string.Empty;
		
	}
	
	/// <summary>
	/// Sends nothing when no vessel is in translation. Otherwise it identifies the ship by its
	/// object name and adds the product name as "base".
	/// </summary>
	public void MAJ_room_vessel_in_translation(){
		GameObject vessel_in_translation = GameObject.FindGameObjectWithTag (DB_FlyShipCentralCommand.tag_vessel_in_translation) ;

		//si vaisseau en déplacement
		if(vessel_in_translation != null){

			ISFSObject data = new SFSObject();
			data.PutUtfString("cmd", "UpRoomV");
			data.PutUtfString("shipID", vessel_in_translation.name);
			data.PutUtfString("base", Application.productName);
			
			smartFox.Send(new ExtensionRequest("UpRoomV", data));
		}
	}
	
	/// <summary>
	/// Unlike the other requests, this one carries no "base" field.
	/// </summary>
	public void Get_Vessels_Scene(){
		
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "GtVsslSc");
		smartFox.Send(new ExtensionRequest("GtVsslSc", data));
		
	}
	
	/// <summary>
	/// A reply is handled by the "ListV" case, which feeds the vessel menu.
	/// </summary>
	public void ask_list_vessels_in_zone(){
		
		ISFSObject csvp_data = new SFSObject();
		csvp_data.PutUtfString("cmd", "ListV");	
		csvp_data.PutUtfString("base", Application.productName);

		smartFox.Send(new ExtensionRequest("ListV", csvp_data));
		
	}
	
	
	/// <summary>
	/// Any "InitV" reply goes through the matching case above, which places, removes or creates the
	/// named ship.
	/// </summary>
	public void initialiserPositionVessel(string vesselID){
		ISFSObject data = new SFSObject();
		data.PutUtfString("cmd", "InitV");
		data.PutUtfString("shipID", vesselID);
		data.PutUtfString("base", Application.productName);

		smartFox.Send(new ExtensionRequest("InitV", data));
	}
	
	/// <summary>
	/// Unsubscribing on quit and on destroy stops a shared connection from calling into this
	/// component after it is gone.
	/// </summary>
	void OnApplicationQuit() 
	{
		UnSubscribeEvents();
	}

	void OnDestroy() 
	{
		UnSubscribeEvents();
	}
}
