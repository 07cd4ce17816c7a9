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
    }

    // The world scenes the server names: scene name, name in the menu.
    public static readonly string[,] WorldScenes = { { "garden", "Garden" }, { "temple", "Temple" } };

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

        var loading = Make("CanvasLoadingImage", null, typeof(DontDestroyAtLoad));
        var panel = loading.AddComponent<PanelLoading>();
        panel.Panel_loading = Make("PanelLoading", loading, typeof(Image));
        panel.Text_loading_progress = Add<Text>("Text_loading_progress", panel.Panel_loading);
        panel.Text_Error = Add<Text>("Text_Error", panel.Panel_loading);
        var text = loading.AddComponent<TextLoading>();
        text.txt_loading = Add<Text>("TextLoading", panel.Panel_loading);
        text.panel_image_chargement = panel.Panel_loading;

        Make("InitLoadScene").AddComponent<InitLoadScene>().nom_scene_UNITY = WorldScenes[0, 0];
        Moving(player, camera);
    }

    // A world scene: the ground, the spawn points (SpawnPoint_101 and one group per race, each with "Sphere" children)
    // around `spawn`, and a portal (Loading_Scene) to `next` in front of them.
    public static void World(Vector3 spawn, string next)
    {
        var ground = Make("Ground", null, typeof(BoxCollider));
        ground.transform.position = spawn - new Vector3(0f, 0.5f, 0f);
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
        Zones(spawn);
    }

    // The local player's feet at its position (the ground test casts 0.25 down from there), the speed gears, the home
    // stone, a footstep sound trigger at the feet, the avatars' animator controllers, the camera's fade, and the
    // menu's Home and Chat buttons.
    static void Moving(GameObject player, GameObject camera)
    {
        player.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        var gears = player.GetComponent<Vitesse>();
        gears.facteur_vitesse_f2 = gears.facteur_rotate_f2 = gears.facteur_verticMagnitude_f2 = 2f;
        gears.facteur_vitesse_f3 = gears.facteur_rotate_f3 = gears.facteur_verticMagnitude_f3 = 3f;
        gears.facteur_vitesse_f4 = gears.facteur_rotate_f4 = gears.facteur_verticMagnitude_f4 = 5f;
        gears.facteur_vitesse_f5 = gears.facteur_rotate_f5 = gears.facteur_verticMagnitude_f5 = 10f;
        player.AddComponent<PierreDeFoyer>();
        var feet = Make("Feet", player, typeof(AudioSource), typeof(InstantSoundTrigger));
        var c = feet.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.size = new Vector3(0.4f, 0.2f, 0.4f);
        feet.GetComponent<AudioSource>().clip = new AudioClip("footstep");
        var define = player.GetComponent<DB_DefineLocalPlayer_02>();
        foreach (var f in define.GetType().GetFields())
            if (f.GetValue(define) is Transform t && t.GetComponent<Animator>())
                t.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { clipFor = AvatarClip };
        camera.AddComponent<Animation>().clip = new AnimationClip("fade");
        var menu = UnityEngine.Object.FindObjectOfType<InterfaceMenuController>();
        menu.Menu_Home_actif = menu.Menu_Chat_actif = true;
    }

    // The avatar controller's states: the gesture state, lotus, sitting, flying, and walking by speed.
    static string AvatarClip(Animator a)
    {
        float speed = a.GetFloat("Speed");
        if (a.GetFloat("NoPAnim") > 0f) return null;
        if (a.GetBool("Lotus")) return "lotus";
        if (a.GetBool("SitOnSeat")) return "sit";
        if (!a.GetBool("Grounded")) return speed < 0.5f ? "flyidle" : "fly";
        return speed < 0f ? "walkB" : speed < 0.1f ? "idle" : speed < 0.4f ? "walk" : speed < 0.7f ? "jog" : "run";
    }

    // The home arrival points (ArriveeGM for the admin level, ArriveeHomeLamda for the others), a teleport zone at
    // chest height (Teleport_zone, to Teleport_arrival) and a sound zone (SoundZone, a floor that sounds under the feet).
    static void Zones(Vector3 spawn)
    {
        Make("ArriveeGM").transform.position = spawn + new Vector3(-10f, 0f, -20f);
        Make("ArriveeHomeLamda").transform.position = spawn + new Vector3(10f, 0f, -20f);
        var zone = Make("Teleport_zone", null, typeof(BoxCollider));
        zone.transform.position = spawn + new Vector3(-20f, 2.5f, 0f);
        zone.GetComponent<BoxCollider>().size = new Vector3(4f, 3f, 4f);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        var arrival = Make("Teleport_arrival");
        arrival.transform.position = spawn + new Vector3(-20f, 0f, 30f);
        zone.AddComponent<TeleportTrigger>().Destination = arrival;
        var sound = Make("SoundZone", null, typeof(BoxCollider), typeof(Rigidbody));
        sound.tag = "groundPlane";
        sound.transform.position = spawn + new Vector3(20f, 0f, 0f);
        sound.GetComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 4f);
        sound.GetComponent<BoxCollider>().isTrigger = true;
        sound.GetComponent<Rigidbody>().isKinematic = true;
    }
}
