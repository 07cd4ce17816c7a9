/*
 * Drives scene changes through a SmartFox server. charger_scene stores the options and
 * dematerialisation flag, sets scene_en_chargement and sends a CSc extension request. The CSc
 * reply, dispatched by ProcessEvents in Update, starts initier_chargement_scene. That coroutine
 * fades the player, shows the panel, mutes audio, notifies vessel passengers, then loads the scene
 * by name or through Download_Scene_ from an asset bundle server. After the load, OnSceneLoaded
 * joins the room named in the reply. scene_en_chargement blocks new requests and gates replies
 * until fermer_panel_image clears it.
 */
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Entities.Variables;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// One entry of liste_scenes. Lookups use nom_scene_UNITY for loading and options, and
/// nom_scene_AFFICHEENGAME for teleport_to_scene and the display-name getters.
/// </summary>
[System.Serializable]
public class SceneObject
{
    [Header("Nom reel de  la scene (dans UNITY) :")]
    public string nom_scene_UNITY;

    [Header("Nom de la scene affiche dans le menu  :")]
    public string nom_scene_AFFICHEENGAME;

    [Header("Image de chargement PC+WebGL :")]
    public Sprite image_chargement_scene_PC_WebGL;

    [Header("Image de chargement Android :")]
    public Sprite image_chargement_scene_Android;

    [Header("Options de scene :")]
    public SceneInterfaceProperties options_scene;

}

/// <summary>
/// Per-scene flags. telechargement_scene_assetbundle chooses the asset bundle path and is forwarded
/// to passengers. The whole object goes to InterfaceMenuController.MAJ_options_scene, and
/// activer_fly is copied to the player's move controller.
/// </summary>
[System.Serializable]
public class SceneInterfaceProperties
{
    [Header("Est un loft :")]
    public bool est_un_loft = false;

    [Header("Entree avec mot de passe :")]
    public bool mot_de_passe = false;

    [Header("Telechargement AssetBundle :")]
    public bool telechargement_scene_assetbundle = false;

    // options disponibles dans l interface :

    [Header("Menu SceneTeleport")]
    public bool Menu_SceneTeleport_actif = false;

    [Header("Menu Anims :")]
    public bool Menu_Anims_actif = false;

    [Header("Menu Effects :")]
    public bool Menu_Effects_actif = false;
    public bool Menu_OBE_actif = false;
    public bool Menu_Aura_actif = false;
    public bool Menu_Spells_actif = false;
    public bool Menu_Wings_actif = false;

    [Header("Menu Mounts :")]
    public bool Menu_Mounts_actif = false;
    public bool Menu_Vessel_actif = false;
    public bool Menu_Robot_actif = false;
    public bool Menu_Shuttle_actif = false;
    public bool Menu_Unicorn_actif = false;

    [Header("Inclure dans le menu Scene:")]
    public bool inclure_dans_menu_scenes = true;

    [Header("Activation interface :")]
    // options speciales
    [Header("Activer fly :")]
    public bool activer_fly = true;

}


public class MultiSceneControler : MonoBehaviour
{
    [Header("Image de chargement par defaut PC+WebGL :")]
    public Sprite image_chargement_defaut_PC_WebGL;

    [Header("Image de chargement par defaut Android :")]
    public Sprite image_chargement_defaut_Android;

    [Header("Liste des scenes :")]
    public SceneObject[] liste_scenes;

    /// <summary>
    /// Download_Scene_ chooses one of these from the reply's no_serv value (1, 2 or 3, any other
    /// value falls back to the first). It then appends the product name, the platform folder and
    /// the lowercase scene name.
    /// </summary>
    [Header("Urls des serveurs assetbundle :")]
    public string url_assetbundle_1 = "http://203.0.113.10:8080/assetbundles/";
    public string url_assetbundle_2 = "http://203.0.113.10:8080/assetbundles/";
    public string url_assetbundle_3 = "http://203.0.113.10:8080/assetbundles/";


    //////////////////////////////////////////


