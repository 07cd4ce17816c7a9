using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
///  Server list function: the player that gets the request from the player demanding the list of all the people in the other scene
/// </summary>
[ExecuteInEditMode]
public class DB_Centralize : MonoBehaviour {

    private SmartFox smartFox = new SmartFox();
    /// <summary>
    /// The async.
    /// </summary>
    private AsyncOperation async;
    public GameObject player;
    private GlobalInterfaceController controller_menu;

    public const string Option_centralize = "Centralize";
    public const string Option_afficher_profiles = "Profiles";
    public const string Mode_monoscene = "mono";
    public const string Mode_multiscene = "multi";

    private void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents() {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void Awake() {
        if (SFS2X_Connection.IsInitialized) {
            smartFox = SFS2X_Connection.Connection;
        }
        SubscribeEvents();
    }

    private void Start() {
        player = GameObject.FindWithTag("Player");
        GameObject globalController = GameObject.FindWithTag("GlobalInterfaceController");
        this.controller_menu = globalController.GetComponent<GlobalInterfaceController>();
    }

    /// <summary>
    /// Demande au serveur la liste de tous ceux qui sont dans la salle du player
    /// </summary>
    /// <param name="option">le nom de la fonction qui va etre executee avec la liste de tous les joueurs</param>
    /// <param name="mode">Mode non utilise pour l'instant</param>
    public void AskOnGamePlayers(string option, string mode) {
        SFSObject sfsObjRoom = new SFSObject();
        sfsObjRoom.PutUtfString("cmd", "ListP");
        sfsObjRoom.PutUtfString("mode", mode);  // mode non utilise pour l'instant
        sfsObjRoom.PutUtfString("option", option);
        sfsObjRoom.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("ListP", sfsObjRoom));
    }

    /// <summary>
    /// Prepares transfert recepteur et emetteur
    /// </summary>
    public void PrepareTransfert(Player playerSelected) {

        string userName = playerSelected.username;
        string sfsId = playerSelected.sfs_ID;
        string roomId = playerSelected.room_ID;
        System.Random rnd = new System.Random();
        Vector3 posPlayer1 = this.transform.position;

        int x = (int)System.Math.Ceiling(posPlayer1.x + rnd.Next(3));
        int y = (int)System.Math.Ceiling(posPlayer1.y);
        int z = (int)System.Math.Ceiling(posPlayer1.z + rnd.Next(3));
        int rId = int.Parse(roomId);
        int sId = int.Parse(sfsId);

        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "Src");
        data.PutInt("x_c", x);
        data.PutInt("y_c", y);
        data.PutInt("z_c", z);
        data.PutInt("pl_s", sId);
        data.PutInt("ct_r", rId);

        smartFox.Send(new ExtensionRequest("Src", data));

    }

    public void OnExtensionResponse(BaseEvent evt) {

        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd) {

            case "ListP": // affichage de tous les joueurs sur les scenes monoscènes ou les stations
                string nameP = dataObj.GetUtfString("name_p");
                int idPInt = dataObj.GetInt("id_p");
                string idP = string.Empty + idPInt;
                string room = string.Empty + dataObj.GetInt("room");
                string option = dataObj.GetUtfString("option");

				if (idPInt != smartFox.MySelf.Id) {
					switch (option) {
						case Option_afficher_profiles:
							string avType = dataObj.GetUtfString("avtype");
							string avGenre = dataObj.GetUtfString("genre");
							controller_menu.AddPlayerProfile(nameP, idP, room, avType, avGenre);
							break;
						case Option_centralize:
							int playerLCCode = dataObj.GetInt("size");
							controller_menu.Centralize_add_player_to_playerlist(nameP, idP, room, playerLCCode);
							break;
					}
				}
				break;
			case "Rctr": // reception du teleport
				float _x = dataObj.GetInt("x_c");
				float _y = dataObj.GetInt("y_c");
				float _z = dataObj.GetInt("z_c");
				int sfsId = dataObj.GetInt("pl_s");
				int roomNr = dataObj.GetInt("ct_r");
				MoveNow(_x, _y, _z, sfsId, roomNr);
				break;
		}
	}


    /// <summary>
    /// Moves now.
    /// </summary>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    /// <param name="dest_id">Destination id.</param>
    /// <param name="roomNr">Room nr.</param>
    private void MoveNow(float x, float y, float z, int dest_id, int roomNr) {

        Vector3 vec = new Vector3(x, y, z);
        Room curRoom = smartFox.LastJoinedRoom;
        int curRoomId = curRoom.Id;

        if (smartFox.MySelf.Id == dest_id) {
            Debug.Log("OK, smartFox.myUserId == dest_id");
            if (roomNr == curRoomId) {
                GameObject playerLocal = player.transform.root.gameObject;
                playerLocal.transform.position = vec;

                NetworkTransformSender transSender = playerLocal.GetComponent<NetworkTransformSender>();
                if (transSender) {
                    transSender.ForceSendTransform();
                }
            }
        }
    }

    void OnApplicationQuit() {
        UnSubscribeEvents();
    }

    private void OnDestroy() {
        UnSubscribeEvents();
    }
}
