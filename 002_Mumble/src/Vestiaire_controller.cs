/*
 * Manages which costume and accessories the local avatar wears, and passes those choices to other
 * players. Local changes step an index in the current Vestiaire, then apply the matching material
 * or prefab through the avatar's AvatarClothesController. send_db_costume sends all indices in one
 * SetCost request. OnExtensionResponse applies another user's SetCost to the object named remote_
 * plus that user's id. The listener added in Awake is removed in OnDestroy.
 */
using UnityEngine;
using System.Linq;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public class Vestiaire_controller : MonoBehaviour {

	
	private AvatarClothesController avclothesctrlr;
	public Vestiaire[] vestiaires;
	private Vestiaire vestiaire_courant;

	SmartFox smartFox;
	
	public Vestiaire_controller()
	{

	}

	void Awake()
	{

		// Uses the shared connection when it is initialized, otherwise a new SmartFox instance.
		if (SFS2X_Connection.IsInitialized)
            smartFox = SFS2X_Connection.Connection;
        else
            smartFox = new SmartFox();

		// Subscribe to events
        SubscribeEvents();
		
	}

	void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
	void UnSubscribeEvents()
	{
		 smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	void OnDestroy()
	{
		UnSubscribeEvents();
	}

	// Use this for initialization
	void Start () {

		// A wardrobe with this name must exist in vestiaires, because init_vestiaire uses the
		// lookup result without a null check.
		init_vestiaire("Imperieux");
	}
	
	// Update is called once per frame
	void Update () {
		 // Polls each frame until a child tagged localAvatar under LocalPlayer has an
		 // AvatarClothesController. Until then, the local wear methods do nothing.
		 if (avclothesctrlr == null) {
			GameObject LocalPlayer = GameObject.Find ("LocalPlayer");
			GameObject LocalAvatar = Tools_modele.FindGameObjectInChildWithTag(LocalPlayer, "localAvatar");
			if (LocalAvatar != null) {
				avclothesctrlr = LocalAvatar.GetComponent<AvatarClothesController> ();
			}
		}
	}

	/// <summary>
	/// Linear search by nom_vestiaire. Returns the first match, or null when no wardrobe has that
	/// name.
	/// </summary>
	public Vestiaire get_vestiaire(string nom)
	{
		foreach (Vestiaire vestiaire in vestiaires) {
			if (vestiaire.nom_vestiaire.Equals(nom)) {
				return vestiaire;
			}
		}
		return null;
	}

	public void init_vestiaire(string nom)
	{
		vestiaire_courant = get_vestiaire (nom);
		vestiaire_courant.init_collections_prefabs_courants ();
	}

	public void porter_costume_localPlayer(int no_costume)
    {

		if (avclothesctrlr != null) {
			if (vestiaire_courant != null) {
				// The Vestiaire picks the local player's costume for this index, and its lower and
				// upper materials are put on.
				Costume_avatar costume_avatar = vestiaire_courant.select_costume_race_LocalPlayer (no_costume);
				avclothesctrlr.porter_costume (costume_avatar.costume_lower_mat, costume_avatar.costume_upper_mat);
			}
		}
    }


	public void porter_costume_remotePlayer(string nom_vestiaire, string genre, string hierarchie, int rem_id, int no_costume)
	{
		// Remote avatars are found by name: user id 42 means the object remote_42. If there is no
		// such object or controller, the call ends quietly.
		GameObject remotePlayer = GameObject.Find ("remote_" + rem_id);
		if (remotePlayer != null) {
			AvatarClothesController ap_CS = remotePlayer.GetComponent<AvatarClothesController> ();
			if (ap_CS != null) {
				Vestiaire s_vestiaire = get_vestiaire (nom_vestiaire);
				// An unknown wardrobe name, or an index outside the costume collection, is
				// ignored.
				if (s_vestiaire != null && s_vestiaire.collection_Costumes != null
					&& no_costume >= 0 && no_costume < s_vestiaire.collection_Costumes.Count ()) {
					Costume_avatar costume_avatar = s_vestiaire.collection_Costumes [no_costume].get_costume_player (genre, hierarchie);
					ap_CS.porter_costume (costume_avatar.costume_lower_mat, costume_avatar.costume_upper_mat);
				}

			}
		}

	}


	/// <summary>
	/// The index is stepped inside the Vestiaire and then read back, so the costume shown matches
	/// the index send_db_costume will send.
	/// </summary>
	public void porter_costume_next()
	{
		if (vestiaire_courant != null) {
			vestiaire_courant.increment_index_costume ();
			porter_costume_localPlayer (vestiaire_courant.get_index_costume());
		}
	}

	public void porter_costume_prev()
	{
		if (vestiaire_courant != null) {
			vestiaire_courant.decrement_index_costume ();
			porter_costume_localPlayer (vestiaire_courant.get_index_costume());
		}
	}


	public void porter_type_prefab_localPlayer(string type_prefab, int no_prefab){

		if (avclothesctrlr != null) {
			if (vestiaire_courant != null) {
				GameObject prefab = vestiaire_courant.select_type_prefab_localPlayer (type_prefab, no_prefab);
				GameObject prefab_empl = avclothesctrlr.get_emplacement_prefab (type_prefab);
				// A null entry in the collection means no accessory, so the slot object is simply
				// hidden.
				if (prefab == null) {
					prefab_empl.SetActive (false);
				} else {

					// DestroyImmediate removes the previous accessory at once instead of at the
					// end of the frame, so only the new instance stays in the slot.
					GameObject oldInstance =  Tools_modele.FindInChildrenwithTag(prefab_empl, "Avatar_accessoire");
					if (oldInstance != null) {
						GameObject.DestroyImmediate (oldInstance);	
					}

					
					prefab_empl.SetActive (true);
					// The new instance is stored as the current prefab for its type, so the model
					// next/prev methods and get_index_model_prefab_porte can reach its
					// Accessoire_Material_Controller. It starts on model 0.
					GameObject NewInstance = Object.Instantiate (prefab, prefab_empl.transform);

					vestiaire_courant.setPrefabCourant (type_prefab, NewInstance);
					Accessoire_Material_Controller ct = vestiaire_courant.getPrefabCourant (type_prefab).GetComponent<Accessoire_Material_Controller> ();
					if (ct != null) {
						ct.appliquer_modele_Accessoire (0);
					}
				}
			}
		}
	

	}

	public void porter_type_prefab_remotePlayer(string type_prefab, string nom_vestiaire, string genre, string hierarchie, int rem_id, int no_prefab,  int no_modele_prefab)
	{
		GameObject remotePlayer = GameObject.Find ("remote_" + rem_id);
		if (remotePlayer != null) {


			AvatarClothesController ap_CS = remotePlayer.GetComponent<AvatarClothesController> ();
			if (ap_CS != null) {


				Vestiaire s_vestiaire = get_vestiaire (nom_vestiaire);
				if (s_vestiaire != null) {
					// The prefab list depends on genre and hierarchie. An index outside it returns
					// before the slot is touched.
					GameObject[] pref_array = s_vestiaire.get_collection_Prefab_courant (type_prefab, genre, hierarchie);
					if (pref_array == null || no_prefab < 0 || no_prefab >= pref_array.Length) {
						return;
					}
					GameObject prefab = pref_array [no_prefab];
					GameObject prefab_empl = ap_CS.get_emplacement_prefab (type_prefab);
			
					if (prefab == null) {
						prefab_empl.SetActive (false);
					} else {

						GameObject oldInstance =  Tools_modele.FindInChildrenwithTag(prefab_empl, "Avatar_accessoire");
						if (oldInstance != null) {
							GameObject.DestroyImmediate (oldInstance);	
						}

						prefab_empl.SetActive (true);
					
						// Unlike the local path, this instance is not stored in the wardrobe, and
						// its model comes from the received no_modele_prefab.
						GameObject NewInstance = Object.Instantiate (prefab, prefab_empl.transform);
					

						Accessoire_Material_Controller ct = NewInstance.GetComponent<Accessoire_Material_Controller> ();
						if (ct != null) {
							ct.appliquer_modele_Accessoire (no_modele_prefab);
						}
					
					}

				}

			}
		}
	}

	public void porter_type_prefab_next(string type_prefab)
	{
		if (vestiaire_courant != null) {
			vestiaire_courant.increment_index_brefab (type_prefab);
			porter_type_prefab_localPlayer (type_prefab, vestiaire_courant.get_index_prefab (type_prefab));
		}
	}

	public void porter_type_prefab_prev(string type_prefab)
	{
		if (vestiaire_courant != null) {
			vestiaire_courant.decrement_index_prefab (type_prefab);
			porter_type_prefab_localPlayer (type_prefab, vestiaire_courant.get_index_prefab (type_prefab));
		}
	}

	public void porter_modele_prefab_next(string type_prefab)
	{
		if (vestiaire_courant != null) {
		
			GameObject cur_pref = vestiaire_courant.getPrefabCourant (type_prefab);
			if (cur_pref != null) {
				Accessoire_Material_Controller cur_pref_ct = cur_pref.GetComponent<Accessoire_Material_Controller> ();
				if (cur_pref_ct != null) {
					cur_pref_ct.appliquer_modele_accessoire_next ();	
				}
			}
		}
	}

	public void porter_modele_prefab_prev(string type_prefab)
	{
		if (vestiaire_courant != null) {

			GameObject cur_pref = vestiaire_courant.getPrefabCourant (type_prefab);
			if (cur_pref != null) {
				Accessoire_Material_Controller cur_pref_ct = cur_pref.GetComponent<Accessoire_Material_Controller> ();
				if (cur_pref_ct != null) {
					cur_pref_ct.appliquer_modele_accessoire_prev ();	
				}
			}
		}
	}

	/// <summary>
	/// Returns -1 when there is no wardrobe, no current prefab of that type, or no material
	/// controller on it.
	/// </summary>
	private int get_index_model_prefab_porte(string type_prefab){
	
		if (vestiaire_courant != null) {
			
			GameObject cur_pref = vestiaire_courant.getPrefabCourant (type_prefab);
			if (cur_pref != null) {
				Accessoire_Material_Controller cur_pref_ct = cur_pref.GetComponent<Accessoire_Material_Controller> ();
				if (cur_pref_ct != null) {
					return cur_pref_ct.get_index_accessoire();	
				}
			}
		}
	
		return -1;
	}



	/// <summary>
	/// Left and right bracelets step together, so the braceletG index stands for both. Only that
	/// index is sent, and the receiver applies it to both slots.
	/// </summary>
	public void porter_bracelet_prev()
	{
		porter_type_prefab_prev ("braceletG");
		porter_type_prefab_prev ("braceletD");
	}

	public void porter_bracelet_next()
	{
		porter_type_prefab_next ("braceletG");
		porter_type_prefab_next ("braceletD");
	}

	public void send_db_costume()
	{
		// Needs a current wardrobe. The cape is the only accessory whose model index is sent along
		// with its prefab index.
		ISFSObject sfsObj = new SFSObject();

		sfsObj.PutUtfString("cmd", "SetCost");
		sfsObj.PutUtfString("genre_av", StaticSwitches.avatarGenre);
		sfsObj.PutUtfString("type_av", StaticSwitches.avatarType);
		sfsObj.PutUtfString("nom_vestiaire", vestiaire_courant.nom_vestiaire);
		sfsObj.PutInt ("no_cost", vestiaire_courant.get_index_costume ());
		sfsObj.PutInt ("no_cape", vestiaire_courant.get_index_prefab("capes"));
		sfsObj.PutInt ("no_mod_cape", get_index_model_prefab_porte ("capes"));
		sfsObj.PutInt ("no_sceptre", vestiaire_courant.get_index_prefab("sceptres"));
		sfsObj.PutInt ("no_bracelet", vestiaire_courant.get_index_prefab("braceletG"));
		sfsObj.PutInt ("no_couronne", vestiaire_courant.get_index_prefab("couronnes"));

		smartFox.Send(new ExtensionRequest("SetCost", sfsObj));
	}

	public void OnExtensionResponse(BaseEvent evt)
	{
		// cmd and params come from the SmartFox extension response. Only SetCost is handled, and
		// every other command falls through.
		string cmd=(string) evt.Params["cmd"];

		ISFSObject args = (SFSObject)evt.Params["params"];

		switch (cmd) {
		
		case "SetCost" :
			int Remote_Id = args.GetInt("sid");
			// sid identifies the sender, and a SetCost from this user is skipped because the local
			// avatar already wears it.
			if (Remote_Id != smartFox.MySelf.Id) {
				string genre_av = args.GetUtfString("genre_av");
				string type_av = args.GetUtfString("type_av");
				string nom_vestiaire = args.GetUtfString ("nom_vestiaire");
				int no_cost = args.GetInt("no_cost");
				int no_cape = args.GetInt("no_cape");
				int no_mod_cape = args.GetInt("no__mod_cape");
				int no_sceptre = args.GetInt("no_sceptre");
				int no_bracelet = args.GetInt("no_bracelet");
				int no_couronne = args.GetInt("no_couronne");


				// The costume is applied first, then each accessory slot. The bracelet index fills
				// both braceletG and braceletD, and every accessory except the cape uses model 0.
				porter_costume_remotePlayer (nom_vestiaire, genre_av, type_av, Remote_Id, no_cost);
				porter_type_prefab_remotePlayer ("capes", nom_vestiaire, genre_av, type_av, Remote_Id, no_cape, no_mod_cape);
				porter_type_prefab_remotePlayer ("sceptres", nom_vestiaire, genre_av, type_av, Remote_Id, no_sceptre, 0);
				porter_type_prefab_remotePlayer ("braceletG", nom_vestiaire, genre_av, type_av, Remote_Id, no_bracelet, 0);
				porter_type_prefab_remotePlayer ("braceletD", nom_vestiaire, genre_av, type_av, Remote_Id, no_bracelet, 0);		
				porter_type_prefab_remotePlayer ("couronnes", nom_vestiaire, genre_av, type_av, Remote_Id, no_couronne, 0);	
			}
			break;
			default:
			break;
		}
	}
}