    GameObject CanvasLoadingImage;
    /// <summary>
    /// Set in Awake only when multiscene is on and CanvasLoadingImage exists. When it is null,
    /// initier_chargement_scene skips the fade, panel and mute steps. ouvrir_panel_chargement uses
    /// it without a check.
    /// </summary>
    GameObject panel_image_chargement;
    Text text_loading_progress;
    Text text_error;
    Sprite image_chargement;
    Sprite image_chargement_defaut;

    /// <summary>
    /// Options of the load in progress. charger_scene sets them, and a formal_obe reply replaces
    /// them. Activer_Options_scene and the passenger message read them, and they keep their last
    /// value between loads.
    /// </summary>
    private SceneInterfaceProperties options_scene;

    private SmartFox smartFox;
    private string nom_scene = string.Empty;
    private string nom_room = string.Empty;
    private bool is_android = false;


    private AssetBundle current_bundle;
    /// <summary>
    /// Stays true from a request until fermer_panel_image ends. While it is set, charger_scene
    /// ignores calls and OnExtensionResponse handles replies, so overlapping requests are dropped
    /// rather than queued.
    /// </summary>
    private bool scene_en_chargement = false;

    /// <summary>
    /// dematerialisation asks for a fade-out when the reply comes in. dematerialisation_en_cours
    /// records that a fade-out started, so fermer_panel_image fades the player back in.
    /// </summary>
    private bool dematerialisation = false;
    private bool dematerialisation_en_cours = false;

    private float current_sound_level;

    ///////////////////////////////////////////////////////////////////////



