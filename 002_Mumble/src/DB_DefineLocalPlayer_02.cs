/*
 * Spawns the local player's avatar once the client has joined a room. A ROOM_JOIN event sets a
 * flag, the next Update sends a "loDa" extension request, and the "AvDa" reply carries gender,
 * avatar type and level code. Those values are copied into StaticSwitches, and on the first reply
 * only, the matching prefab is instantiated at this object's position as its child. CreateFormal
 * uses the same gender and type table to build an unparented instance with a given rotation and
 * returns it.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class DB_DefineLocalPlayer_02 : MonoBehaviour {

    /// <summary>
    /// Level code from the latest "AvDa" reply, mirrored into StaticSwitches.levelCode.
    /// </summary>
    public string levCode = string.Empty;
    private string nam = string.Empty;
    /// <summary>
    /// The transform of the construct.
    /// </summary>
    public UnityEngine.Transform unitaryM;
    /// <summary>
    /// Prefabs come in male and female pairs for avatar types "A" to "E"; any other type falls back
    /// to the RaceRouge prefab of the same gender.
    /// </summary>
    public Transform unitaryF;
    public Transform RaceBlancheM;
    public Transform RaceBlancheF;
    public Transform RaceJauneM;
    public Transform RaceJauneF;
    public Transform RaceNoireM;
    public Transform RaceNoireF;
    public Transform RaceRougeM;
    public Transform RaceRougeF;

    private SmartFox smartFox;
    private int sfs_Id;

    public bool debug = true;
    /// <summary>
    /// Set by OnJoinRoom and never cleared here; together with avOk it limits the data request to
    /// one send.
    /// </summary>
    private bool joinRoomOk;
    private bool avOk;
    /// <summary>
    /// Guards against spawning a second avatar if "AvDa" arrives more than once; later replies
    /// still refresh the StaticSwitches values.
    /// </summary>
    private bool created;
    /// <summary>
    /// Spawn position, read from this transform at Start and again just before creation, so moving
    /// this object before the reply moves the spawn point.
    /// </summary>
    public float x;
    public float y;
    public float z;
    private SFSObject myObject;

    /// <summary>
    /// Listeners attach to whichever SmartFox instance Awake chose, so this must run after that
    /// assignment.
    /// </summary>
    private void SubscribeEvents() {
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnSubscribeEvents() {
        smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    public void OnDebugMessage(string message) { Debug.Log("[SFS DEBUG] " + message); }

    public void OnJoinRoom(BaseEvent evt) {
        joinRoomOk = true;
    }

    private void Awake() {
        created = false;
        avOk = false;

        // With a fresh SmartFox the client is not connected, so no ROOM_JOIN or "AvDa" event
        // arrives through it and no avatar is spawned.
        if (SFS2X_Connection.IsInitialized) {
            smartFox = SFS2X_Connection.Connection;
        } else {
            smartFox = new SmartFox();
        }
        SubscribeEvents();
    }

    private void Start() {
        x = this.transform.position.x;
        y = this.transform.position.y;
        z = this.transform.position.z;
    }

    /// <summary>
    /// The request goes out on the first frame after the join flag is set, and avOk is raised right
    /// after so it is not repeated.
    /// </summary>
    private void Update() {
        if (!avOk && joinRoomOk) {
            AskDataFromDB();
            avOk = true;
        }
    }

    void FixedUpdate() { }

    /// <summary>
    /// Only the command name is sent; the reply is handled as "AvDa" in OnExtensionResponse.
    /// </summary>
    private void AskDataFromDB() {
        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "loDa");
        smartFox.Send(new ExtensionRequest("loDa", data));
    }

    /// <summary>
    /// Any command other than "AvDa" is ignored.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt) {

        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd) {
            case "AvDa":
                // recup du pseudo et du sfsid de l'user pour le local player
                string db_avG = dataObj.GetUtfString("GENDER");
                string av_typ = dataObj.GetUtfString("AV_TYP");
                this.levCode = dataObj.GetUtfString("LEVELCODE");
                // Stored globally so other components can read them; for example, the vessel code
                // compares StaticSwitches.levelCode with "111111".
                StaticSwitches.avatarType = av_typ;
                StaticSwitches.avatarGenre = db_avG;
                StaticSwitches.levelCode = levCode;

                if (!created) {
                    x = transform.position.x; y = transform.position.y; z = transform.position.z;
                    CreateLocalPlayer(db_avG, av_typ);
                    created = true;
                }
                break;
        }
    }

    /// <summary>
    /// Gender must be exactly "M" or "F"; any other value, null included, creates nothing. Rotation
    /// is the identity quaternion. Example: ("F", "C") instantiates RaceJauneF at (x, y, z).
    /// Setting transform.parent afterwards keeps the world position.
    /// </summary>
    private void CreateLocalPlayer(string db_avG, string av_typ) {
        if (db_avG == "M") {
            switch (av_typ) {
                case "A":
                    var unit1 = Instantiate(unitaryM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    unit1.transform.parent = this.transform;
                    break;
                case "B":
                    var activeW1 = Instantiate(RaceBlancheM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    activeW1.transform.parent = this.transform;
                    break;
                case "C":
                    var breath1 = Instantiate(RaceJauneM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    breath1.transform.parent = this.transform;
                    break;
                case "D":
                    var humm1 = Instantiate(RaceNoireM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    humm1.transform.parent = this.transform;
                    break;
                case "E":
                    var insp1 = Instantiate(RaceRougeM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    insp1.transform.parent = this.transform;
                    break;
                default:
                    var insp2 = Instantiate(RaceRougeM, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    insp2.transform.parent = this.transform;
                    break;
            }
        } else if (db_avG == "F") {
            switch (av_typ) {
                case "A":
                    var unit2 = Instantiate(unitaryF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    unit2.transform.parent = this.transform;
                    break;
                case "B":
                    var activeW2 = Instantiate(RaceBlancheF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    activeW2.transform.parent = this.transform;
                    break;
                case "C":
                    var breath2 = Instantiate(RaceJauneF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    breath2.transform.parent = this.transform;
                    break;
                case "D":
                    var humm2 = Instantiate(RaceNoireF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    humm2.transform.parent = this.transform;
                    break;
                case "E":
                    var insp3 = Instantiate(RaceRougeF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    insp3.transform.parent = this.transform;
                    break;
                default:
                    var insp4 = Instantiate(RaceRougeF, new Vector3(x, y, z), new Quaternion(0, 0, 0, 1));
                    insp4.transform.parent = this.transform;
                    break;
            }
        }
    }

    /// <summary>
    /// The x, y, z parameters hide the fields of the same names. t, u, v, w are the quaternion's x,
    /// y, z, w components. The result is not parented, and it is null when the gender is neither
    /// "M" nor "F".
    /// </summary>
    public Transform CreateFormal(string db_avG, string av_typ, float x, float y, float z, float t, float u, float v, float w) {

        Transform t1 = null;
        if (db_avG == "M") {
            switch (av_typ) {
                case "A":
                    t1 = Instantiate(unitaryM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "B":
                    t1 = Instantiate(RaceBlancheM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "C":
                    t1 = Instantiate(RaceJauneM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "D":
                    t1 = Instantiate(RaceNoireM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "E":
                    t1 = Instantiate(RaceRougeM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                default:
                    t1 = Instantiate(RaceRougeM, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
            }
        } else if (db_avG == "F") {
            switch (av_typ) {
                case "A":
                    t1 = Instantiate(unitaryF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "B":
                    t1 = Instantiate(RaceBlancheF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "C":
                    t1 = Instantiate(RaceJauneF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "D":
                    t1 = Instantiate(RaceNoireF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                case "E":
                    t1 = Instantiate(RaceRougeF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
                default:
                    t1 = Instantiate(RaceRougeF, new Vector3(x, y, z), new Quaternion(t, u, v, w));
                    break;
            }
        }
        return t1;
    }

    /// <summary>
    /// Clears the spawn flags along with the listeners. joinRoomOk stays true, so avOk being false
    /// would let the next Update send the request again.
    /// </summary>
    void OnApplicationQuit() {
        UnSubscribeEvents();
        avOk = false;
        created = false;
    }

    private void OnDestroy() {
        UnSubscribeEvents();
    }
}
