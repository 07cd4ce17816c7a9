//Import Sfs2X C# API mods
using UnityEngine;
using System;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

//Import Unity Engine mods to access Unity UI elements
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class SFS_Login : MonoBehaviour
{
    /// <summary>
    /// When true, public users also get the admin levelcode string in PrepareDataInstantPlayer.
    /// </summary>
    public bool donner_droits_cynorel;

	/// <summary>
	/// When true, charger_scene loads nom_scene_initiale_multiscene locally instead of asking the
	/// server to change scene.
	/// </summary>
	public bool multiscene;

    public static string nom_scene = "PointCom";

    public static string nom_scene_initiale_multiscene = "scene_multi_00";

    /// <summary>
    /// Read by SFS2X_Connect for the ConfigData zone, and copied into StaticSwitches.Zone by
    /// connect_and_log.
    /// </summary>
    public static string zone = "Prepa_Monoscene_III";




    public static string serverIP = "203.0.113.10";


    /// <summary>
    /// Used for every InitUDP call, including the retries in onUdpInit.
    /// </summary>
    public static int serverPort_UDP = 9933;



    public Text messageText;

    private string ipField;
    private string portField;




    //user interface

    public InputField usernameField;

    public GameObject bt_exit;

    public Dropdown choix_lamgue;




    //Reference to SmartFoxServer client instance
    private SmartFox sfs;

    public GameObject panelTempUsers;


    //gender
    public Toggle isMale_0;
    public Toggle isFemale_0;

    public bool choix_hommes = true;
    public bool choix_femmes = true;

    //avatar name Male	
    public GameObject panelusersMale;
    //avatar name Female
    public GameObject panelusersFemale;

    public GameObject panelCynorel;

    public string usernameCynorel = "CYNOREL";
    public string passwordCynorel = "<ADMIN_PASSWORD>";
    public InputField passwordField;



    private string serverPort = "9933";
    public string serverPort_WebGL = "8080";

    /// <summary>
    /// Marks the first phase of the two-step login. After the connection, the client logs in under
    /// a random temporary name while this is true. OnLogin then sends the account data. On "GdUsr",
    /// a logout follows, and OnLogOUt clears this flag and logs in with the real credentials. The
    /// second OnLogin therefore takes the branch that reads the account data.
    /// </summary>
    private bool create_user;

    private bool webgl_on;

    /// <summary>
    /// Kept between PrepareDataInstantPlayer and OnLogOUt, which reuses it for the real
    /// LoginRequest.
    /// </summary>
    private string username = string.Empty;
    private string password = string.Empty;

    private string genre_avatar = string.Empty;
    private string type_avatar = string.Empty;




    void Awake()
    {
        DontDestroyOnLoadManager.DestroyAll();

        // Resets the language dropdown to its first option.
        choix_lamgue.value = 0;



    }

    void create_sfs2x()
    {


        sfs = new SmartFox();
        // In thread-safe mode the client queues its events until ProcessEvents is called, which
        // Update does every frame.
        sfs.ThreadSafeMode = true;






    }

    void RegisterSFSSceneCallbacks()
    {
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);

        sfs.AddEventListener(SFSEvent.UDP_INIT, onUdpInit);

        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogOUt);

    }


    void UnregisterSFSSceneCallbacks()
    {
        // Must remove exactly the listeners that RegisterSFSSceneCallbacks adds, so that a
        // discarded client does not call back into this object.
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);


        sfs.RemoveEventListener(SFSEvent.UDP_INIT, onUdpInit);

        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);



        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogOUt);

    }

    void Start()
    {

        ipField = SFS_Login.serverIP;
        portField = serverPort;


        // set the port
        portField = serverPort;


        // Male is the default. Each disabled gender below hides its own avatar panel and the
        // Gender selector, and forces the other toggle on.
        isMale_0.isOn = true;


        if (!choix_hommes)
        {
            panelusersMale.SetActive(false);
            GameObject.Find("Gender").SetActive(false);


            isMale_0.isOn = false;
            isFemale_0.isOn = true;


        }

        if (!choix_femmes)
        {
            panelusersFemale.SetActive(false);
            GameObject.Find("Gender").SetActive(false);

            isMale_0.isOn = true;
            isFemale_0.isOn = false;



        }




        // Shows the avatar panel that matches the toggle state set above.
        select_gender();






    }

    //Process SmartFoxServer client thread events
    void Update()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }

        // Checked every frame, so typing the name held in usernameCynorel (ignoring surrounding
        // spaces) swaps the temporary-user panel for the admin panel.
        if (usernameField.text.Trim().Equals(usernameCynorel))
        {
            panelTempUsers.SetActive(false);
            panelCynorel.SetActive(true);


        }
        else
        {
            panelCynorel.SetActive(false);
            panelTempUsers.SetActive(true);

        }


    }





    public void select_gender()
    {
        // If neither toggle is on, genre_avatar keeps its previous value.
        if (isMale_0.isOn)
        {
            Debug.Log("Male is selected!");
            genre_avatar = "M";


            panelusersFemale.SetActive(false);
            panelusersMale.SetActive(true);
        }
        else if (isFemale_0.isOn)
        {
            Debug.Log("Female is selected!");
            genre_avatar = "F";

            panelusersMale.SetActive(false);
            panelusersFemale.SetActive(true);
        }
    }

    //___________________________________________________________________________________
    public void SFS2X_Connect()
    {

        // Set connection parameters
        ConfigData data = new ConfigData();
        data.Host = ipField;
        // Convert.ToInt32 throws on text that is not a number; portField comes from serverPort in
        // Start.
        data.Port = Convert.ToInt32(portField);
        data.Zone = zone;


        Debug.Log("Host : '" + data.Host + "'");
        Debug.Log("Port : '" + data.Port + "'");
        Debug.Log("Zone : '" + data.Zone + "'");

        Debug.Log("sfssafethreadmode : '" + sfs.ThreadSafeMode + "'");


        // Connect to SFS2X
        sfs.Connect(data);

        sfs.ProcessEvents();


    }

    //___________________________________________________________________________________
    //SFS2X CONNECTION  CallBack__________________________________________________________
    public void OnConnection(BaseEvent evt)
    {

        if ((bool)evt.Params["success"])
        {
            // Publishes the connected client; ChatController's Awake reads it from here.
            SFS2X_Connection.Connection = sfs;

            create_user = true;

            // First phase: an anonymous login under a random name, so that the account extension
            // request can be sent.
            sfs.Send(new LoginRequest(getrandomstring(), "temporary_user"));
        }
        else
        {
            //On connection fail display connection error string
            string s = (string)evt.Params["error"];
            // Wraps the error text at 20 characters per line before it goes into messageText.
            s = this.SplitToLines(s, 20);
            messageText.text = s;



        }
    }


    //___________________________________________________________________________________
    public string getrandomstring()
    {
        // GetRandomFileName returns an 8.3-style name. Removing the dot leaves 11 characters, for
        // example "x2k4p9qa.m1z" becomes "x2k4p9qam1z".
        string uniqueName = System.IO.Path.GetRandomFileName();

        uniqueName = uniqueName.Replace(".", string.Empty);


        return uniqueName;


    }



    public void Exit()
    {

        Debug.Log("Exit Button Clicked!");
        Application.Quit();
    }


    











    //___________________________________________________________________________________
    //Called when SmartFoxServer returns evt.success as true for Login
    public void OnLogin(BaseEvent evt)
    {

        if (create_user)
        {

            PrepareDataInstantPlayer();




        }
        else
        {

            // Second phase: the login response carries the avatar's gender, type and levelcode,
            // which are copied into the shared StaticSwitches.
            ISFSObject dt = (SFSObject)evt.Params["data"];

            string genre = dt.GetUtfString("GENDER");
            string type = dt.GetUtfString("AV_TYP");

            string levelcode = dt.GetUtfString("LEVELCODE");




            // set static var
            StaticSwitches.avatarName = username;
            StaticSwitches.avatarType = type;
            StaticSwitches.avatarGenre = genre;

            StaticSwitches.levelCode = levelcode;

            StaticSwitches.sfs_id = sfs.MySelf.Id;

            // Outside WebGL the scene loads only after onUdpInit reports success; in WebGL it
            // loads straight away.
            if (!webgl_on)
            {

                sfs.InitUDP(ipField, serverPort_UDP);


            }
            else
            {


                charger_scene(nom_scene);


            }


        }
    }
    //_____________________________________________________________________
    public void OnLoginError(BaseEvent evt)
    {
        //On login fail display error string
        string s = "Login failed:  " + (string)evt.Params["errorMessage"];

        // A server message containing "nobody" is replaced by a fixed hint to create a player; any
        // other message is only wrapped.
        if (s.Contains("nobody"))
        {
            s = "There is nobody " + "\n"
                                   + "with this username " + "\n" + "and/or password, "
                                   + "\n" + "Please retry or" + "\n" + "Create a New Player !";
        }
        else
        {

            s = this.SplitToLines(s, 20);
        }
        messageText.text = s;
    }

    private void onUdpInit(BaseEvent evt)
    {

        if ((bool)evt.Params["success"])
        {
            Debug.Log("UDP operationnel");
            this.charger_scene(nom_scene);
        }
        else
        {
            Debug.Log("Probleme connection UDP");
            // On failure, InitUDP is called again with the same host and port, so the scene waits
            // until a UDP init succeeds.
            sfs.InitUDP(ipField, serverPort_UDP);

        }

    }

    private void OnConnectionLost(BaseEvent evt)
    {

        string s = "Connection lost :  " + "\n" + "no connection to server";

        s = this.SplitToLines(s, 20);
        messageText.text = s;
    }

    public void connect_and_log(string type)
    {
        type_avatar = type;

        if (sfs != null)
        {
            // Any previous client is detached and disconnected before a fresh one is built, so
            // each call starts a new connection and login sequence.
            UnregisterSFSSceneCallbacks();
            sfs.Disconnect();
        }

        this.create_sfs2x();

        RegisterSFSSceneCallbacks();

        StaticSwitches.Zone = zone;

        // A newly created client is normally not connected yet, so this usually goes through
        // SFS2X_Connect and then OnConnection.
        if (sfs.IsConnected)
        {
            PrepareDataInstantPlayer();
        }
        else
        {
            SFS2X_Connect();
        }

    }

    public void PrepareDataInstantPlayer()
    {
        Debug.Log("in PrepareDataNewPlayer");

        //news the login and password

        username = " " + usernameField.text + "  ";


        string extension_levelcode = string.Empty;

        if (donner_droits_cynorel)
        {

            extension_levelcode = "111111";
        }




        // Type "A" is the admin path. The language is always option index 1, the password comes
        // from passwordField, and the data is sent only when that password equals passwordCynorel.
        if (type_avatar.Equals("A"))
        {

            //langue 
            StaticSwitches.langue = choix_lamgue.options[1].text;


            //_________________________________________________________________________________
            //case of cynorel only

            password = passwordField.text;



            //all levelcode are admin level
            extension_levelcode = "111111";



            if (password.Equals(passwordCynorel))
            {
                AddLoginDataToDB(username, password, type_avatar, genre_avatar, extension_levelcode);

            }
            else
            {
                messageText.text = "Password for Cynorel " + "\n" + " is not correct !";


            }

        }
        else
        {
            //public user

            StaticSwitches.langue = choix_lamgue.options[choix_lamgue.value].text;


            // Public users get their trimmed username as their password.
            password = usernameField.text.Trim();

            if (!username.Trim().Equals(string.Empty))
            {
                AddLoginDataToDB(username, password, type_avatar, genre_avatar, extension_levelcode);


            }
            else
            {
                messageText.text = "Please, fill entirely " + "\n" + "the Username !";

            }


        }

    }

    //do the job
    public void AddLoginDataToDB(string username, string password,
                                        string type_avatar, string genre_avatar, string levelCode)
    {
        // The server answers this request through OnExtensionResponse with "GdUsr" or "WrgUsr".
        SFSObject sfso = new SFSObject();


        sfso.PutUtfString("cmd", "nwLg");


        sfso.PutInt("insP", 1);



        sfso.PutUtfString("username", username);
        sfso.PutUtfString("password", password);


        sfso.PutUtfString("avatar", type_avatar);
        sfso.PutUtfString("gender", genre_avatar);

        sfso.PutUtfString("levelcode", levelCode);


        // Send login request
        sfs.Send(new ExtensionRequest("nwLg", sfso));

    }

    //___________________________________________________________________
    public void OnDebugMessage(string message)
    {
        Debug.Log("[SFS DEBUG] " + message);
    }

    //__________________________________________________________________
    public void ImmediateLogin()
    {
        // Copies back the zone that connect_and_log stored in StaticSwitches.Zone.
        zone = StaticSwitches.Zone;

        messageText.text = "You are directed to " + "\n" + "the Base!  " +
                            "\n" + "....... Please wait!";

        // The logout is what moves the sequence forward: OnLogOUt then sends the real
        // LoginRequest.
        sfs.Send(new LogoutRequest());
    }



    public void OnLogOUt(BaseEvent evt)
    {
        if (create_user)
        {
            // The flag is cleared before logging in again, so the next OnLogin reads the account
            // data instead of resending it.
            create_user = false;
            sfs.Send(new LoginRequest(username, password));
        }
    }

    //__________________________________________________________________
    public void charger_scene(string scene_name)
    {

        //update the last zone in DB 

        SFSObject updBaseParams = new SFSObject();

        // Always sent first, reporting Application.productName as the base for the logged-in
        // avatar, before any scene change.
        updBaseParams.PutUtfString("cmd", "UpdBase");
        updBaseParams.PutUtfString("base", Application.productName);

        updBaseParams.PutUtfString("username", StaticSwitches.avatarName);


        sfs.Send(new ExtensionRequest("UpdBase", updBaseParams));

        if (multiscene)
        {

            StaticSwitches.multiscene_on = true;
            SceneManager.LoadScene(nom_scene_initiale_multiscene);
        }


        else
        {


            SFSObject sfso = new SFSObject();

            // Without multiscene, the scene change is requested from the server with the given
            // scene name.
            sfso.PutUtfString("cmd", "CSc");
            sfso.PutUtfString("scene", scene_name);

            sfs.Send(new ExtensionRequest("CSc", sfso));
        }



        

    }

    public void OnExtensionResponse(BaseEvent evt)
    {
        // Client receives extension response

        string cmd = (string)evt.Params["cmd"];
        ISFSObject dt = (SFSObject)evt.Params["params"];

        // Only these two commands are handled; any other extension response is ignored.
        switch (cmd)
        {
            case "GdUsr":
                                        
               this.ImmediateLogin();

                break;

            case "WrgUsr":

                messageText.text = this.SplitToLines("The UserName already exists! Please choose a different one!", 20);
                sfs.Disconnect();
                // Nulling sfs makes the next connect_and_log skip the unregister and disconnect
                // steps and build a new client.
                sfs = null;


                break;

        }
    }



    //Make sure we clean up and remove all our event handlers when the scene closes.
    void OnApplicationQuit()
    {
        if (sfs != null)
        {
            // Removes every listener on the client, including those added by other scripts.
            sfs.RemoveAllEventListeners();
        }
    }

    void OnDestroy()
    {
        if (sfs != null)
        {
            UnregisterSFSSceneCallbacks();
        }
    }

    public string SplitToLines(string stringToSplit, int maximumLineLength)
    {
        if (stringToSplit == null)
            return string.Empty;
        // Greedily takes up to maximumLineLength characters that end before whitespace or at the
        // end, and ends each chunk with a newline. For example, with 20, "The UserName already
        // exists! Please choose a different one!" becomes "The UserName already\nexists!
        // Please\nchoose a different\none!\n". A null input returns an empty string.
        return Regex.Replace(stringToSplit,
          @"(.{1," + maximumLineLength + @"})(?:\s|$)", "$1\n");
    }



}