    void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }
        else
        {
            smartFox = new SmartFox();         
        }

        SubscribeEvents();

        if (StaticSwitches.multiscene_on)
        {
            CanvasLoadingImage = GameObject.Find("CanvasLoadingImage");
            if (CanvasLoadingImage != null)
            {
                panel_image_chargement = CanvasLoadingImage.GetComponent<PanelLoading>().get_Panel_loading();
            }
        }

        // Forced to false, so the PC/WebGL default is chosen below and get_image_chargement_scene
        // always returns PC/WebGL sprites.
        is_android = false;


        if (is_android)
        {
            image_chargement_defaut = image_chargement_defaut_Android;
        }
        else
        {
            image_chargement_defaut = image_chargement_defaut_PC_WebGL;            
        }


    }

    void Update()
    {
        // Dispatches queued SmartFox events, so OnExtensionResponse runs here on Unity's main
        // thread once per frame.
        if (smartFox != null) smartFox.ProcessEvents();
    }

    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        if (StaticSwitches.multiscene_on)
        {
            // The scene-load hook exists only with multiscene on; without it this class joins no
            // room after a load.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    private void UnSubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        if (StaticSwitches.multiscene_on)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;           
        }

    }

    void Start()
    {
    }

    /// <summary>
    /// Unlike charger_scene, it does not check scene_en_chargement and leaves options_scene and
    /// dematerialisation as they were. A reply with parametre formal_obe is the case in which
    /// initier_chargement_scene reloads options by scene name.
    /// </summary>
    public void ChargerFormalScene_Obe()
    {
        scene_en_chargement = true;

        ISFSObject formal_sc_map = new SFSObject();
        formal_sc_map.PutUtfString("cmd", "formal_sc");

        smartFox.Send(new ExtensionRequest("formal_sc", formal_sc_map));
    }

    /// <summary>
    /// Ignored while a load is pending. Null options fall back to the liste_scenes entry for
    /// scene_name. If that entry is missing too, options_scene stays null and the later load skips
    /// Activer_Options_scene and the asset bundle path. The scene actually loaded is the one named
    /// in the server's CSc reply.
    /// </summary>
    public void charger_scene(string scene_name, SceneInterfaceProperties options, bool demat)
    {
        if (!scene_en_chargement)
        {
            dematerialisation = demat;

            options_scene = options;

            if (options_scene == null)
            {
                options_scene = get_options_scene_UNITY(scene_name);
            }

            scene_en_chargement = true;

            ISFSObject creer_scene_map = new SFSObject();
            creer_scene_map.PutUtfString("cmd", "CSc");
            creer_scene_map.PutUtfString("scene", scene_name);
            smartFox.Send(new ExtensionRequest("CSc", creer_scene_map));

        }
    }

    // seul le master pilote d'un vessel peut envoyer la requete de teleportation , pour les passagers 
    // les autres se contentent de collisionner avec le mm collider et de se teleporter
    void charger_scene_passagers_if_pilotevessel(string room, string scene)
    {
        VesselController vssctrl = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
        // The message reads its asset bundle flag from options_scene, so options_scene must be set
        // before this runs.
        if (vssctrl.is_local_player_pilot_of_vesselInTranslation())
        {
            GameObject vessel_actif = GameObject.FindGameObjectWithTag(DB_FlyShipCentralCommand.tag_vessel_in_translation);
            List<int> lst_passagers = vessel_actif.GetComponent<DB_FlyShipCentralCommand>().get_liste_passagers();

            // An empty passenger list sends nothing. A list holding only the pilot still sends a
            // message, with no recipients.
            if (lst_passagers.Count > 0)
            {
                List<User> lstUserOfPassager = new List<User>();

                foreach (int idpsg in lst_passagers)
                {
                    if (idpsg != smartFox.MySelf.Id) // pour pas s envoyer la requete a soi mm
                    {
                        User us = smartFox.UserManager.GetUserById(idpsg);
                        lstUserOfPassager.Add(us);
                    }

                }

                ISFSObject objOut = new SFSObject();
                objOut.PutUtfString("_cmd", "CSc");
                objOut.PutUtfString("_room", room);

                objOut.PutUtfString("_scene", scene);
                objOut.PutBool("_assetbundle", options_scene.telechargement_scene_assetbundle);

                // Sent in LastJoinedRoom, which is still the old room here: the new room is joined
                // only in OnSceneLoaded.
                smartFox.Send(new ObjectMessageRequest(objOut, smartFox.LastJoinedRoom, lstUserOfPassager));

            }

        }

    }

    #region fonctions_panel_image_chargement

    /// <summary>
    /// Returns the platform sprite of the first entry whose nom_scene_UNITY matches, even if that
    /// sprite is unset. Only an unmatched name gives image_chargement_defaut. For example, a listed
    /// scene with no PC sprite gives null, not the default.
    /// </summary>
    Sprite get_image_chargement_scene(string nom_scene)
    {
        Sprite img = image_chargement_defaut;
        if (liste_scenes.Length > 0)
        {
            foreach (SceneObject item in liste_scenes)
            {
                if( item.nom_scene_UNITY.Equals(nom_scene) )
                {
                    if (is_android)
                    {
                        return item.image_chargement_scene_Android;
                    }
                    else
                    {
                        return item.image_chargement_scene_PC_WebGL;
                    }
                        
                }
            }
        }

        return img; 
    }

    public void fermer_panel_chargement_et_rematerialiser_joueur()
    {
        StartCoroutine(fermer_panel_image());
    }

    /// <summary>
    /// After 5 s, hides the panel, restores the saved volume, fades the player back in if a
    /// fade-out was started, and only then clears scene_en_chargement. Requests made during those 5
    /// s are therefore still dropped.
    /// </summary>
    IEnumerator fermer_panel_image()
    {

        yield return new WaitForSeconds(5f);

        GameObject CanvasLoadingImage = GameObject.Find("CanvasLoadingImage");
        if (CanvasLoadingImage != null)
        {
            GameObject panel = CanvasLoadingImage.GetComponent<PanelLoading>().get_Panel_loading();
            panel.SetActive(false);
        }

        AudioListener.volume = current_sound_level;

        if (dematerialisation_en_cours)
        {
            GameObject local_player = GameObject.Find("LocalPlayer");
            PlayerTeleportFadeGlobal teleport_script = local_player.GetComponent<PlayerTeleportFadeGlobal>();
            if ( teleport_script != null)
            {
                teleport_script.StartFadeIn();
            }
                
            dematerialisation_en_cours = false;
        }


        
        scene_en_chargement = false;
    }

    #endregion

    /// <summary>
    /// Runs for every scene load. Any scene other than SFS_Login.nom_scene_initiale_multiscene
    /// makes the client join nom_room, the room from the latest CSc reply.
    /// </summary>
    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
    {
        if (!scene.name.Equals(SFS_Login.nom_scene_initiale_multiscene))
        {
            smartFox.Send(new JoinRoomRequest(nom_room));
        }
    }



    #region ext

    /// <summary>
    /// Replies are ignored unless a load is pending. Only cmd CSc is handled, and its params must
    /// hold room, scene, no_serv and parametre.
    /// </summary>
    public void OnExtensionResponse(BaseEvent evt)
    {
        if (scene_en_chargement)
        {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject dt = (SFSObject)evt.Params["params"];


            switch (cmd)
            {
                case "CSc":
                    {
                        string room = dt.GetUtfString("room");
                        string scene = dt.GetUtfString("scene");
                        int no_serveur = dt.GetInt("no_serv");

                        string parametre = dt.GetUtfString("parametre");

                        StartCoroutine(initier_chargement_scene(scene, room, parametre, no_serveur));
                        break;
                    }
            }
        }
    }

    #endregion

    #region loading_scene

    /// <summary>
    /// Shows the panel before the server replies, with the same sprite choice and text reset that
    /// initier_chargement_scene repeats later. SetAsLastSibling draws it above its sibling UI.
    /// </summary>
    public void ouvrir_panel_chargement(string scene)
    {
        Sprite img = get_image_chargement_scene(scene);

        panel_image_chargement.GetComponent<Image>().sprite = img;
        panel_image_chargement.transform.SetAsLastSibling();
        panel_image_chargement.SetActive(true);

        text_loading_progress = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_loading_progress();
        text_loading_progress.text = string.Empty;
        text_error = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_Error();
        text_error.text = string.Empty;
    }


    /// <summary>
    /// Runs on each CSc reply. When a panel exists: an optional fade-out, the panel, then muting.
    /// After that it registers the local player's root, processes DontDestroyOnLoadManager's
    /// destroy list, notifies passengers and loads the scene.
    /// </summary>
    IEnumerator initier_chargement_scene(string scene, string room,  string parametre, int no_serveur)
    {

        VesselController vssctrl = GetComponent<VesselController>();
        if (panel_image_chargement != null)
        {
            if (dematerialisation)
            {
                string[] fade_tag = { "localAvatar", "LocalEther" };

                GameObject local_player = GameObject.Find("LocalPlayer");

                PlayerTeleportFadeGlobal teleport_script = local_player.GetComponent<PlayerTeleportFadeGlobal>();
                if (teleport_script != null)
                {
                    teleport_script.StartFadeOut(null);
                    dematerialisation_en_cours = true;
                }
                // This wait runs even when the player has no PlayerTeleportFadeGlobal, so every
                // dematerialised load is delayed 4 s.
                yield return new WaitForSeconds(4);

            }

            Sprite img = get_image_chargement_scene(scene);

            panel_image_chargement.GetComponent<Image>().sprite = img;
            panel_image_chargement.transform.SetAsLastSibling();
            panel_image_chargement.SetActive(true);

            text_loading_progress = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_loading_progress();
            text_loading_progress.text = string.Empty;
            text_error = CanvasLoadingImage.GetComponent<PanelLoading>().get_Text_Error();
            text_error.text = string.Empty;

            // mute le son
            current_sound_level = AudioListener.volume;
            AudioListener.volume = 0;

            yield return new WaitForSeconds(0.1f);


        }

        // Requires an active object named LocalPlayer, because GameObject.Find skips inactive
        // objects.
        GameObject localplayer = GameObject.Find("LocalPlayer");

        DontDestroyOnLoadManager.DontDestroyOnLoad(localplayer.transform.root.gameObject);

        ////////////////////////


        string scene_to_load = scene;
        string room_to_load = room;

        ////////////////
        DontDestroyOnLoadManager.destroy_list__objects_to_destroy();


        // For a formal_obe reply, options come from the scene list for the server-chosen scene,
        // replacing what charger_scene stored.
        if (parametre.Equals("formal_obe"))
        {
            options_scene = get_options_scene_UNITY(scene_to_load);
        }
       
        


        // Called before the load, while options_scene still holds this load's values.
        charger_scene_passagers_if_pilotevessel(room_to_load, scene_to_load);

        ////////////////////////



        if (options_scene != null && options_scene.telechargement_scene_assetbundle)
        {
            StartCoroutine(Download_Scene_(scene_to_load, room_to_load, no_serveur));

        }
        else
        {
            // Stored before LoadScene so that OnSceneLoaded can join nom_room.
            nom_scene = scene_to_load;
            nom_room = room_to_load;
            if (options_scene != null)
            {
                Activer_Options_scene();
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene_to_load);
        }
    }
    #endregion

    #region assetbundle_scene

    /// <summary>
    /// The URL is server base + Application.productName + "/PC/" + the lowercase scene name. For
    /// example, no_serv 2, product Foo and scene Lobby give url_assetbundle_2 + "Foo/PC/lobby".
    /// Each frame the progress text follows the request. On error the message is shown and the
    /// panel closes. On success the previous bundle is unloaded and a scene from the new one is
    /// loaded.
    /// </summary>
    IEnumerator Download_Scene_(string scene_to_load, string room_to_load, int no_serveur)
    {

        // Fixed to PC, so every build fetches the same folder.
        string plateforme = "PC";


        string url_serveur_assetbundle;
        switch (no_serveur)
        {
            case 1:
                url_serveur_assetbundle = url_assetbundle_1; break;
            case 2:
                url_serveur_assetbundle = url_assetbundle_2;break;
            case 3:
                url_serveur_assetbundle = url_assetbundle_3;break;
            default:
                url_serveur_assetbundle = url_assetbundle_1; break;
        }




        string nom_base = Application.productName;

        string AssetURL = url_serveur_assetbundle + nom_base + "/" + plateforme + "/"; 

        // on converti le nom de la scene en minuscule pour assetbundle
        scene_to_load = scene_to_load.ToLower();

        string sceneURL = AssetURL + scene_to_load;




        UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(sceneURL);
        var request = www.SendWebRequest();
        int progress_percent = 0;

        text_loading_progress.text = "0 %";

        while (!request.isDone)

        {
            // progress runs from 0 to 1, and the cast truncates: 0.456 shows as 45 %.
            progress_percent = (int)(request.progress * 100);
            text_loading_progress.text = string.Empty + progress_percent + " %";

            yield return null;
        }

        if (www.isNetworkError || www.isHttpError)
        {
            text_error.text = "Problem during the loading of scene : " + scene_to_load + "\n   ( " + www.error + " )";


            // The error text stays visible until the panel closes after its 5 s delay.
            fermer_panel_chargement_et_rematerialiser_joueur();
            
        }
        else
        {

            text_loading_progress.text = "100 %";


            clear_actual_bundle();

            current_bundle = DownloadHandlerAssetBundle.GetContent(www);


            string[] scenePaths = current_bundle.GetAllScenePaths();
            // The scene comes from the bundle's first scene path, not from scene_to_load.
            // nom_scene still keeps the lowercase requested name.
            string sceneName = Path.GetFileNameWithoutExtension(scenePaths[0]);

            nom_scene = scene_to_load;
            nom_room = room_to_load;
            if (options_scene != null)
            {
                Activer_Options_scene();
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);

        }

        www.Dispose();
    }



    /// <summary>
    /// Unload(true) also destroys objects loaded from the old bundle, and Caching.ClearCache
    /// empties Unity's whole bundle cache. Nothing happens when no bundle is held.
    /// </summary>
    void clear_actual_bundle()
    {
        if (current_bundle != null)
        {
            current_bundle.Unload(true);
            Caching.ClearCache();
            current_bundle = null;
        }
    }


    #endregion

    /// <summary>
    /// Matches on the display name and loads with that entry's options and dematerialisation on.
    /// The first match wins, and an unknown name only logs.
    /// </summary>
    public void teleport_to_scene(string nom_scene_affiche)
    {
        foreach (SceneObject item in liste_scenes)
        {
            if (item.nom_scene_AFFICHEENGAME.Equals(nom_scene_affiche))
            {
                string nom_scene_UNITY = item.nom_scene_UNITY;
                SceneInterfaceProperties options = item.options_scene;

                charger_scene(nom_scene_UNITY, options, true);
                return;
            }
        }

        Debug.Log("la scene dont le nom est : " + nom_scene_affiche + "  n a pas ete trouvee dans le multiscene controller");
        return;
    }

    bool get_opt_telechargement_assetbundle(string nom_scene_UNITY)
    {
        foreach (SceneObject item in liste_scenes)
        {
            if (item.nom_scene_UNITY.Equals(nom_scene_UNITY))
            {
                bool res = item.options_scene.telechargement_scene_assetbundle;
                return res;
            }
        }
        return false;
    }


    // retourne l'index de la string nom_scene dans le tableau de strings liste_noms
    public int get_index_scene(string nom_scene, string[] liste_noms)
    {
        // Gives the index of the first exact match, or -1 when the name is absent or the array is
        // empty. For example, "b" in {"a","b","b"} gives 1.
        int res = -1;

        if (liste_noms.Length > 0)
        {
            for (var i = 0; i < liste_noms.Length; i++)
            {
                string nom_scene_bis = liste_noms[i];
                if (nom_scene_bis.Equals(nom_scene))
                {
                    res = i;
                    break;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// The first matching entry wins. Null is returned when there is no match, and InitLoadScene
    /// and Loading_Scene then skip loading, while charger_scene keeps null options.
    /// </summary>
    public SceneInterfaceProperties get_options_scene_UNITY(string nom_scene_UNITY)
    {
        foreach (SceneObject item in liste_scenes)
        {
            if (item.nom_scene_UNITY.Equals(nom_scene_UNITY))
            {
                SceneInterfaceProperties options = item.options_scene;

                return options;
            }
        }

        return null;
    }

    public SceneInterfaceProperties get_options_scene_AFFICHEE(string nom_scene_AFFICHEE)
    {
        foreach (SceneObject item in liste_scenes)
        {
            if (item.nom_scene_AFFICHEENGAME.Equals(nom_scene_AFFICHEE))
            {
                SceneInterfaceProperties options = item.options_scene;

                return options;
            }
        }

        return null;
    }

    public string get_nom_scene_UNITY(string nom_scene_AFFICHEE)
    {
        foreach (SceneObject item in liste_scenes)
        {
            if (item.nom_scene_AFFICHEENGAME.Equals(nom_scene_AFFICHEE))
            {
                string nom_scene_UNITY = item.nom_scene_UNITY;

                return nom_scene_UNITY;
            }
        }

        return null;
    }

    /// <summary>
    /// Called just before LoadScene, so it acts on the tagged InterfaceController and the
    /// LocalPlayer that exist before the switch; both need to exist. It closes the sub-menus,
    /// applies options_scene to the menus and copies activer_fly to the move controller.
    /// </summary>
    public void Activer_Options_scene()
    {
        InterfaceMenuController interface_ctrl = GameObject.FindGameObjectWithTag("InterfaceController").GetComponent<InterfaceMenuController>();

        interface_ctrl.unactivate_sous_menus();
        interface_ctrl.MAJ_options_scene(options_scene);

        // options speciales
        MAv_UniversalMove_01 move_ctrl = GameObject.Find("LocalPlayer").GetComponent<MAv_UniversalMove_01>();
        move_ctrl.activate_fly = options_scene.activer_fly;

    }



}
