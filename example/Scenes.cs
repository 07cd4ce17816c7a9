// The scene builders: each makes the objects, components and public fields its scene's scripts use; art is left out (blank placeholders).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.Scene("login", Login);
        Host.Scene("scene_multi_00", MultiScene);
        Host.Scene("garden", () => World(new Vector3(0f, 1f, 0f), "temple"));
        Host.Scene("temple", () => World(new Vector3(200f, 1f, 50f), "garden"));
        MenuScenes();
    }

    // The world scenes the server names: scene name, name in the menu.
    public static readonly string[,] WorldScenes = { { "garden", "Garden" }, { "temple", "Temple" }, { "sanctuary", "Sanctuary" }, { "loft_blue", "Blue Loft" }, { "island", "Island" } };

    public static GameObject Make(string name, GameObject parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

    public static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    // "login": SFS_Login and SFS_Supervisor with the login menu; avatar buttons avatarM_B..avatarF_E (type letter last), avatarCynorel_A.
    public static void Login()
    {
        var canvas = Make("Canvas");
        var menu = Make("LoginMenu", canvas);
        var controller = Make("SFS_Controller");
        var sup = controller.AddComponent<SFS_Supervisor>();
        sup.loginMenu = menu;
        sup.createInstantMenu = Make("CreateInstantMenu", canvas);
        sup.createAdvancedMenu = Make("CreateAdvancedMenu", canvas);
        var login = controller.AddComponent<SFS_Login>();
        login.multiscene = true;
        login.usernameField = Add<InputField>("usernameField", menu);
        login.choix_lamgue = Add<Dropdown>("choix_lamgue", menu);
        foreach (var l in new[] { "Français", "English" }) login.choix_lamgue.options.Add(new Dropdown.OptionData(l));
        login.messageText = Add<Text>("messageText", menu);
        var gender = Make("Gender", menu);
        var group = gender.AddComponent<ToggleGroup>();
        foreach (var name in new[] { "isMale_0", "isFemale_0" })
        {
            var t = Add<Toggle>(name, gender);
            t.group = group;
            t.onValueChanged.AddListener(on => login.select_gender());
            if (name == "isMale_0") login.isMale_0 = t; else login.isFemale_0 = t;
        }
        login.panelTempUsers = Make("panelTempUsers", menu);
        login.panelusersMale = Make("panelusersMale", login.panelTempUsers);
        login.panelusersFemale = Make("panelusersFemale", login.panelTempUsers);
        foreach (var type in new[] { "B", "C", "D", "E" })
        {
            Button("avatarM_" + type, login.panelusersMale, () => login.connect_and_log(type));
            Button("avatarF_" + type, login.panelusersFemale, () => login.connect_and_log(type));
        }
        login.panelCynorel = Make("panelCynorel", menu);
        login.passwordField = Add<InputField>("passwordField", login.panelCynorel);
        Button("avatarCynorel_A", login.panelCynorel, () => login.connect_and_log("A"));
        login.bt_exit = Button("Exit", menu, login.Exit).gameObject;
    }

    static Sprite Picture(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), Vector2.zero);

    // Inspector values a scene holds: each empty public object field gets a placeholder child (a button template
    // gets a Button, a label and a ButtonMenuController), each empty array an empty one.
    public static void Fill(Component c, bool objects = true)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(c) != null) continue;
            var t = f.FieldType;
            if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (!objects) continue;
            else if (t == typeof(GameObject))
            {
                var panel = f.Name.Contains("Template") ? c.transform.Find(f.Name.Replace("Button_Template_", "Panel_")) : null;
                var go = Make(f.Name, panel ? panel.gameObject : c.gameObject);
                if (f.Name.Contains("Template"))
                {
                    go.AddComponent<Button>();
                    Add<Text>("Text", go);
                    go.AddComponent<ButtonMenuController>();
                }
                f.SetValue(c, go);
            }
            else if (t.Namespace == "UnityEngine.UI") f.SetValue(c, Make(f.Name, c.gameObject).AddComponent(t));
        }
    }

    // The first world scene allows every menu entry; the others forbid the mounts, out of body and wings.
    static SceneObject SceneEntry(string scene, string shown, bool all) => new SceneObject
    {
        nom_scene_UNITY = scene, nom_scene_AFFICHEENGAME = shown, image_chargement_scene_PC_WebGL = Picture("loading_" + scene),
        options_scene = new SceneInterfaceProperties
        {
            Menu_SceneTeleport_actif = true, Menu_Anims_actif = true, Menu_Effects_actif = true, Menu_Aura_actif = true, Menu_Spells_actif = true,
            Menu_OBE_actif = all, Menu_Wings_actif = all, Menu_Mounts_actif = all, Menu_Vessel_actif = all, Menu_Robot_actif = all,
            Menu_Shuttle_actif = all, Menu_Unicorn_actif = all
        }
    };

    static GameObject Avatar(string name, bool local)
    {
        var a = Host.Prefab(name);
        a.tag = local ? "localAvatar" : "Humanoid";
        a.AddComponent<Animator>();
        a.AddComponent<AvatarAnimController>();
        if (!local)
        {
            a.AddComponent<NetworkTransformReceiver>();
            a.AddComponent<Profil_avatar>().text_name_skin = ScriptableObject.CreateInstance<GUISkin>();
        }
        return a;
    }

    static void Avatars(object c, bool local)
    {
        foreach (var n in new[] { "unitaryM", "unitaryF", "RaceBlancheM", "RaceBlancheF", "RaceJauneM", "RaceJauneF", "RaceNoireM", "RaceNoireF", "RaceRougeM", "RaceRougeF" })
            c.GetType().GetField(n).SetValue(c, Avatar(n + (local ? "" : "_remote"), local).transform);
    }

    // "scene_multi_00": the objects kept for the whole session (DontDestroyAtLoad on each root), the local player,
    // and InitLoadScene, which asks for the first world scene.
    public static void MultiScene()
    {
        var camera = Make("Main Camera", null, typeof(Camera), typeof(DontDestroyAtLoad));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 4f, -9f);
        var sky = camera.AddComponent<SkyboxSwitch>();
        sky.skyboxes = new[] { new Material((Shader)null) { name = "Sky_Day" }, new Material((Shader)null) { name = "Sky_Night" } };
        var wow = camera.AddComponent<WowCamera_003>();
        Make("FPS", null, typeof(FPSStorage), typeof(DontDestroyAtLoad)).tag = "FPS";

        var player = Make("LocalPlayer", null, typeof(CharacterController), typeof(obe), typeof(DB_PersonalSpells_03), typeof(MAv_UniversalMove_01),
            typeof(Vitesse), typeof(NetworkTransformSender), typeof(DB_DefineLocalPlayer_02), typeof(PlayerTeleportFadeGlobal));
        player.tag = "Player";
        wow.target = player.transform;
        Fill(player.GetComponent<DB_PersonalSpells_03>(), false);
        Avatars(player.GetComponent<DB_DefineLocalPlayer_02>(), true);

        var network = Make("NetworkController", null, typeof(NetworkController), typeof(VesselController), typeof(DontDestroyAtLoad));
        network.tag = "ntwkCtrl";
        var msc = network.AddComponent<MultiSceneControler>();
        msc.image_chargement_defaut_PC_WebGL = Picture("loading_default");
        msc.liste_scenes = new SceneObject[WorldScenes.GetLength(0)];
        for (int i = 0; i < msc.liste_scenes.Length; i++) msc.liste_scenes[i] = SceneEntry(WorldScenes[i, 0], WorldScenes[i, 1], i == 0);
        msc.url_assetbundle_1 = msc.url_assetbundle_2 = msc.url_assetbundle_3 = "http://127.0.0.1:8080/assetbundles/";
        var spawn = network.AddComponent<DB_PlayerSpawnController_02>();
        spawn.localPlayerObject = player.transform;
        Avatars(spawn, false);
        network.GetComponent<VesselController>().FlyShipPrefab = Host.Prefab("FlyShipPrefab");

        var ui = Make("Interface", null, typeof(CanvasScaler), typeof(InputInterfaceManager), typeof(DontDestroyAtLoad));
        ui.tag = "GlobalInterfaceController";
        var global = ui.AddComponent<GlobalInterfaceController>();
        global.Panel_interface_PC_WebGL = Make("Panel_interface_PC_WebGL", ui);
        global.Panel_interface_Android = Make("Panel_interface_Android", ui);
        var ic = Make("InterfaceController", global.Panel_interface_PC_WebGL);
        ic.tag = "InterfaceController";
        var menu = global.contr_PC = ic.AddComponent<InterfaceMenuController>();
        menu.local_player = player;
        menu.main_camera = camera;
        menu.network_controller = network;
        var chat = menu.controler_chat = ic.AddComponent<ChatController>();
        Fill(menu);
        chat.panel_chat = menu.Panel_Chat;
        chat.main_camera = camera;
        Fill(chat);
        var profile = ic.AddComponent<ProfileController>();
        profile.image_profil = Make("image_profil", ic, typeof(Image));
        Menus(global);

        var loading = Make("CanvasLoadingImage", null, typeof(DontDestroyAtLoad));
        var panel = loading.AddComponent<PanelLoading>();
        panel.Panel_loading = Make("PanelLoading", loading, typeof(Image));
        panel.Text_loading_progress = Add<Text>("Text_loading_progress", panel.Panel_loading);
        panel.Text_Error = Add<Text>("Text_Error", panel.Panel_loading);
        var text = loading.AddComponent<TextLoading>();
        text.txt_loading = Add<Text>("TextLoading", panel.Panel_loading);
        text.panel_image_chargement = panel.Panel_loading;

        Make("InitLoadScene").AddComponent<InitLoadScene>().nom_scene_UNITY = WorldScenes[0, 0];
    }

    // A world scene: the ground, the spawn points (SpawnPoint_101 and one group per race, each with "Sphere" children)
    // around `spawn`, and a portal (Loading_Scene) to `next` in front of them.
    public static void World(Vector3 spawn, string next)
    {
        var ground = Make("Ground", null, typeof(BoxCollider));
        ground.transform.position = spawn - new Vector3(0f, 1.5f, 0f);
        ground.GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        var groups = Make("SpawnPointsGroups_monoScene");
        var names = new[] { "SpawnPoint_101", "SpawnPointGroup_RaceBlanche", "SpawnPointGroup_RaceJaune", "SpawnPointGroup_RaceNoire", "SpawnPointGroup_RaceRouge" };
        for (int i = 0; i < names.Length; i++)
        {
            var g = Make(names[i], groups);
            for (int j = 0; j < (i == 0 ? 1 : 2); j++)
                Make("Sphere", g).transform.position = spawn + new Vector3(i * 3f, 0f, j * 2f);
        }
        var portal = Make("Portal_" + next, null, typeof(BoxCollider));
        portal.transform.position = spawn + new Vector3(0f, 0f, 15f);
        portal.GetComponent<BoxCollider>().size = new Vector3(30f, 4f, 1f);
        portal.GetComponent<BoxCollider>().isTrigger = true;
        portal.AddComponent<Loading_Scene>().nom_scene_UNITY = next;
        HomePoints(spawn);
    }

    // The scenes the menu adds: "sanctuary" asks a password ("lotus"), "loft_blue" is a loft, "island" comes as an asset bundle.
    static void MenuScenes()
    {
        Host.Scene("sanctuary", () => World(new Vector3(400f, 1f, 0f), "garden"));
        Host.Scene("loft_blue", () => World(new Vector3(0f, 1f, 400f), "garden"));
        Host.Scene("island", () => World(new Vector3(-400f, 1f, 0f), "garden"));
    }

    // The bundle of "island" in the server's HTTP folder, where MultiSceneControler downloads it.
    public static void Bundles(string folder)
    {
        var dir = System.IO.Path.Combine(folder, "assetbundles", Application.productName, "PC");
        System.IO.Directory.CreateDirectory(dir);
        System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "island"), "Assets/Scenes/island.unity\n");
    }

    // The points PierreDeFoyer sends the player home to, by the spawn.
    static void HomePoints(Vector3 spawn)
    {
        Make("ArriveeHomeLamda").transform.position = spawn + new Vector3(-5f, 0f, -5f);
        Make("ArriveeGM").transform.position = spawn + new Vector3(5f, 0f, -5f);
    }

    // The menu as the scene sets it: every entry allowed (the player's rights still decide the admin ones), the
    // player's menu scripts, the templates under their lists, the options' buttons wired to their methods, the
    // password panel, the AI panels; the scenes' password, loft and bundle flags.
    static void Menus(GlobalInterfaceController global)
    {
        var menu = global.contr_PC;
        foreach (var f in typeof(InterfaceMenuController).GetFields())
            if (f.FieldType == typeof(bool) && f.Name.StartsWith("Menu_")) f.SetValue(menu, true);
        foreach (var t in new[] { typeof(InterfaceAnimsController), typeof(PierreDeFoyer), typeof(DB_Centralize) })
            if (!menu.local_player.GetComponent(t)) menu.local_player.AddComponent(t);
        if (!menu.main_camera.GetComponent<Animation>()) menu.main_camera.AddComponent<Animation>();
        foreach (var s in menu.network_controller.GetComponent<MultiSceneControler>().liste_scenes)
        {
            s.options_scene.mot_de_passe = s.nom_scene_UNITY == "sanctuary";
            s.options_scene.est_un_loft = s.nom_scene_UNITY.StartsWith("loft_");
            s.options_scene.telechargement_scene_assetbundle = s.nom_scene_UNITY == "island";
        }
        menu.Button_Template_MenuConfirm.transform.SetParent(menu.Panel_Confirm.transform, false);
        menu.Button_Template_MenuInitPosVessel.transform.SetParent(menu.Panel_List_vessels.transform, false);
        menu.Button_Template_MenuCentralize.transform.SetParent(menu.panel_centralize_list.transform, false);
        menu.panel_centralize_list.transform.SetParent(menu.Panel_MenuCentralize.transform, false);

        var options = menu.Panel_MenuOptions;
        Option(menu.Panel_MenuOptions_Time, options, "Time", menu.launch_time, null);
        Option(menu.Panel_MenuOptions_profile, options, "Profile", menu.edit_profile, menu.TXT_Button_MenuOptions_profile);
        Option(menu.Panel_MenuOptions_Allphotoplayer, options, "Players Profiles", menu.Display_List_PlayersProfiles, menu.TXT_Button_Allphotoplayer);
        Option(menu.Panel_MenuOptions_init_vessels, options, "Vessels", menu.init_vessels_position, menu.TXT_Button_MenuOptions_List_vessels);
        Option(menu.Panel_MenuOptions_spellkeys, options, "Spell keys", menu.activer_spellkeys, menu.TXT_Button_MenuOptions_spellkeys);
        menu.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "Off";
        menu.Panel_MenuOptions_photoplayer.transform.SetParent(options.transform, false);
        menu.Panel_MenuOptions_photoplayer_toogle.transform.SetParent(menu.Panel_MenuOptions_photoplayer.transform, false);
        menu.Panel_MenuOptions_photoplayer_toogle.onValueChanged.AddListener(on => menu.picture_players_on_off());
        var list = menu.Panel_List_Allphotoplayer;
        menu.Panel_List_Allphotoplayer_toogle_modegame.transform.SetParent(list.transform, false);
        menu.Panel_List_Allphotoplayer_toogle_modegame.onValueChanged.AddListener(on => menu.change_mode_profiles());
        menu.Titre_Panel_Allphotoplayer.transform.SetParent(list.transform, false);
        UnityEngine.Object.DestroyImmediate(menu.Panel_profile_player_Template);
        menu.Panel_profile_player_Template = Make("Panel_profile_player_Template", list);
        Make("PlayerPhoto", menu.Panel_profile_player_Template, typeof(Image));
        Add<Text>("PlayerName", menu.Panel_profile_player_Template);

        var access = menu.Panel_AccessScene.AddComponent<AccessSceneController>();
        Fill(access);
        access.scenes_protegees = new[] { "sanctuary" };
        access.mots_de_passe = new[] { "lotus" };

        if (!menu.Panel_IA.GetComponent<IAController>()) Fill(menu.Panel_IA.AddComponent<IAController>());
        var message = menu.Panel_IAMessage.transform.parent.gameObject;
        if (!message.GetComponent<IAMessageController>())
        {
            message = Make("IAMessage", message);
            menu.Panel_IAMessage.transform.SetParent(message.transform, false);
            var iam = message.AddComponent<IAMessageController>();
            iam.pannel_IAMessage = menu.Panel_IAMessage;
            iam.bouton_IAMessage = Button("AI Message", message, menu.panel_IAMessage_OnOff);
            iam.bouton_IAMessage.gameObject.AddComponent<Image>();
            Add<Text>("Text", iam.bouton_IAMessage.gameObject).text = "AI Message";
            Fill(iam);
        }
        AndroidMenu(global);
    }

    // The menu of the Android panel (it runs when that panel is the active one): the menu button, the one-panel menu
    // with its button template, the joystick button and panel.
    static void AndroidMenu(GlobalInterfaceController global)
    {
        var go = Make("InterfaceController_Android", global.Panel_interface_Android, typeof(InterfaceGlobalController));
        var menu = global.contr_Android = go.AddComponent<InterfaceMenuController_Android>();
        foreach (var f in typeof(InterfaceMenuController_Android).GetFields())
            if (f.FieldType == typeof(bool) && f.Name.StartsWith("Menu_")) f.SetValue(menu, true);
        menu.local_player = global.contr_PC.local_player;
        menu.main_camera = global.contr_PC.main_camera;
        menu.network_controller = global.contr_PC.network_controller;
        menu.PanelMenu = Make("PanelMenu", go);
        menu.MenuPanelAnim = menu.PanelMenu.AddComponent<Animator>();
        menu.menu_title = Add<Text>("menu_title", menu.PanelMenu);
        menu.MenuFrame = Make("MenuFrame", menu.PanelMenu, typeof(LayoutElement));
        menu.Scrollview = Make("Scrollview", menu.MenuFrame, typeof(RectTransform), typeof(ScrollRect));
        menu.Button_Template = Make("Button_Template", menu.Scrollview, typeof(RectTransform), typeof(Button));
        Add<Text>("Text", menu.Button_Template);
        menu.Button_Template.AddComponent<ButtonMenuController_Android>();
        menu.bt_main_menu = Button("bt_main_menu", go, menu.Menu_Button_Click).gameObject;
        menu.bt_joystick = Button("bt_joystick", go, menu.Jojstick_Button_Click).gameObject;
        foreach (var b in new[] { menu.bt_main_menu, menu.bt_joystick })
        {
            b.AddComponent<Image>();
            Add<Text>("Text", b).text = b == menu.bt_main_menu ? "Menu" : "Joystick";
        }
        Fill(menu);
    }

    // An option of the options panel: its button (named and labelled `label`, its text `text` if the menu has one) calls `click`.
    static void Option(GameObject panel, GameObject options, string label, UnityAction click, GameObject text)
    {
        panel.transform.SetParent(options.transform, false);
        var b = Button(label, panel, click);
        text = text ?? Make("Text", b.gameObject);
        text.transform.SetParent(b.transform, false);
        (text.GetComponent<Text>() ?? text.AddComponent<Text>()).text = label;
    }
}
