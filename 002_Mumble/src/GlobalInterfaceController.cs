using UnityEngine;
using System;
using System.Security.Cryptography;

public class GlobalInterfaceController : MonoBehaviour {

	// INterfaces
	bool Interface_PC_WebGL;
	bool Interface_Android;

	// Interface PC et WebGL
	public GameObject Panel_interface_PC_WebGL;
	public InterfaceMenuController contr_PC;

	// Interface Android
	public GameObject Panel_interface_Android;
	public InterfaceMenuController_Android contr_Android;

	GameObject Current_panel;

	// Scene de login
	const string scene_login_PC_WebGL = "login";
	const string scene_login_Android = "Login_Android";
	
	void Awake () {

		// Interface par défaut ----------
		Panel_interface_PC_WebGL.SetActive(true);
		Panel_interface_Android.SetActive(false);
		Interface_PC_WebGL = true;
		this.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1f; // =1 pour poser le retaillage de l'interface en hauteur

		Current_panel = Panel_interface_PC_WebGL;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Activation désactivation de l'interface 
		if(Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.LeftAlt)))
		{
			if(Current_panel.activeSelf)	Current_panel.SetActive(false);
			else							Current_panel.SetActive(true);
		}
	}

	#region PUBLIC Functions

	// Scene de login en fonction du dispositif
	public string get_nom_scene_login()
	{
		string login_scene = scene_login_PC_WebGL;
		if(Interface_Android)	login_scene = scene_login_Android;

		return login_scene;
	}

	// Mettre à jour le bouton pour le robot
	public void MAJ_Seat_Robot()
	{
		if(Interface_PC_WebGL)
		{
			contr_PC.MAJ_bt_seatOff("Robot seat", false);
			contr_PC.MAJ_bt_robot();
		}
		else
		{
			contr_Android.MAJ_bt_seat("Robot seat", false);
		}
	}

	// Mettre à jour le bouton pour la navette
	public void MAJ_Seat_Shuttle()
	{
		if(Interface_PC_WebGL)	contr_PC.MAJ_bt_seatOff("Shuttle seat", false);
		else					contr_Android.MAJ_bt_seat("Shuttle seat", false);
	}


    // Mettre à jour le bouton pour l'objet
    public void MAJ_Objet_Volant(String NomObjetVolant)
    {
        if (Interface_PC_WebGL)   contr_PC.MAJ_bt_seat_vehicule("Object seat", false, NomObjetVolant);
        else                        contr_Android.MAJ_bt_seat_vehicule("Object seat", false, NomObjetVolant);
    }

    // Mettre à jour le bouton pour la licorne
    public void MAJ_Seat_Unicorn()
	{
		if(Interface_PC_WebGL)
		{
			contr_PC.MAJ_bt_seatOff("Unicorn seat", false);
			contr_PC.MAJ_bt_unicorn();
		}
		else
		{
			contr_Android.MAJ_bt_seat("Unicorn seat", false);
		}
	}


	// Mettre à jour le bouton pour le faucon
	public void MAJ_Bt_wings(bool on)
	{
		if(Interface_PC_WebGL)	contr_PC.MAJ_bt_wings(on);
		else					contr_Android.MAJ_bt_wings(on);
	}

	// Mettre à jour le bouton pour le Grand Vaisseau
	public void MAJ_Seat_Great_Shuttle(DB_VesselSeatsManagement_02 script)
	{
		if(Interface_PC_WebGL)
		{
			contr_PC.setVesselScript(script);
			contr_PC.MAJ_bt_seatOff("GreatShuttle seat", false);
		}
		else
		{
			contr_Android.setVesselScript(script);
			contr_Android.MAJ_bt_seat("GreatShuttle seat", false);
		}
	}

	public void Seat_Off_Great_Shuttle()
	{
		if(Interface_PC_WebGL)	contr_PC.Clic_bt_seat("GreatShuttle seat");
		else					contr_Android.Clic_bt_seat("GreatShuttle seat");
	}

	// Suppression du robot
	public void MAJ_Delete_Robot()
	{
		if(Interface_PC_WebGL)
		{
			contr_PC.MAJ_bt_robot();
			contr_PC.MAJ_anims();
		}
	}

	// Centralisation de la liste des joueurs
	public void Centralize_add_player_to_playerlist(string username, string sfsID, string roomID, int nb_joueurs)
	{
		if(Interface_PC_WebGL)	contr_PC.Centralize_add_player_to_playerlist(username, sfsID, roomID, nb_joueurs);
		else					contr_Android.Centralize_add_player_to_playerlist(username, sfsID, roomID, nb_joueurs);
	}
	
	public void AddPlayerProfile(string username, string sfsID, string roomID, string avtype, string genre)
	{
		if(Interface_PC_WebGL)	contr_PC.ListProfiles_add_player_to_playerlist(username, sfsID, roomID, avtype, genre);
	}

	// Activation d'un menu
	public void activer_menu_Mounts(bool actif)
	{
		if(Interface_PC_WebGL)	contr_PC.activer_menu_Mounts(actif);
		else					contr_Android.activer_menu_Mounts(actif);
	}

	// Gestion de l'affichage du menu Pos_Vessels
	public void init_and_display_PosVessels_Menu(string vessel)
	{
		if(Interface_PC_WebGL)	contr_PC.init_and_display_PosVessels_Menu(vessel);
		else	{	}
	}

	public void reset_bts_persospells()
	{
		if(Interface_PC_WebGL)	contr_PC.MAJ_bts_spells(string.Empty);
		else					contr_Android.MAJ_bts_spells(string.Empty);
	}

#endregion  PUBLIC
}
