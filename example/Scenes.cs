// The scene builders: each makes the objects, components and public fields its scene's scripts use; art is left out (blank placeholders).
using System;
using System.Linq;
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
        PersonalSpells(player, network);
        EtherBodies(player, camera);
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
    }

    static GameObject Spell(string name, string tag)
    {
        var p = Host.Prefab(name);
        p.tag = tag;
        p.AddComponent<MA_SpellOwner>();
        return p;
    }

    // A personal mount: a robot, shuttle or unicorn root with its seat (clicked to mount) and what drives it when ridden.
    static GameObject Mount(string name, string tag, string seatTag, Type seat, string seatPath, params Type[] types)
    {
        var p = Spell(name, tag);
        foreach (var t in types) p.AddComponent(t);
        var parent = p;
        foreach (var bone in seatPath.Split('/')) parent = Make(bone, parent);
        parent.transform.localPosition = new Vector3(0f, 1f, 0f);
        var s = seat == typeof(DB_SeatOnMyOwnUnicorn) ? Make("Body", p) : parent;
        s.tag = seatTag;
        s.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
        s.AddComponent(seat);
        if (p.GetComponent<CharacterController>()) p.GetComponent<CharacterController>().enabled = false; // these three on only while ridden
        foreach (var driver in new[] { typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender) })
            if (p.GetComponent(driver) is Behaviour b) b.enabled = false;
        return p;
    }

    // DB_PersonalSpells_03's prefabs: aura "141", ray "150", shuttles "151"/"151_1" (with DynamicOwnerLabel), robots
    // "152"/"152_1", unicorns "153"/"154", the vessel, the particles and two spells per race (the second transient);
    // wings "FaeAiles" on every avatar, and remote avatars clickable (HittedByMouse).
    public static void PersonalSpells(GameObject player, GameObject network)
    {
        var ps = player.GetComponent<DB_PersonalSpells_03>();
        ps.NombreDePersoSpells = 8;
        ps.spell01 = Spell("141", "AvSpell");
        ps.spell01Y_Offset = 1f;
        ps.spell02 = Spell("150", "AvSpell");
        ps.spell02Z_Offset = 0.5f;
        foreach (var n in new[] { "151", "151_1" })
        {
            var shuttle = Mount(n, "myShuttle", "pilotSeat", typeof(DB_SeatOnMyOwnShuttle), "PilotSeat");
            Make("OwnerLabel", shuttle, typeof(TextMesh)).AddComponent<DynamicOwnerLabel>().parentObject = shuttle.transform;
            if (n == "151") ps.spell03 = shuttle; else ps.spell03_1 = shuttle;
        }
        var robot = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head/PilotSeat";
        Type[] bot = { typeof(Animation), typeof(RobotAnimController), typeof(CharacterController), typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender), typeof(NetworkTransformReceiverRobot) };
        ps.spell04 = Mount("152", "myRobot", "robotSeat", typeof(DB_SeatOnMyOwnRobot), robot, bot);
        ps.spell04_1 = Mount("152_1", "myRobot", "robotSeat", typeof(DB_SeatOnMyOwnRobot), robot, bot);
        Type[] horse = { typeof(Animator), typeof(AudioSource), typeof(AudioUnicorn), typeof(UnicornAnimController), typeof(CharacterController),
            typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender), typeof(NetworkTransformReceiverUnicorn) };
        ps.UnicornFemmes = Mount("153", "myUnicorn", "Unicorn", typeof(DB_SeatOnMyOwnUnicorn), "PilotSeat", horse);
        ps.UnicornHommes = Mount("154", "myUnicorn", "Unicorn", typeof(DB_SeatOnMyOwnUnicorn), "PilotSeat", horse);
        foreach (var u in new[] { ps.UnicornFemmes, ps.UnicornHommes }) u.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>(true).spell_05_Code = u.name;
        ps.shuttleParticles = Host.Prefab("ShuttleParticles");
        ps.botParticles = Host.Prefab("BotParticles");
        ps.unicornParticles = Host.Prefab("UnicornParticles");
        ps.vesselParticles = Host.Prefab("VesselParticles");
        ps.spell03Z_Offset = ps.spell04Z_Offset = ps.spell05Z_Offset = 2f;
        ps.spell03X_Offset = ps.spell04X_Offset = ps.spell05X_Offset = ps.spell07X_Offset = 3f;

        var vessel = ps.spell07 = Host.Prefab("Vessel");
        vessel.tag = DB_FlyShipCentralCommand.tag_vessel_libre;
        var command = vessel.AddComponent<DB_FlyShipCentralCommand>();
        command.vessel = vessel;
        command.NB_Seats = 2;
        command.automatic_record_position = false;
        command.Liste_seats = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var chair = command.Liste_seats[i] = Make("chair0" + i, vessel, typeof(BoxCollider));
            chair.AddComponent<DB_VesselSeatsManagement_02>().vessel = vessel;
        }

        foreach (var f in typeof(DB_PersonalSpells_03).GetFields().Where(f => f.Name.StartsWith("ListeSpells_")))
        {
            string race = f.Name.Substring(12);
            var spells = new GameObject[2];
            for (int i = 0; i < 2; i++) spells[i] = Spell("Spell_" + race + "_" + (i + 1), "AvSpell");
            spells[1].AddComponent<SpellPersoFugace>().duree = 3f;
            f.SetValue(ps, spells);
            typeof(DB_PersonalSpells_03).GetField("NomsSpells_" + race).SetValue(ps, new[] { race + " 1", race + " 2" });
        }

        foreach (Component owner in new Component[] { player.GetComponent<DB_DefineLocalPlayer_02>(), network.GetComponent<DB_PlayerSpawnController_02>() })
            foreach (var f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
            {
                var avatar = (f.GetValue(owner) as Transform)?.gameObject;
                if (avatar == null || avatar == player) continue;
                Make("FaeAiles", avatar).SetActive(false);
                if (owner is DB_PlayerSpawnController_02)
                {
                    avatar.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
                    avatar.AddComponent<HittedByMouse>();
                }
            }
    }

    // obe's ether bodies, local ("LocalEther") and remote, for each avatar type and gender, each with its wings; the
    // flash it toggles and the camera's Effet_OBE, off until the body is left.
    public static void EtherBodies(GameObject player, GameObject camera)
    {
        var o = player.GetComponent<obe>();
        o.etherOffset = new Vector3(0f, 2f, 0f);
        o.flashPrefab = Make("Flash", player);
        o.flashPrefab.SetActive(false);
        camera.AddComponent<Effet_OBE>().enabled = false;
        foreach (var f in typeof(obe).GetFields().Where(f => f.Name.StartsWith("etheric_")))
        {
            bool local = f.Name.Contains("_Loc_");
            var ether = Avatar(f.Name, local);
            if (local) ether.tag = "LocalEther";
            Make("FaeAiles", ether).SetActive(false);
            f.SetValue(o, ether);
        }
    }
}
