/*
 * Builds and runs the local player's menu bar. Each menu is kept as an in-memory list of
 * Button_menu entries, and Display_Menu turns one list into UI buttons by cloning a template
 * object for each active entry. Start first reads helper components from the player, camera and
 * network objects. It then fills the lists from the inspector flags and the player's levelCod,
 * hides every panel except the main one, and draws the main menu. ButtonClicked takes a menu type
 * code and a button name, and from those opens sub-panels, starts animations, effects and mounts,
 * or teleports to another scene. Other scripts call the public MAJ_ methods to keep seat buttons,
 * anims lists and effect states in step with the world, and MAJ_options_scene rebuilds the menus
 * when a scene's options change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Le script de gestion de tous les menus
/// </summary>
public class InterfaceMenuController : MonoBehaviour
{
    /// <summary>
    /// Inspector switches read by the init_ methods: when a flag is false, the matching entry or
    /// panel is left out of the built menu. MAJ_options_scene overwrites the teleport, anims,
    /// effects and mounts flags from the scene options; Chat, Options, Centralize, Home and the
    /// option sub-flags keep their inspector values.
    /// </summary>
    [Header("Menu Centralize")]
    public bool Menu_Centralize_actif = false;
    
    [Header("Menu Chat")]
    public bool Menu_Chat_actif = false;
    
    [Header("Menu SceneTeleport")]
    public bool Menu_SceneTeleport_actif = false;
    
    [Header("Menu Options")]
    public bool Menu_Options_actif = false;
    /// <summary>
    /// These option sub-flags only show or hide fixed panels inside the Options window, in
    /// init_Menu_Option. The ListPlayersPicture, InitPositionVessels and spellkeysUnitor panels
    /// also need check_player_rights to pass.
    /// </summary>
    public bool Menu_Time_actif = false;
    public bool Menu_Profile_actif = false;
    public bool Menu_PlayersPicture_actif = false;
    public bool Menu_ListPlayersPicture_actif = false;
    public bool Menu_InitPositionVessels_actif = false;
    public bool Menu_spellkeysUnitor_actif = false;

    [Header("Menu Anims")]
    public bool Menu_Anims_actif = false; 
    
    [Header("Menu Effects")]
    public bool Menu_Effects_actif = false;
    /// <summary>
    /// Per-effect flags. A true flag only makes init_Effects_Menu add a button, and Ray also needs
    /// check_player_rights. desactiver_spells_si_necessaire compares these flags with the incoming
    /// scene's options before MAJ_options_scene overwrites them.
    /// </summary>
    public bool Menu_OBE_actif = false;
    public bool Menu_Aura_actif = false;
    public bool Menu_Wings_actif = false;
    public bool Menu_Spells_actif = false;
    public bool Menu_Ray_actif = false;

    [Header("Menu Mounts")]
    public bool Menu_Mounts_actif = false;
    /// <summary>
    /// Per-mount flags decide the Mounts entries. The Robot, Shuttle and Unicorn flags also make
    /// init_Main_Menu add their seat buttons, the robot seat only when check_player_rights passes;
    /// the Vessel flag has no effect on the Great Shuttle seat.
    /// </summary>
    public bool Menu_Vessel_actif = false;
    public bool Menu_Robot_actif = false;
    public bool Menu_Shuttle_actif = false;
    public bool Menu_Unicorn_actif = false;

    [Header("Menu Home")]
    public bool Menu_Home_actif = false;

    [Header("  ")]
    public GameObject local_player;
    public GameObject main_camera;
    public GameObject network_controller;
    public ChatController controler_chat;

    /// <summary>
    /// Helper components fetched once in Start. vessel_script is the exception: it stays null until
    /// setVesselScript is called, which is why each use of it below is null-checked.
    /// </summary>
    private obe classe_obe;
    private InterfaceAnimsController classe_Anims;
    private DB_PersonalSpells_03 classe_spells;
    private SkyboxSwitch classe_time;
    private PierreDeFoyer classe_home;
    private DB_Centralize classe_centralize;
    private DB_VesselSeatsManagement_02 vessel_script;
    private MultiSceneControler scene_ctrler;

    /// <summary>
    /// Each menu panel pairs with a button template. Display_Menu clones the template into the
    /// template's own parent, so that parent is the container a menu's buttons are drawn into and
    /// cleared from.
    /// </summary>
    public GameObject Panel_MenuMain;
    public GameObject Button_Template_MenuMain;

    public GameObject Panel_MenuAnims;
    public Text MenuAnims_title;
    public GameObject Button_Template_MenuAnims;

    public GameObject Panel_MenuMounts;
    public GameObject Button_Template_MenuMounts;

    public GameObject Panel_MenuEffects;
    public GameObject Button_Template_MenuEffects;
    /// <summary>
    /// One scrollbar serves both the Effects list and the Spells list; Display_Menu shows it when
    /// the drawn list holds more than four entries.
    /// </summary>
    public GameObject Scrollbar_effects;

    public GameObject Panel_MenuCentralize;
    public GameObject panel_centralize_list;
    public GameObject Button_Template_MenuCentralize;
    public GameObject Scrollbar_centralize;

    public GameObject Panel_MenuSceneTeleport;
    public GameObject Button_Template_MenuSceneTeleport;
    public GameObject Scrollbar_teleport;

    public GameObject Panel_AccessScene;
    public GameObject Button_Template_AccessScene;

    /// <summary>
    /// Options window objects. The TXT_ fields are labels whose colour the toggle methods near the
    /// end switch between pale cyan (0.788, 1, 1) and orange (1, 0.64, 0); orange marks the related
    /// panel or flag as active.
    /// </summary>
    public GameObject Panel_MenuOptions;
    public  GameObject Panel_MenuOptions_Time;
    public GameObject Panel_MenuOptions_profile;
    public GameObject TXT_Button_MenuOptions_profile;
    public GameObject Panel_profile;
    public GameObject Panel_MenuOptions_photoplayer;
    public GameObject Panel_photoplayer;
    public Toggle Panel_MenuOptions_photoplayer_toogle;
    public GameObject Panel_MenuOptions_Allphotoplayer;
    public GameObject TXT_Button_Allphotoplayer;
    public GameObject Panel_List_Allphotoplayer;
    public Toggle Panel_List_Allphotoplayer_toogle_modegame;
    public Text Titre_Panel_Allphotoplayer;
    public GameObject Panel_profile_player_Template;
    public GameObject Panel_MenuOptions_init_vessels;
    public GameObject TXT_Button_MenuOptions_List_vessels;
    public GameObject Panel_List_vessels;
    public GameObject Button_Template_MenuInitPosVessel;
    public GameObject Panel_MenuOptions_spellkeys;
    public GameObject TXT_Button_MenuOptions_spellkeys;

    public GameObject Panel_Chat;

    public GameObject Panel_IA;
    public GameObject Panel_IAMessage;

    public GameObject Panel_Vestiaire;

    public GameObject Panel_Confirm;
    public GameObject Button_Template_MenuConfirm;

    /// <summary>
    /// A menu as a list of Button_menu entries plus a title and a type code. The type constants
    /// double as the menu_parent code handled by ButtonClicked and the selector in Display_Menu, so
    /// a new menu needs a constant and a case in both switches. Lookups match on Name, and the
    /// first entry wins when names repeat.
    /// </summary>
    private class List_bt_menu : List<Button_menu>
    {
        public const int type_Menu_main = 1;
        public const int type_Menu_centralize = 2;
        public const int type_Menu_anims = 3;
        public const int type_Menu_anims_dance = 4;
        public const int type_Menu_effects = 5;
        public const int type_Menu_mounts = 6;
        public const int type_Menu_quit_confirm = 7;
        public const int type_Menu_init_pos_vessels = 8;
        public const int type_Menu_effets_spells = 9;
        public const int type_Menu_SceneTeleport = 10;
        public const int type_Menu_SceneTeleport_lofts = 11;
        public const int type_Menu_AccessScene = 12;
        
        private int type_menu;
        private string title = string.Empty;

        public List_bt_menu()
        {
            
        }

        public void Add_bt_menu(Button_menu bt)
        {
            this.Add(bt);
        }

        /// <summary>
        /// Creates a visible, off button. Colour-type buttons get " On" appended to their text, so
        /// "Aura" is displayed as "Aura On" while Name stays "Aura" for lookups; other types
        /// display the name unchanged.
        /// </summary>
        public void Add_bt_menu(string name, int type)
        {
            string txt = name;
            
            if (type == Button_menu.type_button_couleur)
            {
                txt = txt + " On";
            }

            this.Add(new Button_menu
            {
                Name = name,
                Text = txt,
                IsOn = false,
                Type = type,
                Actif = true,
                Text_origine = string.Empty
            });
        }

        /// <summary>
        /// Same as the two-argument form, except that actif decides whether Display_Menu draws the
        /// button. init_Anims_robot_Menu passes false to keep Jump and Wave hidden until MAJ_anims
        /// or MAJ_bt_robot enables them.
        /// </summary>
        public void Add_bt_menu(string name, int type, bool actif)
        {
            string txt = name;
            
            if (type == Button_menu.type_button_couleur)
            {
                txt = txt + " On";
            }

            this.Add(new Button_menu
            {
                Name = name,
                Text = txt,
                IsOn = false,
                Type = type,
                Actif = actif,
                Text_origine = string.Empty
            });
        }

        /// <summary>
        /// Form used for the seat buttons. Text is the plain name with no " On" suffix, and
        /// Text_origine holds the extra label ("Seat" in init_Main_Menu). The on-state is passed to
        /// SetIsOn as well as to the initializer, so the button's own on-state handling runs at
        /// creation.
        /// </summary>
        public void Add_bt_menu(string name, string txt_origine, bool ison, int type, bool actif)
        {
            Button_menu bt_menu = new Button_menu
            {
                Name = name,
                Text = name,
                IsOn = ison,
                Type = type,
                Actif = actif,
                Text_origine = txt_origine
            };
            
            bt_menu.SetIsOn(ison);
            
            this.Add(bt_menu);
        }

        /// <summary>
        /// Returns false both when the button is off and when no button of that name exists.
        /// Callers can therefore test optional buttons such as OBE without a null check.
        /// </summary>
        public bool Button_IsOn(string name)
        {
            bool is_on = false;

            Button_menu bt_menu = this.get_button(name);

            if (bt_menu != null)
            {
                is_on = bt_menu.IsOn;
            }
            
            return is_on;
        }

        /// <summary>
        /// Linear search for the first entry whose Name equals the argument exactly (ordinal,
        /// case-sensitive); returns null when none matches. The argument must be non-null because
        /// Equals is called on it.
        /// </summary>
        public Button_menu get_button(string name)
        {
            foreach (Button_menu bt in this)
            {
                if (name.Equals(bt.Name))
                {
                    return bt;
                }
            }

            return null;
        }

        /// <summary>
        /// Positions are 1-based: in the robot list "Cercle" gives 1 and "Turn" gives 11, and a
        /// missing name gives -1. Hidden entries count too, so Jump keeps position 8 while
        /// inactive. The animation and spell numbers that ButtonClicked sends therefore depend on
        /// the order entries were added.
        /// </summary>
        public int get_no_button(string name)
        {
            int i = 0;
            
            foreach (Button_menu bt in this)
            {
                if (name.Equals(bt.Name))
                {
                    return i+1;
                }
                
                i++;
            }
            
            return -1;
        }

        public void setTitle(string text)
        {
            this.title = text;
        }

        public string getTitle()
        {
            return this.title;
        }

        public void setTypeMenu(int t)
        {
            this.type_menu = t;
        }

        public int getTypeMenu()
        {
            return this.type_menu;
        }
        
        /// <summary>
        /// Empties this list in place. Another list holding the same Button_menu objects keeps
        /// them.
        /// </summary>
        public void clear_menu() {
            this.Clear();
        }
    }

    /// <summary>
    /// Main-menu button names. ButtonClicked and check_player_rights both match on them, so
    /// renaming one changes the label and the routing together.
    /// </summary>
    public const string Menu_Main_bt_Chat = "Chat";
    public const string Menu_Main_bt_Centralize = "Centralize";
    public const string Menu_Main_bt_SceneTeleport = "Scenes";
    public const string Menu_Main_bt_Options = "Options";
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
    public const string Menu_Main_bt_Home = "Home";
    public const string Menu_Main_bt_Quit = "Quit";

    /// <summary>
    /// These keys only gate Options panels through check_player_rights; no button is ever created
    /// with these names.
    /// </summary>
    public const string Menu_Options_list_AllplayersProfile = "AllPlayersProfile";
    public const string Menu_Options_bt_init_vessels = "InitVessels";
    public const string Menu_Options_spellkeysUnitor = "SpellkeysUnitor";

    /// <summary>
    /// "Lofts" serves both as a label and as a routing key in the Scenes menu.
    /// </summary>
    public const string Menu_Scenes_bt_SceneTeleport_Lofts = "Lofts";
    
    public const string Menu_AccessScene_bt_Cancel = "Cancel";
    public const string Menu_AccessScene_bt_Confirm = "Ok";

    public const string Menu_Effects_bt_OBE = "OBE";
    public const string Menu_Effects_bt_Aura = "Aura";
    public const string Menu_Effects_bt_Wings = "Wings";
    public const string Menu_Effects_bt_Spells = "Spells";
    public const string Menu_Effects_bt_Ray = "Ray";

    public const string Menu_Mounts_bt_Vessel = "Vessel";
    public const string Menu_Mounts_bt_Robot = "Robot";
    public const string Menu_Mounts_bt_Shuttle = "Shuttle";
    public const string Menu_Mounts_bt_Unicorn = "Unicorn";

    /// <summary>
    /// Robot anim names. The order they are added in init_Anims_robot_Menu, not these constants,
    /// decides the number sent to launch_anim.
    /// </summary>
    public const string Menu_Anims_bt_Cercle = "Cercle";
    public const string Menu_Anims_bt_Connect = "Connect";
    public const string Menu_Anims_bt_Dance_1 = "Dance 1";
    public const string Menu_Anims_bt_Dance_2 = "Dance 2";
    public const string Menu_Anims_bt_Danse_3 = "Dance 3";
    public const string Menu_Anims_bt_Double_Flip = "Double Flip";
    public const string Menu_Anims_bt_Lotus = "Lotus";
    public const string Menu_Anims_bt_Jump = "Jump";
    public const string Menu_Anims_bt_Sleep = "Sleep";
    public const string Menu_Anims_bt_Transat = "Transat";
    public const string Menu_Anims_bt_Turn = "Turn";
    public const string Menu_Anims_bt_Wave = "Wave";

    public const string Menu_Anims_UN_bt_Anim1 = "Rear Up";
    public const string Menu_Anims_UN_bt_Anim2 = "Rear Up 2";
    public const string Menu_Anims_UN_bt_Anim3 = "Reverence";
    public const string Menu_Anims_UN_bt_Anim4 = "Reverence 2";

    public const string Menu_Anims_AV_bt_Anim1 = "Dance";
    public const string Menu_Anims_AV_bt_Anim2 = "Blow Kiss";
    public const string Menu_Anims_AV_bt_Anim3 = "Head No";
    public const string Menu_Anims_AV_bt_Anim4 = "Head Yes";
    public const string Menu_Anims_AV_bt_Anim5 = "Idle Question";
    public const string Menu_Anims_AV_bt_Anim6 = "Kneel";
    public const string Menu_Anims_AV_bt_Anim7 = "Wave";
    public const string Menu_Anims_AV_bt_Anim8 = "Lotus Medit";
    public const string Menu_Anims_AV_bt_Anim9 = "Turn";
    public const string Menu_Anims_AV_bt_Anim10 = "Circle";
    
    /// <summary>
    /// Dance names for avatarGenre "M" and for any other value. Several names appear in both lists
    /// at different positions: "Salsa" is 1 in the first list and 2 in the second.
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

    public const string Menu_Confirm_Quit_bt_Cancel = "Cancel";
    public const string Menu_Confirm_Quit_bt_Confirm = "Confirm";

    /// <summary>
    /// Menu_main, Menu_effects and Menu_mounts are replaced by new lists each time they are
    /// rebuilt. The other lists are cleared and refilled in place, or filled once in Start.
    /// </summary>
    private List_bt_menu Menu_main = new List_bt_menu();
    private List_bt_menu Menu_init_pos_vessels = new List_bt_menu();
    /// <summary>
    /// Menu_anims has no list of its own. It points at the robot, unicorn or avatar list, chosen by
    /// MAJ_anims, MAJ_bt_robot or MAJ_bt_unicorn, and it stays null until one of these runs.
    /// Drawing the anims type therefore has to come after one of those calls.
    /// </summary>
    private List_bt_menu Menu_anims;
    private List_bt_menu Menu_anims_robot = new List_bt_menu();
    private List_bt_menu Menu_anims_unicorn = new List_bt_menu();
    private List_bt_menu Menu_anims_avatar = new List_bt_menu();
    private List_bt_menu Menu_anims_dance = new List_bt_menu();
    private List_bt_menu Menu_centralize = new List_bt_menu();
    private List_bt_menu Menu_SceneTeleport = new List_bt_menu();
    private List_bt_menu Menu_SceneTeleport_Lofts = new List_bt_menu();
    private List_bt_menu Menu_AccessScene = new List_bt_menu();
    private List_bt_menu Menu_effects = new List_bt_menu();
    private List_bt_menu Menu_effects_spells = new List_bt_menu();
    private List_bt_menu Menu_mounts = new List_bt_menu();
    private List_bt_menu Menu_Quit_Confirm = new List_bt_menu();
    
    /// <summary>
    /// Player records shared by the Centralize menu and the profiles list. launch_menu_centralize
    /// and init_Panel_List_Allphotosplayer both clear it, so get_player_in_list searches whichever
    /// set was loaded last.
    /// </summary>
    private List<Player> playerList = new List<Player>();

    /// <summary>
    /// Name of the flying object the player sits on. MAJ_bt_seat_vehicule sets it, the Object seat
    /// click looks it up with GameObject.Find, and it is cleared once OffSeat has been called.
    /// </summary>
    private string nom_vehicule = string.Empty;

    /// <summary>
    /// Copy of StaticSwitches.levelCode taken in Start. check_player_rights compares against this
    /// copy, so a later change to the static value is not seen here.
    /// </summary>
    private string levelCod;

    // ------------------ Start --------------------

    void Start()
    {
        // levelCod has to be read before the init_ calls below, because init_Main_Menu,
        // init_Menu_Option, init_Effects_Menu and init_Mounts_Menu all consult
        // check_player_rights.
        levelCod = StaticSwitches.levelCode;
        
        // Components are fetched before the menus are built because init_menu_Spells already asks
        // classe_spells for the player's spell names.
        classe_obe = local_player.GetComponent<obe>();
        classe_Anims = local_player.GetComponent<InterfaceAnimsController>();
        classe_spells = local_player.GetComponent<DB_PersonalSpells_03>();
        classe_time = main_camera.GetComponent<SkyboxSwitch>();
        classe_home = local_player.GetComponent<PierreDeFoyer>();
        classe_centralize = local_player.GetComponent<DB_Centralize>();
        scene_ctrler = network_controller.GetComponent<MultiSceneControler>();
        
        // The anims, dance and spell lists are filled here and nowhere else in this class. Main,
        // Effects and Mounts are rebuilt again by Reinitialiser_menus_scene.
        init_Main_Menu();                           // parametrage du menu final
        init_Menu_Option();                         // parametrage des options de configuration
        init_Centralize_Menu();                     // parametrage du menu Centralize
        init_Anims_robot_Menu();                    // parametrage du menu Anims du robot
        init_Anims_unicorn_Menu();
        init_Anims_avatar_Menu();                   // parametrage du menu Anims de l'avatar
        init_Anims_dance_avatar_Menu();             // parametrage du sous-menu Anims Danses de l'avatar
        init_Effects_Menu();                        // parametrage du menu Effects
        init_menu_Spells();                         // parametrage des boutons des spells
        init_Mounts_Menu();                         // parametrage du menu Mounts

        // On cache tous les panels
        Panel_MenuMain.SetActive(true);
        // All other panels start hidden, matching the entry buttons just built, which start off.
        Panel_MenuAnims.SetActive(false);
        Panel_MenuEffects.SetActive(false);
        Panel_MenuMounts.SetActive(false);
        Panel_MenuCentralize.SetActive(false);
        Panel_MenuSceneTeleport.SetActive(false);
        Panel_List_Allphotoplayer.SetActive(false);
        Panel_MenuOptions.SetActive(false);
        Panel_List_vessels.SetActive(false);
        Panel_Chat.SetActive(false);
        Panel_Confirm.SetActive(false);
        Panel_AccessScene.SetActive(false);
        Panel_IA.SetActive(false);
        Panel_IAMessage.SetActive(false);
        Panel_Vestiaire.SetActive(false);

        // On initialise l'interface menu principale personage
        this.Display_Menu(List_bt_menu.type_Menu_main);
    }

    /// <summary>
    /// Called after the scene options change. It rebuilds only Main, Effects and Mounts, reusing
    /// seat, effect and mount buttons that already exist so their state survives. It then reselects
    /// and redraws the anims list for the current mount, hides the sub-panels, and returns to the
    /// main menu.
    /// </summary>
    public void Reinitialiser_menus_scene()
    {
        init_Main_Menu();                           // parametrage du menu final
        init_Effects_Menu();                        // parametrage du menu Effects
        init_Mounts_Menu();                         // parametrage du menu Mounts
        // MAJ_anims sets Menu_anims again from LinkedToRobot and LinkedToUnicorn and draws it,
        // before the anims panel is hidden below.
        this.MAJ_anims();

        // On cache tous les panels
        Panel_MenuMain.SetActive(true);
        Panel_MenuAnims.SetActive(false);
        Panel_MenuEffects.SetActive(false);
        Panel_MenuMounts.SetActive(false);
        Panel_MenuCentralize.SetActive(false);
        Panel_List_Allphotoplayer.SetActive(false);
        Panel_MenuOptions.SetActive(false);
        Panel_List_vessels.SetActive(false);
        Panel_Chat.SetActive(false);
        Panel_Confirm.SetActive(false);
        Panel_AccessScene.SetActive(false);
        Panel_IA.SetActive(false);
        Panel_IAMessage.SetActive(false);
        Panel_Vestiaire.SetActive(false);

        this.Display_Menu(List_bt_menu.type_Menu_main);
    }
    
    // ----------------- Main_Menu ------------------

    void init_Main_Menu()
    {
        // Menu principal
        List_bt_menu new_main = new List_bt_menu();

        // Builds into a fresh list and swaps it in at the end, so the seat buttons can still be
        // looked up in the old Menu_main while the new one is filled. Entries appear in the order
        // they are added: Chat, Options, Centralize, Scenes, Player Anims, Effects, Mounts, the
        // seat buttons, Home, then Quit.
        new_main.setTitle("Menu");
        new_main.setTypeMenu(List_bt_menu.type_Menu_main);
        
        if (Menu_Chat_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Chat, Button_menu.type_button_actif);
        }

        if (Menu_Options_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Options, Button_menu.type_button_actif);
        }
        
        if (Menu_Centralize_actif)
        {
            // Centralize needs both its flag and check_player_rights. With the flag on but
            // levelCod neither equal to "111111" nor containing "01Reg", the entry is left out.
            if (this.check_player_rights(Menu_Main_bt_Centralize))
            {
                new_main.Add_bt_menu(Menu_Main_bt_Centralize, Button_menu.type_button_actif);
            }
        }
        
        if (Menu_SceneTeleport_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_SceneTeleport, Button_menu.type_button_actif);
        }
        
        if (Menu_Anims_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Player_Anims, Button_menu.type_button_actif);
        }

        if (Menu_Effects_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Effects, Button_menu.type_button_actif);
        }

        if (Menu_Mounts_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Mounts, Button_menu.type_button_actif);
        }
        
        if (this.Menu_Robot_actif)
        {
            if (this.check_player_rights(Menu_Mounts_bt_Robot))
            {
                // Reusing the old Button_menu object keeps its IsOn and Actif values across a
                // rebuild, so a player who is already seated keeps a visible seat button. Only
                // when no such button exists yet is a new hidden "Seat" button created in the on
                // state.
                Button_menu button_robot_seat_temp = this.Menu_main.get_button(Menu_Main_bt_Robot_seat);

                if (button_robot_seat_temp != null)
                {
                    new_main.Add(button_robot_seat_temp);
                }
                else
                {
                    new_main.Add_bt_menu(Menu_Main_bt_Robot_seat, "Seat", true, Button_menu.type_button_couleur, false);
                }
            }
        }

        if (this.Menu_Shuttle_actif)
        {
            Button_menu button_shuttle_seat_temp = this.Menu_main.get_button(Menu_Main_bt_Shuttle_seat);

            if (button_shuttle_seat_temp != null)
            {
                new_main.Add(button_shuttle_seat_temp);
            }
            else
            {
                new_main.Add_bt_menu(Menu_Main_bt_Shuttle_seat, "Seat", true, Button_menu.type_button_couleur, false);
            }
        }
        
        if (Menu_Unicorn_actif)
        {
            Button_menu button_unicorn_seat_temp = this.Menu_main.get_button(Menu_Main_bt_Unicorn_seat);

            if (button_unicorn_seat_temp != null)
            {
                new_main.Add(button_unicorn_seat_temp);
            }
            else
            {
                new_main.Add_bt_menu(Menu_Main_bt_Unicorn_seat, "Seat", true, Button_menu.type_button_couleur, false);
            }
        }
        
        // Je fais en sorte de retrouver l'état et le texte original du bouton vaisseau
        Button_menu button_vessel_seat_temp = this.Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat);

        // Unlike the other seats, the Great Shuttle and Object seat buttons are added with no flag
        // check. They stay hidden until MAJ_bt_seatOff makes them visible.
        if (button_vessel_seat_temp != null)
        {
            new_main.Add(button_vessel_seat_temp);
        }
        else
        {
            new_main.Add_bt_menu(Menu_Main_bt_Great_Shuttle_seat, "Seat", true, Button_menu.type_button_couleur, false);
        }

        // Je fais en sorte de retrouver l'état et le texte original du bouton FlyingObject
        Button_menu button_fo_seat_temp = this.Menu_main.get_button(Menu_Main_bt_FlyingObject_seat);

        if (button_fo_seat_temp != null)
        {
            new_main.Add(button_fo_seat_temp);
        }
        else
        {
            new_main.Add_bt_menu(Menu_Main_bt_FlyingObject_seat, "Seat", true, Button_menu.type_button_couleur, false);
        }

        if (this.Menu_Home_actif)
        {
            new_main.Add_bt_menu(Menu_Main_bt_Home, Button_menu.type_button_action);
        }

        // The old list is cleared only after every reused button has been copied into new_main.
        // Clearing removes the references from the old list only, so the shared objects stay in
        // new_main.
        this.Menu_main.clear_menu();
        this.Menu_main = new_main;
        // Quit is appended after the swap, so it is the last main-menu entry whatever the flags
        // are.
        this.Menu_main.Add_bt_menu(Menu_Main_bt_Quit, Button_menu.type_button_action);
    }
    
    // ------------ Option_menu ---------------

    void init_Menu_Option()
    {
        // Only shows or hides fixed panels inside the Options window; no List_bt_menu is built.
        // Each gated panel needs both its flag and check_player_rights and is hidden if either
        // fails. This runs only from Start, so later flag changes are not applied here.
        if (this.Menu_Time_actif)
        {
            this.Panel_MenuOptions_Time.SetActive(true);
        }
        else
        {
            this.Panel_MenuOptions_Time.SetActive(false);
        }
        
        if (this.Menu_Profile_actif)
        {
            this.Panel_MenuOptions_profile.SetActive(true);
        }
        else
        {
            this.Panel_MenuOptions_profile.SetActive(false);
        }

        if (this.Menu_PlayersPicture_actif)
        {
            this.Panel_MenuOptions_photoplayer.SetActive(true);
        }
        else
        {
            this.Panel_MenuOptions_photoplayer.SetActive(false);
        }
        
        if (this.Menu_ListPlayersPicture_actif)
        {
            if (this.check_player_rights(Menu_Options_list_AllplayersProfile))
            {
                this.Panel_MenuOptions_Allphotoplayer.SetActive(true);
            }
            else
            {
                this.Panel_MenuOptions_Allphotoplayer.SetActive(false);
            }
        }
        else
        {
            this.Panel_MenuOptions_Allphotoplayer.SetActive(false);
        }
        
        if (this.Menu_InitPositionVessels_actif)
        {
            if (this.check_player_rights(Menu_Options_bt_init_vessels))
            {
                this.Panel_MenuOptions_init_vessels.SetActive(true);
            }
            else
            {
                this.Panel_MenuOptions_init_vessels.SetActive(false);
            }
        }
        else
        {
            this.Panel_MenuOptions_init_vessels.SetActive(false);
        }
        
        if (this.Menu_spellkeysUnitor_actif)
        {
            if (this.check_player_rights(Menu_Options_spellkeysUnitor))
            {
                this.Panel_MenuOptions_spellkeys.SetActive(true);
            }
            else
            {
                this.Panel_MenuOptions_spellkeys.SetActive(false);
            }
        }
        else
        {
            this.Panel_MenuOptions_spellkeys.SetActive(false);
        }
    }

    // --------------- Anims Menu -------------------
    
    void init_Anims_robot_Menu()
    {
        // Menu Anims Robot
        Menu_anims_robot.setTitle(Menu_Main_bt_Robot_Anims);
        // Robot anims are added once and never cleared. Their order sets the number sent to
        // launch_anim; for example Lotus is 7.
        Menu_anims_robot.setTypeMenu(List_bt_menu.type_Menu_anims);

        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Cercle, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Connect, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Dance_1, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Dance_2, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Danse_3, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Double_Flip, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Lotus, Button_menu.type_button_action);
        
        // "Jump" inactif au depart
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Jump, Button_menu.type_button_action, false);
        
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Sleep, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Transat, Button_menu.type_button_action);
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Turn, Button_menu.type_button_action);
        
        // "Wave" inactif au depart
        Menu_anims_robot.Add_bt_menu(Menu_Anims_bt_Wave, Button_menu.type_button_action, false);
    }
    
    void init_Anims_unicorn_Menu()
    {
        // Menu Anims Unicorn
        Menu_anims_unicorn.setTitle(Menu_Main_bt_Unicorn_Anims);
        Menu_anims_unicorn.setTypeMenu(List_bt_menu.type_Menu_anims);

        // Four unicorn anims, numbered 1 ("Rear Up") to 4 ("Reverence 2"). ButtonClicked sends
        // these numbers with the type "UAnim".
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim1, Button_menu.type_button_action);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim2, Button_menu.type_button_action);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim3, Button_menu.type_button_action);
        Menu_anims_unicorn.Add_bt_menu(Menu_Anims_UN_bt_Anim4, Button_menu.type_button_action);
    }

    void init_Anims_avatar_Menu()
    {
        // Menu Anims Avatar
        Menu_anims_avatar.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_avatar.setTypeMenu(List_bt_menu.type_Menu_anims);

        // "Dance" (Anim1) comes first. ButtonClicked intercepts it to open the dance list instead
        // of sending an animation, so only the entries at positions 2 to 10 reach launch_anim.
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim1, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim2, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim3, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim4, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim5, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim6, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim7, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim8, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim9, Button_menu.type_button_action);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim10, Button_menu.type_button_action);
    }

    // --------------- Effects Menu -------------------

    /// <summary>
    /// Reprend le bouton deja existant dans l'ancien menu (pour garder son etat), sinon en cree un nouveau.
    /// </summary>
    private void reprendre_ou_creer_bouton(List_bt_menu nouveau_menu, List_bt_menu ancien_menu, string nom_bt, int type)
    {
        // Looking the name up in the previous list keeps the same Button_menu instance, so an
        // effect or mount that was on before a rebuild still shows as on afterwards. A name absent
        // from the old list gets a new, off button of the given type.
        Button_menu bt_existant = ancien_menu.get_button(nom_bt);

        if (bt_existant != null)
        {
            nouveau_menu.Add(bt_existant);
        }
        else
        {
            nouveau_menu.Add_bt_menu(nom_bt, type);
        }
    }

    /// <summary>
    /// Rebuilds Effects from the current flags, taking existing buttons over through
    /// reprendre_ou_creer_bouton. Spells is an action button that only opens the spell list; OBE,
    /// Aura, Wings and Ray are colour buttons that keep an on-state.
    /// </summary>
    void init_Effects_Menu()
    {
        // Menu Effects
        List_bt_menu new_effects = new List_bt_menu();

        new_effects.setTitle(Menu_Main_bt_Effects);
        new_effects.setTypeMenu(List_bt_menu.type_Menu_effects);

        if (this.Menu_OBE_actif)
        {
            this.reprendre_ou_creer_bouton(new_effects, this.Menu_effects, Menu_Effects_bt_OBE, Button_menu.type_button_couleur);
        }

        if (this.Menu_Aura_actif)
        {
            this.reprendre_ou_creer_bouton(new_effects, this.Menu_effects, Menu_Effects_bt_Aura, Button_menu.type_button_couleur);
        }

        if (this.Menu_Wings_actif)
        {
            this.reprendre_ou_creer_bouton(new_effects, this.Menu_effects, Menu_Effects_bt_Wings, Button_menu.type_button_couleur);
        }

        // The condition short-circuits, so check_player_rights is not called while the Ray flag is
        // off.
        if (this.Menu_Ray_actif && this.check_player_rights(Menu_Effects_bt_Ray))
        {
            this.reprendre_ou_creer_bouton(new_effects, this.Menu_effects, Menu_Effects_bt_Ray, Button_menu.type_button_couleur);
        }

        if (this.Menu_Spells_actif)
        {
            this.reprendre_ou_creer_bouton(new_effects, this.Menu_effects, Menu_Effects_bt_Spells, Button_menu.type_button_action);
        }

        // As in init_Main_Menu, the old list is cleared only after its buttons have been taken
        // over.
        this.Menu_effects.clear_menu();
        this.Menu_effects = new_effects;
    }

    void init_menu_Spells()
    {
        // un bouton par spell personnel du joueur local
        String[] noms_spells = this.classe_spells.get_liste_noms_spells_perso_localplayer();

        // Adds one colour button per spell name returned for the local player, in the order
        // returned. Each button's position becomes the 1-based spell number in ButtonClicked, so
        // the first name maps to index 0 in activer_Local_spell_perso.
        foreach (String nom_spell in noms_spells)
        {
            this.Menu_effects_spells.Add_bt_menu(nom_spell, Button_menu.type_button_couleur);
        }
    }

    // --------------- Mounts Menu -------------------

    void init_Mounts_Menu()
    {
        // Menu Mounts
        List_bt_menu new_mounts = new List_bt_menu();

        // Same rebuild pattern as init_Effects_Menu. Vessel and Robot also require
        // check_player_rights, while Shuttle and Unicorn need only their flag. All four are colour
        // buttons whose on-state desactiver_spells_si_necessaire reads.
        new_mounts.setTitle(Menu_Main_bt_Mounts);
        new_mounts.setTypeMenu(List_bt_menu.type_Menu_mounts);

        if (this.Menu_Vessel_actif && this.check_player_rights(Menu_Mounts_bt_Vessel))
        {
            this.reprendre_ou_creer_bouton(new_mounts, this.Menu_mounts, Menu_Mounts_bt_Vessel, Button_menu.type_button_couleur);
        }

        if (this.Menu_Robot_actif && this.check_player_rights(Menu_Mounts_bt_Robot))
        {
            this.reprendre_ou_creer_bouton(new_mounts, this.Menu_mounts, Menu_Mounts_bt_Robot, Button_menu.type_button_couleur);
        }

        if (this.Menu_Shuttle_actif)
        {
            this.reprendre_ou_creer_bouton(new_mounts, this.Menu_mounts, Menu_Mounts_bt_Shuttle, Button_menu.type_button_couleur);
        }

        if (this.Menu_Unicorn_actif)
        {
            this.reprendre_ou_creer_bouton(new_mounts, this.Menu_mounts, Menu_Mounts_bt_Unicorn, Button_menu.type_button_couleur);
        }

        this.Menu_mounts.clear_menu();
        this.Menu_mounts = new_mounts;
    }

    void init_Anims_dance_avatar_Menu()
    {
        // Menu Anims Avatar dance
        Menu_anims_dance.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_dance.setTypeMenu(List_bt_menu.type_Menu_anims_dance);

        // Only the exact value "M" selects the twelve-entry list; any other value selects the
        // eleven-entry one. Positions differ between them: "Valse" is 12 in the first and 11 in
        // the second, and that position is what launch_anim receives.
        if (StaticSwitches.avatarGenre.Equals("M"))
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance1, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance2, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance3, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance4, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance5, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance6, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance7, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance8, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance9, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance10, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance11, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance12, Button_menu.type_button_action);
        }
        else
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance1, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance2, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance3, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance4, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance5, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance6, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance7, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance8, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance9, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance10, Button_menu.type_button_action);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance11, Button_menu.type_button_action);
        }
    }

    // ------------- Menu confirme quit -------------

    void init_Menu_Quit()
    {
        // Cleared and refilled on each Quit click, so the confirm list does not build up duplicate
        // Cancel and Confirm entries.
        this.Menu_Quit_Confirm.Clear();

        this.Menu_Quit_Confirm.setTitle("Quit ?");
        this.Menu_Quit_Confirm.setTypeMenu(List_bt_menu.type_Menu_quit_confirm);

        this.Menu_Quit_Confirm.Add_bt_menu(Menu_Confirm_Quit_bt_Cancel, Button_menu.type_button_action);
        this.Menu_Quit_Confirm.Add_bt_menu(Menu_Confirm_Quit_bt_Confirm, Button_menu.type_button_action);
    }

    // ------------- Menu access scene -------------

    void init_Menu_AccessScene()
    {
        // Rebuilt each time a scene with mot_de_passe set is chosen. ButtonClicked forwards Cancel
        // and Ok to AccessSceneController.
        this.Menu_AccessScene.Clear();

        this.Menu_AccessScene.setTitle("Access Scene");
        this.Menu_AccessScene.setTypeMenu(List_bt_menu.type_Menu_AccessScene);

        this.Menu_AccessScene.Add_bt_menu(Menu_AccessScene_bt_Cancel, Button_menu.type_button_action);
        this.Menu_AccessScene.Add_bt_menu(Menu_AccessScene_bt_Confirm, Button_menu.type_button_action);
    }
    
    // ------------- Centralize ---------------

    void init_Centralize_Menu()
    {
        // Leaves Centralize empty, with only its title and type. MAJ_Menu_centralize adds the
        // player entries once all expected replies have arrived.
        this.Menu_centralize.Clear();
        this.Menu_centralize.setTitle(Menu_Main_bt_Centralize);
        this.Menu_centralize.setTypeMenu(List_bt_menu.type_Menu_centralize);
    }

    // ------------- Scene Teleport ---------------

    void init_SceneTeleport_Menu()
    {
        // Both teleport lists are rebuilt from scene_ctrler.liste_scenes each time the Scenes menu
        // opens, so scene availability is read fresh every time.
        this.Menu_SceneTeleport.Clear();
        this.Menu_SceneTeleport_Lofts.Clear();

        this.Menu_SceneTeleport.setTitle("Scene Teleport");
        this.Menu_SceneTeleport_Lofts.setTitle("Lofts Teleport");

        this.Menu_SceneTeleport.setTypeMenu(List_bt_menu.type_Menu_SceneTeleport);
        this.Menu_SceneTeleport_Lofts.setTypeMenu(List_bt_menu.type_Menu_SceneTeleport_lofts);


        String nom_scene_active = SceneManager.GetActiveScene().name;

        foreach (SceneObject scene in this.scene_ctrler.liste_scenes) {
            String nom_scene_UNITY = scene.nom_scene_UNITY;

            // The loaded scene is skipped by comparing Unity scene names, so only other scenes are
            // offered. Buttons carry the in-game display name, which acceder_a_scene maps back
            // through scene_ctrler.
            if (!nom_scene_UNITY.Equals(nom_scene_active))
            {
                String nom_AFFICHEE_IG = scene.nom_scene_AFFICHEENGAME;

                SceneInterfaceProperties scene_interface_props = scene.options_scene;

                if (scene_interface_props.inclure_dans_menu_scenes)
                {
                    // Scenes flagged as lofts go into their own list. Scenes without
                    // inclure_dans_menu_scenes get no button in either list.
                    if (scene_interface_props.est_un_loft)
                    {
                        this.Menu_SceneTeleport_Lofts.Add_bt_menu(nom_AFFICHEE_IG, Button_menu.type_button_action);
                    }
                    else
                    {
                        this.Menu_SceneTeleport.Add_bt_menu(nom_AFFICHEE_IG, Button_menu.type_button_action);
                    }
                }

            }
        }

        // The "Lofts" entry is appended last, and only when at least one loft was found. For
        // example, five scenes plus three lofts give six buttons in the main teleport list.
        if (this.Menu_SceneTeleport_Lofts.Count > 0)
        {
            this.Menu_SceneTeleport.Add_bt_menu(Menu_Scenes_bt_SceneTeleport_Lofts, Button_menu.type_button_action);
        }
    }
    
    /// <summary>
    /// Each gated name passes when levelCod equals "111111"; Centralize also passes when levelCod
    /// contains "01Reg". Any name without a case returns false, so a new gated entry stays hidden
    /// until a case is added here.
    /// </summary>
    bool check_player_rights(String nom_bt)
    {
        switch (nom_bt)
        {
            case Menu_Options_spellkeysUnitor:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Options_list_AllplayersProfile:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Options_bt_init_vessels:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Main_bt_Centralize:
                if (this.levelCod.Equals("111111") || this.levelCod.Contains("01Reg"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Mounts_bt_Robot:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Mounts_bt_Vessel:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            case Menu_Effects_bt_Ray:
                if (this.levelCod.Equals("111111"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            default:
                return false;
        }
    }

    // ----------- Display_Menu ------------

    void Display_Menu(int type_menu)
    {
        // Chooses the list and template for the type code, removes the buttons already drawn in
        // that template's parent, then clones the template once for each entry whose Actif is
        // true. Unknown codes fall back to the main menu. Because every call rebuilds from the
        // list, the MAJ_ methods call it after changing a button's state so the change shows.
        GameObject Button_Template_build_menu;
        List_bt_menu temp_list_buttons;

        switch (type_menu)
        {
            case List_bt_menu.type_Menu_main:
                temp_list_buttons = this.Menu_main;
                Button_Template_build_menu = this.Button_Template_MenuMain;
                break;

            case List_bt_menu.type_Menu_anims:
                temp_list_buttons = this.Menu_anims;
                Button_Template_build_menu = this.Button_Template_MenuAnims;
                break;

            case List_bt_menu.type_Menu_anims_dance:
                temp_list_buttons = this.Menu_anims_dance;
                Button_Template_build_menu = this.Button_Template_MenuAnims;
                break;

            case List_bt_menu.type_Menu_effects:
                temp_list_buttons = this.Menu_effects;
                Button_Template_build_menu = this.Button_Template_MenuEffects;
                // Four effects hide the scrollbar and five show it; the Spells case uses the same
                // threshold.
                if (Menu_effects.Count > 4) { Scrollbar_effects.SetActive(true); }
                else { Scrollbar_effects.SetActive(false); }
                break;

            case List_bt_menu.type_Menu_effets_spells:
                temp_list_buttons = this.Menu_effects_spells;
                Button_Template_build_menu = this.Button_Template_MenuEffects;
                if (Menu_effects_spells.Count > 4) { Scrollbar_effects.SetActive(true); }
                else { Scrollbar_effects.SetActive(false); }
                break;

            case List_bt_menu.type_Menu_mounts:
                temp_list_buttons = this.Menu_mounts;
                Button_Template_build_menu = this.Button_Template_MenuMounts;
                break;

            case List_bt_menu.type_Menu_centralize:
                temp_list_buttons = this.Menu_centralize;
                Button_Template_build_menu = this.Button_Template_MenuCentralize;

                // Above 15 players the list panel's height is set to 35 per entry while its width
                // is kept; for example, 20 players give a height of 700. With 15 or fewer, the
                // size is left unchanged.
                int nb_bt = this.Menu_centralize.Count;
                RectTransform rt = this.panel_centralize_list.GetComponent<RectTransform>();

                if (nb_bt > 15)
                {
                    this.panel_centralize_list.GetComponent<RectTransform>().sizeDelta = new Vector2(rt.sizeDelta.x, 35 * nb_bt);
                }
                break;

            case List_bt_menu.type_Menu_quit_confirm:
                temp_list_buttons = this.Menu_Quit_Confirm;
                Button_Template_build_menu = this.Button_Template_MenuConfirm;
                break;

            case List_bt_menu.type_Menu_init_pos_vessels:
                temp_list_buttons = this.Menu_init_pos_vessels;
                Button_Template_build_menu = this.Button_Template_MenuInitPosVessel;
                break;
            
            case List_bt_menu.type_Menu_SceneTeleport:
                temp_list_buttons = this.Menu_SceneTeleport;
                Button_Template_build_menu = this.Button_Template_MenuSceneTeleport;
                // The teleport scrollbar is shown only when the list holds more than 15 entries;
                // the lofts list uses the same rule.
                if (Menu_SceneTeleport.Count > 15) { this.Scrollbar_teleport.SetActive(true); }
                else { this.Scrollbar_teleport.SetActive(false); }
                break;
            
            case List_bt_menu.type_Menu_SceneTeleport_lofts:
                temp_list_buttons = this.Menu_SceneTeleport_Lofts;
                Button_Template_build_menu = this.Button_Template_MenuSceneTeleport;
                if (Menu_SceneTeleport_Lofts.Count > 15) { this.Scrollbar_teleport.SetActive(true); }
                else { this.Scrollbar_teleport.SetActive(false); }
                break;
            
            case List_bt_menu.type_Menu_AccessScene:
                temp_list_buttons = this.Menu_AccessScene;
                Button_Template_build_menu = this.Button_Template_AccessScene;
                break;

            default:
                temp_list_buttons = this.Menu_main;
                Button_Template_build_menu = this.Button_Template_MenuMain;
                break;
        }

        // on efface les boutons précédents
        this.Clear_Menu(Button_Template_build_menu.transform.parent.gameObject.transform);

        // on cacher le bouton modele
        Button_Template_build_menu.SetActive(false);

        // on construit le menu a partir des boutons des la liste
        foreach (Button_menu bt in temp_list_buttons)
        {
            // Entries with Actif false, such as hidden seat buttons or the robot's Jump and Wave
            // before they are enabled, are skipped but stay in the list with their state.
            if (bt.IsActif())
            {
                Add_button_to_menu(type_menu, Button_Template_build_menu, bt);
            }
        }
    }// fin de la methode Display Menu

    /// <summary>
    /// Closes every open sub-panel, switches off the main-menu button that opened it, and redraws
    /// the main menu so those buttons show as off. Closing Centralize also re-enables the player
    /// camera that opening it disabled. Callers show their own panel after this call; otherwise it
    /// would be closed again. Each button looked up here must be in Menu_main whenever its panel is
    /// open.
    /// </summary>
    public void unactivate_sous_menus()
    {
        if (Panel_MenuAnims.activeSelf)
        {
            Menu_main.get_button(Menu_Main_bt_Player_Anims).SetIsOn(false);
            Panel_MenuAnims.SetActive(false);
        }

        if (Panel_MenuEffects.activeSelf)
        {
            Menu_main.get_button(Menu_Main_bt_Effects).SetIsOn(false);
            Panel_MenuEffects.SetActive(false);
        }

        if (Panel_MenuMounts.activeSelf)
        {
            Menu_main.get_button(Menu_Main_bt_Mounts).SetIsOn(false);
            Panel_MenuMounts.SetActive(false);
        }

        if (Panel_MenuCentralize.activeSelf)
        {
            Menu_main.get_button(Menu_Main_bt_Centralize).SetIsOn(false);
            Panel_MenuCentralize.SetActive(false);
            this.activate_camera_player();
        }
        
        if (Panel_MenuSceneTeleport.activeSelf)
        {
            Menu_main.get_button(Menu_Main_bt_SceneTeleport).SetIsOn(false);
            Panel_MenuSceneTeleport.SetActive(false);
        }

        if (Panel_IA.activeSelf)
        {
            Panel_IA.SetActive(false);
        }
        
        if (Panel_IAMessage.activeSelf)
        {
            Panel_IAMessage.SetActive(false);
        }
        
        if (Panel_Vestiaire.activeSelf)
        {
            Panel_Vestiaire.SetActive(false);
        }

        this.Display_Menu(List_bt_menu.type_Menu_main);
    }

    // --- Gestion du menu ---

    void Clear_Menu(Transform parent)
    {
        // Removes every descendant tagged "Bouton_menu" at any depth. Destroy only takes effect at
        // the end of the frame, so the old buttons are still present while the new ones are added.
        this.RemoveMenuButtonsInChilds(parent);
    }

    /// <summary>
    /// Depth-first: a child's own children are handled before the child is tested. A foreach over
    /// the transform works here because Destroy does not detach children at once, unlike
    /// DestroyImmediate in Clear_Panel_PlayersProfiles.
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
    /// Retour a mettre a jour dans ce script au niveau des actions quand on clique sur les boutons.
    /// </summary>
    private void Add_button_to_menu(int type_menu, GameObject Button_Template, Button_menu button)
    {
        // On construit le bouton
        GameObject Button_temp = Instantiate(Button_Template);
        // The clone is activated because Display_Menu keeps the template inactive. The tag is what
        // lets Clear_Menu find and remove the clone on the next redraw.
        Button_temp.SetActive(true);
        Button_temp.tag = "Bouton_menu";

        // On change les texte des boutons
        ButtonMenuController button_controller = Button_temp.GetComponent<ButtonMenuController>();
        // The controller receives the Button_menu entry and the menu type code, then refreshes the
        // text shown on screen.
        button_controller.SetButtonMenu(button);
        button_controller.SetMenuParent(type_menu);
        button_controller.Update_Button_screen();

        // on fait un pré-traitement sur les boutons pour que ceux qui doivent etre permettent d'envoyer un message au chat
        String nom_bouton = button.Name;

        // The chat controller gets the Chat button's text on every redraw, because the earlier
        // button object is destroyed and chat colour changes must reach the new one.
        if (nom_bouton.Equals(Menu_Main_bt_Chat))
        {
            this.controler_chat.setBTChatText(button_controller.ButtonText);
        }

        // SetParent keeps the world transform by default, which changes localScale under a scaled
        // parent. The scale is therefore set again right after: 1 for the main menu, and the
        // template's own scale for the other menus.
        Button_temp.transform.SetParent(Button_Template.transform.parent);

        if (type_menu == List_bt_menu.type_Menu_main)
        {
            Button_temp.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            Button_temp.transform.localScale = Button_Template.transform.localScale;
        }
    }// fin de la methode Add_button_to_menu

    /// <summary>
    /// Central click dispatcher: menu_parent selects the menu and nom is the button's Name, not its
    /// displayed text. Main-menu toggles treat the button's current IsOn as the wanted panel state,
    /// opening the panel when on and closing it when off. The anims, dance and spell menus send the
    /// button's 1-based position from get_no_button.
    /// </summary>
    public void ButtonClicked(int menu_parent, String nom)
    {
        // j'affiche le nom du bouton clique pour debug
        Debug.Log(nom + " button clicked.");

        // en fonction du menu d'appartenance du bouton, on effectue une action spécifique
        switch (menu_parent)
        {
            // 1 - Menu_Main
            case List_bt_menu.type_Menu_main:
                switch (nom)
                {
                    // Chat and Options exclude each other: opening one closes the other panel,
                    // resets its button and redraws the main menu so the reset shows.
                    case Menu_Main_bt_Chat:
                        if (Menu_main.get_button(Menu_Main_bt_Chat).IsOn)
                        { // j'affiche le panel chat

                            if (Panel_MenuOptions.activeSelf)
                            {
                                // si les options sont affiche, je ferme le panel options et desactive le bt Option
                                Panel_MenuOptions.SetActive(false);
                                Menu_main.get_button(Menu_Main_bt_Options).SetIsOn(false);

                                this.Display_Menu(List_bt_menu.type_Menu_main);
                            }


                            Panel_Chat.SetActive(true);

                            this.controler_chat.initButtonChatColor();
                        }
                        else
                        {
                            // je cache le panel chat
                            Panel_Chat.SetActive(false);

                            this.controler_chat.initButtonChatColor();
                            this.controler_chat.desactiver_msg_chat();
                        }
                        break;

                    case Menu_Main_bt_Centralize:
                        if (Menu_main.get_button(Menu_Main_bt_Centralize).IsOn)
                        { // j'affiche le panel Centralize
                            // Opening Centralize empties the list, closes other sub-panels, draws
                            // the empty list, and sends a player request whose replies fill the
                            // list later. The camera is disabled after unactivate_sous_menus,
                            // which re-enables it if this panel was already open.
                            this.init_Centralize_Menu();
                            this.unactivate_sous_menus();
                            this.Display_Menu(List_bt_menu.type_Menu_centralize);
                            this.launch_menu_centralize();
                            this.unactivate_camera_player();
                            Panel_MenuCentralize.SetActive(true);
                        }
                        else
                        {
                            this.activate_camera_player();
                            Panel_MenuCentralize.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_SceneTeleport:
                        if (Menu_main.get_button(Menu_Main_bt_SceneTeleport).IsOn)
                        { // j'affiche le panel SceneTeleport
                            // The teleport lists are rebuilt before drawing so they reflect the
                            // current scene. unactivate_sous_menus runs afterwards and redraws
                            // only the main menu.
                            this.init_SceneTeleport_Menu();
                            this.Display_Menu(List_bt_menu.type_Menu_SceneTeleport);

                            this.unactivate_sous_menus();

                            Panel_MenuSceneTeleport.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuSceneTeleport.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Options:
                        if (Menu_main.get_button(Menu_Main_bt_Options).IsOn)
                        { // j'affiche le panel options

                            if (Panel_Chat.activeSelf)
                            {
                                // si le chat est affiche, je fermele panel chat et desactive le bt Chat
                                Panel_Chat.SetActive(false);
                                Menu_main.get_button(Menu_Main_bt_Chat).SetIsOn(false);

                                this.Display_Menu(List_bt_menu.type_Menu_main);
                            }

                            Panel_MenuOptions.SetActive(true);    // on l'affiche

                            Panel_profile.SetActive(false);       // si profile est visible, on l'efface pcq le bouton profile du panel options n'est plus toggle

                        }
                        else
                        {
                            this.disable_panels_options();  // parce qu'une option supplementaire peut etre activee ainsi (pour le profile seulement)
                            Panel_MenuOptions.SetActive(false);     // on efface le panel options
                        }
                        break;

                    case Menu_Main_bt_Player_Anims:
                        if (Menu_main.get_button(Menu_Main_bt_Player_Anims).IsOn)
                        { // j'affiche le panel Anims
                            // launch_player_anims and MAJ_anims run before drawing so that
                            // Menu_anims points at the list for the current mount: robot, unicorn
                            // or avatar.
                            this.classe_Anims.launch_player_anims();
                            this.MAJ_anims();

                            // desactivation de tous les sous menus
                            this.unactivate_sous_menus();

                            Display_Menu(List_bt_menu.type_Menu_anims);
                            Panel_MenuAnims.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuAnims.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Effects:
                        if (Menu_main.get_button(Menu_Main_bt_Effects).IsOn)
                        { // j'affiche le panel Effects

                            // desactivation de tous les sous menus
                            this.unactivate_sous_menus();

                            Display_Menu(List_bt_menu.type_Menu_effects);
                            Panel_MenuEffects.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuEffects.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Mounts:
                        if (Menu_main.get_button(Menu_Main_bt_Mounts).IsOn)
                        { // j'affiche le panel Mounts

                            // desactivation de tous les sous menus
                            this.unactivate_sous_menus();

                            Display_Menu(List_bt_menu.type_Menu_mounts);
                            Panel_MenuMounts.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuMounts.SetActive(false);
                        }
                        break;

                    case Menu_Main_bt_Robot_seat:
                        // on redescend le robot s'il vole
                        GameObject robot_temp = GameObject.FindWithTag("myRobot");

                        // Dismounts from the robot tagged "myRobot" if one is found. MAJ_bt_robot
                        // then picks the anims list from LinkedToRobot, the seat button is hidden
                        // with its state flipped, and an open anims panel is closed.
                        if (robot_temp != null)
                        {
                            DB_SeatOnMyOwnRobot robot_seat = robot_temp.GetComponentInChildren<DB_SeatOnMyOwnRobot>();
                            robot_seat.OffSeat();
                        }

                        this.MAJ_bt_robot();
                        this.MAJ_bt_seatOff(Menu_Main_bt_Robot_seat, true);

                        if (Panel_MenuAnims.activeSelf)
                        {
                            // si les menus Anims sont affiche, je ferme le panel et desactive le bt Anims
                            Panel_MenuAnims.SetActive(false);
                            Menu_main.get_button(Menu_Main_bt_Player_Anims).SetIsOn(false);

                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }

                        break;

                    case Menu_Main_bt_Shuttle_seat:
                        // on redescend le shuttle s'il vole
                        GameObject[] shuttles = GameObject.FindGameObjectsWithTag("myShuttle");
                        // Several shuttles can carry the "myShuttle" tag. The one whose
                        // MA_SpellOwner ownerCode equals the local sfs_id is chosen, the last
                        // match winning if there are several. With no match, nothing is dismounted
                        // but the seat button is still updated.
                        GameObject shuttle_toOFF = null;

                        foreach (GameObject shuttle_temp in shuttles)
                        {
                            MA_SpellOwner my_script = shuttle_temp.GetComponent<MA_SpellOwner>();

                            if (my_script.ownerCode == StaticSwitches.sfs_id)
                            {
                                shuttle_toOFF = shuttle_temp;
                            }
                        }

                        if (shuttle_toOFF != null)
                        {
                            DB_SeatOnMyOwnShuttle shuttle_seat = shuttle_toOFF.GetComponentInChildren<DB_SeatOnMyOwnShuttle>();
                            shuttle_seat.OffSeat();
                        }

                        this.MAJ_bt_seatOff(Menu_Main_bt_Shuttle_seat, true);
                        break;

                    case Menu_Main_bt_Unicorn_seat:
                        // on redescend l'unicorn s'il vole
                        GameObject[] unicorns = GameObject.FindGameObjectsWithTag("myUnicorn");
                        // Same owner search as for the shuttle, then the anims list is reselected
                        // from LinkedToUnicorn and an open anims panel is closed.
                        GameObject unicorn_toOFF = null;

                        foreach (GameObject unicorn_temp in unicorns)
                        {
                            MA_SpellOwner my_script = unicorn_temp.GetComponent<MA_SpellOwner>();

                            if (my_script.ownerCode == StaticSwitches.sfs_id)
                            {
                                unicorn_toOFF = unicorn_temp;
                            }
                        }

                        if (unicorn_toOFF != null)
                        {
                            DB_SeatOnMyOwnUnicorn unicorn_seat = unicorn_toOFF.GetComponentInChildren<DB_SeatOnMyOwnUnicorn>();
                            unicorn_seat.OffSeat();
                        }

                        this.MAJ_bt_unicorn();
                        this.MAJ_bt_seatOff(Menu_Main_bt_Unicorn_seat, true);

                        if (Panel_MenuAnims.activeSelf)
                        {
                            // si les menus Anims sont affiche, je ferme le panel et desactive le bt Anims
                            Panel_MenuAnims.SetActive(false);
                            Menu_main.get_button(Menu_Main_bt_Player_Anims).SetIsOn(false);

                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }
                        break;

                    case Menu_Main_bt_Great_Shuttle_seat:
                        // on redescend le vaisseau s'il monte
                        if (vessel_script != null)
                        {
                            // OffSeat needs vessel_script to have been set through
                            // setVesselScript; without it, only the button is updated.
                            vessel_script.OffSeat();
                        }

                        this.MAJ_bt_seatOff(Menu_Main_bt_Great_Shuttle_seat, true);
                        break;

                    case Menu_Main_bt_FlyingObject_seat:
                        // on redescend l'objet s'il monte
                        GameObject vehicule = GameObject.Find(nom_vehicule);

                        // The object is found by the name stored by MAJ_bt_seat_vehicule. After
                        // dismounting, the stored name is cleared, so a later click finds no
                        // object.
                        if (vehicule != null)
                        {
                            DB_SeatOnMyOwnObject object_seat = vehicule.GetComponentInChildren<DB_SeatOnMyOwnObject>();
                            object_seat.OffSeat();
                            nom_vehicule = string.Empty;
                        }

                        this.MAJ_bt_seatOff(Menu_Main_bt_FlyingObject_seat, true);
                        break;

                    case Menu_Main_bt_Home:

                        // on redescend le vaisseau s'il monte
                        if (StaticSwitches.LinkedToVessel)
                        {
                            // Home first dismounts the vessel when LinkedToVessel is set, hiding
                            // its seat button without flipping IsOn (changer_etat false), and then
                            // calls launch_home.
                            if (vessel_script != null)
                            {
                                vessel_script.OffSeat();
                            }

                            this.MAJ_bt_seatOff(Menu_Main_bt_Great_Shuttle_seat, false);
                        }

                        classe_home.launch_home();
                        break;

                    case Menu_Main_bt_Quit:
                        //j'affiche le panel menu Quitter
                        if (!Panel_Confirm.activeSelf)
                        {
                            // The confirm menu is built only while its panel is hidden, so
                            // repeated Quit clicks do not redraw it.
                            this.init_Menu_Quit();
                            this.Display_Menu(List_bt_menu.type_Menu_quit_confirm);
                            Panel_Confirm.SetActive(true);
                        }
                        break;
                } // fin du Menu_main
                break;

            // 2 - Menu_Anims
            case List_bt_menu.type_Menu_anims:
                switch (nom)
                {
                    // pour le bouton Danse, j'affiche un sous-menu de type anims speciales
                    case Menu_Anims_AV_bt_Anim1:
                        this.Display_Menu(List_bt_menu.type_Menu_anims_dance);
                        break;

                    default:
                        // Avatar anims are sent with type "PAnim" and unicorn anims with "UAnim";
                        // robot anims use the button name itself as the type. For example, avatar
                        // "Head No" sends ("PAnim", 3, false, false) and robot "Turn" sends
                        // ("Turn", 11, true, false). The active list is identified by reference
                        // equality with Menu_anims.
                        bool robot = false;
                        bool unicorn = false;
                        // pour le reste des anims, j'envoie une commande d'animation sur l'animator avec le no d'animation
                        string type = "PAnim";
                        if (Menu_anims == Menu_anims_robot) { robot = true; type = nom; }
                        else if (Menu_anims == Menu_anims_unicorn) { unicorn = true; type = "UAnim"; }
                        int no = Menu_anims.get_no_button(nom);
                        this.classe_Anims.launch_anim(type, no, robot, unicorn);
                        break;
                } // fin du menu_anims
                break;

            // 3 - Menu_Anims_dance
            case List_bt_menu.type_Menu_anims_dance:
                // Dance numbers follow the list built in init_Anims_dance_avatar_Menu; "Moonwalk",
                // for example, is 7 in both lists. They are sent with the type "Danse".
                int no_dance = Menu_anims_dance.get_no_button(nom);

                this.classe_Anims.launch_anim("Danse", no_dance, false, false);
                break; // fin du menu_anims_dance
            
            // 4 - Menu_centralize
            case List_bt_menu.type_Menu_centralize:
                // Finds the player by username in the last loaded playerList. With duplicate names
                // the first one is used, and an unknown name passes null to PrepareTransfert.
                Player player_cliqued = this.get_player_in_list(nom);

                // on lance la représentation physique 3D du panel Centralize
                this.classe_centralize.PrepareTransfert(player_cliqued);
                break;

            // 5 - Menu_SceneTeleport
            case List_bt_menu.type_Menu_SceneTeleport:
                // "Lofts" opens the loft list instead of teleporting, so a scene displayed under
                // that exact name would be caught by this case.
                switch (nom)
                {
                    case Menu_Scenes_bt_SceneTeleport_Lofts:
                        this.Display_Menu(List_bt_menu.type_Menu_SceneTeleport_lofts);
                        break;
                    
                    default:
                        this.acceder_a_scene(nom);
                        break;
                }
                break;
            
            // 6 - Menu_SceneTeleport_Lofts
            case List_bt_menu.type_Menu_SceneTeleport_lofts:
                this.acceder_a_scene(nom);
                break;
            
            // 7 - Menu_AccessScene
            case List_bt_menu.type_Menu_AccessScene:
                // Cancel and Ok go to the AccessSceneController on the access panel, which
                // received the target scene in acceder_a_scene.
                AccessSceneController script_access_scene = this.Panel_AccessScene.GetComponent<AccessSceneController>();
                
                switch (nom) {
                    case Menu_AccessScene_bt_Confirm:
                        script_access_scene.confirm();
                        break;
                    
                    case Menu_AccessScene_bt_Cancel:
                        script_access_scene.cancel();
                        break;
                }
                break;
            
            // 8 - Menu_init_pos_vessels
            case List_bt_menu.type_Menu_init_pos_vessels:
                // The button name is the vessel name added by init_and_display_PosVessels_Menu,
                // passed back unchanged.
                VesselController script_vc = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                script_vc.initialiserPositionVessel(nom);
                break;

            // 9 - Menu_effects
            case List_bt_menu.type_Menu_effects:
                switch (nom)
                {
                    case Menu_Effects_bt_OBE:
                        // OBE reads its own on-state to choose between EtherOn and EtherOff. Aura,
                        // Wings and Ray only call their launch methods on classe_spells, and
                        // MAJ_bt_wings lets the Wings state be pushed back into the menu.
                        if (Menu_effects.Button_IsOn(Menu_Effects_bt_OBE))
                        {
                            this.classe_obe.EtherOn();
                        }
                        else
                        {
                            this.classe_obe.EtherOff();
                        }
                        break;

                    case Menu_Effects_bt_Aura:
                        this.classe_spells.launch_aura();
                        break;

                    case Menu_Effects_bt_Wings:
                        this.classe_spells.launch_wings();
                        break;

                    case Menu_Effects_bt_Spells:
                        this.Display_Menu(List_bt_menu.type_Menu_effets_spells);
                        break;

                    case Menu_Effects_bt_Ray:
                        this.classe_spells.launch_ray();
                        break;
                }
                break;

            // 10 - Menu_effects_spells
            case List_bt_menu.type_Menu_effets_spells:
                // When a spell is switched on, every other spell button is turned off first, then
                // the spell is activated by 0-based index: the third spell gives no_spell 3 and
                // index 2. Switching a spell off deactivates the current spell, whatever its
                // index.
                int no_spell = Menu_effects_spells.get_no_button(nom);

                if (Menu_effects_spells.Button_IsOn(nom))
                {
                    this.MAJ_bts_spells( nom);
                    this.classe_spells.activer_Local_spell_perso(no_spell - 1);
                }
                else
                {
                    this.classe_spells.desactiver_Local_spell_perso();
                }
                break;

            // 11 - Menu_mounts
            case List_bt_menu.type_Menu_mounts:
                switch (nom)
                {
                    case Menu_Mounts_bt_Vessel:
                        // After the vessel is launched, a visible Great Shuttle seat button is
                        // hidden and the main menu redrawn.
                        this.classe_spells.launch_vessel();

                        // je repasse le bouton grand vaisseau en mode invisible
                        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsActif())
                        {
                            Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).SetActif(false);
                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }

                        break;

                    case Menu_Mounts_bt_Robot:
                        this.classe_spells.launch_robot();

                        // je repasse le bouton siege du robot en mode invisible
                        if (Menu_main.get_button(Menu_Main_bt_Robot_seat).IsActif())
                        {
                            // LinkedToRobot is cleared before MAJ_bt_robot so that the anims list
                            // and the Player Anims label switch back to the avatar ones.
                            StaticSwitches.LinkedToRobot = false;
                            Menu_main.get_button(Menu_Main_bt_Robot_seat).SetActif(false);
                            this.MAJ_bt_robot();

                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }
                        break;

                    case Menu_Mounts_bt_Shuttle:
                        this.classe_spells.launch_shuttle();

                        // je repasse le bouton siege du shuttle personnel en mode invisible
                        if (Menu_main.get_button(Menu_Main_bt_Shuttle_seat).IsActif())
                        {
                            Menu_main.get_button(Menu_Main_bt_Shuttle_seat).SetActif(false);
                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }
                        break;

                    case Menu_Mounts_bt_Unicorn:
                        this.classe_spells.launch_unicorn();

                        // je repasse le bouton siege de l'unicorn en mode invisible
                        if (Menu_main.get_button(Menu_Main_bt_Unicorn_seat).IsActif())
                        {
                            // Same order as for the robot: LinkedToUnicorn is cleared first so
                            // MAJ_bt_unicorn restores the avatar list and label.
                            StaticSwitches.LinkedToUnicorn = false;
                            Menu_main.get_button(Menu_Main_bt_Unicorn_seat).SetActif(false);
                            this.MAJ_bt_unicorn();

                            this.Display_Menu(List_bt_menu.type_Menu_main);
                        }
                        break;
                }
                break; // Fin du type_Menu_mounts

            // 12 - Menu_quit_confirm
            case List_bt_menu.type_Menu_quit_confirm:
                switch (nom)
                {
                    case Menu_Confirm_Quit_bt_Cancel:
                        this.Panel_Confirm.SetActive(false);
                        break;

                    case Menu_Confirm_Quit_bt_Confirm:
                        // Application.Quit ends a built player and has no effect inside the Unity
                        // editor.
                        Application.Quit();
                        break;
                }
                break;
        }
    }// fin de la methode ButtonClicked

    /// <summary>
    /// Handles a scene chosen by its display name. If the Great Shuttle seat is on, the player
    /// either leaves the seat (when not piloting a vessel in translation) or stops the guided visit
    /// of the vessel being piloted. A scene with mot_de_passe set then opens the access panel; any
    /// other scene, including one scene_ctrler cannot resolve, is teleported to directly.
    /// </summary>
    private void acceder_a_scene(string nom_affiche) {
        // je rescende le vaisseau (trop compliqué de gérer pour le moment des téléportations de compte(e) le vaisseau est dans une zone de la scène d'où il faut sortir avant téléportation
        if (Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat).IsOn)
        {
            if (vessel_script != null)
            {
                VesselController script_vessel = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                
                // Leaving the seat hides the seat button without flipping its state. A pilot stays
                // seated, and only the vessel's VisiteGuidee component, if present, is told to
                // stop.
                if (!script_vessel.is_local_player_pilot_of_vesselInTranslation()) {
                    vessel_script.OffSeat();
                    this.MAJ_bt_seatOff(Menu_Main_bt_Great_Shuttle_seat, false);
                } else {
                    VisiteGuidee visite_guidee = vessel_script.vessel.GetComponent<VisiteGuidee>();
                    
                    if (visite_guidee != null) {
                        visite_guidee.interrompre_visite();
                    }
                }
            }
        }
        
        SceneInterfaceProperties options_scene = this.scene_ctrler.get_options_scene_AFFICHEE(nom_affiche);
        String nom_scene_UNITY = this.scene_ctrler.get_nom_scene_UNITY(nom_affiche);
        
        // If either lookup returns null, the name is still passed to teleport_to_scene, so
        // resolving an unknown name is left to scene_ctrler.
        if ((options_scene != null) && (nom_scene_UNITY != null)) {
            // For these scenes the access buttons are drawn and the sub-panels closed, which also
            // hides the Scenes panel and resets its button. The panel then receives both the
            // display name and the Unity name.
            if (options_scene.mot_de_passe.Equals(true)) {
                this.init_Menu_AccessScene();
                this.Display_Menu(List_bt_menu.type_Menu_AccessScene);

                this.unactivate_sous_menus();

                AccessSceneController script_AccessScene = this.Panel_AccessScene.GetComponent<AccessSceneController>();
                script_AccessScene.afficher_panel_access(nom_affiche, nom_scene_UNITY);
            }
            else {
                this.scene_ctrler.teleport_to_scene(nom_affiche);
            }
        }
        else
        {
            this.scene_ctrler.teleport_to_scene(nom_affiche);
        }
    }
    
    /// <summary>
    /// Sets every spell button except the named one to off, so only that spell can remain on;
    /// clicking the second of four spells leaves the other three off. The list is redrawn only
    /// while the Effects panel is open.
    /// </summary>
    public void MAJ_bts_spells(String nom_bt_active)
    {
        foreach (Button_menu bt in Menu_effects_spells)
        {
            if (!bt.Name.Equals(nom_bt_active))
            {
                bt.SetIsOn(false);
            }
        }

        if (Panel_MenuEffects.activeSelf)
        {
            this.Display_Menu(List_bt_menu.type_Menu_effets_spells);
        }
    }

    /// <summary>
    /// Switches Menu_anims to the unicorn or avatar list according to LinkedToUnicorn and changes
    /// only the displayed text of the Player Anims button. Its Name stays "Player Anims", so
    /// ButtonClicked still matches it. The null-conditional covers a main menu built without that
    /// entry. Both the anims list and the main menu are redrawn.
    /// </summary>
    public void MAJ_bt_unicorn()
    {
        Button_menu main_ANIM_button = this.Menu_main.get_button(Menu_Main_bt_Player_Anims);

        if (StaticSwitches.LinkedToUnicorn)
        {
            // j'affiche l'interface unicorn
            this.Menu_anims = Menu_anims_unicorn;
            main_ANIM_button?.SetText(Menu_Main_bt_Unicorn_Anims);
            this.Display_Menu(List_bt_menu.type_Menu_anims);
            this.Display_Menu(List_bt_menu.type_Menu_main);
        }
        else
        {
            // j'affiche l'interface avatar
            this.Menu_anims = Menu_anims_avatar;
            main_ANIM_button?.SetText(Menu_Main_bt_Player_Anims);
            this.Display_Menu(List_bt_menu.type_Menu_anims);
            this.Display_Menu(List_bt_menu.type_Menu_main);
        }
    }

    /// <summary>
    /// Same as MAJ_bt_unicorn for the robot, and it also enables Jump and Wave, which start hidden
    /// in the robot list. Once enabled they stay enabled, because the avatar branch does not
    /// disable them.
    /// </summary>
    public void MAJ_bt_robot()
    {
        Button_menu main_ANIM_button = this.Menu_main.get_button(Menu_Main_bt_Player_Anims);

        if (StaticSwitches.LinkedToRobot)
        {
            // j'affiche l'interface robot
            this.Menu_anims = Menu_anims_robot;
            main_ANIM_button?.SetText("Robot Anims");

            Button_menu jump_bt = this.Menu_anims_robot.get_button(Menu_Anims_bt_Jump);
            Button_menu wave_bt = this.Menu_anims_robot.get_button(Menu_Anims_bt_Wave);

            jump_bt.SetActif(true);
            wave_bt.SetActif(true);

            this.Display_Menu(List_bt_menu.type_Menu_anims);
            this.Display_Menu(List_bt_menu.type_Menu_main);
        }
        else
        {
            // j'affiche l'interface avatar
            this.Menu_anims = Menu_anims_avatar;
            main_ANIM_button?.SetText(Menu_Main_bt_Player_Anims);
            this.Display_Menu(List_bt_menu.type_Menu_anims);
            this.Display_Menu(List_bt_menu.type_Menu_main);
        }
    }

    /// <summary>
    /// Shows or hides the Mounts entry without changing Menu_Mounts_actif. The next init_Main_Menu
    /// creates a new, visible Mounts button whenever the flag is on.
    /// </summary>
    public void activer_menu_Mounts(bool actif)
    {
        Button_menu bt_menu_temp = this.Menu_main.get_button(Menu_Main_bt_Mounts);

        if (bt_menu_temp != null)
        {
            bt_menu_temp.SetActif(actif);
            this.Display_Menu(List_bt_menu.type_Menu_main);
        }
    }

    /// <summary>
    /// Picks the anims list, with the robot taking precedence over the unicorn when both link flags
    /// are set, sets the panel title to match, and draws the list. Only the robot branch enables
    /// Jump and Wave.
    /// </summary>
    public void MAJ_anims()
    {
        if (StaticSwitches.LinkedToRobot == true)
        { // j'affiche l'interface robot
            this.Menu_anims = Menu_anims_robot;
            MenuAnims_title.GetComponent<Text>().text = Menu_Main_bt_Robot_Anims;
            Button_menu jump_bt = this.Menu_anims_robot.get_button(Menu_Anims_bt_Jump);
            Button_menu wave_bt = this.Menu_anims_robot.get_button(Menu_Anims_bt_Wave);

            jump_bt.SetActif(true);
            wave_bt.SetActif(true);
        }
        else if (StaticSwitches.LinkedToUnicorn == true)
        {
            // j'affiche l'interface unicorn
            this.Menu_anims = Menu_anims_unicorn;
            MenuAnims_title.GetComponent<Text>().text = Menu_Main_bt_Unicorn_Anims;
        }
        else
        { // j'affiche l'interface avatar
            this.Menu_anims = Menu_anims_avatar;
            MenuAnims_title.GetComponent<Text>().text = Menu_Main_bt_Player_Anims;
        }

        this.Display_Menu(List_bt_menu.type_Menu_anims);
    }
    
    /// <summary>
    /// Lets other scripts press a main-menu button by name: it flips IsOn, then runs the same
    /// handler a click would. The name must be present in Menu_main for the lookup to return a
    /// button.
    /// </summary>
    public void Clic_bt_seat(String name)
    {
        Button_menu bt_menu = this.Menu_main.get_button(name);
        bt_menu.SetIsOn(!bt_menu.IsOn);
        this.ButtonClicked(List_bt_menu.type_Menu_main, name);
    }

    /// <summary>
    /// Toggles the seat button's visibility, and also its on-state when changer_etat is true, so
    /// two calls with the same arguments restore the first state. For vessel and object seats, a
    /// visible seat hides the anims panel and the Player Anims entry, and a hidden seat shows the
    /// entry again. Robot and unicorn seats leave that entry alone, since MAJ_bt_robot and
    /// MAJ_bt_unicorn switch its list instead.
    /// </summary>
    public void MAJ_bt_seatOff(String name, bool changer_etat)
    {
        Button_menu bt_menu = this.Menu_main.get_button(name);
        bt_menu.SetActif(!bt_menu.IsActif());

        if (changer_etat)
        {
            bt_menu.SetIsOn(!bt_menu.IsOn);
        }

        // doit sortir si le bouton concerné est ROBOT SEAT ou UNICORN SEAT
        if (!name.Equals(Menu_Main_bt_Robot_seat) && !name.Equals(Menu_Main_bt_Unicorn_seat))
        {
            if (bt_menu.IsActif())
            {
                // je desactive l'affichage menu anims
                Panel_MenuAnims.SetActive(false);
                Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(false);
            }
            else
            {
                Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(true);
            }
        }

        this.Display_Menu(List_bt_menu.type_Menu_main);
    }

    public void MAJ_bt_seat_vehicule(String name, bool changer_etat, String nom_v)
    {
        // The object name is stored first so a later Object seat click can find the object; the
        // button is then updated as in MAJ_bt_seatOff.
        this.nom_vehicule = nom_v;

        this.MAJ_bt_seatOff(name, changer_etat);
    }

    public void setVesselScript(DB_VesselSeatsManagement_02 vessel_script)
    {
        // Until this is called, the Great Shuttle seat, Home and teleport paths only update
        // buttons and never call OffSeat.
        this.vessel_script = vessel_script;
    }

    public void MAJ_bt_wings(bool on)
    {
        // Lets the spells side push the Wings state into the menu. The Wings button exists only if
        // Menu_Wings_actif was on at the last Effects rebuild.
        Button_menu bt_menu = this.Menu_effects.get_button(Menu_Effects_bt_Wings);
        bt_menu.SetIsOn(on);

        if (Panel_MenuEffects.activeSelf)
        {
            this.Display_Menu(List_bt_menu.type_Menu_effects);
        }
    }

    //configuration et options
    public void launch_time()
    {
        // Forwards to SkyboxSwitch.next_time on the main camera.
        this.classe_time.next_time();
    }
    public void activer_spellkeys()
    {
        // Toggles the static DB_MA_FugaceItems_02.spells__actifs flag. After it is set to false
        // the label reads "On" in pale cyan; after it is set to true the label reads "Off" in
        // orange.
        if (DB_MA_FugaceItems_02.spells__actifs)
        {
            DB_MA_FugaceItems_02.spells__actifs = false;
            this.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "On";
            this.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
        else
        {
            DB_MA_FugaceItems_02.spells__actifs = true;
            this.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "Off";
            this.TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
    }

    /// <summary>
    /// cette fonction ferme les panels profile et liste des vaisseaux de la fenetre "options".
    /// </summary>
    private void disable_panels_options()
    {
        Panel_profile.SetActive(false);
        Panel_List_vessels.SetActive(false);

        // Both labels go back to pale cyan so that neither option button appears selected.
        this.TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        this.TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
    }

    /// <summary>
    /// Toggle: closes the profile if it is open. Otherwise it first closes the vessel list through
    /// disable_panels_options, so at most one of the two panels is open, and then opens the profile
    /// with an orange label.
    /// </summary>
    public void edit_profile()
    {
        if (Panel_profile.activeSelf)
        {
            Panel_profile.SetActive(false);
            this.TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
        else
        {
            this.disable_panels_options();
            Panel_profile.SetActive(true);
            this.TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
    }

    /// <summary>
    /// Same toggle pattern for the vessel list; opening it starts a new vessel request through
    /// afficher_menu_init_vessels.
    /// </summary>
    public void init_vessels_position()
    {
        if (Panel_List_vessels.activeSelf)
        {
            Panel_List_vessels.SetActive(false);

            this.TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
        else
        {
            this.disable_panels_options();
            this.afficher_menu_init_vessels();
            Panel_List_vessels.SetActive(true);

            this.TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
    }
    public void init_and_display_PosVessels_Menu(String nom_vessel)
    {
        // Called once per vessel in the reply. Each call appends one name and redraws the whole
        // list, so the last call shows them all; names are not deduplicated.
        Menu_init_pos_vessels.Add_bt_menu(nom_vessel, Button_menu.type_button_action);

        this.Display_Menu(List_bt_menu.type_Menu_init_pos_vessels);
    }

    void afficher_menu_init_vessels()
    {
        // The list is cleared before VesselController is asked, so entries from an earlier opening
        // are dropped before the new replies arrive through init_and_display_PosVessels_Menu.
        this.Menu_init_pos_vessels.Clear();

        this.Button_Template_MenuInitPosVessel.SetActive(false);

        this.Menu_init_pos_vessels.setTitle("Vessels :");
        this.Menu_init_pos_vessels.setTypeMenu(List_bt_menu.type_Menu_init_pos_vessels);


        VesselController script_vc = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
        script_vc.ask_list_vessels_in_zone();
    }

    public void picture_players_on_off()
    {
        // Copies the toggle's isOn straight onto the photo panel's visibility.
        if (Panel_MenuOptions_photoplayer_toogle.isOn)
        {
            Panel_photoplayer.SetActive(true);
        }
        else
        {
            Panel_photoplayer.SetActive(false);
        }
    }

    public void Display_List_PlayersProfiles()
    {
        // Opening reloads the players and turns the label orange; closing hides the list and
        // resets the label to pale cyan.
        if (!Panel_List_Allphotoplayer.activeSelf)
        {
            this.init_Panel_List_Allphotosplayer();
            TXT_Button_Allphotoplayer.GetComponent<Text>().color = new Color(1f, 0.64f, 0f);
        }
        else
        {
            Panel_List_Allphotoplayer.SetActive(false);
            TXT_Button_Allphotoplayer.GetComponent<Text>().color = new Color(0.788f, 1f, 1f);
        }
    }

    void init_Panel_List_Allphotosplayer()
    {
        // Clears the shared playerList and removes earlier profile rows, then asks DB_Centralize
        // for players in the mode set by the toggle. Rows arrive later through
        // ListProfiles_add_player_to_playerlist.
        this.playerList.Clear();

        this.Clear_Panel_PlayersProfiles(Panel_List_Allphotoplayer.transform);

        this.Titre_Panel_Allphotoplayer.GetComponent<Text>().text = "Players Profiles :";

        this.classe_centralize.AskOnGamePlayers("Profiles", this.get_mode_List_Allphotosplayer());

        Panel_List_Allphotoplayer.SetActive(true);
    }

    String get_mode_List_Allphotosplayer()
    {
        // Maps the mode toggle to the request mode: on gives "multi", off gives "mono".
        String mode = string.Empty;

        if (Panel_List_Allphotoplayer_toogle_modegame.isOn)
        {
            mode = "multi";
        }
        else
        {
            mode = "mono";
        }

        return mode;
    }

    void Clear_Panel_PlayersProfiles(Transform parent)
    {
        // parcours a l'envers : DestroyImmediate retire l'enfant tout de suite
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            // Each child's own children are cleared before the child itself is tested, and a
            // removed row takes its whole subtree with it.
            Transform child = parent.GetChild(i);

            Clear_Panel_PlayersProfiles(child);

            if (child.gameObject.tag == "ProfilePlayer")
            {
                DestroyImmediate(child.gameObject);
            }
        }
    }

    public void change_mode_profiles()
    {
        // Reloads the profiles list after the mode toggle changes, using the mode it now shows.
        this.init_Panel_List_Allphotosplayer();
    }

    public void ListProfiles_add_player_to_playerlist(String username, String sfs_id, String room_id, String avtype, String genre)
    {
        // Adds one profile row per reply. The template is switched on only around Instantiate, and
        // each clone is tagged "ProfilePlayer" so the next reload removes it. The title counts the
        // rows so far: after the fifth reply in "mono" mode it reads "( 5 players in the scene)".
        this.playerList.Add(new Player() { username = username, sfs_ID = sfs_id, room_ID = room_id });

        Panel_profile_player_Template.SetActive(true);
        Transform panel_parent_prefabCreation = this.Panel_profile_player_Template.transform.parent;

        GameObject joueurPrefab = Instantiate(this.Panel_profile_player_Template);
        joueurPrefab.transform.parent = panel_parent_prefabCreation;
        joueurPrefab.tag = "ProfilePlayer";

        this.Panel_profile_player_Template.SetActive(false);

        GameObject photoPlayer = joueurPrefab.transform.Find("PlayerPhoto").gameObject;
        GameObject playerName = joueurPrefab.transform.Find("PlayerName").gameObject;

        // j'inscris le nom du joueur sous l'icone en grande taille
        playerName.GetComponent<Text>().text = username;

        // pour les images des joueurs
        ProfileController.download_photo_Player_list_profiles(this, photoPlayer, username, avtype, genre, SFS2X_Connection.Connection);

        joueurPrefab.SetActive(true);
        String mode = this.get_mode_List_Allphotosplayer();
        String nom_local = string.Empty;

        if (mode.Equals("mono"))
        {
            nom_local = "scene";
        }else if(mode.Equals("multi")){
            nom_local = "game";
        }

        this.Titre_Panel_Allphotoplayer.GetComponent<Text>().text = "Players Profiles :   ( " + this.playerList.Count + " players in the " + nom_local + ")";
    }

    void launch_menu_centralize()
    {
        // Empties playerList and starts a Centralize request in "mono" mode; the replies arrive
        // through Centralize_add_player_to_playerlist.
        this.playerList.Clear();

        this.classe_centralize.AskOnGamePlayers(Menu_Main_bt_Centralize, "mono");
    }

    public void Centralize_add_player_to_playerlist(String user, String sfs_id, String room_id, int nb_joueurs)
    {
        // Collects replies until the count equals nb_joueurs, then sorts by username and draws the
        // menu. For example, with nb_joueurs 3 the first two calls only add, and the third sorts
        // and draws. The menu is drawn only on the reply that brings the count to exactly
        // nb_joueurs.
        this.playerList.Add(new Player() { username = user, sfs_ID = sfs_id, room_ID = room_id });

        if (this.playerList.Count == nb_joueurs)
        {
            this.playerList = this.playerList.OrderBy(un_player => un_player.username).ToList();

            this.MAJ_Menu_centralize();

            if (playerList.Count > 15) { this.Scrollbar_centralize.SetActive(true); }
            else { this.Scrollbar_centralize.SetActive(false); }
        }
    }

    void MAJ_Menu_centralize()
    {
        // Refills Centralize with one action button per sorted player and draws it. Button names
        // are usernames, which ButtonClicked maps back with get_player_in_list.
        this.Menu_centralize.Clear();

        foreach (Player player in playerList)
        {
            this.Menu_centralize.Add_bt_menu(player.username, Button_menu.type_button_action);
        }

        this.Display_Menu(List_bt_menu.type_Menu_centralize);
    }

    Player get_player_in_list(String nom)
    {
        // Linear search by username that returns the first match, or null when none matches.
        foreach (Player player in this.playerList)
        {
            if (nom.Equals(player.username))
            {
                return player;
            }
        }

        return null;
    }

    public void desactiver_spells_si_necessaire(SceneInterfaceProperties options_scene)
    {
        // desactivation des spells activés si la scene ce les interdit
        if (this.Menu_OBE_actif && !options_scene.Menu_OBE_actif && this.Menu_effects.Button_IsOn(Menu_Effects_bt_OBE) ||
            this.Menu_effects.Button_IsOn(Menu_Effects_bt_OBE) && !options_scene.Menu_Effects_actif)
        {
            this.classe_obe.EtherOff();
        }

        if (this.Menu_Aura_actif && !options_scene.Menu_Aura_actif && this.Menu_effects.Button_IsOn(Menu_Effects_bt_Aura) ||
            this.Menu_effects.Button_IsOn(Menu_Effects_bt_Aura) && !options_scene.Menu_Effects_actif)
        {
            // Example: Aura is on, this.Menu_Aura_actif is true and the scene's Menu_Aura_actif is
            // false, so the first clause holds and launch_aura runs. With the scene's
            // Menu_Effects_actif false, the second clause holds whatever the Aura flags are. &&
            // binds tighter than ||, so each test reads as two separate conditions.
            this.classe_spells.launch_aura();
        }

        if (this.Menu_Wings_actif && !options_scene.Menu_Wings_actif && this.Menu_effects.Button_IsOn(Menu_Effects_bt_Wings) ||
            this.Menu_effects.Button_IsOn(Menu_Effects_bt_Wings) && !options_scene.Menu_Effects_actif)
        {
            this.classe_spells.launch_wings();
        }

        if (this.Menu_Spells_actif && !options_scene.Menu_Spells_actif && this.classe_spells.getCurrent_spell_Perso_avatar() != null ||
            this.classe_spells.getCurrent_spell_Perso_avatar() != null && !options_scene.Menu_Effects_actif)
        {
            // Personal spells are judged by whether classe_spells reports a current spell, not by
            // any menu button's state.
            this.classe_spells.desactiver_Local_spell_perso();
        }

        if (this.Menu_Vessel_actif && !options_scene.Menu_Vessel_actif && this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Vessel) ||
            this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Vessel) && !options_scene.Menu_Mounts_actif)
        {
            // Mounts follow the same rule, with the Mounts group flag in place of the Effects
            // flag.
            this.classe_spells.launch_vessel();
        }

        if (this.Menu_Robot_actif && !options_scene.Menu_Robot_actif && this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Robot) ||
            this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Robot) && !options_scene.Menu_Mounts_actif)
        {
            this.classe_spells.launch_robot();
        }

        if (this.Menu_Shuttle_actif && !options_scene.Menu_Shuttle_actif && this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Shuttle) ||
            this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Shuttle) && !options_scene.Menu_Mounts_actif)
        {
            this.classe_spells.launch_shuttle();
        }

        if (this.Menu_Unicorn_actif && !options_scene.Menu_Unicorn_actif && this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Unicorn) ||
            this.Menu_mounts.Button_IsOn(Menu_Mounts_bt_Unicorn) && !options_scene.Menu_Mounts_actif)
        {
            this.classe_spells.launch_unicorn();
        }
    }
    
    public void MAJ_options_scene(SceneInterfaceProperties options_scene)
    {
        // Order matters: active items are checked against the old flags first, then the teleport,
        // anims, effects and mounts flags are copied, and the menus are rebuilt from the new
        // values.
        this.desactiver_spells_si_necessaire(options_scene);

        // les options de menus sur l'activation ou non des spécificités du joueur

        this.Menu_SceneTeleport_actif = options_scene.Menu_SceneTeleport_actif;
        this.Menu_Anims_actif = options_scene.Menu_Anims_actif;

        this.Menu_Effects_actif = options_scene.Menu_Effects_actif;
        this.Menu_OBE_actif = options_scene.Menu_OBE_actif;
        this.Menu_Aura_actif = options_scene.Menu_Aura_actif;
        this.Menu_Wings_actif = options_scene.Menu_Wings_actif;
        this.Menu_Spells_actif = options_scene.Menu_Spells_actif;

        this.Menu_Mounts_actif = options_scene.Menu_Mounts_actif;
        this.Menu_Vessel_actif = options_scene.Menu_Vessel_actif;
        this.Menu_Robot_actif = options_scene.Menu_Robot_actif;
        this.Menu_Shuttle_actif = options_scene.Menu_Shuttle_actif;
        this.Menu_Unicorn_actif = options_scene.Menu_Unicorn_actif;

        // on remet à jour les menus en revenant vers le menu principal car certaines options ne sont plus acceptees
        this.Reinitialiser_menus_scene();
    }

    public void ouvrir_pannel_IA()
    {
        // Other sub-panels are closed before the IA panel is initialised and shown, so it opens
        // alone.
        this.unactivate_sous_menus();

        IAController scriptIA = this.Panel_IA.GetComponent<IAController>();

        scriptIA.init();

        this.Panel_IA.SetActive(true);
    }

    public void fermer_panel_IA()
    {
        this.Panel_IA.SetActive(false);
    }

    public void panel_IAMessage_OnOff()
    {
        // Sub-panels are closed only while the message panel is hidden; the rest is handled by
        // IAMessageController.OnIAMessageClick on the panel's parent.
        if (!Panel_IAMessage.activeSelf)
        {
            this.unactivate_sous_menus();
        }

        this.Panel_IAMessage.transform.parent.gameObject.GetComponent<IAMessageController>().OnIAMessageClick();
    }

    // Vestiaire
    public void ouvrir_pannel_Vestiaire()
    {
        // Same pattern as the IA panel: other sub-panels close first.
        this.unactivate_sous_menus();
        this.Panel_Vestiaire.SetActive(true);
    }

    public void fermer_panel_Vestiaire()
    {
        // The costume is sent through Vestiaire_controller before the panel is hidden.
        // unactivate_sous_menus hides this panel without sending anything.
        Vestiaire_controller vestiaire_script = this.Panel_Vestiaire.GetComponentInChildren<Vestiaire_controller>();
        vestiaire_script.send_db_costume();
        
        this.Panel_Vestiaire.SetActive(false);
    }
    public void activate_camera_player()
    {
        // In this class the WowCamera_003 component is disabled only when Centralize opens;
        // unactivate_sous_menus and the Centralize off branch turn it back on through this method.
        this.main_camera.GetComponent<WowCamera_003>().enabled = true;
    }

    public void unactivate_camera_player()
    {
        this.main_camera.GetComponent<WowCamera_003>().enabled = false;
    }
}
