using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// DB Ship fly.
/// </summary>
public class DB_FlyShipCentralCommand : MonoBehaviour {

    /// <summary>
    /// The tag_vessel_libre.
    /// </summary>
    public static string tag_vessel_libre = "Vessel";
    /// <summary>
    /// The tag_vessel_in_translation.
    /// </summary>
    public static string tag_vessel_in_translation = "VesselInTranslation";
    /// <summary>
    /// The local player.
    /// </summary>
    private GameObject localPlayer;
    /// <summary>
    /// The debug.
    /// </summary>
    public bool debug = true;
    /// <summary>
    /// The displayPosition.
    /// </summary>
    public bool displayPosition = false;
    /// <summary>
    /// The automatic_record_position.
    /// </summary>
    public bool automatic_record_position = true;
    /// <summary>
    /// The vessel.
    /// </summary>
    public GameObject vessel;
    /// <summary>
    /// The id pilote.
    /// </summary>
    public int id_pilote = -1;
    /// <summary>
    /// The NB_Seats.
    /// </summary>
    public int NB_Seats = 109;
    /// <summary>
    /// The Liste_seats.
    /// </summary>
    public GameObject[] Liste_seats;
    /// <summary>
    /// The update_position_quand_seatoff.
    /// </summary>
    public bool update_position_quand_seatoff = true;
	/// <summary>
	/// The liste_id_passagers.
	/// </summary>
	private List<int> liste_id_passagers;
    /// <summary>
    /// The smart fox.
    /// </summary>
    private SmartFox smartFox;
    /// <summary>
    /// The motion detector.
    /// </summary>
    private NetworkTransform motion;
    /// <summary>
    /// The seat install rm passenger script.
    /// </summary>
    private DB_VesselSeatsManagement_02 seatInstallRmScript;
    /// <summary>
    /// The remote new pax seat.
    /// </summary>
    private string rem_newPaxSeat = string.Empty;
    /// <summary>
    /// The remot db sfs id.
    /// </summary>
    private string rem_dbSfsId = string.Empty;
    /// <summary>
    /// The remote db seat.
    /// </summary>
    private string rem_dbSeat = string.Empty;
    /// <summary>
    /// The remote seat left.
    /// </summary>
    private string rem_SeatLeft = string.Empty;
    /// <summary>
    /// The seat nr.
    /// </summary>
    private int seatN;
    private DB_VesselSeatsManagement_02 chairScript;

