using UnityEngine;
using System.Collections.Generic;

// Classe avec des facteurs pour les 4 premieres vitesses, les facteurs modifient la vitesse de base F1
// les quatres premieres vitesses portent le meme nom pour tous les vehicules, elle sont gérées de la meme manière.
// la vitesse 5 définit un parametre par vehicule, de ce fait, c'est comme un nouvelle vitesse par vehicule. 
// Pour agir sur la vitesse de cette classe, il s'agit de rajouter un ligne de code
//      move_script.set_speed(speed, rotateSpeed, verticMagnitude);
// avec speed, rotateSpeed, verticMagnitude, 3 entiers     
// associés au tuple vehicule-vitesse actuellement selectionné
// 
// vehicules possibles :      avatar, robot, shuttle, unicorn, vessel
// vitesse possibles :        f1, f2, f3, f4, f5
// 
// 
/***********************************************************************************************/
public class Vitesse : MonoBehaviour
{

    [Header("Facteurs Vitesse (f1 = 1  --> reference unitaire)")]
    public float facteur_vitesse_f2;
    public float facteur_rotate_f2;
    public float facteur_verticMagnitude_f2;
    public float facteur_vitesse_f3;
    public float facteur_rotate_f3;
    public float facteur_verticMagnitude_f3;
    public float facteur_vitesse_f4;
    public float facteur_rotate_f4;
    public float facteur_verticMagnitude_f4;
    public float facteur_vitesse_f5;
    public float facteur_rotate_f5;
    public float facteur_verticMagnitude_f5;

    /***********************************************************************************************/
    private List<string> liste_nom_vehicules;

    private const string nom_vehicule_avatar = "avatar";
    private const string nom_vehicule_robot = "robot";
    private const string nom_vehicule_shuttle = "shuttle";
    private const string nom_vehicule_unicorn = "unicorn";
    private const string nom_vehicule_vessel = "vessel";
    // gestion des vehicules associés :
    private bool is_avatar = false;
    private bool is_robot = false;
    private bool is_shuttle = false;
    private bool is_unicorn = false;
    private bool is_vessel = false;
    private string current_vehicle;
    /***********************************************************************************************/
    private List<string> liste_nom_vitesses;

    // Nom frame rate/speed :
    private const string nom_vitesse_f1 = "f1";
    private const string nom_vitesse_f2 = "f2";
    private const string nom_vitesse_f3 = "f3";
    private const string nom_vitesse_f4 = "f4";
    private const string nom_vitesse_f5 = "f5";
    // vitesse active
    private bool is_f1 = false;
    private bool is_f2 = false;
    private bool is_f3 = false;
    private bool is_f4 = false;
    private bool is_f5 = false;

    // Entrées modifiable en runtime avec le plugin Edit Breath
    [Header("Parametres actuels ")]
    public string current_nom_vitesse;
    public string current_nom_vehicule;
    public float current_speed;
    public float current_rotateSpeed;
    public float current_verticMagnitude;
    
    public bool update;



    private Vitesse_vehicule[,] tableau_gloabal_vehicules_vitesses;


    private MAv_UniversalMove_01 move_script;

    /***********************************************************************************************/
    // Entrées pour les vitesses de l'avatar 
    // par défaut pour la vitesse 1

    [Header("Parametres Vitesse Avatar")]
    [Header("F1")]
    public float speed_A_f1 = 4;     // Base movement speed.
    public float rotateSpeed_A_f1 = 0.7f;   // Rotation speed around the Y axis
    public float verticMagnitude_A_f1 = 7.0f; // Speed of vertical movement. 7.0f

    /***********************************************************************************************/
    // Entrée pour les vitesses du robot
    [Header("Parametres Vitesse robot")]
    [Header("F1")]
    public float speed_R_f1 = 4;     // Base movement speed.
    public float rotateSpeed_R_f1 = 0.7f;   // Rotation speed around the Y axis
    public float verticMagnitude_R_f1 = 7.0f; // Speed of vertical movement. 7.0f



    /***********************************************************************************************/
    // Entrées pour les vitesses du shuttle
    [Header("Parametres Vitesse Shuttle")]
    [Header("F1")]
    public float speed_S_f1 = 4;     // Base movement speed.
    public float rotateSpeed_S_f1 = 0.7f;   // Rotation speed around the Y axis
    public float verticMagnitude_S_f1 = 7.0f; // Speed of vertical movement. 7.0f



