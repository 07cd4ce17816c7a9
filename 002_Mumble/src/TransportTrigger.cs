using UnityEngine;

/*
 * Classe TransportTrigger.
 * Déclenche une animation : déplacer le personnage dans les waypoints tout en le faisant tourner sur lui-même pour regarder la direction de ses déplacements.
 * 
 * entré par l'inspecteur Unity :
 * 
 * - rotation_offset_player=   pour ajuster la rotation finale du personnage (x, y, z)
 * 
 *
 * - zoom_max_during_transport=  durant le transport : zoom max ou pas ?
 * 
 * - Liste_waypoints=                           liste de waypoints de trajet
 * - algorithme_generation_waypoints_intermediaires=  activer ou non la génération
 *                                              d'un waypoint intermédiaire presqu'en fin de trajectoire d'un waypoint
 *                                              vers le waypoint suivant
 * - nb_passage_algorythme=                     nb de fois que l'algorithme de création de waypoint intermédiaires passe
 *                                              >= 1
 * - vitesse_player=                            vitesse du personnage 0 - 99
 * - vitesse_rotation_player=                   vitesse de rotation du personnage 0 - 99
 * 
 * - pourcentage_anticipation_rotation_avant_waypoint=  pourcentage de distance du trajet
 *                                                          (entre le Waypoint actuel et le suivant)
 *                                                          pendant laquelle le personnage commencera a se tourner vers le prochain waypoint.
 *                                                      0 - 99
 * */
public class TransportTrigger : MonoBehaviour
{
    // Privées :
    private GameObject camera, player;

    private CharacterController controller;
    private MAv_UniversalMove_01 script_move;

    private int index_current_waypoint = -1;
    private GameObject waypoint_dest; // destination waypoint actuel

    private float distance_waypoints; // distance waypoints actuel

    private Transform parent_waypoints;

    // Entrées :
    public Vector3 rotation_offset_player; // rotation finale du joueur

    public bool zoom_max_during_transport; // activer zoom durant le transport

    public GameObject[] Liste_waypoints; // waypoints
    public GameObject[] Liste_waypoints_interpoles; // waypoints interpolés, tableau utilisé en interne.
    public float vitesse_player = 50f;              // Vitesse de déplacement 
    public float vitesse_rotation_player = 50f;     // Vitesse de rotation

    public float pourcentage_anticipation_rotation_avant_waypoint = 25f; // pourcentage de distance du trajet (entre le Waypoint actuel et le suivant)
                                                                         // pendant laquelle le personnage commencera a se tourner vers le prochain waypoint.

    public bool algorithme_generation_waypoints_intermediaires = true;
    public int nb_passage_algorythme = 1;


    // facteurs de proximité
    public float facteur_interpolation_debut_trajectoire = 0.33f;
    public float facteur_interpolation_fin_trajectoire = 0.66f;


    // Use this for initialization
    void Start()
    {
        // Set the Player Layer (this Layer can be ignored by the player Raycast) 
        gameObject.layer = 10;
        camera = GameObject.Find("Main Camera");
        init_way_points();
    }