    private void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    private void UnSubscribeEvents() {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        smartFox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    private void Awake() {
        if (SFS2X_Connection.IsInitialized) {
            smartFox = SFS2X_Connection.Connection;
        } else {
            smartFox = new SmartFox();
        }
        SubscribeEvents();
        init_seats();
        liste_id_passagers = new List<int>();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start() {
        localPlayer = GameObject.FindWithTag("Player");
        GameObject seatPilot = vessel.transform.Find("chair00").gameObject;
        if (seatPilot != null) {
            chairScript = (DB_VesselSeatsManagement_02)seatPilot.GetComponent("DB_VesselSeatsManagement_02");
        }

        // Si dans la scene il y a deja un vaisseau en translation (quitte par un navigateur) alors detruire le vaisseau
        // courant et redemander le vaisseau en translation
        GameObject vesselInTranslation = GameObject.FindGameObjectWithTag(tag_vessel_in_translation);
        if (vesselInTranslation != null && vesselInTranslation != vessel) {
            if (vesselInTranslation.name.Equals(vessel.name)) {
                Destroy(this.gameObject);
            }
        } else if (this.automatic_record_position) {
            GivingOrRetrievingVesselPosition();
        }
    }

    /// <summary>
    /// Inits the seats.
    /// </summary>
    private void init_seats() {
        Liste_seats = new GameObject[NB_Seats];
        for (int i = 0; i < NB_Seats; i++) {
            string chairName = "chair";
            if (i < 10) {
                chairName += "0";
            }
            chairName += i;
            Liste_seats[i] = vessel.transform.Find(chairName).gameObject;
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update() {
        if (this.motion == null) {
            this.motion = new NetworkTransform(this.gameObject, 0);
        }
        if (this.displayPosition) {
            print("transformee = " + this.transform.position.x + ", " + this.transform.position.y + ", " + this.transform.position.z + ", " +
                                     this.transform.rotation.x + ", " + this.transform.rotation.y + ", " + this.transform.rotation.z + ", " + transform.rotation.w + ", ");
        }
        this.MotionDetect();
    }

    /// <summary>
    /// Raises the extension response event.
    /// </summary>
    /// <param name="evt">The event.</param>
    /// <exception cref="KeyNotFoundException">The given key was not present in the dictionary.</exception>
    private void OnExtensionResponse(BaseEvent evt) {

        string cmd = (string)evt.Params["cmd"];
        ISFSObject PlacesObj = (SFSObject)evt.Params["params"];

        switch (cmd) {
            case "VesPo":
                string vesselId = PlacesObj.GetUtfString("vesselId");
                if (vessel.name.Equals(vesselId)) {
                    float itemX = PlacesObj.GetFloat("x");
                    float itemY = PlacesObj.GetFloat("y");
                    float itemZ = PlacesObj.GetFloat("z");
                    float itemT = PlacesObj.GetFloat("t");
                    float itemU = PlacesObj.GetFloat("u");
                    float itemV = PlacesObj.GetFloat("v");
                    float itemW = PlacesObj.GetFloat("w");
                    int roomId = PlacesObj.GetInt("ROOM");
                    if (smartFox.LastJoinedRoom.Id == roomId) {
                        PositioningVessel(itemX, itemY, itemZ, itemT, itemU, itemV, itemW);
                    } else {
                        Destroy(this.gameObject);
                    }
                }
                break;
            case "StLi":
                rem_dbSfsId = PlacesObj.GetUtfString("user_id");
                rem_dbSeat = PlacesObj.GetUtfString("seat");
                string vesselIdSitIn = PlacesObj.GetUtfString("shipID");
                // remote_dbSeat
                seatN = int.Parse(rem_dbSeat);
                if (vessel.name.Equals(vesselIdSitIn)) {
                    seatInstallRmScript = Liste_seats[seatN].GetComponent<DB_VesselSeatsManagement_02>();
                    if (seatInstallRmScript == null) {
                        Debug.Log(" pas de script dbVesselseatmanagement ");
                    } else {
                        string chairName = "chair";
                        if (seatN < 10) {
                            chairName += "0";
                        }
                        chairName += seatN;
                        seatInstallRmScript.InstallRemotePlayersOnSeat(rem_dbSfsId, chairName);
                    }
                }
                break;
            case "UpSt":
                rem_newPaxSeat = PlacesObj.GetUtfString("seat");
                int seater_id = PlacesObj.GetInt("sid");
                int rem_seatN = int.Parse(rem_newPaxSeat);
                bool auto = PlacesObj.GetBool("auto");
                string vesselIdSitIn2 = PlacesObj.GetUtfString("shipID");

                if (vessel.name.Equals(vesselIdSitIn2)) {
                    DB_VesselSeatsManagement_02 seatInstallNwRmPxScript = Liste_seats[rem_seatN].GetComponent<DB_VesselSeatsManagement_02>();
                    if (seatInstallNwRmPxScript != null) {
                        if (seater_id != smartFox.MySelf.Id) { // pas pour le joueur local
                            string chairName = "chair";
                            if (rem_seatN < 10) {
                                chairName += "0";
                            }
                            chairName += rem_seatN;
                            seatInstallNwRmPxScript.InstallRemotePlayersOnSeat(seater_id.ToString(), chairName);
                        } else {
                            this.StartCoroutine(attribuer_siege(seatInstallNwRmPxScript, auto));
                        }
                    } else Debug.Log("seatInstallNwRmPxScript is completely null");
                }
                break;
            case "DlSt":
                int seat_idSeater = PlacesObj.GetInt("sid");
                rem_SeatLeft = PlacesObj.GetUtfString("seat");
                int remote_seatN = int.Parse(rem_SeatLeft);
                string vesselLeft = PlacesObj.GetUtfString("shipID");

                if (vessel.name.Equals(vesselLeft)) {
                    if (seat_idSeater != smartFox.MySelf.Id) {
                        string chairName = "chair";
                        if (remote_seatN < 10) {
                            chairName += "0";
                        }
                        chairName += remote_seatN;
                        DB_VesselSeatsManagement_02 seatInstallNwRmPxScript = Liste_seats[remote_seatN].GetComponent<DB_VesselSeatsManagement_02>();
                        seatInstallNwRmPxScript.UnInstallRemotePlayersOnSeat(seat_idSeater.ToString(), chairName);
                    }
                }
                break;
        }
    }

    private IEnumerator attribuer_siege(DB_VesselSeatsManagement_02 seatScript, bool auto) {
        if (auto) {
            GameObject came = GameObject.Find("Main Camera");
            came.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(1);
        }
        seatScript.attribuer_siege();
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Defines a vessel for a local player
    /// </summary>
    public void demander_attribution_siege_auto() {

        bool lcIsZero = false;
        if (StaticSwitches.levelCode.Equals("111111")) {
            lcIsZero = true;
        }
        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "AdStA");
        data.PutUtfString("shipID", vessel.name);
        data.PutUtfString("base", Application.productName);
        data.PutBool("droits_u", lcIsZero);
        smartFox.Send(new ExtensionRequest("AdStA", data));
    }

    /// <summary>
    /// Positioning the vessel
    /// </summary>
    /// <param name="itemX">X axis.</param>
    /// <param name="itemY">Y axis.</param>
    /// <param name="itemZ">Z axis.</param>
    /// <param name="itemT">T axis.</param>
    /// <param name="itemU">U axis.</param>
    /// <param name="itemV">V axis.</param>
    /// <param name="itemW">W axis.</param>
    public void PositioningVessel(float itemX, float itemY, float itemZ, float itemT, float itemU, float itemV, float itemW) {
        this.transform.position = new Vector3(itemX, itemY, itemZ);
        this.transform.rotation = new Quaternion(itemT, itemU, itemV, itemW);
    }

    /// <summary>
    /// Detaches all players from the seats of the vessel.
    /// </summary>
    public void detacher_joueurs_sieges() {
        for (int i = 0; i < Liste_seats.Length; i++) {
            GameObject seat = Liste_seats[i];
            DB_VesselSeatsManagement_02 seatScript = (DB_VesselSeatsManagement_02)seat.GetComponent("DB_VesselSeatsManagement_02");
            if (seatScript.seatBusy) {
                string seatName = seatScript.seatName;
                int id_seater = seatScript.id_seater;
                if (id_seater == StaticSwitches.sfs_id) { // local player in a seat
                    update_position_quand_seatoff = false;
                    GameObject glob = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController controller_menu = (GlobalInterfaceController)glob.GetComponent("GlobalInterfaceController");
                    controller_menu.Seat_Off_Great_Shuttle();
                } else {
                    string seater_id = string.Empty + id_seater;
                    seatScript.UnInstallRemotePlayersOnSeat(seater_id, seatName);
                }
            }
        }

        // pour eviter un ralentissement de la sortie, j'ai decide d'envoyer un seul messageobject aux connectes
        // pour leur signifier la fermeture de la navette
        List<int> distant_passagers = get_liste_passagers();
        if (distant_passagers.Count > 0) {
            List<User> users = new List<User>();
            foreach (int user_id in distant_passagers) {
                User us = smartFox.UserManager.GetUserById(user_id);
                users.Add(us);
            }
            ISFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("_cmd", "StOff");
            smartFox.Send(new ObjectMessageRequest(dataObject, smartFox.LastJoinedRoom, users));
        }
    }

    /// <summary>
    /// Wait the specified sec.
    /// </summary>
    /// <param name="sec">Time to wait in seconds.</param>
    /// <returns>If time elapsed.</returns>
    private IEnumerator Wait(float sec) {
        yield return new WaitForSeconds(sec);
    }

    /// <summary>
    /// Detect any possible movement.
    /// </summary>
    /// <returns><c>true</c>, if detect was motioned, <c>false</c> otherwise.</returns>
    public bool MotionDetect() {
        if (motion.UpdateIfDifferent(0))
            return true;
        else
            return false;
    }

    /// <summary>
    /// GivingOrRetrievingVesselPosition
    /// </summary>
    public void GivingOrRetrievingVesselPosition() {
        float x = vessel.transform.position.x;
        float y = vessel.transform.position.y;
        float z = vessel.transform.position.z;
        float t = vessel.transform.rotation.x;
        float u = vessel.transform.rotation.y;
        float v = vessel.transform.rotation.z;
        float w = vessel.transform.rotation.w;
        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "LaPo");
        data.PutUtfString("base", Application.productName);
        data.PutUtfString("shipID", vessel.name);
        data.PutInt("nb_seats", Liste_seats.Length);
        data.PutFloat("x", x);
        data.PutFloat("y", y);
        data.PutFloat("z", z);
        data.PutFloat("t", t);
        data.PutFloat("u", u);
        data.PutFloat("v", v);
        data.PutFloat("w", w);
        smartFox.Send(new ExtensionRequest("LaPo", data));
    }

    /// <summary>
    /// UpdateVesselPosition
    /// </summary>
    public void UpdateVesselPosition() {
        if (this.update_position_quand_seatoff) {
            float x = vessel.transform.position.x;
            float y = vessel.transform.position.y;
            float z = vessel.transform.position.z;
            float t = vessel.transform.rotation.x;
            float u = vessel.transform.rotation.y;
            float v = vessel.transform.rotation.z;
            float w = vessel.transform.rotation.w;
            SFSObject data = new SFSObject();
            data.PutUtfString("cmd", "VePo");
            data.PutUtfString("shipID", vessel.name);
            data.PutUtfString("base", Application.productName);
            data.PutFloat("x", x);
            data.PutFloat("y", y);
            data.PutFloat("z", z);
            data.PutFloat("t", t);
            data.PutFloat("u", u);
            data.PutFloat("v", v);
            data.PutFloat("w", w);
            smartFox.Send(new ExtensionRequest("VePo", data));
        }
    }

    /// <summary>
    /// Is the local player inside the vessel ?
    /// </summary>
    /// <returns><c>true</c>, if local player passenger was ared, <c>false</c> otherwise.</returns>
    public bool is_local_player_passenger() {
        if (localPlayer.transform.IsChildOf(vessel.transform)) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Is the local player the pilot
    /// </summary>
    /// <returns><c>true</c>, if local player pilot was ared, <c>false</c> otherwise.</returns>
    public bool is_local_player_pilot() {
        if (vessel.transform.IsChildOf(localPlayer.transform)) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Gets the name of the pilot in the vessel
    /// </summary>
    /// <returns>The name of the pilot.</returns>
    public string get_nom_pilote() {
        string pilote = "remote_" + id_pilote;
        return pilote;
    }

    /// <summary>
    /// Adds the liste passager.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void ajouter_liste_passager(int id) {
        liste_id_passagers.Add(id);
    }

    /// <summary>
    /// Removes the liste passager.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void supprimer_liste_passager(int id) {
        liste_id_passagers.Remove(id);
    }

    /// <summary>
    /// Are the remote passanger of vessel ?
    /// </summary>
    /// <returns><c>true</c>, if remote passenger of vessel was ared, <c>false</c> otherwise.</returns>
    /// <param name="rem_Id">Remote id.</param>
    public bool is_remote_passenger_of_vessel(int rem_Id) {
        return liste_id_passagers.Contains(rem_Id);
    }

    /// <summary>
    /// Gets the liste_passagers.
    /// </summary>
    /// <returns>The liste_passagers.</returns>
    public List<int> get_liste_passagers() {
        return liste_id_passagers;
    }

    /// <summary>
    /// Raised when a user exits a room.
    /// </summary>
    /// <remarks>
    /// This event has the following parameters:
    /// <list type="bullet">
    /// <item>
    /// <description>RoomUser user <i><see cref="Sfs2X.Entities.User"/> object representing the user who left the room</i></description>
    /// </item>
    /// <item>
    /// <description>Room room <i><see cref="Sfs2X.Entities.Room"/> object representing the room the user left</i></description>
    /// </item>
    /// </list>
    /// </remarks>
    public void OnUserExitRoom(BaseEvent evt) {

        User user = (User)evt.Params["user"];
        if (user.Id == StaticSwitches.sfs_id) {
            if (!is_local_player_pilot() && !is_local_player_passenger()) {
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Ses the connection to the server lost.
    /// chevauchement avec OnUserExitRoom
    /// </summary>
    public void OnConnectionLost(BaseEvent evt) {
        // ici on va mettre la fin d'aventure pour les pilotes et co
        // si le user est un celui qui a quitte
        // alors il se detruit lui-meme
        // CONNECTION_LOST ne porte que "reason" : sans user, c'est le joueur local qui a perdu la connexion
        User user = evt.Params.ContainsKey("user") ? (User)evt.Params["user"] : null;
        if (user == null || user.Id == StaticSwitches.sfs_id) {
            if (is_local_player_pilot()) {
                // tell the server to update the vessel world position
                UpdateVesselPosition();
            }
        }
        // sinon on croise les actifs du user en question,
        // on trouve l'element a detruire
        // on fait disparaitre ce qui doit seulement disparaitre
        else {
            GameObject remotePlayer = GameObject.Find("remote_" + user.Id);
            if (remotePlayer != null) {
                if (this.vessel.transform.IsChildOf(remotePlayer.transform)) {
                    chairScript.UnInstallRemotePlayersOnSeat(string.Empty + user.Id, "chair00");
                }
                // si le user etant en vaisseau
                //  s'il y a LocalPlayer et que ce dernier est enfant du vaisseau
                else if (remotePlayer.transform.IsChildOf(this.vessel.transform)) {
                    for (int i = 0; i < NB_Seats; i++) {
                        GameObject seat = Liste_seats[i];
                        // prise en compte de l'eventuel siege actif que pourrait avoir le player
                        if (remotePlayer.transform.IsChildOf(seat.transform)) {
                            DB_VesselSeatsManagement_02 seatScript = (DB_VesselSeatsManagement_02)seat.GetComponent("DB_VesselSeatsManagement_02");
                            string chairName = "chair";
                            if (i < 10) {
                                chairName += "0";
                            }
                            chairName += i;
                            seatScript.UnInstallRemotePlayersOnSeat(string.Empty + user.Id, chairName);
                        }
                    }
                }
            }
        }
        smartFox.RemoveAllEventListeners();
    }

    private void OnDestroy() {
        UnSubscribeEvents();
    }

    void OnApplicationQuit() {
        UnSubscribeEvents();
    }
}