    /***********************************************************************************************/
    // Entrées pour les vitesses du unicorn
    [Header("Parametres Vitesse unicorn")]
    [Header("F1")]
    public float speed_U_f1 = 4;     // Base movement speed.
    public float rotateSpeed_U_f1 = 0.7f;   // Rotation speed around the Y axis
    public float verticMagnitude_U_f1 = 7.0f; // Speed of vertical movement. 7.0f


    /***********************************************************************************************/
    // Entrées pour les vitesses du vessel (great shuttle)
    [Header("Parametres Vitesse vessel (great shuttle)")]
    [Header("F1")]
    public float speed_V_f1 = 4;     // Base movement speed.
    public float rotateSpeed_V_f1 = 0.7f;   // Rotation speed around the Y axis
    public float verticMagnitude_V_f1 = 7.0f; // Speed of vertical movement. 7.0f
                                              //******************************************************


    void Awake()
    {
        move_script = GetComponent<MAv_UniversalMove_01>();

        liste_nom_vehicules = new List<string> { nom_vehicule_avatar, nom_vehicule_robot, nom_vehicule_shuttle, nom_vehicule_unicorn, nom_vehicule_vessel };
        liste_nom_vitesses = new List<string> { nom_vitesse_f1, nom_vitesse_f2, nom_vitesse_f3, nom_vitesse_f4, nom_vitesse_f5 };

        init_tableau_gloabal_vitesses_vehicules();
    }

    // Use this for initialization
    void Start()
    {
        activate_vitesse_avatar();
    }

    // Update is called once per frame
    void Update()
    {
        // Update vitesses for all Vehicles
        if (update)
        {
            init_tableau_gloabal_vitesses_vehicules();
        }

        // Change framerate,/speed for the current vehicle
        if (Input.GetKey(nom_vitesse_f1))
        {
            StaticSwitches.walking = true;
            vitesse_f1();
        }

        if (Input.GetKey(nom_vitesse_f2))
        {
            StaticSwitches.walking = false;
            vitesse_f2();
        }
        if (Input.GetKey(nom_vitesse_f3))
        {
            StaticSwitches.walking = false;
            vitesse_f3();
        }
        if (Input.GetKey(nom_vitesse_f4))
        {
            StaticSwitches.walking = false;
            vitesse_f4();
        }
        if (Input.GetKey(nom_vitesse_f5))
        {
            StaticSwitches.walking = false;
            vitesse_f5();
        }
    }

    private void init_tableau_gloabal_vitesses_vehicules()
    {
        int nb_vehicules = liste_nom_vehicules.Count;
        int nb_vitesses = liste_nom_vitesses.Count;



        List<float> liste_speed = new List<float> { speed_A_f1, speed_R_f1, speed_S_f1, speed_U_f1, speed_V_f1 };
        List<float> liste_rotateSpeed = new List<float> { rotateSpeed_A_f1, rotateSpeed_R_f1, rotateSpeed_S_f1, rotateSpeed_U_f1, rotateSpeed_V_f1 };
        List<float> liste_verticMagnitude = new List<float> { verticMagnitude_A_f1, verticMagnitude_R_f1, verticMagnitude_S_f1, verticMagnitude_U_f1, verticMagnitude_V_f1 };

        List<float> liste_facteur_vitesse = new List<float> { 1, facteur_vitesse_f2, facteur_vitesse_f3, facteur_vitesse_f4, facteur_vitesse_f5 };
        List<float> liste_facteur_rotate = new List<float> { 1, facteur_rotate_f2, facteur_rotate_f3, facteur_rotate_f4, facteur_rotate_f5 };
        List<float> liste_facteur_verticMagnitude = new List<float> { 1, facteur_verticMagnitude_f2, facteur_verticMagnitude_f3, facteur_verticMagnitude_f4, facteur_verticMagnitude_f5 };

        tableau_gloabal_vehicules_vitesses = new Vitesse_vehicule[nb_vehicules, nb_vitesses];

        for (int i = 0; i < nb_vehicules; i++)
        {
            for (int j = 0; j < nb_vitesses; j++)
            {
                string nom_vehicule = liste_nom_vehicules[i];
                string nom_vitesse = liste_nom_vitesses[j];

                float param_speed_v1 = liste_speed[i];
                float param_speed_v2 = liste_facteur_vitesse[j];
                float speed = param_speed_v1 * param_speed_v2;

                float param_rotate_v1 = liste_rotateSpeed[i];
                float param_rotate_v2 = liste_facteur_rotate[j];
                float rotateSpeed = param_rotate_v1 * param_rotate_v2;

                float param_verticMagnitude_v1 = liste_verticMagnitude[i];
                float param_verticMagnitude_v2 = liste_facteur_verticMagnitude[j];
                float verticMagnitude = param_verticMagnitude_v1 * param_verticMagnitude_v2;

                tableau_gloabal_vehicules_vitesses[i, j] = new Vitesse_vehicule(nom_vehicule, nom_vitesse, speed, rotateSpeed, verticMagnitude);
            }
        }
    }