    // Update is called once per frame
    void Update()
    {
        if (moveOn)
        {
            move_on();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // seul le joueur local (ou ce qui le porte) est transporté : tout autre objet est ignoré
        if (other.transform.root != GameObject.FindWithTag("Player").transform.root) return;
        // on récupère la racine du gameobject player, ici on est niveau player c-a-d on a récupéré le controleur qui est généralement sur le player
        player = other.gameObject.transform.root.gameObject;
        controller = player.GetComponent<CharacterController>();
        if (zoom_max_during_transport)
        {
            // camera zoom
            zoom_distance = camera.GetComponent<WowCamera_003>().get_zoom_value();
            camera.GetComponent<WowCamera_003>().zoomer_maximum();
        }

        //desactiver le code de déplacement du personnage
        script_move = player.GetComponent<MAv_UniversalMove_01>();
        if (script_move != null)
        {
            script_move.StartFlyIdle();

            script_move.enabled = false;
        }



        if (Liste_waypoints_interpoles.Length > 0)
        {
            index_current_waypoint = 0;
            deplacer_joueur();
        }
    }
    // Liste_waypoints : contient les waypoints fournis en entrée
    // Liste_waypoints_interpoles : contient les watpoints générés par l'algo, ce sont ceux qui seront parcourus au final
    void init_way_points()
    {
        Liste_waypoints_interpoles = Liste_waypoints;
        if (Liste_waypoints.Length > 0)
        {
            parent_waypoints = Liste_waypoints[0].transform.parent;
        }
        if (algorithme_generation_waypoints_intermediaires)
        {
            for (int i = 0; i < nb_passage_algorythme; i++)
            {
                generer_waypoints_intermediaires();
            }
        }
    }
    void generer_waypoints_intermediaires()
    {
        if (Liste_waypoints_interpoles.Length > 2)
        {
            // construction du nouveau tableau cible
            int nb_new_waypoints = Liste_waypoints_interpoles.Length * 2 - 1;
            GameObject[] waypoints_new_tab = new GameObject[nb_new_waypoints];
            int j = 0;

            // insertion des objets dans le tableau cible
            for (int i = 0; i < Liste_waypoints_interpoles.Length - 1; i++)
            {
                if (i == 0)
                {
                    GameObject current_waypoint = this.gameObject;
                    GameObject next_waypoint = Liste_waypoints_interpoles[0];

                    Vector3 displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_fin_trajectoire;
                    Vector3 new_position_interpolated = current_waypoint.transform.position + displacement;
                    GameObject new_waypoint_interpolated = Instantiate(next_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;

                    //********************
                    current_waypoint = Liste_waypoints_interpoles[0];
                    next_waypoint = Liste_waypoints_interpoles[1];

                    displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_debut_trajectoire;
                    new_position_interpolated = current_waypoint.transform.position + displacement;
                    new_waypoint_interpolated = Instantiate(current_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;

                    displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_fin_trajectoire;
                    new_position_interpolated = current_waypoint.transform.position + displacement;
                    new_waypoint_interpolated = Instantiate(current_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;


                }
                else if (i == Liste_waypoints_interpoles.Length - 2)
                {
                    //********************
                    GameObject current_waypoint = Liste_waypoints_interpoles[i];
                    GameObject next_waypoint = Liste_waypoints_interpoles[i + 1];

                    Vector3 displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 new_position_interpolated = current_waypoint.transform.position + displacement;
                    GameObject new_waypoint_interpolated = Instantiate(current_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;

                    waypoints_new_tab[j] = next_waypoint;
                }
                else
                {
                    //********************
                    GameObject current_waypoint = Liste_waypoints_interpoles[i];
                    GameObject next_waypoint = Liste_waypoints_interpoles[i + 1];

                    Vector3 displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 new_position_interpolated = current_waypoint.transform.position + displacement;
                    GameObject new_waypoint_interpolated = Instantiate(current_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;
                    //********************
                    current_waypoint = Liste_waypoints_interpoles[i];
                    next_waypoint = Liste_waypoints_interpoles[i + 1];

                    displacement = (next_waypoint.transform.position - current_waypoint.transform.position) * facteur_interpolation_fin_trajectoire;
                    new_position_interpolated = current_waypoint.transform.position + displacement;
                    new_waypoint_interpolated = Instantiate(current_waypoint, new_position_interpolated, next_waypoint.transform.rotation);
                    waypoints_new_tab[j] = new_waypoint_interpolated;
                    new_waypoint_interpolated.transform.parent = parent_waypoints;
                    j++;
                }
            }
            Liste_waypoints_interpoles = waypoints_new_tab;
        }
    }

    void deplacer_joueur()
    {
        if (index_current_waypoint < Liste_waypoints_interpoles.Length) // le switch n'a pas encore atteint sa destination ?
        {
            waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint];
            if (index_current_waypoint == 0)
            {
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, player.transform.position);
            }
            else
            {
                GameObject waypoint_prec = Liste_waypoints_interpoles[index_current_waypoint - 1];
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, waypoint_prec.transform.position);
            }
            moveOn = true;
        }
        else // la destination de l'enfant est atteinte
        {
            if (zoom_max_during_transport)
            {
                // camera zoom retour valeur de base
                camera.GetComponent<WowCamera_003>().zoomer_to_value(zoom_distance);
            }
            if (script_move != null)
            {
                // activer a nouveau le code de déplacement du personnage
                script_move.enabled = true;
            }
        }

    }

    void move_on()
    {

        Vector3 posIWant = waypoint_dest.transform.position - player.transform.position;
        float distance_restante = Vector3.Distance(waypoint_dest.transform.position, player.transform.position);
        int pourc = (int)(distance_restante * 100 / distance_waypoints);

        if (distance_restante < 0.3)
        {

            moveOn = false;
            index_current_waypoint++;
            deplacer_joueur();
        }
        else
        {
            Vector3 newDir = posIWant.normalized * vitesse_player * Time.deltaTime;
            if (newDir.sqrMagnitude < posIWant.sqrMagnitude)
            {
                if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourc < pourcentage_anticipation_rotation_avant_waypoint)
                {
                    GameObject waypoint_next = Liste_waypoints_interpoles[index_current_waypoint + 1];
                    Vector3 posNext = (waypoint_next.transform.position - player.transform.position);
                    Vector3 nextDir = posNext.normalized * vitesse_player * Time.deltaTime;
                    //angle that gameObject should have at frame
                    Quaternion destAngle = Quaternion.Euler(Quaternion.LookRotation(nextDir).eulerAngles + rotation_offset_player);
                    //The step size is equal to speed times frame time.
                    player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, destAngle, vitesse_rotation_player * Time.deltaTime);

                    controller.Move(newDir);
                }
                else
                {
                    //angle that gameObject should have at frame
                    Quaternion destAngle = Quaternion.Euler(Quaternion.LookRotation(newDir).eulerAngles + rotation_offset_player);
                    //The step size is equal to speed times frame time.
                    player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, destAngle, vitesse_rotation_player * Time.deltaTime);

                    controller.Move(newDir);
                }
            }
            else
            {
                if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && pourc < pourcentage_anticipation_rotation_avant_waypoint)
                {
                    GameObject waypoint_next = Liste_waypoints_interpoles[index_current_waypoint + 1];
                    Vector3 posNext = (waypoint_next.transform.position - player.transform.position);
                    //angle that gameObject should have at frame
                    Quaternion destAngle = Quaternion.Euler(Quaternion.LookRotation(posNext).eulerAngles + rotation_offset_player);
                    //The step size is equal to speed times frame time.
                    player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, destAngle, vitesse_rotation_player * Time.deltaTime);

                    controller.Move(posIWant);
                }
                else
                {
                    //angle that gameObject should have at frame
                    Quaternion destAngle = Quaternion.Euler(Quaternion.LookRotation(posIWant).eulerAngles + rotation_offset_player);
                    //The step size is equal to speed times frame time.
                    player.transform.rotation = Quaternion.RotateTowards(player.transform.rotation, destAngle, vitesse_rotation_player * Time.deltaTime);

                    controller.Move(posIWant);
                }
            }
        }
    }
    bool moveOn;
    float zoom_distance;

}
