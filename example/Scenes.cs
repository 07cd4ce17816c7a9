// The scene builders: each makes the objects, components and public fields its scene's scripts use; art is left out (blank placeholders).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The builders create objects directly and set their public fields and listeners. Reflection
/// (Fill, Avatars and the field loops) fills whole groups of fields by name, so those names must
/// exist on the game's types.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Garden and temple each have a portal to the other; the three scenes added by MenuScenes lead
    /// back to garden. All five names in WorldScenes end up registered.
    /// </summary>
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

    /// <summary>
    /// Components in types are added at creation. SetParent with worldPositionStays false keeps the
    /// new object's local position unchanged under its parent.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Makes a child named name and adds a single component T to it.
    /// </summary>
    public static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Creates a Button child and attaches onClick to it.
    /// </summary>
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
        // Supervisor and login component share the SFS_Controller object, and the supervisor gets
        // all three menus.
        var sup = controller.AddComponent<SFS_Supervisor>();
        sup.loginMenu = menu;
        sup.createInstantMenu = Make("CreateInstantMenu", canvas);
        sup.createAdvancedMenu = Make("CreateAdvancedMenu", canvas);
        var login = controller.AddComponent<SFS_Login>();
        login.multiscene = true;
        login.usernameField = Add<InputField>("usernameField", menu);
        login.choix_lamgue = Add<Dropdown>("choix_lamgue", menu);
        // Option 0 is Français and option 1 is English.
        foreach (var l in new[] { "Français", "English" }) login.choix_lamgue.options.Add(new Dropdown.OptionData(l));
        login.messageText = Add<Text>("messageText", menu);
        var gender = Make("Gender", menu);
        var group = gender.AddComponent<ToggleGroup>();
        // Both toggles share one ToggleGroup, and any change on either calls select_gender.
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
        // A foreach variable is new on each pass, so each lambda keeps its own letter: avatarF_D
        // calls connect_and_log("D").
        foreach (var type in new[] { "B", "C", "D", "E" })
        {
            Button("avatarM_" + type, login.panelusersMale, () => login.connect_and_log(type));
            Button("avatarF_" + type, login.panelusersFemale, () => login.connect_and_log(type));
        }
        login.panelCynorel = Make("panelCynorel", menu);
        login.passwordField = Add<InputField>("passwordField", login.panelCynorel);
        // The Cynorel button sits beside the password field and logs in with type "A".
        Button("avatarCynorel_A", login.panelCynorel, () => login.connect_and_log("A"));
        // bt_exit holds the GameObject, not the Button.
        login.bt_exit = Button("Exit", menu, login.Exit).gameObject;
    }

    /// <summary>
    /// A 4 by 4 blank texture wrapped in a sprite, with its pivot at the corner. The name only
    /// tells placeholders apart.
    /// </summary>
    static Sprite Picture(string name) => Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0f, 0f, 4f, 4f), Vector2.zero);

    // Inspector values a scene holds: each empty public object field gets a placeholder child (a button template
    // gets a Button, a label and a ButtonMenuController), each empty array an empty one.
    public static void Fill(Component c, bool objects = true)
    {
        // Only public instance fields are visited.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A field already set is kept, so values assigned before Fill survive.
            if (f.GetValue(c) != null) continue;
            var t = f.FieldType;
            // Empty arrays are given even when objects is false; that is the only work done in
            // that mode.
            if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (!objects) continue;
            else if (t == typeof(GameObject))
            {
                // Looks for the template's panel among direct children:
                // Button_Template_MenuConfirm looks for Panel_MenuConfirm. The panel is found only
                // if its field was filled earlier; otherwise the template goes under the
                // component's own object.
                var panel = f.Name.Contains("Template") ? c.transform.Find(f.Name.Replace("Button_Template_", "Panel_")) : null;
                // The Unity bool conversion of panel chooses between the panel and the component's
                // object.
                var go = Make(f.Name, panel ? panel.gameObject : c.gameObject);
                // Any name containing "Template" takes this branch, including names without
                // "Button_Template_", for which the Find above looks for the name itself.
                if (f.Name.Contains("Template"))
                {
                    // A template becomes a clickable button with a "Text" label child and a
                    // ButtonMenuController.
                    go.AddComponent<Button>();
                    Add<Text>("Text", go);
                    go.AddComponent<ButtonMenuController>();
                }
                // GameObject fields get a plain child object named after the field.
                f.SetValue(c, go);
            }
            else if (t.Namespace == "UnityEngine.UI") f.SetValue(c, Make(f.Name, c.gameObject).AddComponent(t));
        }
    }

    // The first world scene allows every menu entry; the others forbid the mounts and the wings.
    static SceneObject SceneEntry(string scene, string shown, bool all) => new SceneObject
    {
        nom_scene_UNITY = scene, nom_scene_AFFICHEENGAME = shown, image_chargement_scene_PC_WebGL = Picture("loading_" + scene),
        options_scene = new SceneInterfaceProperties
        {
            Menu_SceneTeleport_actif = true, Menu_Anims_actif = true, Menu_Effects_actif = true, Menu_Aura_actif = true, Menu_Spells_actif = true,
            Menu_OBE_actif = true, Menu_Wings_actif = all, Menu_Mounts_actif = all, Menu_Vessel_actif = all, Menu_Robot_actif = all,
            Menu_Shuttle_actif = all, Menu_Unicorn_actif = all
        }
    };

    /// <summary>
    /// Local avatars are tagged localAvatar. Remote ones are tagged Humanoid and get a network
    /// receiver and a profile with a new GUISkin.
    /// </summary>
    static GameObject Avatar(string name, bool local)
    {
        // Every avatar gets an Animator and an AvatarAnimController, which Moving and
        // ProfileVoiceWardrobe later look for.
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

    /// <summary>
    /// Each of the ten names must be a public field of c's type. Remote objects get the suffix, for
    /// example "unitaryM_remote".
    /// </summary>
    static void Avatars(object c, bool local)
    {
        foreach (var n in new[] { "unitaryM", "unitaryF", "RaceBlancheM", "RaceBlancheF", "RaceJauneM", "RaceJauneF", "RaceNoireM", "RaceNoireF", "RaceRougeM", "RaceRougeF" })
            c.GetType().GetField(n).SetValue(c, Avatar(n + (local ? "" : "_remote"), local).transform);
    }

    // "scene_multi_00": the objects kept for the whole session (DontDestroyAtLoad on each root), the local player,
    // and InitLoadScene, which asks for the first world scene.
    public static void MultiScene()
    {
        // The camera is tagged MainCamera and carries DontDestroyAtLoad.
        var camera = Make("Main Camera", null, typeof(Camera), typeof(DontDestroyAtLoad));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 4f, -9f);
        var sky = camera.AddComponent<SkyboxSwitch>();
        // With two skyboxes, SkyboxSwitch.launch_time reduces heure modulo 2: from Sky_Night (1),
        // next_time gives 2 % 2 = 0, Sky_Day. No soleil is set, so only the skybox changes.
        sky.skyboxes = new[] { new Material((Shader)null) { name = "Sky_Day" }, new Material((Shader)null) { name = "Sky_Night" } };
        // The orbit camera follows the local player once target is set below.
        var wow = camera.AddComponent<WowCamera_003>();
        Make("FPS", null, typeof(FPSStorage), typeof(DontDestroyAtLoad)).tag = "FPS";

        // All components added at creation share the LocalPlayer object.
        var player = Make("LocalPlayer", null, typeof(CharacterController), typeof(obe), typeof(DB_PersonalSpells_03), typeof(MAv_UniversalMove_01),
            typeof(Vitesse), typeof(NetworkTransformSender), typeof(DB_DefineLocalPlayer_02), typeof(PlayerTeleportFadeGlobal));
        player.tag = "Player";
        wow.target = player.transform;
        // Fill with objects false: null arrays of the spells component become empty, and
        // PersonalSpells then replaces the per-race lists.
        Fill(player.GetComponent<DB_PersonalSpells_03>(), false);
        // The local avatars go into DB_DefineLocalPlayer_02's fields.
        Avatars(player.GetComponent<DB_DefineLocalPlayer_02>(), true);

        var network = Make("NetworkController", null, typeof(NetworkController), typeof(VesselController), typeof(DontDestroyAtLoad));
        network.tag = "ntwkCtrl";
        var msc = network.AddComponent<MultiSceneControler>();
        msc.image_chargement_defaut_PC_WebGL = Picture("loading_default");
        msc.liste_scenes = new SceneObject[WorldScenes.GetLength(0)];
        // One entry per WorldScenes row. Only i == 0, garden, allows wings, mounts, vessel, robot,
        // shuttle and unicorn.
        for (int i = 0; i < msc.liste_scenes.Length; i++) msc.liste_scenes[i] = SceneEntry(WorldScenes[i, 0], WorldScenes[i, 1], i == 0);
        // All three bundle URLs point to the local server's folder, which Bundles fills.
        msc.url_assetbundle_1 = msc.url_assetbundle_2 = msc.url_assetbundle_3 = "http://127.0.0.1:8080/assetbundles/";
        var spawn = network.AddComponent<DB_PlayerSpawnController_02>();
        spawn.localPlayerObject = player.transform;
        // The spawn controller gets the remote variants of the same ten avatars.
        Avatars(spawn, false);
        network.GetComponent<VesselController>().FlyShipPrefab = Host.Prefab("FlyShipPrefab");
        // The same FlyShipPrefab object becomes the great vessel and, in PersonalSpells, spell07.
        GreatVessel(network.GetComponent<VesselController>().FlyShipPrefab);
        RemoteShuttles(player);

        var ui = Make("Interface", null, typeof(CanvasScaler), typeof(InputInterfaceManager), typeof(DontDestroyAtLoad));
        ui.tag = "GlobalInterfaceController";
        var global = ui.AddComponent<GlobalInterfaceController>();
        global.Panel_interface_PC_WebGL = Make("Panel_interface_PC_WebGL", ui);
        global.Panel_interface_Android = Make("Panel_interface_Android", ui);
        var ic = Make("InterfaceController", global.Panel_interface_PC_WebGL);
        ic.tag = "InterfaceController";
        // global.contr_PC and menu refer to one InterfaceMenuController.
        var menu = global.contr_PC = ic.AddComponent<InterfaceMenuController>();
        menu.local_player = player;
        menu.main_camera = camera;
        menu.network_controller = network;
        var chat = menu.controler_chat = ic.AddComponent<ChatController>();
        // local_player, main_camera and network_controller are set first, so Fill keeps them and
        // only creates the panels, toggles and templates that later steps use.
        Fill(menu);
        // panel_chat reuses the menu's Panel_Chat before Fill(chat), so chat does not get a second
        // panel.
        chat.panel_chat = menu.Panel_Chat;
        chat.main_camera = camera;
        Fill(chat);
        var profile = ic.AddComponent<ProfileController>();
        // image_profil is set before any Fill can reach ProfileController.
        profile.image_profil = Make("image_profil", ic, typeof(Image));
        // Menus needs the fields created by Fill(menu), such as the Panel_MenuOptions_ panels and
        // the templates.
        Menus(global);

        var loading = Make("CanvasLoadingImage", null, typeof(DontDestroyAtLoad));
        var panel = loading.AddComponent<PanelLoading>();
        panel.Panel_loading = Make("PanelLoading", loading, typeof(Image));
        panel.Text_loading_progress = Add<Text>("Text_loading_progress", panel.Panel_loading);
        panel.Text_Error = Add<Text>("Text_Error", panel.Panel_loading);
        var text = loading.AddComponent<TextLoading>();
        text.txt_loading = Add<Text>("TextLoading", panel.Panel_loading);
        // The loading text and the loading panel share one PanelLoading object.
        text.panel_image_chargement = panel.Panel_loading;

        // The first world scene asked for is WorldScenes[0, 0], garden.
        Make("InitLoadScene").AddComponent<InitLoadScene>().nom_scene_UNITY = WorldScenes[0, 0];
        // These steps run after Menus: AiPanels and ProfileVoiceWardrobe use panels that
        // Fill(menu) created, and they dress avatars that the Avatars calls made.
        AiPanels(menu, camera);
        ProfileVoiceWardrobe(menu);
        PersonalSpells(player, network);
        EtherBodies(player, camera);
        // Moving runs last and sets animator controllers on every local avatar field.
        Moving(player);
    }

    // A world scene: the ground, the spawn points (SpawnPoint_101 and one group per race, each with "Sphere" children)
    // around `spawn`, and a portal (Loading_Scene) to `next` in front of them.
    public static void World(Vector3 spawn, string next)
    {
        var ground = Make("Ground", null, typeof(BoxCollider));
        // The box is 1 high and centred 0.5 below spawn, so its top is at spawn's height. With
        // spawn y = 1 the centre is at 0.5 and the top at 1.
        ground.transform.position = spawn - new Vector3(0f, 0.5f, 0f);
        ground.GetComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
        var groups = Make("SpawnPointsGroups_monoScene");
        var names = new[] { "SpawnPoint_101", "SpawnPointGroup_RaceBlanche", "SpawnPointGroup_RaceJaune", "SpawnPointGroup_RaceNoire", "SpawnPointGroup_RaceRouge" };
        // SpawnPoint_101 gets one Sphere and each race group two. Group i sits i * 3 along x, and
        // sphere j sits j * 2 along z; RaceNoire (i = 3) gives spawn + (9, 0, 0) and spawn + (9,
        // 0, 2).
        for (int i = 0; i < names.Length; i++)
        {
            var g = Make(names[i], groups);
            for (int j = 0; j < (i == 0 ? 1 : 2); j++)
                Make("Sphere", g).transform.position = spawn + new Vector3(i * 3f, 0f, j * 2f);
        }
        // The portal is 15 in front of spawn, 30 wide and 4 high, and loads next.
        Zone("Portal_" + next, spawn + new Vector3(0f, 0f, 15f), new Vector3(30f, 4f, 1f)).AddComponent<Loading_Scene>().nom_scene_UNITY = next;
        // Every world scene gets the home points, the teleport and sound zones, and the vessel
        // arrival point.
        Zones(spawn);
        VesselArrival(spawn);
        // Only garden leads to "temple", so only garden continues here. Temple, sanctuary,
        // loft_blue and island lead to garden and return.
        if (next != WorldScenes[1, 0]) return; // the first world scene only
        AiZoneAndTour(spawn);
        VoiceZone(spawn);
        ShuttleAndRemovables(spawn);
    }

    // The AI panel (IA_question, IA_ok, IA_reponse, IA_exit), the daily message (IAMessage_button shows IAMessage_text),
    // and the camera's fade clip played when a tour brings the player on board.
    static void AiPanels(InterfaceMenuController menu, GameObject camera)
    {
        // Panel_IA was created by Fill(menu).
        var ia = menu.Panel_IA.AddComponent<IAController>();
        ia.question_field = Add<InputField>("IA_question", menu.Panel_IA);
        ia.reponse_text = Add<Text>("IA_reponse", menu.Panel_IA);
        ia.bt_ok = Button("IA_ok", menu.Panel_IA, ia.lancer_requete_IA);
        Button("IA_exit", menu.Panel_IA, ia.exit_pannel);
        // The new group sits where the message panel was, and the panel is moved into it so the
        // button and the panel share a parent.
        var group = Make("IAMessage", menu.Panel_IAMessage.transform.parent.gameObject);
        menu.Panel_IAMessage.transform.SetParent(group.transform, false);
        var daily = group.AddComponent<IAMessageController>();
        daily.pannel_IAMessage = menu.Panel_IAMessage;
        daily.text_IAmessage = Add<Text>("IAMessage_text", menu.Panel_IAMessage);
        daily.image_bouton_1 = Picture("IAMessage_1");
        daily.image_bouton_2 = Picture("IAMessage_2");
        daily.bouton_IAMessage = Button("IAMessage_button", group, menu.panel_IAMessage_OnOff);
        // The button starts with the first of the two pictures.
        daily.bouton_IAMessage.gameObject.AddComponent<Image>().sprite = daily.image_bouton_1;
        Add<Text>("Text", daily.bouton_IAMessage.gameObject).text = "AI Message";
        // The clip is both the default clip and registered under "CameraFade". playAutomatically
        // is off, so nothing plays until it is asked for.
        var fade = camera.AddComponent<Animation>();
        fade.playAutomatically = false;
        fade.AddClip(fade.clip = new AnimationClip("CameraFade"), "CameraFade");
    }

    // Behind the spawn points (walk backwards) the AI zone; to the right the tour's terminal (Borne_visite), which brings
    // the player on board the tour vehicle (Navette_visite) to ride along three waypoints.
    static void AiZoneAndTour(Vector3 spawn)
    {
        // The AI trigger is 8 behind spawn, 30 wide and 4 deep.
        Zone("Zone_IA", spawn + new Vector3(0f, 0f, -8f), new Vector3(30f, 4f, 4f)).AddComponent<declencheurIA>();

        // The tour vehicle is itself a trigger box with a CharacterController, 25 to the right of
        // spawn.
        var vehicle = Zone("Navette_visite", spawn + new Vector3(25f, 0f, 0f), new Vector3(4f, 4f, 6f), typeof(CharacterController));
        var tour = vehicle.AddComponent<VisiteGuidee>();
        tour.vehicule = vehicle;
        tour.activer_gestion_collisions = tour.activer_trajet_waypoints = tour.revenir_a_rotation_originale_a_la_fin = true;
        tour.point_arrivee_players = Make("Arrivee_visite", vehicle);
        // Riders are placed 2 above the vehicle's origin.
        tour.point_arrivee_players.transform.localPosition = new Vector3(0f, 2f, 0f);
        // Three waypoints ahead and to the right of the vehicle, all relative to spawn.
        tour.Liste_waypoints = Waypoints("Waypoints_visite", "Waypoint_", spawn, new Vector3(25f, 0f, 12f), new Vector3(35f, 0f, 24f), new Vector3(45f, 0f, 24f));
        // The terminal's box is a solid collider, not a trigger, 20 right and 3 behind spawn.
        var terminal = Make("Borne_visite", null, typeof(BoxCollider));
        terminal.transform.position = spawn + new Vector3(20f, 0f, -3f);
        terminal.AddComponent<VisiteGuideeDeclencheur>().objet_visite_guidee = vehicle;
        VesselTour(spawn);
    }

    // To the left a vessel (Vessel_visite: pilot seat chair00, chair01) whose terminal (Borne_vessel, click or walk in)
    // asks for a seat; the pilot's next click starts the vessel's tour along its three waypoints.
    static void VesselTour(Vector3 spawn)
    {
        var vessel = Make("Vessel_visite");
        // It starts with the free-vessel tag that DB_FlyShipCentralCommand defines.
        vessel.tag = DB_FlyShipCentralCommand.tag_vessel_libre;
        vessel.transform.position = spawn + new Vector3(-25f, 0f, 10f);
        // Seat 0, the pilot seat, is at (0, 0.7, 2) and seat 1 at (1, 0.7, 1).
        for (int i = 0; i < 2; i++)
        {
            var seat = Make("chair0" + i, vessel).AddComponent<DB_VesselSeatsManagement_02>();
            seat.transform.localPosition = new Vector3(i, 0.7f, 2f - i);
            seat.vessel = vessel;
            seat.isPilotSeat = i == 0;
            seat.controllerCenter = new Vector3(0f, 1f, 0f);
        }
        var command = vessel.AddComponent<DB_FlyShipCentralCommand>();
        command.vessel = vessel;
        // NB_Seats matches the two chairs made above.
        command.NB_Seats = 2;
        var tour = vessel.AddComponent<VisiteGuidee>();
        tour.vehicule = vessel;
        tour.activer_trajet_waypoints = true;
        tour.point_arrivee_players = Make("Arrivee_vessel", vessel);
        // The tour's own list is empty; the path is given to the terminal's trigger below.
        tour.Liste_waypoints = new GameObject[0];
        // A 2 by 2 by 2 trigger box, a child of the vessel placed 4 behind it, so it moves with
        // the vessel.
        var terminal = Make("Borne_vessel", vessel, typeof(BoxCollider));
        terminal.transform.localPosition = new Vector3(0f, 0f, -4f);
        terminal.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        terminal.GetComponent<BoxCollider>().isTrigger = true;
        var trigger = terminal.AddComponent<VisiteGuideeVesselDeclencheur>();
        // One click or entry both seats the player and allows starting the tour.
        trigger.placement_onboard = trigger.lancer_visite_guidee = true;
        trigger.Liste_waypoints = Waypoints("Waypoints_vessel", "Waypoint_vessel_", spawn, new Vector3(-25f, 0f, 25f), new Vector3(-35f, 0f, 35f), new Vector3(-45f, 0f, 35f));
    }

    // A path `name` of waypoints named `prefix` + index, at spawn + each point.
    static GameObject[] Waypoints(string name, string prefix, Vector3 spawn, params Vector3[] points)
    {
        // The waypoints are children of one path object, named prefix + index (Waypoint_0,
        // Waypoint_1, …), and each carries a waypoints component.
        var path = Make(name);
        var list = new GameObject[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            list[i] = Make(prefix + i, path, typeof(waypoints));
            // Positions are set in world space, spawn plus each offset.
            list[i].transform.position = spawn + points[i];
        }
        return list;
    }

    // A trigger box of that size at `at`, with the other components given.
    static GameObject Zone(string name, Vector3 at, Vector3 size, params Type[] types)
    {
        // The extra components come first; the BoxCollider is added afterwards as a trigger.
        var zone = Make(name, null, types);
        zone.transform.position = at;
        var box = zone.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return zone;
    }

    /// <summary>
    /// A material with no shader whose name tells placeholders apart.
    /// </summary>
    static Material Mat(string name) => new Material((Shader)null) { name = name };

    // The default profile pictures, the profile panel (PanelPlayerProfil), Profile_load in the Options' profile panel, the
    // players' list entries (PlayerPhoto, PlayerName); voice (Mumble_component, off until Panel_MenuOptions_mumble_toogle);
    // the wardrobe "Imperieux" (Vestiaire_open, Vestiaire_costume_next/_prev, Vestiaire_<type>_next/_prev,
    // Vestiaire_cape_modele_next, Vestiaire_bracelets_next, Vestiaire_close) and clothes on every avatar.
    static void ProfileVoiceWardrobe(InterfaceMenuController menu)
    {
        var ic = menu.gameObject;
        var profile = ic.GetComponent<ProfileController>();
        // Every Sprite field of ProfileController gets a blank picture named after the field.
        foreach (var f in typeof(ProfileController).GetFields())
            if (f.FieldType == typeof(Sprite)) f.SetValue(profile, Picture(f.Name));
        // Profils sits beside InterfaceController under Panel_interface_PC_WebGL, with the player
        // profile panel inside it.
        var panel = Make("PanelPlayerProfil", Make("Profils", ic.transform.parent.gameObject));
        var pictures = panel.AddComponent<PicturePlayersController>();
        pictures.image_profil = Make("image_profil_joueur", panel, typeof(Image));
        pictures.txt_player_name = Add<Text>("txt_player_name", panel);
        // The load button is created inside Panel_profile, and the panel is then hidden until it
        // is opened.
        Button("Profile_load", menu.Panel_profile, profile.load_photo);
        menu.Panel_profile.SetActive(false);

        var chat = menu.controler_chat;
        // The Mumble_component object comes from Fill(chat). It is deactivated after getting
        // MumbleComponent, and any change of the options toggle calls Mumble_on_off.
        chat.Mumble_component.AddComponent<MumbleComponent>();
        chat.Mumble_component.SetActive(false);
        chat.Panel_MenuOptions_mumble_toogle.onValueChanged.AddListener(on => chat.Mumble_on_off());

        var wardrobe = Make("Vestiaire", menu.Panel_Vestiaire).AddComponent<Vestiaire_controller>();
        var types = new[] { "capes", "sceptres", "couronnes", "braceletG", "braceletD" };
        var genres = new[] { "M", "F" };
        var accessories = new System.Collections.Generic.List<Accessoires_vestiaire>();
        foreach (var type in types)
        {
            // Slot 0 is null, so index 0 of a type yields null from
            // select_type_prefab_localPlayer. Slots 1 and 2 are the gold and silver prefabs.
            var prefabs = new GameObject[] { null, Host.Prefab(type + "_or"), Host.Prefab(type + "_argent") };
            // Starts at 1 to skip the null slot. Each real prefab gets a renderer and two material
            // models.
            for (int i = 1; i < prefabs.Length; i++)
            {
                prefabs[i].tag = "Avatar_accessoire";
                prefabs[i].AddComponent<MeshRenderer>();
                prefabs[i].AddComponent<Accessoire_Material_Controller>().modeles = new[] { Mat(prefabs[i].name + "_1"), Mat(prefabs[i].name + "_2") };
            }
            // The same three-slot array is shared by 2 genres × 5 hierarchies, giving 50 entries
            // for 5 types. Vestiaire's init keeps the 5 that match the player.
            foreach (var g in genres)
                foreach (var h in new[] { "A", "B", "C", "D", "E" })
                    accessories.Add(new Accessoires_vestiaire { type_prefab = type, genre = g, hierarchie = h, prefabs = prefabs });
        }
        // A single wardrobe, Imperieux, with Tunique and Toge. Each has an M and an F variant with
        // lower and upper materials, for example Toge_bas_F and Toge_haut_F.
        wardrobe.vestiaires = new[] { new Vestiaire { nom_vestiaire = "Imperieux", collection_Accessoires = accessories.ToArray(),
            collection_Costumes = new[] { "Tunique", "Toge" }.Select(c => new Costume_vestiaire { nom_costume = c,
                costumes_avatars = genres.Select(g => new Costume_avatar { genre = g, costume_lower_mat = Mat(c + "_bas_" + g), costume_upper_mat = Mat(c + "_haut_" + g) }).ToArray() }).ToArray() } };
        Button("Vestiaire_open", ic, menu.ouvrir_pannel_Vestiaire);
        Button("Vestiaire_costume_next", menu.Panel_Vestiaire, wardrobe.porter_costume_next);
        Button("Vestiaire_costume_prev", menu.Panel_Vestiaire, wardrobe.porter_costume_prev);
        // Capes, sceptres and crowns get next and prev buttons. Both bracelets are stepped
        // together by porter_bracelet_next and porter_bracelet_prev.
        foreach (var type in new[] { "capes", "sceptres", "couronnes" })
        {
            Button("Vestiaire_" + type + "_next", menu.Panel_Vestiaire, () => wardrobe.porter_type_prefab_next(type));
            Button("Vestiaire_" + type + "_prev", menu.Panel_Vestiaire, () => wardrobe.porter_type_prefab_prev(type));
        }
        Button("Vestiaire_cape_modele_next", menu.Panel_Vestiaire, () => wardrobe.porter_modele_prefab_next("capes"));
        Button("Vestiaire_bracelets_next", menu.Panel_Vestiaire, wardrobe.porter_bracelet_next);
        Button("Vestiaire_bracelets_prev", menu.Panel_Vestiaire, wardrobe.porter_bracelet_prev);
        Button("Vestiaire_close", menu.Panel_Vestiaire, menu.fermer_panel_Vestiaire);

        var spawn = menu.network_controller.GetComponent<DB_PlayerSpawnController_02>();
        // Covers the local avatars and the remote ones. The AvatarClothesController check keeps an
        // avatar reached twice from being dressed twice.
        foreach (var holder in new object[] { menu.local_player.GetComponent<DB_DefineLocalPlayer_02>(), spawn })
            foreach (var f in holder.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
                if (f.GetValue(holder) is Transform t && t && t.GetComponent<AvatarAnimController>() && !t.GetComponent<AvatarClothesController>())
                {
                    var clothes = t.gameObject.AddComponent<AvatarClothesController>();
                    clothes.corps_lower = Make("corps_lower", t.gameObject, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
                    clothes.corps_upper = Make("corps_upper", t.gameObject, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
                    // Each slot object is assigned to the field emplacement_<type>, so
                    // AvatarClothesController must have one for each of the five types.
                    foreach (var slot in types) typeof(AvatarClothesController).GetField("emplacement_" + slot).SetValue(clothes, Make("emplacement_" + slot, t.gameObject));
                }
    }

    // In front of the spawn points, on the way to the portal: a voice zone with its own channel.
    static void VoiceZone(Vector3 spawn)
    {
        // The voice trigger lies 7 in front of spawn, across the path to the portal at 15, so
        // walking to the portal passes through it.
        Zone("Zone_voix", spawn + new Vector3(0f, 0f, 7f), new Vector3(30f, 4f, 2f)).AddComponent<MumbleSaloon>().nom_salon_mumble = "Salon_jardin";
    }

    // The scenes the menu adds: "sanctuary" asks a password ("lotus"), "loft_blue" is a loft, "island" comes as an asset bundle.
    static void MenuScenes()
    {
        // All three lead back to garden, so World stops after the common zones for them.
        Host.Scene("sanctuary", () => World(new Vector3(400f, 1f, 0f), "garden"));
        Host.Scene("loft_blue", () => World(new Vector3(0f, 1f, 400f), "garden"));
        Host.Scene("island", () => World(new Vector3(-400f, 1f, 0f), "garden"));
    }

    // The bundle of "island" in the server's HTTP folder, where MultiSceneControler downloads it.
    public static void Bundles(string folder)
    {
        // The bundle goes to <folder>/assetbundles/<productName>/PC/island.
        var dir = System.IO.Path.Combine(folder, "assetbundles", Application.productName, "PC");
        System.IO.Directory.CreateDirectory(dir);
        // The bundle file is a single line of text naming the scene path.
        System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "island"), "Assets/Scenes/island.unity\n");
    }

    // The menu as the scene sets it: every entry allowed (the player's rights still decide the admin ones), the
    // player's menu scripts, the templates under their lists, the options' buttons wired to their methods, the
    // password panel; the scenes' password, loft and bundle flags.
    static void Menus(GlobalInterfaceController global)
    {
        var menu = global.contr_PC;
        // Every public bool whose name starts with Menu_ is turned on.
        foreach (var f in typeof(InterfaceMenuController).GetFields())
            if (f.FieldType == typeof(bool) && f.Name.StartsWith("Menu_")) f.SetValue(menu, true);
        // Each script is added only when the player does not already have it.
        foreach (var t in new[] { typeof(InterfaceAnimsController), typeof(PierreDeFoyer), typeof(DB_Centralize) })
            if (!menu.local_player.GetComponent(t)) menu.local_player.AddComponent(t);
        // Per-scene flags: sanctuary asks a password, names starting with loft_ are lofts, and
        // island is downloaded.
        foreach (var s in menu.network_controller.GetComponent<MultiSceneControler>().liste_scenes)
        {
            s.options_scene.mot_de_passe = s.nom_scene_UNITY == "sanctuary";
            s.options_scene.est_un_loft = s.nom_scene_UNITY.StartsWith("loft_");
            s.options_scene.telechargement_scene_assetbundle = s.nom_scene_UNITY == "island";
        }
        // Each template moves under the list it fills. The centralize list itself goes into
        // Panel_MenuCentralize.
        menu.Button_Template_MenuConfirm.transform.SetParent(menu.Panel_Confirm.transform, false);
        menu.Button_Template_MenuInitPosVessel.transform.SetParent(menu.Panel_List_vessels.transform, false);
        menu.Button_Template_MenuCentralize.transform.SetParent(menu.panel_centralize_list.transform, false);
        menu.panel_centralize_list.transform.SetParent(menu.Panel_MenuCentralize.transform, false);

        var options = menu.Panel_MenuOptions;
        // Time has no text field of its own, so Option makes a new Text child.
        Option(menu.Panel_MenuOptions_Time, options, "Time", menu.launch_time, null);
        Option(menu.Panel_MenuOptions_profile, options, "Profile", menu.edit_profile, menu.TXT_Button_MenuOptions_profile);
        Option(menu.Panel_MenuOptions_Allphotoplayer, options, "Players Profiles", menu.Display_List_PlayersProfiles, menu.TXT_Button_Allphotoplayer);
        Option(menu.Panel_MenuOptions_init_vessels, options, "Vessels", menu.init_vessels_position, menu.TXT_Button_MenuOptions_List_vessels);
        Option(menu.Panel_MenuOptions_spellkeys, options, "Spell keys", menu.activer_spellkeys, menu.TXT_Button_MenuOptions_spellkeys);
        // Option first labels the spell keys button "Spell keys"; this overwrites it with its
        // starting state.
        menu.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "Off";
        menu.Panel_MenuOptions_photoplayer.transform.SetParent(options.transform, false);
        menu.Panel_MenuOptions_photoplayer_toogle.transform.SetParent(menu.Panel_MenuOptions_photoplayer.transform, false);
        // Any change of the toggle calls picture_players_on_off, and the toggle on the players
        // list calls change_mode_profiles.
        menu.Panel_MenuOptions_photoplayer_toogle.onValueChanged.AddListener(on => menu.picture_players_on_off());
        var list = menu.Panel_List_Allphotoplayer;
        menu.Panel_List_Allphotoplayer_toogle_modegame.transform.SetParent(list.transform, false);
        menu.Panel_List_Allphotoplayer_toogle_modegame.onValueChanged.AddListener(on => menu.change_mode_profiles());
        menu.Titre_Panel_Allphotoplayer.transform.SetParent(list.transform, false);
        // Fill made this template as a button, since its name contains "Template". It is replaced
        // by a plain panel holding only PlayerPhoto and PlayerName.
        UnityEngine.Object.DestroyImmediate(menu.Panel_profile_player_Template);
        menu.Panel_profile_player_Template = Make("Panel_profile_player_Template", list);
        Make("PlayerPhoto", menu.Panel_profile_player_Template, typeof(Image));
        Add<Text>("PlayerName", menu.Panel_profile_player_Template);

        // Fill gives the controller empty arrays. The two lines below then replace them, with the
        // protected scene and its password at the same position.
        var access = menu.Panel_AccessScene.AddComponent<AccessSceneController>();
        Fill(access);
        access.scenes_protegees = new[] { "sanctuary" };
        access.mots_de_passe = new[] { "lotus" };
        // The Android menu is built last so it can copy the references set on contr_PC.
        AndroidMenu(global);
    }

    // The menu of the Android panel (it runs when that panel is the active one): the menu button, the one-panel menu
    // with its button template, the joystick button and panel.
    static void AndroidMenu(GlobalInterfaceController global)
    {
        var go = Make("InterfaceController_Android", global.Panel_interface_Android, typeof(InterfaceGlobalController));
        var menu = global.contr_Android = go.AddComponent<InterfaceMenuController_Android>();
        // As on PC, every Menu_ flag is turned on.
        foreach (var f in typeof(InterfaceMenuController_Android).GetFields())
            if (f.FieldType == typeof(bool) && f.Name.StartsWith("Menu_")) f.SetValue(menu, true);
        // The Android menu shares the PC controller's player, camera and network controller.
        menu.local_player = global.contr_PC.local_player;
        menu.main_camera = global.contr_PC.main_camera;
        menu.network_controller = global.contr_PC.network_controller;
        menu.PanelMenu = Make("PanelMenu", go);
        menu.MenuPanelAnim = menu.PanelMenu.AddComponent<Animator>();
        menu.menu_title = Add<Text>("menu_title", menu.PanelMenu);
        menu.MenuFrame = Make("MenuFrame", menu.PanelMenu, typeof(LayoutElement));
        menu.Scrollview = Make("Scrollview", menu.MenuFrame, typeof(RectTransform), typeof(ScrollRect));
        // The button template sits inside the Scrollview and carries a Text child and a
        // ButtonMenuController_Android.
        menu.Button_Template = Make("Button_Template", menu.Scrollview, typeof(RectTransform), typeof(Button));
        Add<Text>("Text", menu.Button_Template);
        menu.Button_Template.AddComponent<ButtonMenuController_Android>();
        menu.bt_main_menu = Button("bt_main_menu", go, menu.Menu_Button_Click).gameObject;
        menu.bt_joystick = Button("bt_joystick", go, menu.Jojstick_Button_Click).gameObject;
        // Both buttons get an Image and a label, "Menu" or "Joystick".
        foreach (var b in new[] { menu.bt_main_menu, menu.bt_joystick })
        {
            b.AddComponent<Image>();
            Add<Text>("Text", b).text = b == menu.bt_main_menu ? "Menu" : "Joystick";
        }
        // Fill runs last, so the fields set above are kept and only the remaining ones get
        // placeholders.
        Fill(menu);
    }

    // An option of the options panel: its button (named and labelled `label`, its text `text` if the menu has one) calls `click`.
    static void Option(GameObject panel, GameObject options, string label, UnityAction click, GameObject text)
    {
        // The option's panel moves into the options panel, and a button named after the label is
        // created inside it.
        panel.transform.SetParent(options.transform, false);
        var b = Button(label, panel, click);
        text = text ?? Make("Text", b.gameObject);
        // A text object the menu already owns is moved under the button; a missing one is replaced
        // by a new "Text" child.
        text.transform.SetParent(b.transform, false);
        (text.GetComponent<Text>() ?? text.AddComponent<Text>()).text = label;
    }

    // The great vessel (tag Vessel): the pilot seat chair00 and passenger seats chair01..chair03, each clickable with
    // DB_VesselSeatsManagement_02.
    static void GreatVessel(GameObject ship)
    {
        // The great vessel starts with the free-vessel tag.
        ship.tag = DB_FlyShipCentralCommand.tag_vessel_libre;
        var command = ship.AddComponent<DB_FlyShipCentralCommand>();
        command.vessel = ship;
        command.NB_Seats = 4;
        // Chair 0, the pilot seat, is at (0, 1, 3). Chairs 1 to 3 are at x = i * 1.5 - 3, that is
        // -1.5, 0 and 1.5, with y 1 and z 0.
        for (int i = 0; i < command.NB_Seats; i++)
        {
            var chair = Make("chair0" + i, ship, typeof(BoxCollider));
            chair.transform.localPosition = i == 0 ? new Vector3(0f, 1f, 3f) : new Vector3(i * 1.5f - 3f, 1f, 0f);
            var seat = chair.AddComponent<DB_VesselSeatsManagement_02>();
            seat.vessel = ship;
            seat.seat = chair;
            seat.isPilotSeat = i == 0;
            seat.controllerCenter = new Vector3(0f, 1.5f, 0f);
        }
    }

    // Where a vessel arriving from another scene is put with its pilot.
    static void VesselArrival(Vector3 spawn)
    {
        // The arrival point is 10 left of spawn and 4 above it.
        Make("ArriveeVessel").transform.position = spawn + new Vector3(-10f, 4f, 0f);
    }

    // Other players' shuttles: the shuttle shown on a player who took a parked one (tag RemoteShuttle, MA_ShuttleOwner).
    static void RemoteShuttles(GameObject player)
    {
        var remote = player.AddComponent<DB_RemoteShuttle>();
        // The shown shuttle is a prefab tagged RemoteShuttle with MA_ShuttleOwner; hideShuttleTime
        // is 5.
        remote.remoteShuttle = Host.Prefab("RemoteShuttle");
        remote.remoteShuttle.tag = "RemoteShuttle";
        remote.remoteShuttle.AddComponent<MA_ShuttleOwner>();
        remote.hideShuttleTime = 5f;
    }

    // The first world scene: a parked shuttle (tag vehicle_01, its cockpit clicked to take it), the record of the
    // parking places, and ten removable objects Removable_01..Removable_10 for the keypad keys.
    static void ShuttleAndRemovables(Vector3 spawn)
    {
        var shuttle = Make("Shuttle_01");
        // The parked shuttle is tagged vehicle_01; its Cockpit child has the collider and
        // DB_TakeAShuttle.
        shuttle.tag = "vehicle_01";
        shuttle.transform.position = spawn + new Vector3(8f, 0f, 6f);
        Make("Cockpit", shuttle, typeof(BoxCollider), typeof(DB_TakeAShuttle));
        Make("ShuttlesParkingPositions", null, typeof(ShuttlesParkingPositions));
        var removables = Make("Removables").AddComponent<DB_Removables>();
        removables.removables = new GameObject[10];
        // Names are zero-padded: i = 0 gives Removable_01 and i = 9 gives Removable_10. They stand
        // in a row 1.5 apart, x from -6 to 7.5, 10 ahead of spawn.
        for (int i = 0; i < 10; i++)
        {
            removables.removables[i] = Make("Removable_" + (i + 1).ToString("00"), null, typeof(BoxCollider));
            removables.removables[i].transform.position = spawn + new Vector3(-6f + i * 1.5f, 0f, 10f);
        }
    }

    /// <summary>
    /// Every spell prefab gets its tag and an MA_SpellOwner.
    /// </summary>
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
        // Each part of seatPath becomes a child of the one before; the last part is raised to (0,
        // 1, 0).
        var p = Spell(name, tag);
        foreach (var t in types) p.AddComponent(t);
        var parent = p;
        foreach (var bone in seatPath.Split('/')) parent = Make(bone, parent);
        parent.transform.localPosition = new Vector3(0f, 1f, 0f);
        // For a unicorn the seat is a new Body child of the root; otherwise it is the end of the
        // path.
        var s = seat == typeof(DB_SeatOnMyOwnUnicorn) ? Make("Body", p) : parent;
        s.tag = seatTag;
        // The seat gets a 1.5 cube collider, its tag and the seat component.
        s.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
        s.AddComponent(seat);
        if (p.GetComponent<CharacterController>()) p.GetComponent<CharacterController>().enabled = false; // these three on only while ridden
        // Components that are absent are skipped. Shuttles pass no types, so nothing is disabled
        // for them.
        foreach (var driver in new[] { typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender) })
            if (p.GetComponent(driver) is Behaviour b) b.enabled = false;
        return p;
    }

    // DB_PersonalSpells_03's prefabs: aura "141", ray "150", shuttles "151"/"151_1" (with DynamicOwnerLabel), robots
    // "152"/"152_1", unicorns "153"/"154", the great vessel, the particles and two spells per race (the second transient);
    // wings "FaeAiles" on every avatar, and remote avatars clickable (HittedByMouse).
    public static void PersonalSpells(GameObject player, GameObject network)
    {
        var ps = player.GetComponent<DB_PersonalSpells_03>();
        // The count matches the eight kinds listed above.
        ps.NombreDePersoSpells = 8;
        ps.spell01 = Spell("141", "AvSpell");
        ps.spell01Y_Offset = 1f;
        ps.spell02 = Spell("150", "AvSpell");
        ps.spell02Z_Offset = 0.5f;
        foreach (var n in new[] { "151", "151_1" })
        {
            var shuttle = Mount(n, "myShuttle", "pilotSeat", typeof(DB_SeatOnMyOwnShuttle), "PilotSeat");
            Make("OwnerLabel", shuttle, typeof(TextMesh)).AddComponent<DynamicOwnerLabel>().parentObject = shuttle.transform;
            // 151 goes to spell03 and 151_1 to spell03_1. Each has an OwnerLabel child following
            // the shuttle.
            if (n == "151") ps.spell03 = shuttle; else ps.spell03_1 = shuttle;
        }
        // The robot's seat is nested nine levels deep, ending in PilotSeat under the head.
        var robot = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Spine3/Bip01 Neck/Bip01 Head/PilotSeat";
        Type[] bot = { typeof(Animation), typeof(RobotAnimController), typeof(CharacterController), typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender), typeof(NetworkTransformReceiverRobot) };
        ps.spell04 = Mount("152", "myRobot", "robotSeat", typeof(DB_SeatOnMyOwnRobot), robot, bot);
        ps.spell04_1 = Mount("152_1", "myRobot", "robotSeat", typeof(DB_SeatOnMyOwnRobot), robot, bot);
        // Both robots' controllers are centred one unit up.
        ps.spell04.GetComponent<CharacterController>().center = ps.spell04_1.GetComponent<CharacterController>().center = Vector3.up;
        Type[] horse = { typeof(Animator), typeof(AudioSource), typeof(AudioUnicorn), typeof(UnicornAnimController), typeof(CharacterController),
            typeof(MAv_UniversalMove_01), typeof(NetworkTransformSender), typeof(NetworkTransformReceiverUnicorn) };
        ps.UnicornFemmes = Mount("153", "myUnicorn", "Unicorn", typeof(DB_SeatOnMyOwnUnicorn), "PilotSeat", horse);
        ps.UnicornHommes = Mount("154", "myUnicorn", "Unicorn", typeof(DB_SeatOnMyOwnUnicorn), "PilotSeat", horse);
        foreach (var u in new[] { ps.UnicornFemmes, ps.UnicornHommes })
        {
            // The seat component, looked up even if inactive, gets the unicorn root's name.
            u.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>(true).spell_05_Code = u.name;
            u.GetComponent<AudioUnicorn>().HorseWalk = new AudioClip("HorseWalk");
            u.GetComponent<AudioUnicorn>().GallopingHorse = new AudioClip("GallopingHorse");
            // Example speeds: 0.05 gives idle, 0.3 walk, 0.5 run and 0.8 galop.
            u.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
                { clipFor = a => a.GetFloat("Speed") < 0.1f ? "idle" : a.GetFloat("Speed") < 0.4f ? "walk" : a.GetFloat("Speed") < 0.7f ? "run" : "galop" };
        }
        ps.shuttleParticles = Host.Prefab("ShuttleParticles");
        ps.botParticles = Host.Prefab("BotParticles");
        ps.unicornParticles = Host.Prefab("UnicornParticles");
        ps.vesselParticles = Host.Prefab("VesselParticles");
        // Shuttle, robot and unicorn appear 2 ahead and 3 to the side; the vessel uses 3 to the
        // side only.
        ps.spell03Z_Offset = ps.spell04Z_Offset = ps.spell05Z_Offset = 2f;
        ps.spell03X_Offset = ps.spell04X_Offset = ps.spell05X_Offset = ps.spell07X_Offset = 3f;

        // spell07 is the same great vessel the VesselController holds.
        ps.spell07 = network.GetComponent<VesselController>().FlyShipPrefab;

        foreach (var f in typeof(DB_PersonalSpells_03).GetFields().Where(f => f.Name.StartsWith("ListeSpells_")))
        {
            // Substring(12) drops "ListeSpells_", so a field ListeSpells_X gives race X and needs
            // a matching NomsSpells_X field.
            string race = f.Name.Substring(12);
            var spells = new GameObject[2];
            for (int i = 0; i < 2; i++) spells[i] = Spell("Spell_" + race + "_" + (i + 1), "AvSpell");
            // The second spell of each race destroys itself 3 seconds after its Start.
            spells[1].AddComponent<SpellPersoFugace>().duree = 3f;
            f.SetValue(ps, spells);
            // Display names are the race followed by " 1" or " 2".
            typeof(DB_PersonalSpells_03).GetField("NomsSpells_" + race).SetValue(ps, new[] { race + " 1", race + " 2" });
        }

        foreach (Component owner in new Component[] { player.GetComponent<DB_DefineLocalPlayer_02>(), network.GetComponent<DB_PlayerSpawnController_02>() })
            foreach (var f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(Transform)))
            {
                var avatar = (f.GetValue(owner) as Transform)?.gameObject;
                // Null fields and the player object itself are skipped.
                if (avatar == null || avatar == player) continue;
                // Every other avatar gets an inactive FaeAiles child.
                Make("FaeAiles", avatar).SetActive(false);
                if (owner is DB_PlayerSpawnController_02)
                {
                    // Remote avatars get a 1 by 2 by 1 collider and HittedByMouse so they can be
                    // clicked.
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
        // The ether body is offset 2 up, and the flash object starts inactive.
        o.etherOffset = new Vector3(0f, 2f, 0f);
        o.flashPrefab = Make("Flash", player);
        o.flashPrefab.SetActive(false);
        // Effet_OBE is added to the camera disabled.
        camera.AddComponent<Effet_OBE>().enabled = false;
        foreach (var f in typeof(obe).GetFields().Where(f => f.Name.StartsWith("etheric_")))
        {
            // Fields containing "_Loc_" are local: Avatar tags them localAvatar, and the next line
            // changes that to LocalEther.
            bool local = f.Name.Contains("_Loc_");
            var ether = Avatar(f.Name, local);
            if (local) ether.tag = "LocalEther";
            // Each ether body gets its own inactive wings.
            Make("FaeAiles", ether).SetActive(false);
            f.SetValue(o, ether);
        }
    }

    // The local player's feet at its position (the ground test casts 0.25 down from there), the speed gears, a footstep
    // sound trigger at the feet, the avatars' animator controllers.
    static void Moving(GameObject player)
    {
        // The controller is centred 1 above the feet.
        player.GetComponent<CharacterController>().center = new Vector3(0f, 1f, 0f);
        var gears = player.GetComponent<Vitesse>();
        // Gears 2 to 5 multiply speed, rotation and vertical magnitude by 2, 3, 5 and 10.
        gears.facteur_vitesse_f2 = gears.facteur_rotate_f2 = gears.facteur_verticMagnitude_f2 = 2f;
        gears.facteur_vitesse_f3 = gears.facteur_rotate_f3 = gears.facteur_verticMagnitude_f3 = 3f;
        gears.facteur_vitesse_f4 = gears.facteur_rotate_f4 = gears.facteur_verticMagnitude_f4 = 5f;
        gears.facteur_vitesse_f5 = gears.facteur_rotate_f5 = gears.facteur_verticMagnitude_f5 = 10f;
        var feet = Make("Feet", player, typeof(AudioSource), typeof(InstantSoundTrigger));
        var c = feet.AddComponent<BoxCollider>();
        c.isTrigger = true;
        // A thin trigger box at the player's origin, with a footstep clip on its AudioSource.
        c.size = new Vector3(0.4f, 0.2f, 0.4f);
        feet.GetComponent<AudioSource>().clip = new AudioClip("footstep");
        var define = player.GetComponent<DB_DefineLocalPlayer_02>();
        // Every DB_DefineLocalPlayer_02 field holding a Transform with an Animator gets a
        // controller driven by AvatarClip.
        foreach (var f in define.GetType().GetFields())
            if (f.GetValue(define) is Transform t && t.GetComponent<Animator>())
                t.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { clipFor = AvatarClip };
    }

    // The avatar controller's states: the gesture state, lotus, sitting, flying, and walking by speed.
    static string AvatarClip(Animator a)
    {
        float speed = a.GetFloat("Speed");
        // NoPAnim above 0 returns null before any other state is checked.
        if (a.GetFloat("NoPAnim") > 0f) return null;
        if (a.GetBool("Lotus")) return "lotus";
        if (a.GetBool("SitOnSeat")) return "sit";
        // In the air: below 0.5 gives flyidle, otherwise fly.
        if (!a.GetBool("Grounded")) return speed < 0.5f ? "flyidle" : "fly";
        // On the ground: -0.2 gives walkB, 0.05 idle, 0.3 walk, 0.5 jog and 0.9 run.
        return speed < 0f ? "walkB" : speed < 0.1f ? "idle" : speed < 0.4f ? "walk" : speed < 0.7f ? "jog" : "run";
    }

    // The home arrival points (ArriveeGM for the admin level, ArriveeHomeLamda for the others), a teleport zone at
    // chest height (Teleport_zone, to Teleport_arrival) and a sound zone (SoundZone, a floor that sounds under the feet).
    static void Zones(Vector3 spawn)
    {
        // The two home points are 20 behind spawn, 10 to the left and 10 to the right.
        Make("ArriveeGM").transform.position = spawn + new Vector3(-10f, 0f, -20f);
        Make("ArriveeHomeLamda").transform.position = spawn + new Vector3(10f, 0f, -20f);
        // Centred 2.5 up and 3 high, the zone spans from 1 to 4 above spawn. It sends the player
        // to Teleport_arrival, 30 ahead of it.
        var zone = Zone("Teleport_zone", spawn + new Vector3(-20f, 2.5f, 0f), new Vector3(4f, 3f, 4f));
        var arrival = Make("Teleport_arrival");
        arrival.transform.position = spawn + new Vector3(-20f, 0f, 30f);
        zone.AddComponent<TeleportTrigger>().Destination = arrival;
        // The sound floor is 0.2 thick and tagged groundPlane. Its Rigidbody is kinematic, so
        // physics does not move it.
        var sound = Zone("SoundZone", spawn + new Vector3(20f, 0f, 0f), new Vector3(4f, 0.2f, 4f), typeof(Rigidbody));
        sound.tag = "groundPlane";
        sound.GetComponent<Rigidbody>().isKinematic = true;
    }
}