    private Vitesse_vehicule get_valeurs_tableau_gloabal_vehicules_vitesses(string nom_vehicule, string nom_vitesse)
    {
        int ix_v = liste_nom_vehicules.IndexOf(nom_vehicule);
        int ix_s = liste_nom_vitesses.IndexOf(nom_vitesse);
        if (ix_v != -1 && ix_s != -1)
        {
            return tableau_gloabal_vehicules_vitesses[ix_v, ix_s];
        }

        return null;
    }

    private void MAJ_valeurs_vitesse_configuration_actuelle()
    {
        Vitesse_vehicule vitesse_vehicule_actuelle = get_valeurs_tableau_gloabal_vehicules_vitesses(current_nom_vehicule, current_nom_vitesse);
        current_speed = vitesse_vehicule_actuelle.speed;
        current_rotateSpeed = vitesse_vehicule_actuelle.rotateSpeed;
        current_verticMagnitude = vitesse_vehicule_actuelle.verticMagnitude;

        move_script.set_speed(current_speed, current_rotateSpeed, current_verticMagnitude);
    }

    // ********* ********* ********* ********* 
    // Gestion des vehicules :

    public void activate_vitesse_avatar()
    {
        move_script = GetComponent<MAv_UniversalMove_01>();

        all_vehicles_activate_false();
        is_avatar = true;

        current_nom_vehicule = nom_vehicule_avatar;

        vitesse_f1();

    }

    public void activate_vitesse_robot(MAv_UniversalMove_01 move_s)
    {
        move_script = move_s;

        all_vehicles_activate_false();
        is_robot = true;

        current_nom_vehicule = nom_vehicule_robot;

        vitesse_f1();
    }

    public void activate_vitesse_shuttle()
    {
        all_vehicles_activate_false();
        is_shuttle = true;
        current_nom_vehicule = nom_vehicule_shuttle;

        vitesse_f1();
    }

    public void activate_vitesse_unicorn(MAv_UniversalMove_01 move_s)
    {
        move_script = move_s;

        all_vehicles_activate_false();
        is_unicorn = true;

        current_nom_vehicule = nom_vehicule_unicorn;

        vitesse_f1();
    }

    public void activate_vitesse_vessel()
    {
        all_vehicles_activate_false();
        is_vessel = true;

        current_nom_vehicule = nom_vehicule_vessel;

        vitesse_f1();
    }
    // all vehicles to false
    private void all_vehicles_activate_false()
    {
        is_avatar = false;
        is_robot = false;
        is_shuttle = false;
        is_unicorn = false;
        is_vessel = false;
    }

    // ********* ********* ********* ********* 
    // Gestion des vitesses :
    public void vitesse_f1()     // "réinitialisation" du tuple actuel vehicule + vitesse
    {
        current_nom_vitesse = nom_vitesse_f1;
        all_vitesses_activate_false();
        is_f1 = true;

        MAJ_valeurs_vitesse_configuration_actuelle();

    }
    public void vitesse_f2()
    {
        current_nom_vitesse = nom_vitesse_f2;
        all_vitesses_activate_false();
        is_f2 = true;

        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f3()
    {
        current_nom_vitesse = nom_vitesse_f3;
        all_vitesses_activate_false();
        is_f3 = true;

        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f4()
    {
        current_nom_vitesse = nom_vitesse_f4;
        all_vitesses_activate_false();
        is_f4 = true;

        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    public void vitesse_f5()
    {
        current_nom_vitesse = nom_vitesse_f5;
        all_vitesses_activate_false();
        is_f5 = true;

        MAJ_valeurs_vitesse_configuration_actuelle();
    }
    // all speeds to false
    private void all_vitesses_activate_false()
    {
        is_f1 = false;
        is_f2 = false;
        is_f3 = false;
        is_f4 = false;
        is_f5 = false;
    }


    // is speed 1 activate ?
    public bool is_vitesse_f1() // for player's ui
    {
        return is_f1;
    }
    // is speed 2 activate ?
    public bool is_vitesse_f2() // for player's ui
    {
        return is_f2;
    }
}
