/*
 * Builds and drives an on-screen Android menu. Start fills button lists for the main, animation,
 * dance, effects, spell, mount, player-transfer and quit pages, and Display_Menu turns any one
 * list into cloned UI buttons under the menu panel. Each list carries a menu type; Display_Menu
 * stores it in Current_Menu, and ButtonClicked dispatches on that type first and then on the
 * button name. Toggle and visibility state lives on shared button objects, which the main, effects
 * and mounts rebuilds reuse so it survives scene changes. MAJ_options_scene switches off what a
 * new scene forbids before rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

public class InterfaceMenuController_Android : MonoBehaviour
{
    /// <summary>
    /// A menu page: the ordered buttons plus a title and a menu type. The type constants serve
    /// twice. setTypeMenu stores one as the page type, which ButtonClicked switches on, and
    /// Add_bt_menu stores one as each button's Type, where only type_Menu_main changes how the
    /// button is built. Order matters too, because get_no_button turns a button's position into the
    /// number passed to animation and spell calls.
    /// </summary>
    private class List_bt_menu_Android : List<Button_menu_Android>
    {
        /// <summary>
        /// type_Menu_main is also the page type that fermer_menu restores into Current_Menu, so
        /// clicks routed in while the menu is closed are handled as main-menu clicks.
        /// </summary>
        public const int type_Menu_main = 1;
        public const int type_Menu_centralize = 2;
        public const int type_Menu_anims = 3;
        public const int type_Menu_anims_dance = 4;
        public const int type_Menu_effects = 5;
        public const int type_Menu_mounts = 6;
        public const int type_Menu_quit = 7;
        public const int type_Menu_effets_spells = 8;
        public const int type_Menu_SceneTeleport = 9;
        public const int type_Menu_SceneTeleport_lofts = 10;

        /// <summary>
        /// Set once per page by setTypeMenu; Display_Menu copies it into Current_Menu.
        /// </summary>
        private int type_menu;
        private string title = string.Empty;

        /// <summary>
        /// Appends an existing button object as it is. The init_* rebuilds use this to move a
        /// button from the old page into the new one together with its state.
        /// </summary>
        public void Add_bt_menu(Button_menu_Android bt)
        {
            base.Add(bt);
        }

        /// <summary>
        /// Builds a visible, switched-off button whose Name is the lookup key. For a type_Menu_main
        /// button the display text gets " On" appended. Adding "OBE" with type_Menu_main gives Name
        /// "OBE" and Text "OBE On", while "Cercle" with any other type keeps Text "Cercle".
        /// </summary>
        public void Add_bt_menu(string name, int type)
        {
            string txt_bt = name;
            if (type == type_Menu_main)
                txt_bt += " On";

            Button_menu_Android bt_m = new Button_menu_Android()
            {
                Name = name,
                Text = txt_bt,
                IsOn = false,
                Type = type,
                Actif = true,
                Text_origine = string.Empty
            };
            base.Add(bt_m);
        }

        /// <summary>
        /// Same as the two-argument form, but the caller decides visibility. Create_screen_menu
        /// skips buttons that are not actif, yet they stay in the page and keep their position.
        /// </summary>
        public void Add_bt_menu(string name, int type, bool actif)
        {
            string txt_bt = name;
            if (type == type_Menu_main)
                txt_bt += " On";

            Button_menu_Android bt_m = new Button_menu_Android()
            {
                Name = name,
                Text = txt_bt,
                IsOn = false,
                Type = type,
                Actif = actif,
                Text_origine = string.Empty
            };
            base.Add(bt_m);
        }

        /// <summary>
        /// Builds a button with an explicit starting state and a second label, and never appends "
        /// On", even for type_Menu_main. The main menu's seat buttons are made this way: IsOn true,
        /// hidden, and "Seat" as their second label.
        /// </summary>
        public void Add_bt_menu(string name, string txt_origine, bool ison, int type, bool actif)
        {
            Button_menu_Android bt_m = new Button_menu_Android()
            {
                Name = name,
                Text = name,
                IsOn = ison,
                Type = type,
                Actif = actif,
                Text_origine = txt_origine
            };
            // SetIsOn runs after the initializer, so whatever it does besides storing the flag
            // also applies to the starting state.
            bt_m.SetIsOn(ison);
            base.Add(bt_m);
        }

        /// <summary>
        /// A missing button reads as off, so callers can test toggles that the current scene
        /// options left out of the page.
        /// </summary>
        public bool Button_IsOn(string name)
        {
            bool result = false;
            Button_menu_Android button = this.get_button(name);
            if (button != null)
                result = button.IsOn;
            return result;
        }
        /// <summary>
        /// Linear search by Name, not by display Text, using case-sensitive string.Equals. The
        /// first match wins if two buttons share a name, and null means absent.
        /// </summary>
        public Button_menu_Android get_button(string name)
        {
            foreach (Button_menu_Android item in this)
            {
                if (item.Name.Equals(name))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the 1-based position of the first button with this name, or -1 if none. On the
        /// robot page "Jump" is the eighth button, so the result is 8. Inactive buttons still
        /// count, so hiding a button does not renumber the ones after it.
        /// </summary>
        public int get_no_button(string name)
        {
            int no_bt = 0;
            foreach (Button_menu_Android item in this)
            {
                no_bt++;
                if (item.Name.Equals(name))
                    return no_bt;
            }
            return -1;
        }
        public void setTitle(string text)
        {
            title = text;
        }
        public string getTitle()
        {
            return title;
        }

        public void setTypeMenu(int t)
        {
            type_menu = t;
        }

        public int getTypeMenu()
        {
            return type_menu;
        }

        /// <summary>
        /// Empties this list only; button objects already copied into another page stay there.
        /// </summary>
        public void clear_menu()
        {
            this.Clear();
        }
    }

    #region MENU PARAMETERS
    /// <summary>
    /// Inspector switches that decide which entries the init_* methods put into the pages.
    /// MAJ_options_scene overwrites the SceneTeleport, Anims, Effects and Mounts groups from the
    /// scene options, and the rest keep their inspector values.
    /// </summary>
    [Header("Menu Centralize")]
    public bool Menu_Centralize_actif;

    [Header("Menu Chat")]
    public bool Menu_Chat_actif;

    [Header("Menu SceneTeleport")]
    public bool Menu_SceneTeleport_actif;

    [Header("Menu Options")]
    public bool Menu_Options_actif;
    public bool Menu_Time_actif;
    public bool Menu_Profile_actif;
    public bool Menu_PlayersPicture_actif;
    public bool Menu_ListPlayersPicture_actif;
    public bool Menu_InitPositionVessels_actif;

    [Header("Menu Anims")]
    public bool Menu_Anims_actif;

    [Header("Menu Effects")]
    public bool Menu_Effects_actif;
    public bool Menu_OBE_actif;
    public bool Menu_Aura_actif;
    public bool Menu_Wings_actif;
    public bool Menu_Spells_actif;
    public bool Menu_Ray_actif;

    [Header("Menu Mounts")]
    public bool Menu_Mounts_actif;
    public bool Menu_Vessel_actif;
    public bool Menu_Robot_actif;
    public bool Menu_Shuttle_actif;
    public bool Menu_Unicorn_actif;

    [Header("Menu Home")]
    public bool Menu_Home_actif;

    /// <summary>
    /// Read once in Start. The player must carry the obe, animation, spell, home and centralize
    /// components, the camera a SkyboxSwitch, and the network controller a MultiSceneControler.
    /// </summary>
    [Header("  ")]
    public GameObject local_player;
    public GameObject main_camera;
    public GameObject network_controller;

    private obe classe_obe;
    private InterfaceAnimsController classe_Anims;
    private DB_PersonalSpells_03 classe_spells;
    private SkyboxSwitch classe_time;
    private PierreDeFoyer classe_home;
    /// <summary>
    /// Seat manager of the large vessel. It stays null until setVesselScript is called, and every
    /// use checks for null first.
    /// </summary>
    private DB_VesselSeatsManagement_02 vessel_script;
    private DB_Centralize classe_centralize;
    private MultiSceneControler scene_ctrler;
    private InterfaceGlobalController interface_globale;
    #endregion

    #region MENU_OBJECTS
    /// <summary>
    /// Hidden prototype. Every on-screen button is a clone of it placed under its parent, and its
    /// RectTransform height sizes the panel in Dimension_menu.
    /// </summary>
    public GameObject Button_Template;
    public GameObject PanelMenu;
    public GameObject PanelJoystick;

    public Animator MenuPanelAnim;
    public GameObject bt_main_menu;
    public GameObject bt_joystick;
    public Text menu_title;

    public GameObject Button_chat;
    public GameObject MenuFrame;
    public GameObject Scrollview;
    #endregion

    /// <summary>
    /// Button names double as dispatch keys. ButtonClicked matches them in switch cases, which is
    /// why they are constants, and renaming one changes both its label and its routing. "Main Menu"
    /// repeats across pages without clashing because dispatch picks the page by Current_Menu first.
    /// </summary>
    public const string Menu_Main_bt_Centralize = "Centralize";
    public const string Menu_Main_bt_SceneTeleport = "Scenes";
    public const string Menu_Main_bt_Time = "Time";
    public const string Menu_Main_bt_Player_Anims = "Player Anims";
    public const string Menu_Main_bt_Robot_Anims = "Robot Anims";
    public const string Menu_Main_bt_Unicorn_Anims = "Unicorn Anims";
    public const string Menu_Main_bt_Effects = "Effects";
    public const string Menu_Main_bt_Mounts = "Mounts";
    public const string Menu_Main_bt_Robot_seat = "Robot seat";
    public const string Menu_Main_bt_Great_Shuttle_seat = "GreatShuttle seat";
    public const string Menu_Main_bt_Shuttle_seat = "Shuttle seat";
    public const string Menu_Main_bt_Unicorn_seat = "Unicorn seat";
    public const string Menu_Main_bt_FlyingObject_seat = "Object seat";
    const string Menu_Main_bt_Home = "Home";
    const string Menu_Main_bt_Quit_Game = "Quit Game";

    public const string Menu_Scenes_bt_SceneTeleport_Lofts = "Lofts";

    public const string Menu_Effects_bt_OBE = "OBE";
    public const string Menu_Effects_bt_Aura = "Aura";
    public const string Menu_Effects_bt_Wings = "Wings";
    public const string Menu_Effects_bt_Ray = "Ray";
    public const string Menu_Effects_bt_Spells = "Spells";
    public const string Menu_Effects_bt_Main_Menu = "Main Menu";

    public const string Menu_EffectsSpells_bt_Main_Menu = "Main Menu";

    public const string Menu_Mounts_bt_Vessel = "Vessel";
    public const string Menu_Mounts_bt_Robot = "Robot";
    public const string Menu_Mounts_bt_Shuttle = "Shuttle";
    public const string Menu_Mounts_bt_Unicorn = "Unicorn";
    public const string Menu_Mounts_bt_Main_Menu = "Main Menu";

    public const string Menu_Anims_bt_Cercle = "Cercle";
    public const string Menu_Anims_bt_Connect = "Connect";
    public const string Menu_Anims_bt_Dance_1 = "Dance 1";
    public const string Menu_Anims_bt_Dance_2 = "Dance 2";
    public const string Menu_Anims_bt_Danse_3 = "Dance 3";
    public const string Menu_Anims_bt_Double_Flip = "Double Flip";
    public const string Menu_Anims_bt_Lotus = "Lotus Medit";
    public const string Menu_Anims_bt_Jump = "Jump";
    public const string Menu_Anims_bt_Sleep = "Sleep";
    public const string Menu_Anims_bt_Transat = "Transat";
    public const string Menu_Anims_bt_Turn = "Turn";
    public const string Menu_Anims_bt_Wave = "Wave";
    public const string Menu_Anims_bt_Main_Menu = "Main Menu";

    public const string Menu_Anims_UN_bt_Anim1 = "Rear Up";
    public const string Menu_Anims_UN_bt_Anim2 = "Rear Up 2";
    public const string Menu_Anims_UN_bt_Anim3 = "Reverence";
    public const string Menu_Anims_UN_bt_Anim4 = "Reverence 2";
    public const string Menu_Anims_UN_bt_Main_Menu = "Main Menu";

    /// <summary>
    /// Anim1 "Dance" opens the dance page instead of playing an animation. The other entries are
    /// numbered by position for InterfaceAnimsController.
    /// </summary>
    public const string Menu_Anims_AV_bt_Anim1 = "Dance";
    public const string Menu_Anims_AV_bt_Anim2 = "Blow Kiss";
    public const string Menu_Anims_AV_bt_Anim3 = "Head No";
    public const string Menu_Anims_AV_bt_Anim4 = "Head Yes";
    public const string Menu_Anims_AV_bt_Anim5 = "Idle Question";
    public const string Menu_Anims_AV_bt_Anim6 = "Kneel";
    public const string Menu_Anims_AV_bt_Anim7 = "Wave";
    public const string Menu_Anims_AV_bt_Anim8 = "Lotus";
    public const string Menu_Anims_AV_bt_Anim9 = "Turn";
    public const string Menu_Anims_AV_bt_Anim10 = "Circle";
    public const string Menu_Anims_AV_bt_Main_Menu = "Main Menu";

    /// <summary>
    /// Two dance sets, chosen by avatar gender in init_Anims_dance_avatar_Menu. The same name can
    /// sit at different positions: "Salsa" is number 1 in this set and number 2 in the other. The
    /// number sent to launch_anim therefore depends on which set was built.
    /// </summary>
    public const string Menu_Anims_Dance_AV_H_bt_Dance1 = "Salsa";
    public const string Menu_Anims_Dance_AV_H_bt_Dance2 = "Salsa 2";
    public const string Menu_Anims_Dance_AV_H_bt_Dance3 = "Onplace";
    public const string Menu_Anims_Dance_AV_H_bt_Dance4 = "Rumba";
    public const string Menu_Anims_Dance_AV_H_bt_Dance5 = "Sautille";
    public const string Menu_Anims_Dance_AV_H_bt_Dance6 = "Jackson";
    public const string Menu_Anims_Dance_AV_H_bt_Dance7 = "Moonwalk";
    public const string Menu_Anims_Dance_AV_H_bt_Dance8 = "Disco";
    public const string Menu_Anims_Dance_AV_H_bt_Dance9 = "Disco 2";
    public const string Menu_Anims_Dance_AV_H_bt_Dance10 = "Disco 3";
    public const string Menu_Anims_Dance_AV_H_bt_Dance11 = "Disco 4";
    public const string Menu_Anims_Dance_AV_H_bt_Dance12 = "Valse";
    public const string Menu_Anims_Dance_AV_H_bt_Main_Menu = "Main Menu";

    public const string Menu_Anims_Dance_AV_F_bt_Dance1 = "Sexy";
    public const string Menu_Anims_Dance_AV_F_bt_Dance2 = "Salsa";
    public const string Menu_Anims_Dance_AV_F_bt_Dance3 = "Onplace";
    public const string Menu_Anims_Dance_AV_F_bt_Dance4 = "Rumba";
    public const string Menu_Anims_Dance_AV_F_bt_Dance5 = "Sautille";
    public const string Menu_Anims_Dance_AV_F_bt_Dance6 = "Jackson";
    public const string Menu_Anims_Dance_AV_F_bt_Dance7 = "Moonwalk";
    public const string Menu_Anims_Dance_AV_F_bt_Dance8 = "Disco";
    public const string Menu_Anims_Dance_AV_F_bt_Dance9 = "Samba 1";
    public const string Menu_Anims_Dance_AV_F_bt_Dance10 = "Samba 2";
    public const string Menu_Anims_Dance_AV_F_bt_Dance11 = "Valse";
    public const string Menu_Anims_Dance_AV_F_bt_Main_Menu = "Main Menu";

    const string Menu_Quit_bt_Cancel = "Cancel";
    const string Menu_Quit_bt_Confirm = "Confirm";

    public const string Menu_Centralize_bt_Main_Menu = "Main Menu";

    public const string Menu_SceneTeleport_bt_Main_Menu = "Main Menu";

    /// <summary>
    /// Filled one reply at a time by Centralize_add_player_to_playerlist and emptied by each new
    /// request.
    /// </summary>
    private List<Player> playerList = new List<Player>();

    /// <summary>
    /// Access code copied from StaticSwitches in Start. check_player_rights compares it against
    /// fixed codes, so it must be set before any init_* that calls that check.
    /// </summary>
    private string levelCod;

    const int orientation_vertical = 1;
    const int orientation_horizontal = 2;
    /// <summary>
    /// Last orientation seen by Update. It starts vertical, so a device already in landscape
    /// triggers one redraw on the first frame, which does nothing while the panel is closed.
    /// </summary>
    private int current_orientation = orientation_vertical;

    public Sprite image_bt;
    public Sprite image_bt_clicked;

    /// <summary>
    /// Type of the page last shown, or the main type after fermer_menu; ButtonClicked routes every
    /// click by this value.
    /// </summary>
    private int Current_Menu;
    /// <summary>
    /// Page last passed to Display_Menu, kept so Update can redraw it after a rotation.
    /// </summary>
    private List_bt_menu_Android Current_Menu_list;

    /// <summary>
    /// Main, effects and mounts are replaced by new list objects on each rebuild, so references to
    /// their old values go stale. Centralize and scene teleport are cleared and refilled when
    /// opened, and the other pages are filled once in Start.
    /// </summary>
    List_bt_menu_Android Menu_main = new List_bt_menu_Android();
    List_bt_menu_Android Menu_anims_robot = new List_bt_menu_Android();
    List_bt_menu_Android Menu_anims_unicorn = new List_bt_menu_Android();
    List_bt_menu_Android Menu_anims_avatar = new List_bt_menu_Android();
    List_bt_menu_Android Menu_anims_dance = new List_bt_menu_Android();
    List_bt_menu_Android Menu_quit = new List_bt_menu_Android();
    List_bt_menu_Android Menu_centralize = new List_bt_menu_Android();
    List_bt_menu_Android Menu_SceneTeleport = new List_bt_menu_Android();
    List_bt_menu_Android Menu_SceneTeleport_Lofts = new List_bt_menu_Android();
    List_bt_menu_Android Menu_effects = new List_bt_menu_Android();
    List_bt_menu_Android Menu_effects_spells = new List_bt_menu_Android();
    List_bt_menu_Android Menu_mounts = new List_bt_menu_Android();
    /// <summary>
    /// Points to whichever animation page is active: robot, unicorn or avatar. It is null until
    /// MAJ_anims or MAJ_bt_robot runs, and the Player Anims click runs MAJ_anims before showing it.
    /// </summary>
    List_bt_menu_Android Menu_anims;
    /// <summary>
    /// Name of the object the player sits on. MAJ_bt_seat_vehicule sets it, the Object seat click
    /// looks it up with GameObject.Find, and a successful unseat empties it.
    /// </summary>
    string nom_vehicule = string.Empty;

    /// <summary>
    /// Order matters here. levelCod must be set before init_Main_Menu and init_Mounts_Menu call
    /// check_player_rights. classe_spells must be fetched before init_menu_Spells asks it for spell
    /// names. The scene teleport page is not built here; it is rebuilt each time its button is
    /// clicked.
    /// </summary>
    private void Start()
    {
        levelCod = StaticSwitches.levelCode;

        interface_globale = gameObject.GetComponent<InterfaceGlobalController>();

        classe_obe = local_player.GetComponent<obe>();
        classe_Anims = local_player.GetComponent<InterfaceAnimsController>();
        classe_spells = local_player.GetComponent<DB_PersonalSpells_03>();
        classe_time = main_camera.GetComponent<SkyboxSwitch>();
        classe_home = local_player.GetComponent<PierreDeFoyer>();
        classe_centralize = local_player.GetComponent<DB_Centralize>();
        scene_ctrler = network_controller.GetComponent<MultiSceneControler>();

        //menu initialization
        PanelMenu.SetActive(false);

        init_Main_Menu();
        init_Anims_Robot_Menu();
        init_Anims_unicorn_Menu();
        init_Anims_avatar_Menu();
        init_Anims_dance_avatar_Menu();
        init_Quit_Menu();
        init_Centralize_Menu();
        init_Effects_Menu();
        init_menu_Spells();
        init_Mounts_Menu();

        // The chat button is hidden when chat is disabled, and MAJ_options_scene never shows it
        // again.
        if (!Menu_Chat_actif)
            Button_chat.SetActive(false);

        // The joystick starts shown while the menu starts hidden.
        ouvrir_joystick();
    }

    /// <summary>
    /// Rebuilds only the pages whose entries depend on scene options, hides the menu panel and
    /// shows the joystick. Existing toggle buttons carry over because the init_* methods reuse them
    /// by name.
    /// </summary>
    public void Reinitialiser_menus_scene()
    {
        //menu initialization
        PanelMenu.SetActive(false);

        init_Main_Menu();
        init_Effects_Menu();
        init_Mounts_Menu();
        
        ouvrir_joystick();
    }

    /// <summary>
    /// Polls orientation every frame and redraws the open page when it changes, so the layout
    /// follows the rotation. Nothing is drawn while the panel is closed.
    /// </summary>
    private void Update()
    {
        //updating the orientation
        if (current_orientation != get_orientation_android())
        {
            current_orientation = get_orientation_android();
            if (PanelMenu.activeSelf)
                Display_Menu(Current_Menu_list);
        }
    }
    /// <summary>
    /// Maps the device orientation to one of two layouts. FaceUp, FaceDown and Unknown fall to the
    /// default and count as vertical, so laying a landscape device flat also triggers a redraw.
    /// </summary>
    private int get_orientation_android()
    {
        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.LandscapeRight:
                return orientation_horizontal;
            case DeviceOrientation.LandscapeLeft:
                return orientation_horizontal;
            case DeviceOrientation.Portrait:
                return orientation_vertical;
            case DeviceOrientation.PortraitUpsideDown:
                return orientation_vertical;
            default:
                return orientation_vertical;
        }
    }

    private void Clear_Menu()
    {
        RemoveMenuButtonsInChilds(PanelMenu.transform);
    }

    /// <summary>
    /// Walks the whole subtree depth-first and destroys each object tagged "Bouton_menu", the tag
    /// Add_button_to_screen_menu puts on every clone. Unity's Destroy takes effect at the end of
    /// the frame, so the children stay in place while the loop walks them.
    /// </summary>
    private void RemoveMenuButtonsInChilds(Transform parent)
    {
        foreach (Transform child in parent)
        {
            RemoveMenuButtonsInChilds(child);
            if (child.gameObject.tag == "Bouton_menu")
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Builds a fresh main page and then swaps it in. Seat buttons are taken from the previous page
    /// when present, so their IsOn and visibility survive a scene change. On the first call
    /// Menu_main is empty, so each seat is created hidden and on. Quit Game is always last.
    /// </summary>
    void init_Main_Menu()
    {
        List_bt_menu_Android list = new List_bt_menu_Android();
        list.setTitle("Menu");
        list.setTypeMenu(List_bt_menu_Android.type_Menu_main);

        if (Menu_Time_actif)
            list.Add_bt_menu(Menu_Main_bt_Time, List_bt_menu_Android.type_Menu_centralize);

        // Centralize needs both the inspector flag and the access check.
        if (Menu_Centralize_actif && check_player_rights(Menu_Main_bt_Centralize))
            list.Add_bt_menu(Menu_Main_bt_Centralize, List_bt_menu_Android.type_Menu_anims);

        if (Menu_SceneTeleport_actif)
            list.Add_bt_menu(Menu_Main_bt_SceneTeleport, List_bt_menu_Android.type_Menu_anims);

        if (Menu_Anims_actif)
            list.Add_bt_menu(Menu_Main_bt_Player_Anims, List_bt_menu_Android.type_Menu_anims);

        if (Menu_Effects_actif)
            list.Add_bt_menu(Menu_Main_bt_Effects, List_bt_menu_Android.type_Menu_anims);

        if (Menu_Mounts_actif)
            list.Add_bt_menu(Menu_Main_bt_Mounts, List_bt_menu_Android.type_Menu_anims);

        // The Robot seat uses the same condition as the Robot mount in init_Mounts_Menu, so the
        // mounts handler in ButtonClicked always finds the seat it hides.
        if(Menu_Robot_actif && check_player_rights(Menu_Mounts_bt_Robot))
        {
            if (Menu_main.get_button(Menu_Main_bt_Robot_seat) != null)
                list.Add(Menu_main.get_button(Menu_Main_bt_Robot_seat));
            else
                list.Add_bt_menu(Menu_Main_bt_Robot_seat, "Seat", true, List_bt_menu_Android.type_Menu_main, false);
        }
        
        if(Menu_Shuttle_actif)
        {
            if (Menu_main.get_button(Menu_Main_bt_Shuttle_seat) != null)
                list.Add(Menu_main.get_button(Menu_Main_bt_Shuttle_seat));
            else
                list.Add_bt_menu(Menu_Main_bt_Shuttle_seat, "Seat", true, List_bt_menu_Android.type_Menu_main, false);
        }

        if (Menu_Unicorn_actif)
        {
            if (Menu_main.get_button(Menu_Main_bt_Unicorn_seat) != null)
                list.Add(Menu_main.get_button(Menu_Main_bt_Unicorn_seat));
            else
                list.Add_bt_menu(Menu_Main_bt_Unicorn_seat, "Seat", true, List_bt_menu_Android.type_Menu_main, false);
        }

        // The Great Shuttle and Object seats are added whatever the flags; the Vessel mount and
        // MAJ_bt_seat_vehicule rely on these buttons.
        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat) != null)
            list.Add(Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat));
        else
            list.Add_bt_menu(Menu_Main_bt_Great_Shuttle_seat, "Seat", true, List_bt_menu_Android.type_Menu_main, false);
        if (Menu_main.get_button(Menu_Main_bt_FlyingObject_seat) != null)
            list.Add(Menu_main.get_button(Menu_Main_bt_FlyingObject_seat));
        else
            list.Add_bt_menu(Menu_Main_bt_FlyingObject_seat, "Seat", true, List_bt_menu_Android.type_Menu_main, false);

        
        if (Menu_Home_actif)
            list.Add_bt_menu(Menu_Main_bt_Home, List_bt_menu_Android.type_Menu_centralize);

        list.Add_bt_menu(Menu_Main_bt_Quit_Game, List_bt_menu_Android.type_Menu_anims);

        // Clearing the old list only drops its references; seat buttons already copied into the
        // new list keep their state.
        Menu_main.clear_menu();
        Menu_main = list;
    }

    /// <summary>
    /// Filled once at Start. Jump and Wave are created visible explicitly, and MAJ_anims sets them
    /// visible again each time the robot page is chosen.
    /// </summary>
    void init_Anims_Robot_Menu()
    {
        Menu_anims_robot.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_robot.setTypeMenu(List_bt_menu_Android.type_Menu_anims);

        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Cercle, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Connect, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Dance_1, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Dance_2, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Danse_3, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Double_Flip, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Lotus, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Jump, List_bt_menu_Android.type_Menu_centralize, true);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Sleep, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Transat, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Turn, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Wave, List_bt_menu_Android.type_Menu_centralize, true);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Unicorn animations go to launch_anim as "UAnim" with their 1-based position: Rear Up is 1
    /// and Reverence 2 is 4.
    /// </summary>
    void init_Anims_unicorn_Menu()
    {
        Menu_anims_unicorn.setTitle(Menu_Main_bt_Unicorn_Anims);
        Menu_anims_unicorn.setTypeMenu(List_bt_menu_Android.type_Menu_anims);

        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim1, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim2, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim3, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim4, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Avatar animations go to launch_anim as "PAnim" with their position, except "Dance", which
    /// opens the dance page. "Wave" here is number 7.
    /// </summary>
    void init_Anims_avatar_Menu()
    {
        Menu_anims_avatar.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_avatar.setTypeMenu(List_bt_menu_Android.type_Menu_anims);

        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim1, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim2, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim3, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim4, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim5, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim6, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim7, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim8, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim9, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim10, List_bt_menu_Android.type_Menu_centralize);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Same rebuild-and-swap as the main menu. Toggles already on the old page are reused, so an
    /// active OBE, Aura or Wings stays marked on after the options change. Toggle effects use
    /// type_Menu_main, so their text gets " On"; Spells uses another type because it opens a
    /// sub-page.
    /// </summary>
    void init_Effects_Menu()
    {
        List_bt_menu_Android list = new List_bt_menu_Android();
        list.setTitle(Menu_Main_bt_Effects);
        list.setTypeMenu(List_bt_menu_Android.type_Menu_effects);

        if (Menu_OBE_actif)
        {
            if (Menu_effects.get_button(Menu_Effects_bt_OBE) != null)
                list.Add(Menu_effects.get_button(Menu_Effects_bt_OBE));
            else
                list.Add_bt_menu(Menu_Effects_bt_OBE, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Aura_actif)
        {
            if (Menu_effects.get_button(Menu_Effects_bt_Aura) != null)
                list.Add(Menu_effects.get_button(Menu_Effects_bt_Aura));
            else
                list.Add_bt_menu(Menu_Effects_bt_Aura, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Wings_actif)
        {
            if (Menu_effects.get_button(Menu_Effects_bt_Wings) != null)
                list.Add(Menu_effects.get_button(Menu_Effects_bt_Wings));
            else
                list.Add_bt_menu(Menu_Effects_bt_Wings, List_bt_menu_Android.type_Menu_main);
        }

        // Ray also requires check_player_rights.
        if (Menu_Ray_actif && check_player_rights(Menu_Effects_bt_Ray))
        {
            if (Menu_effects.get_button(Menu_Effects_bt_Ray) != null)
                list.Add(Menu_effects.get_button(Menu_Effects_bt_Ray));
            else
                list.Add_bt_menu(Menu_Effects_bt_Ray, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Spells_actif)
        {
            if (Menu_effects.get_button(Menu_Effects_bt_Spells) != null)
                list.Add(Menu_effects.get_button(Menu_Effects_bt_Spells));
            else
                list.Add_bt_menu(Menu_Effects_bt_Spells, List_bt_menu_Android.type_Menu_centralize);
        }

        list.Add_bt_menu(Menu_Effects_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
        Menu_effects.clear_menu();
        Menu_effects = list;
    }

    /// <summary>
    /// Appends spell buttons in the order get_liste_noms_spells_perso_localplayer returns them.
    /// ButtonClicked relies on that order: a spell's position minus one is the index passed back to
    /// activer_Local_spell_perso.
    /// </summary>
    private void init_menu_Spells()
    {
        Menu_effects_spells.setTypeMenu(List_bt_menu_Android.type_Menu_effets_spells);
        string[] noms_spells = classe_spells.get_liste_noms_spells_perso_localplayer();

        foreach (string nom_spell in noms_spells)
            Menu_effects_spells.Add_bt_menu(nom_spell, List_bt_menu_Android.type_Menu_main); //on ajoute pas .OrderBy(name => name) car on veut les garder dans l'ordre chronologique

        Menu_effects_spells.Add_bt_menu(Menu_EffectsSpells_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Rebuilt like the effects page, reusing mount buttons so a mount that is on stays marked on.
    /// Vessel and Robot also need check_player_rights; Shuttle and Unicorn need only their flags.
    /// </summary>
    void init_Mounts_Menu()
    {
        List_bt_menu_Android list = new List_bt_menu_Android();
        list.setTitle(Menu_Main_bt_Mounts);
        list.setTypeMenu(List_bt_menu_Android.type_Menu_mounts);

        if (Menu_Vessel_actif && check_player_rights(Menu_Mounts_bt_Vessel))
        {
            if (Menu_mounts.get_button(Menu_Mounts_bt_Vessel) != null)
                list.Add(Menu_mounts.get_button(Menu_Mounts_bt_Vessel));
            else
                list.Add_bt_menu(Menu_Mounts_bt_Vessel, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Robot_actif && check_player_rights(Menu_Mounts_bt_Robot))
        {
            if (Menu_mounts.get_button(Menu_Mounts_bt_Robot) != null)
                list.Add(Menu_mounts.get_button(Menu_Mounts_bt_Robot));
            else
                list.Add_bt_menu(Menu_Mounts_bt_Robot, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Shuttle_actif)
        {
            if (Menu_mounts.get_button(Menu_Mounts_bt_Shuttle) != null)
                list.Add(Menu_mounts.get_button(Menu_Mounts_bt_Shuttle));
            else
                list.Add_bt_menu(Menu_Mounts_bt_Shuttle, List_bt_menu_Android.type_Menu_main);
        }

        if (Menu_Unicorn_actif)
        {
            if (Menu_mounts.get_button(Menu_Mounts_bt_Unicorn) != null)
                list.Add(Menu_mounts.get_button(Menu_Mounts_bt_Unicorn));
            else
                list.Add_bt_menu(Menu_Mounts_bt_Unicorn, List_bt_menu_Android.type_Menu_main);
        }

        list.Add_bt_menu(Menu_Mounts_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
        Menu_mounts.clear_menu();
        Menu_mounts = list;
    }

    /// <summary>
    /// Reads StaticSwitches.avatarGenre once at Start. "M" selects the male set and any other value
    /// the female set. Both sets end with a button named "Main Menu", which ButtonClicked checks.
    /// </summary>
    void init_Anims_dance_avatar_Menu()
    {
        Menu_anims_dance.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_dance.setTypeMenu(List_bt_menu_Android.type_Menu_anims_dance);

        if (StaticSwitches.avatarGenre.Equals("M"))
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance1, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance2, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance3, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance4, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance5, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance6, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance7, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance8, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance9, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance10, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance11, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance12, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
        }
        else
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance1, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance2, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance3, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance4, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance5, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance6, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance7, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance8, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance9, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance10, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance11, List_bt_menu_Android.type_Menu_centralize);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
        }
        
    }

    /// <summary>
    /// Fixed two-button page reached from Quit Game; Cancel closes the menu and Confirm calls
    /// Application.Quit.
    /// </summary>
    void init_Quit_Menu()
    {
        Menu_quit.setTitle("Quit ?");
        Menu_quit.setTypeMenu(List_bt_menu_Android.type_Menu_quit);

        Menu_quit.Add_bt_menu(Menu_Quit_bt_Cancel, List_bt_menu_Android.type_Menu_centralize);
        Menu_quit.Add_bt_menu(Menu_Quit_bt_Confirm, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Reset to a single Main Menu button each time Centralize is opened. The page shows at once
    /// and is refilled by MAJ_Menu_centralize after all player replies arrive.
    /// </summary>
    void init_Centralize_Menu()
    {
        Menu_centralize.Clear();
        Menu_centralize.setTitle(Menu_Main_bt_Centralize);
        Menu_centralize.setTypeMenu(List_bt_menu_Android.type_Menu_centralize);
        //no buttons
        Menu_centralize.Add_bt_menu(Menu_Centralize_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Rebuilt on every open from the scene list of the MultiSceneControler. A scene is skipped
    /// when it is the active Unity scene or is not flagged inclure_dans_menu_scenes. Each remaining
    /// scene goes to the lofts page if est_un_loft is set, otherwise to the teleport page, under
    /// its in-game display name.
    /// </summary>
    void init_SceneTeleport_Menu()
    {
        Menu_SceneTeleport.Clear();
        Menu_SceneTeleport_Lofts.Clear();
        Menu_SceneTeleport.setTitle("Scene Teleport");
        Menu_SceneTeleport_Lofts.setTitle("Lofts Teleport");
        Menu_SceneTeleport.setTypeMenu(List_bt_menu_Android.type_Menu_SceneTeleport);
        Menu_SceneTeleport_Lofts.setTypeMenu(List_bt_menu_Android.type_Menu_SceneTeleport_lofts);

        string current_scene_unity = SceneManager.GetActiveScene().name;
        foreach(SceneObject scene in scene_ctrler.liste_scenes)
        {
            if (!scene.nom_scene_UNITY.Equals(current_scene_unity)) //on ne vas pas sur la scene sur laquelle on est deja
            {
                string name_on_game = scene.nom_scene_AFFICHEENGAME;
                SceneInterfaceProperties options = scene.options_scene;
                if (options.inclure_dans_menu_scenes)
                {
                    if (options.est_un_loft)
                        Menu_SceneTeleport_Lofts.Add_bt_menu(name_on_game, List_bt_menu_Android.type_Menu_centralize);
                    else
                        Menu_SceneTeleport.Add_bt_menu(name_on_game, List_bt_menu_Android.type_Menu_centralize);
                }
            }
        }

        //si on a ajouté des sous-menus
        if (Menu_SceneTeleport_Lofts.Count > 0)
        {
            // Example: with two loft scenes and one other scene, the teleport page holds that
            // scene, then "Lofts", then "Main Menu", and the lofts page holds both lofts plus its
            // own "Main Menu". With no lofts, neither extra button is added.
            Menu_SceneTeleport.Add_bt_menu(Menu_Scenes_bt_SceneTeleport_Lofts, List_bt_menu_Android.type_Menu_centralize);
            Menu_SceneTeleport_Lofts.Add_bt_menu(Menu_SceneTeleport_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
        }

        Menu_SceneTeleport.Add_bt_menu(Menu_SceneTeleport_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);
    }

    /// <summary>
    /// Grants access by button name, comparing levelCod with fixed codes. Centralize accepts an
    /// exact code or one containing a given substring; Vessel, Robot and Ray accept only the exact
    /// code. Any other name is refused.
    /// </summary>
    private bool check_player_rights(string nom_bt)
    {
        switch (nom_bt)
        {
            case Menu_Main_bt_Centralize:
                if (levelCod.Equals("111111") || levelCod.Contains("01Reg"))
                    return true;
                else
                    return false;
            case Menu_Mounts_bt_Vessel:
                if (levelCod.Equals("111111"))
                    return true;
                else
                    return false;
            case Menu_Mounts_bt_Robot:
                if (levelCod.Equals("111111"))
                    return true;
                else
                    return false;
            case Menu_Effects_bt_Ray:
                if (levelCod.Equals("111111"))
                    return true;
                else
                    return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// The steps run in a fixed order. Old clones are removed before new ones are made. The page
    /// type is recorded so clicks on the new buttons route correctly. The scroll is reset last,
    /// once content exists.
    /// </summary>
    void Display_Menu(List_bt_menu_Android list)
    {
        Clear_Menu();

        Dimension_menu(list);

        Current_Menu = list.getTypeMenu();
        Current_Menu_list = list;

        Create_screen_menu(list);

        Reset_scrollview_position();
    }

    /// <summary>
    /// In a ScrollRect, normalized (0, 1) is the top-left corner, so each page opens scrolled to
    /// its first button.
    /// </summary>
    void Reset_scrollview_position()
    {
        ScrollRect sr = Scrollview.GetComponent<ScrollRect>();
        sr.normalizedPosition = new Vector2(0, 1);
    }

    /// <summary>
    /// Sizes the frame for at most six rows; longer pages scroll. Example: a template 40 high and
    /// nine buttons cap at 6, so the frame's minimum height is (40+7)*6 = 282 and the scroll view
    /// height is (40+20)*6 = 360. The count includes buttons marked inactive.
    /// </summary>
    void Dimension_menu(List_bt_menu_Android list)
    {
        //dimension du menu:
        int nb_boutons = list.Count;
        if (nb_boutons > 6)
            nb_boutons = 6;

        //on dimensionne le panel pour afficher le bon nb de button (6 maximum)
        float height_btn = Button_Template.GetComponent<RectTransform>().sizeDelta.y; //get height of the template buton;
        float height_buttons = (height_btn + 7) * nb_boutons; //7 is the space between buttons
        float height_scrollview = (height_btn + 20) * nb_boutons; //20 is the height_scrollbar
        LayoutElement layout = MenuFrame.GetComponent<LayoutElement>();
        layout.minHeight = height_buttons;
        RectTransform rt_scroll = Scrollview.GetComponent<RectTransform>();
        rt_scroll.sizeDelta = new Vector2(rt_scroll.sizeDelta.x, height_scrollview);
    }

    /// <summary>
    /// Hides the prototype so it never shows as a button itself, then adds one clone for each
    /// visible button in page order.
    /// </summary>
    void Create_screen_menu(List_bt_menu_Android list)
    {
        menu_title.text = list.getTitle();

        Button_Template.SetActive(false);

        foreach (Button_menu_Android button in list)
        {
            if (button.IsActif())
                Add_button_to_screen_menu(button);
        }
    }

    /// <summary>
    /// The clone is bound to the shared Button_menu_Android object, not a copy, so state changes
    /// made by the menu code show on the next redraw. SetParent keeps world position by default,
    /// which can change scale under a scaled canvas, so the scale is reset afterwards.
    /// </summary>
    void Add_button_to_screen_menu(Button_menu_Android button)
    {
        GameObject newButton = Instantiate(Button_Template);
        newButton.SetActive(true);
        newButton.tag = "Bouton_menu"; //set tag so we can remove it later
        ButtonMenuController_Android bmc = newButton.GetComponent<ButtonMenuController_Android>();
        bmc.SetButtonMenu(button);
        bmc.Update_Button_screen();

        newButton.transform.SetParent(Button_Template.transform.parent);
        newButton.transform.localScale = new Vector3(1, 1, 1);
    }
    #region ACTIONS
    /// <summary>
    /// Makes personal spells exclusive: every button on the spells page except the one just turned
    /// on is switched off.
    /// </summary>
    public void MAJ_bts_spells(string nom_bt_active)
    {
        foreach (Button_menu_Android button in Menu_effects_spells)
        {
            if (!button.Name.Equals(nom_bt_active))
            {
                button.SetIsOn(false);
            }
        }
    }

    /// <summary>
    /// Chooses the animation page from the Robot mount toggle and relabels the main menu's
    /// animations entry. SetText changes only the label; the Name used for lookup and dispatch
    /// stays "Player Anims". The ?. covers scenes where the Anims entry is left out.
    /// </summary>
    private void MAJ_bt_robot()
    {
        Button_menu_Android bt_animations = Menu_main.get_button(Menu_Main_bt_Player_Anims);
        if (Menu_mounts.Button_IsOn(Menu_Mounts_bt_Robot))
        {
            Menu_anims = Menu_anims_robot;
            bt_animations?.SetText(Menu_Main_bt_Robot_Anims);
        }
        else
        {
            Menu_anims = Menu_anims_avatar;
            bt_animations?.SetText(Menu_Main_bt_Player_Anims);
        }
    }
    /// <summary>
    /// Shows or hides the Mounts entry and redraws the main page when it is the current type.
    /// fermer_menu resets Current_Menu to the main type, so this also redraws while the panel is
    /// closed.
    /// </summary>
    public void activer_menu_Mounts(bool actif)
    {
        Button_menu_Android button = Menu_main.get_button(Menu_Main_bt_Mounts);
        if (button != null)
        {
            button.SetActif(actif);
            if (Current_Menu == Menu_main.getTypeMenu())
            {
                Display_Menu(Menu_main);
            }
        }
    }

    /// <summary>
    /// Chooses the animation page from the global link flags. LinkedToRobot is checked first, so it
    /// wins if both flags are set. MAJ_bt_robot chooses by the Robot mount toggle instead, and
    /// whichever runs last decides Menu_anims.
    /// </summary>
    private void MAJ_anims()
    {
        if (StaticSwitches.LinkedToRobot)
        {
            Menu_anims = Menu_anims_robot;
            Menu_anims.setTitle(Menu_Main_bt_Robot_Anims);
            Button_menu_Android bt_jump = Menu_anims.get_button(Menu_Anims_bt_Jump);
            Button_menu_Android bt_wave = Menu_anims.get_button(Menu_Anims_bt_Wave);
            bt_jump.SetActif(true);
            bt_wave.SetActif(true);
        }
        else if (StaticSwitches.LinkedToUnicorn)
        {
            Menu_anims = Menu_anims_unicorn;
            Menu_anims.setTitle(Menu_Main_bt_Unicorn_Anims);
        }
        else
        {
            Menu_anims = Menu_anims_avatar;
            Menu_anims.setTitle(Menu_Main_bt_Player_Anims);
        }
    }

    /// <summary>
    /// Entry point for a seat toggle coming from outside the menu: it flips IsOn and then runs the
    /// normal click path. The name must belong to a main-page button, and ButtonClicked treats it
    /// as a seat only while Current_Menu is the main type, which holds whenever the menu is closed.
    /// </summary>
    public void Clic_bt_seat(string name)
    {
        Button_menu_Android button = Menu_main.get_button(name);
        button.SetIsOn(!button.IsOn);
        ButtonClicked(name);
    }

    /// <summary>
    /// Each call flips the seat button's visibility, so show and hide calls must alternate. For
    /// seats other than Robot and Unicorn, the Player Anims entry is hidden while the seat is on
    /// and shown while it is off.
    /// </summary>
    public void MAJ_bt_seat(string name, bool changer_etat)
    {
        Button_menu_Android button = Menu_main.get_button(name);
        button.SetActif(!button.IsActif());
        if (changer_etat)
            button.SetIsOn(!button.IsOn);

        if (!name.Equals(Menu_Main_bt_Robot_seat) && !name.Equals(Menu_Main_bt_Unicorn_seat))
        {
            if (button.IsOn)
            {
                Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(false);
            }
            else
            {
                Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(true);
            }
        }
    }

    /// <summary>
    /// Remembers which object the player sits on so the Object seat click can find it with
    /// GameObject.Find. Find returns the first object with that name, so the name should be unique
    /// in the scene.
    /// </summary>
    public void MAJ_bt_seat_vehicule(string name, bool changer_etat, string nom_v)
    {
        nom_vehicule = nom_v;
        MAJ_bt_seat(name, changer_etat);
    }

    public void setVesselScript(DB_VesselSeatsManagement_02 vessel_script)
    {
        this.vessel_script = vessel_script;
    }

    /// <summary>
    /// Syncs the Wings toggle with a state changed elsewhere and redraws only if the effects page
    /// is on screen. The Wings button must exist, which holds only when Menu_Wings_actif was set at
    /// the last effects rebuild.
    /// </summary>
    public void MAJ_bt_wings(bool on)
    {
        Button_menu_Android bt_wings = Menu_effects.get_button(Menu_Effects_bt_Wings);
        bt_wings.SetIsOn(on);

        if (menu_ouvert() && Current_Menu == List_bt_menu_Android.type_Menu_effects)
            Display_Menu(Menu_effects); //raffraichir

    }

    /// <summary>
    /// Clears earlier replies before the new request goes out, so only replies to this request are
    /// counted.
    /// </summary>
    private void launch_menu_centralize()
    {
        playerList.Clear();
        classe_centralize.AskOnGamePlayers(Menu_Main_bt_Centralize, "mono");
    }

    /// <summary>
    /// Collects replies only while the centralize page is open; replies arriving otherwise are
    /// dropped. When the count reaches nb_joueurs, the list is sorted by username and shown.
    /// Example: nb_joueurs 3 with replies "u3", "u1", "u2" gives buttons u1, u2, u3, then Main
    /// Menu.
    /// </summary>
    public void Centralize_add_player_to_playerlist(string user, string sfs_id, string room_id, int nb_joueurs)
    {
        if (menu_ouvert() && Current_Menu == List_bt_menu_Android.type_Menu_centralize)
        {
            //on ajoute le joueur à la liste
            playerList.Add(new Player { username = user, sfs_ID = sfs_id, room_ID = room_id});
            //si on a tout recupere on commence a ajouter au menu
            if (playerList.Count == nb_joueurs)
            {
                playerList = playerList.OrderBy(un_player => un_player.username).ToList();
                MAJ_Menu_centralize();
            }
        }
    }

    /// <summary>
    /// Player buttons use usernames as their names, so a click passes the username back to
    /// get_player_in_list.
    /// </summary>
    private void MAJ_Menu_centralize()
    {
        Menu_centralize.Clear();
        foreach (Player player in playerList)
        {
            Menu_centralize.Add_bt_menu(player.username, List_bt_menu_Android.type_Menu_centralize);
        }
        Menu_centralize.Add_bt_menu(Menu_Centralize_bt_Main_Menu, List_bt_menu_Android.type_Menu_anims);

        Display_Menu(Menu_centralize);
    }

    /// <summary>
    /// Returns the first player whose username matches exactly, or null if none does; the result
    /// goes straight to PrepareTransfert.
    /// </summary>
    private Player get_player_in_list(string nom)
    {
        foreach (Player player in playerList)
        {
            if(nom.Equals(player.username))
            {
                return player;
            }
        }
        return null;
    }

    public void activate_camera_player()
    {
        interface_globale.activate_camera_player();
    }

    public void unactivate_camera_player()
    {
        interface_globale.unactivate_camera_player();
    }

    /// <summary>
    /// Dispatches in two levels: the outer switch on Current_Menu picks the page, the inner switch
    /// on the clicked name picks the action. Each action either shows another page, which changes
    /// Current_Menu, or acts and closes the menu, which resets it to the main type.
    /// </summary>
    public void ButtonClicked(string nom)
    {
        Debug.Log(nom + " button clicked.");
        switch (Current_Menu)
        {
            case List_bt_menu_Android.type_Menu_main:
                switch (nom)
                {
                    case Menu_Main_bt_Centralize:
                        // The page is reset and shown before the request goes out, so replies that
                        // arrive right away find it open.
                        init_Centralize_Menu();
                        Display_Menu(Menu_centralize);
                        launch_menu_centralize();
                        break;
                    case Menu_Main_bt_SceneTeleport:
                        init_SceneTeleport_Menu();
                        Display_Menu(Menu_SceneTeleport);
                        break;
                    case Menu_Main_bt_Time:
                        classe_time.next_time();
                        break;
                    case Menu_Main_bt_Player_Anims:

                        // MAJ_anims must run before Display_Menu so that Menu_anims is set.
                        classe_Anims.launch_player_anims();
                        MAJ_anims();
                        Display_Menu(Menu_anims);
                        break;
                    case Menu_Main_bt_Effects:
                        Display_Menu(Menu_effects);
                        break;
                    case Menu_Main_bt_Mounts:
                        Display_Menu(Menu_mounts);
                        break;
                    case Menu_Main_bt_Robot_seat:
                        // Unseats from the player's robot if an object with that tag exists, then
                        // flips the seat button's visibility and state.
                        GameObject my_robot = GameObject.FindWithTag("myRobot");
                        if (my_robot != null)
                        {
                            DB_SeatOnMyOwnRobot seat_robot = my_robot.GetComponentInChildren<DB_SeatOnMyOwnRobot>();
                            seat_robot.OffSeat();
                        }

                        MAJ_bt_seat(Menu_Main_bt_Robot_seat, true); //true == changer etat
                        fermer_menu();
                        break;
                    case Menu_Main_bt_Shuttle_seat:
                        // Several shuttles can carry the tag. The one whose owner code equals the
                        // local player's id is used, and the last match wins.
                        GameObject[] shuttles_tab = GameObject.FindGameObjectsWithTag("myShuttle");
                        GameObject my_shuttle = null;
                        foreach(GameObject un_shuttle in shuttles_tab)
                        {
                            MA_SpellOwner owner_script = un_shuttle.GetComponent<MA_SpellOwner>();
                            if (owner_script.ownerCode == StaticSwitches.sfs_id)
                                my_shuttle = un_shuttle;
                        }

                        if (my_shuttle != null)
                        {
                            DB_SeatOnMyOwnShuttle seat_shuttle = my_shuttle.GetComponentInChildren<DB_SeatOnMyOwnShuttle>();
                            seat_shuttle.OffSeat();
                        }

                        MAJ_bt_seat(Menu_Main_bt_Shuttle_seat, true); //true == changer etat
                        fermer_menu();
                        break;
                    case Menu_Main_bt_Unicorn_seat:
                        // Picks the player's own unicorn by owner code, as in the shuttle case.
                        GameObject[] unicorn_tab = GameObject.FindGameObjectsWithTag("myUnicorn");
                        GameObject my_unicorn = null;
                        foreach (GameObject un_unicorn in unicorn_tab)
                        {
                            MA_SpellOwner owner_script = un_unicorn.GetComponent<MA_SpellOwner>();
                            if (owner_script.ownerCode == StaticSwitches.sfs_id)
                                my_unicorn = un_unicorn;
                        }

                        if (my_unicorn != null)
                        {
                            DB_SeatOnMyOwnUnicorn seat_unicorn = my_unicorn.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
                            seat_unicorn.OffSeat();
                        }

                        MAJ_bt_seat(Menu_Main_bt_Unicorn_seat, true); //true == changer etat
                        fermer_menu();
                        break;
                    case Menu_Main_bt_Great_Shuttle_seat:
                        // Only the button changes until setVesselScript has supplied the vessel
                        // seat manager.
                        if (vessel_script != null)
                        {
                            vessel_script.OffSeat();
                        }
                        MAJ_bt_seat(Menu_Main_bt_Great_Shuttle_seat, true); //true == changer etat
                        fermer_menu();
                        break;
                    case Menu_Main_bt_FlyingObject_seat:
                        // Unlike the other seat cases, this one leaves the menu open.
                        GameObject vehicule_choisi = GameObject.Find(nom_vehicule);
                        if (vehicule_choisi != null)
                        {
                            DB_SeatOnMyOwnObject seatOnMyOwnObj = vehicule_choisi.GetComponentInChildren<DB_SeatOnMyOwnObject>();
                            seatOnMyOwnObj.OffSeat();
                            nom_vehicule = string.Empty;
                        }
                        MAJ_bt_seat(Menu_Main_bt_FlyingObject_seat, true); //true == changer etat
                        break;
                    case Menu_Main_bt_Home:
                        //quitter le grand vaisseau si on l'etait
                        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsOn)
                        {
                            if (vessel_script != null)
                            {
                                vessel_script.OffSeat();
                            }
                            MAJ_bt_seat(Menu_Main_bt_Great_Shuttle_seat, false);
                        }
                        classe_home.launch_home();
                        fermer_menu();
                        break;
                    case Menu_Main_bt_Quit_Game:
                        Display_Menu(Menu_quit);
                        break;
                    default:
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_centralize:
                switch (nom)
                {
                    case Menu_Centralize_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        // Any name other than Main Menu is a username added by
                        // MAJ_Menu_centralize.
                        Player player = get_player_in_list(nom);
                        classe_centralize.PrepareTransfert(player);
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_anims:
                switch (nom)
                {
                    case Menu_Anims_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    case Menu_Anims_AV_bt_Anim1:
                        Display_Menu(Menu_anims_dance);
                        break;
                    default:
                        // Builds launch_anim's arguments from the page: avatar sends "PAnim",
                        // unicorn sends "UAnim" and robot sends the button's own name, each with
                        // its 1-based position. Example: robot "Jump" gives ("Jump", 8, true,
                        // false); avatar "Wave" gives ("PAnim", 7, false, false).
                        bool is_robot = false;
                        bool is_unicorn = false;
                        string animName = "PAnim";

                        if (Menu_anims == Menu_anims_robot)
                        {
                            is_robot = true;
                            animName = nom;
                        }
                        else if (Menu_anims == Menu_anims_unicorn)
                        {
                            is_unicorn = true;
                            animName = "UAnim";
                        }

                        int no_bt = Menu_anims.get_no_button(nom);
                        classe_Anims.launch_anim(animName, no_bt, is_robot, is_unicorn);
                        fermer_menu();
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_anims_dance:
                switch (nom)
                {
                    // The male Main Menu constant has the same string as the female one, so this
                    // case handles both dance sets.
                    case Menu_Anims_Dance_AV_H_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        // Example: in the male set "Rumba" is fourth, which gives
                        // launch_anim("Danse", 4, false, false).
                        int no_bt_dance = Menu_anims_dance.get_no_button(nom);
                        classe_Anims.launch_anim("Danse", no_bt_dance, false, false);
                        fermer_menu();
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_effects:
                switch (nom)
                {
                    case Menu_Effects_bt_Main_Menu:
                        Display_Menu(Menu_main); //retour menu precedent
                        break;
                    case Menu_Effects_bt_OBE:
                        // Reads OBE's toggle state at click time to choose EtherOn or EtherOff.
                        // The Aura, Wings and Ray cases call their launch methods without reading
                        // any toggle.
                        if (Menu_effects.Button_IsOn(Menu_Effects_bt_OBE))
                            classe_obe.EtherOn();
                        else
                            classe_obe.EtherOff();
                        fermer_menu();
                        break;
                    case Menu_Effects_bt_Aura:
                        classe_spells.launch_aura();
                        fermer_menu();
                        break;
                    case Menu_Effects_bt_Wings:
                        classe_spells.launch_wings();
                        fermer_menu();
                        break;
                    case Menu_Effects_bt_Ray:
                        classe_spells.launch_ray();
                        fermer_menu();
                        break;
                    case Menu_Effects_bt_Spells:
                        Display_Menu(Menu_effects_spells);
                        break;
                    default:
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_effets_spells:
                switch (nom)
                {
                    case Menu_EffectsSpells_bt_Main_Menu:
                        Display_Menu(Menu_main); //retour menu precedent
                        break;
                    default:
                        // Positions are 1-based while the spell index is 0-based: the third spell
                        // button gives id_spell 3 and index 2. Turning one spell on first switches
                        // the other spell buttons off.
                        int id_spell = Menu_effects_spells.get_no_button(nom);
                        if (Menu_effects_spells.Button_IsOn(nom))
                        {
                            MAJ_bts_spells(nom);
                            classe_spells.activer_Local_spell_perso(id_spell-1);
                        }
                        else
                        {
                            classe_spells.desactiver_Local_spell_perso();
                        }
                        fermer_menu();
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_mounts:
                switch (nom)
                {
                    case Menu_Mounts_bt_Main_Menu:
                        Display_Menu(Menu_main); //retour menu precedent
                        break;
                    case Menu_Mounts_bt_Vessel:
                        classe_spells.launch_vessel();
                        // Each mount hides its seat button on the main page if it is shown.
                        // init_Main_Menu adds each seat under the same condition as its mount, and
                        // the Great Shuttle seat always, so get_button finds them.
                        if(Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsActif())
                            Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).SetActif(false);
                        fermer_menu();
                        break;
                    case Menu_Mounts_bt_Robot:
                        classe_spells.launch_robot();
                        // Updates the animation page and the main-menu label to match the Robot
                        // mount toggle.
                        MAJ_bt_robot();
                        if (Menu_main.get_button(Menu_Main_bt_Robot_seat).IsActif())
                            Menu_main.get_button(Menu_Main_bt_Robot_seat).SetActif(false);
                        fermer_menu();
                        break;
                    case Menu_Mounts_bt_Shuttle:
                        classe_spells.launch_shuttle();
                        if (Menu_main.get_button(Menu_Main_bt_Shuttle_seat).IsActif())
                            Menu_main.get_button(Menu_Main_bt_Shuttle_seat).SetActif(false);
                        fermer_menu();
                        break;
                    case Menu_Mounts_bt_Unicorn:
                        classe_spells.launch_unicorn();
                        if (Menu_main.get_button(Menu_Main_bt_Unicorn_seat).IsActif())
                            Menu_main.get_button(Menu_Main_bt_Unicorn_seat).SetActif(false);
                        fermer_menu();
                        break;
                    default:
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_quit:
                switch (nom)
                {
                    case Menu_Quit_bt_Cancel:
                        fermer_menu();
                        break;
                    case Menu_Quit_bt_Confirm:
                        Application.Quit();
                        break;
                    default:
                        break;
                }
                break;
            
            case List_bt_menu_Android.type_Menu_SceneTeleport:
                switch (nom)
                {
                    case Menu_SceneTeleport_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    case Menu_Scenes_bt_SceneTeleport_Lofts:
                        Display_Menu(Menu_SceneTeleport_Lofts);
                        break;
                    default:
                        // Before teleporting, a player seated on the vessel leaves it unless they
                        // are the pilot of a vessel in translation. A pilot stays seated, and any
                        // guided tour on that vessel is stopped. The teleport target is the
                        // in-game display name shown on the button.
                        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsOn && vessel_script != null)
                        {
                            VesselController vessel_ctrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                            if (!vessel_ctrler.is_local_player_pilot_of_vesselInTranslation())
                            {
                                vessel_script.OffSeat();
                                MAJ_bt_seat(Menu_Main_bt_Great_Shuttle_seat, false);
                            }
                            else
                            {
                                VisiteGuidee visite_guidee_script = vessel_script.vessel.GetComponent<VisiteGuidee>();
                                if (visite_guidee_script != null)
                                    visite_guidee_script.interrompre_visite();
                            }
                        }
                        scene_ctrler.teleport_to_scene(nom);
                        break;
                }
                break;
            case List_bt_menu_Android.type_Menu_SceneTeleport_lofts:
                switch (nom)
                {
                    case Menu_SceneTeleport_bt_Main_Menu:
                        Display_Menu(Menu_main);
                        break;
                    default:
                        // Handles the vessel the same way as the main teleport page.
                        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsOn && vessel_script != null)
                        {
                            VesselController vessel_ctrler = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                            if (!vessel_ctrler.is_local_player_pilot_of_vesselInTranslation())
                            {
                                vessel_script.OffSeat();
                                MAJ_bt_seat(Menu_Main_bt_Great_Shuttle_seat, false);
                            }
                            else
                            {
                                VisiteGuidee visite_guidee_script = vessel_script.vessel.GetComponent<VisiteGuidee>();
                                if (visite_guidee_script != null)
                                    visite_guidee_script.interrompre_visite();
                            }
                        }
                        scene_ctrler.teleport_to_scene(nom);
                        break;
                }
                break;
            default:
                break;
                
        }
    }

    /// <summary>
    /// Must run before the new options are stored, because each test compares the current flag with
    /// the new one. An item is turned off when it is on and either the new scene drops that item
    /// while the current one allows it, or the new scene drops its whole group. Example: Aura on,
    /// Menu_Aura_actif true, new Aura false, so launch_aura is called. Aura, Wings and mounts are
    /// switched off through the same launch_* calls the menu uses to switch them on.
    /// </summary>
    public void desactiver_spells_si_necessaire(SceneInterfaceProperties options_scene)
    {
        if( (Menu_OBE_actif && !options_scene.Menu_OBE_actif && Menu_effects.Button_IsOn(Menu_Effects_bt_OBE)) ||
            (Menu_effects.Button_IsOn(Menu_Effects_bt_OBE) && !options_scene.Menu_Effects_actif)
            )
        {
            classe_obe.EtherOff();
        }

        if ((Menu_Aura_actif && !options_scene.Menu_Aura_actif && Menu_effects.Button_IsOn(Menu_Effects_bt_Aura)) ||
            (Menu_effects.Button_IsOn(Menu_Effects_bt_Aura) && !options_scene.Menu_Effects_actif))
        {
            classe_spells.launch_aura();
        }

        if ((Menu_Wings_actif && !options_scene.Menu_Wings_actif && Menu_effects.Button_IsOn(Menu_Effects_bt_Wings)) ||
            (Menu_effects.Button_IsOn(Menu_Effects_bt_Wings) && !options_scene.Menu_Effects_actif))
        {
            classe_spells.launch_wings();
        }

        // Spells are tested through the active spell that classe_spells reports, not through a
        // button toggle.
        if ((Menu_Spells_actif && !options_scene.Menu_Spells_actif && classe_spells.getCurrent_spell_Perso_avatar()!=null) ||
            (classe_spells.getCurrent_spell_Perso_avatar() != null && !options_scene.Menu_Effects_actif))
        {
            classe_spells.desactiver_Local_spell_perso();
        }

        if ((Menu_Vessel_actif && !options_scene.Menu_Vessel_actif && Menu_mounts.Button_IsOn(Menu_Mounts_bt_Vessel)) ||
            (Menu_mounts.Button_IsOn(Menu_Mounts_bt_Vessel) && !options_scene.Menu_Mounts_actif))
        {
            classe_spells.launch_vessel();
        }
        if ((Menu_Robot_actif && !options_scene.Menu_Robot_actif && Menu_mounts.Button_IsOn(Menu_Mounts_bt_Robot)) ||
            (Menu_mounts.Button_IsOn(Menu_Mounts_bt_Robot) && !options_scene.Menu_Mounts_actif))
        {
            classe_spells.launch_robot();
        }
        if ((Menu_Shuttle_actif && !options_scene.Menu_Shuttle_actif && Menu_mounts.Button_IsOn(Menu_Mounts_bt_Shuttle)) ||
            (Menu_mounts.Button_IsOn(Menu_Mounts_bt_Shuttle) && !options_scene.Menu_Mounts_actif))
        {
            classe_spells.launch_shuttle();
        }
        if ((Menu_Unicorn_actif && !options_scene.Menu_Unicorn_actif && Menu_mounts.Button_IsOn(Menu_Mounts_bt_Unicorn)) ||
             (Menu_mounts.Button_IsOn(Menu_Mounts_bt_Unicorn) && !options_scene.Menu_Mounts_actif))
        {
            classe_spells.launch_unicorn();
        }
    }

    /// <summary>
    /// Only the SceneTeleport, Anims, Effects and Mounts flags come from the scene; Centralize,
    /// Chat, Time, Home and the other Options flags keep their inspector values. The rebuild at the
    /// end hides the menu panel.
    /// </summary>
    public void MAJ_options_scene(SceneInterfaceProperties options_scene)
    {
        //on desactive ce qui bouge si necessaire (on stocke pas les effets scene precedente en sauvegardant pas les variables options_scene
        desactiver_spells_si_necessaire(options_scene);
        
        //MAJ nouveaux parametres
        Menu_SceneTeleport_actif = options_scene.Menu_SceneTeleport_actif;
        Menu_Anims_actif = options_scene.Menu_Anims_actif;
        Menu_Effects_actif = options_scene.Menu_Effects_actif;

        Menu_OBE_actif = options_scene.Menu_OBE_actif;
        Menu_Aura_actif = options_scene.Menu_Aura_actif;
        Menu_Wings_actif = options_scene.Menu_Wings_actif;
        Menu_Spells_actif = options_scene.Menu_Spells_actif;

        Menu_Mounts_actif = options_scene.Menu_Mounts_actif;
        Menu_Vessel_actif = options_scene.Menu_Vessel_actif;
        Menu_Robot_actif = options_scene.Menu_Robot_actif;
        Menu_Shuttle_actif = options_scene.Menu_Shuttle_actif;
        Menu_Unicorn_actif = options_scene.Menu_Unicorn_actif;

        Reinitialiser_menus_scene();
    }

    /// <summary>
    /// Resetting Current_Menu to the main type makes clicks routed in while the menu is closed,
    /// such as Clic_bt_seat, act as main-menu clicks.
    /// </summary>
    public void fermer_menu()
    {
        interface_globale.set_menu_on(false);
        bt_main_menu.GetComponent<Image>().sprite = image_bt;
        MenuPanelAnim.SetBool("menuOpen", false);
        PanelMenu.SetActive(false);
        Current_Menu = Menu_main.getTypeMenu();
    }

    /// <summary>
    /// Open means the panel is active. Update, MAJ_bt_wings and the centralize replies test this.
    /// </summary>
    private bool menu_ouvert()
    {
        return PanelMenu.activeSelf;
    }

    /// <summary>
    /// The panel is activated before Display_Menu builds the clones, and the menu always opens on
    /// the main page.
    /// </summary>
    public void ouvrir_menu()
    {
        interface_globale.set_menu_on(true);
        bt_main_menu.GetComponent<Image>().sprite = image_bt_clicked;
        PanelMenu.SetActive(true);
        Display_Menu(Menu_main);
        MenuPanelAnim.SetBool("menuOpen", true);
    }

    /// <summary>
    /// Keeps the joystick panel, its button sprite and InterfaceGlobalController in step.
    /// </summary>
    public void ouvrir_joystick()
    {
        PanelJoystick.SetActive(true);
        interface_globale.set_joystick_on(true);
        bt_joystick.GetComponent<Image>().sprite = image_bt_clicked;
    }

    public void fermer_joystick()
    {
        PanelJoystick.SetActive(false);
        interface_globale.set_joystick_on(false);
        bt_joystick.GetComponent<Image>().sprite = image_bt;
    }
    #endregion

    #region EVENTS
    /// <summary>
    /// Toggles the menu from the panel's active state, the same state menu_ouvert reports.
    /// </summary>
    public void Menu_Button_Click()
    {
        if (PanelMenu.activeSelf)
        {
            fermer_menu();
        }
        else
        {
            ouvrir_menu();
        }
    }

    /// <summary>
    /// Toggles the joystick panel the same way, from its active state.
    /// </summary>
    public void Jojstick_Button_Click()
    {
        if (PanelJoystick.activeSelf)
        {
            fermer_joystick();
        }
        else
        {
            ouvrir_joystick();
        }
    }
    #endregion
}
