/*
 * Moves a vehicle, or the local player when it is driving, through a list of waypoints. The list
 * can first be smoothed by cutting its corners, and players who board are parented to the vehicle.
 * A click calls init_visite_guidee, whose coroutine places the local player at the arrival point,
 * waits, then starts the tour. After that, FixedUpdate runs move_on each physics step while moveOn
 * is set, and deplacer_vehicule advances index_current_waypoint until the list ends. Contact
 * parents the local player and sends a "ChildV" request, and "ChildV" responses from other users
 * parent or release the matching remote player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VisiteGuidee : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only when the shared connection is initialized; SubscribeEvents,
    /// send_child_vehicle and OnExtensionResponse all use it directly.
    /// </summary>
    private SmartFox smartFox;
    /// <summary>
    /// Parent for boarded players, and its name is the key that matches network messages to this
    /// vehicle; Initialiser_visite can replace it even while a tour is running.
    /// </summary>
    public GameObject vehicule;
    /// <summary>
    /// What move_on actually moves: the vehicle for the clicked tour, or the local player object
    /// for the driven tour.
    /// </summary>
    private GameObject vehicule_a_deplacer;

    [Header("Gestion collisions players (player fils du vehicule) ")]
    [Header("(ne pas activer pour le flyship) ")]
    public bool activer_gestion_collisions;
    public GameObject point_arrivee_players;
    /// <summary>
    /// Only x and z are used, as half-widths of the random scatter around the arrival point given
    /// to remote players in sit_on_vehicle.
    /// </summary>
    public Vector3 offsets_zone_arrivee_players;
    /// <summary>
    /// Units per second; each physics step moves this times Time.deltaTime, e.g. 10 at a 0.02 s
    /// step gives 0.2 units.
    /// </summary>
    public float vitesse_vehicule = 10.0f;
    /// <summary>
    /// Degrees per second passed to RotateTowards, e.g. 25 at a 0.02 s step turns at most 0.5
    /// degrees per step.
    /// </summary>
    public float vitesse_rotation_vehicule = 25.0f;
    [Header("Gestion waypoints visite guidee ")]
    public bool activer_trajet_waypoints;
    /// <summary>
    /// Once the remaining distance drops below this percentage of the current leg, the heading
    /// turns toward the following waypoint while the object still moves to the current one; with a
    /// 50-unit leg and 10, turning starts 5 units out.
    /// </summary>
    public float pourcentage_anticipation_rotation_avant_waypoint = 10.0f;
    public bool algorithme_generation_waypoints_intermediaires = true;
    /// <summary>
    /// Each pass turns n waypoints into 2n-1, so 3 become 5, then 9.
    /// </summary>
    public int nb_passage_algorythme = 1;
    public bool revenir_a_rotation_originale_a_la_fin;
    public Vector3 rotation_offset_vehicule;
    /// <summary>
    /// Fractions along each leg where new waypoints are placed; with 0.33 and 0.66 a leg gets
    /// points at its first and second thirds.
    /// </summary>
    public float facteur_interpolation_debut_trajectoire = 0.33f;
    public float facteur_interpolation_fin_trajectoire = 0.66f;
    public GameObject[] Liste_waypoints;
    /// <summary>
    /// The list actually followed; it starts as the same array as Liste_waypoints and is replaced
    /// by a new array on each pass, so the inspector array is never written.
    /// </summary>
    private GameObject[] Liste_waypoints_interpoles;
    private GameObject player;
    /// <summary>
    /// The object parented to the vehicle for the local player, set on contact or in
    /// deplacer_joueur; the exit handlers release only the object stored here.
    /// </summary>
    private GameObject playerP;
    private GameObject came;
    private CharacterController controller;
    /// <summary>
    /// Rotation of vehicule_a_deplacer at tour start, turned back to at the end when
    /// revenir_a_rotation_originale_a_la_fin is set.
    /// </summary>
    private Quaternion rotation_originale;
    private GameObject waypoint_dest;
    private Vector3 lastmovDir;
    /// <summary>
    /// True while move_on should run each physics step; cleared between legs, on pause and at the
    /// end.
    /// </summary>
    private bool moveOn;
    private bool rotate_vehicle_back;
    /// <summary>
    /// True from tour start until the list runs out; while true, further lancer_visite_guidee calls
    /// only pause or resume, and Initialiser_visite keeps the current waypoints.
    /// </summary>
    private bool visite_lancee;
    private int index_current_waypoint = -1;
    /// <summary>
    /// Length of the current leg, the denominator of the percentage computed in move_on.
    /// </summary>
    private float distance_waypoints;
    /// <summary>
    /// Parent given to generated waypoints: the parent of the first inspector waypoint.
    /// </summary>
    private Transform parent_waypoints;


    private void SubscribeEvents()
    {
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void UnsubscribeEvents()
    {
        smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }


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
    }

    void OnDestroy()
    {
        UnsubscribeEvents();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both objects are looked up by name once here and reused by the collision handlers,
        // deplacer_joueur and move_on.
        came = GameObject.Find("Main Camera");
        player = GameObject.Find("LocalPlayer");
        // Runs the waypoint generation once with the inspector list; every run clones new waypoint
        // objects into the scene.
        init_way_points();
    }

    /// <summary>
    /// Time.deltaTime read during FixedUpdate is the fixed step, so the speeds in move_on and
    /// rotate_vehicule are per second of simulated time.
    /// </summary>
    private void FixedUpdate()
    {
        if (moveOn)
        {
            move_on();
        }
        if (rotate_vehicle_back)
        {
            rotate_vehicule(rotation_originale);
        }
    }

    /// <summary>
    /// Always switches the vehicle, but takes the new waypoint list only when no tour is running;
    /// otherwise the current interpolated list stays.
    /// </summary>
    public void Initialiser_visite(GameObject vess, GameObject[] Liste_wp)
    {
        vehicule = vess;
        if (!visite_lancee)
        {
            Liste_waypoints = Liste_wp;
            init_way_points();
        }
    }

    /// <summary>
    /// Only pauses: visite_lancee stays true, so the next lancer_visite_guidee call resumes at the
    /// same waypoint.
    /// </summary>
    public void interrompre_visite()
    {
        moveOn = false;
    }

    // les waypoints individuels sélectionner font souvent des trajectoires qui basculent le vaisseaux , voir foireux...
    // algo qui ajoute des waypoints intermédiaires aux waypoints sélectionnés à l'inspecteur pour avoir des trajectoires plus propres...
    private void init_way_points()
    {
        if (activer_trajet_waypoints)
        {
            // Same array reference, not a copy; generer_waypoints_intermediaires replaces this
            // field with a new array rather than writing into it.
            Liste_waypoints_interpoles = Liste_waypoints;
            if (Liste_waypoints.Length > 0)
            {
                parent_waypoints = Liste_waypoints[0].transform.parent;
            }

            if (algorithme_generation_waypoints_intermediaires)
            {
                // Each pass works on the previous pass's output, and every pass takes its first
                // new point from the vehicle's current position.
                for (int i = 0; i < nb_passage_algorythme; i++)
                {
                    generer_waypoints_intermediaires();
                }
            }
        }
    }

    /// <summary>
    /// Cuts corners: every original waypoint except the last is replaced by points at the debut and
    /// fin fractions of the legs around it, plus one point on the way from the vehicle to the first
    /// waypoint. Trace with vehicle V, waypoints A, B, C and factors 0.33/0.66: the output is
    /// V+0.66(A-V), A+0.33(B-A), A+0.66(B-A), B+0.33(C-B), C, five entries as 2*3-1 predicts. Lists
    /// of two or fewer entries are left unchanged.
    /// </summary>
    private void generer_waypoints_intermediaires()
    {
        if (Liste_waypoints_interpoles.Length > 2)
        {
            // i == 0 adds 3 entries, each middle leg 2, and the last leg 1 plus the final
            // waypoint: 3 + 2(n-3) + 2 = 2n-1.
            int nb_wypts_final = Liste_waypoints_interpoles.Length * 2 - 1;
            GameObject[] List_waypoints_tempo = new GameObject[nb_wypts_final];
            int iter = 0;

            for (int i = 0; i < Liste_waypoints_interpoles.Length - 1; i++)
            {
                if (i == 0)
                {
                    // nouveau waypoint au donc de vaisseaux
                    GameObject wp1 = vehicule;
                    // The first leg starts at the vehicle, so the first new point sits at the fin
                    // fraction of the way from it to the first waypoint, as a clone of that
                    // waypoint.
                    GameObject wp2 = Liste_waypoints_interpoles[0];

                    Vector3 Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                    Vector3 pos_wp = wp1.transform.position + Oyvec;
                    GameObject new_wp = Instantiate(wp2, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;


                    // deuxieme
                    wp1 = Liste_waypoints_interpoles[0];
                    wp2 = Liste_waypoints_interpoles[1];
                    Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                    pos_wp = wp1.transform.position + Oyvec;
                    // Clones take the rotation of their leg's end waypoint and are parented under
                    // parent_waypoints.
                    new_wp = Instantiate(wp1, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;

                    // troisieme
                    wp1 = Liste_waypoints_interpoles[0];
                    wp2 = Liste_waypoints_interpoles[1];

                    Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                    pos_wp = wp1.transform.position + Oyvec;
                    new_wp = Instantiate(wp1, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;
                }
                else if (i == Liste_waypoints_interpoles.Length - 2)
                {
                    ///dernier = wp[i]
                    GameObject wp1 = Liste_waypoints_interpoles[i];
                    // The last leg gets only its debut-fraction point, followed by the original
                    // last waypoint, the only original entry kept.
                    GameObject wp2 = Liste_waypoints_interpoles[i + 1];

                    Vector3 Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 pos_wp = wp1.transform.position + Oyvec;
                    GameObject new_wp = Instantiate(wp1, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;

                    // puis dernier
                    List_waypoints_tempo[iter] = wp2;
                }
                else
                {
                    // cas général
                    GameObject wp1 = Liste_waypoints_interpoles[i];
                    GameObject wp2 = Liste_waypoints_interpoles[i + 1];
                    Vector3 Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_debut_trajectoire;
                    Vector3 pos_wp = wp1.transform.position + Oyvec;
                    GameObject new_wp = Instantiate(wp1, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;

                    wp1 = Liste_waypoints_interpoles[i];
                    wp2 = Liste_waypoints_interpoles[i + 1];

                    Oyvec = (wp2.transform.position - wp1.transform.position) * facteur_interpolation_fin_trajectoire;
                    pos_wp = wp1.transform.position + Oyvec;
                    new_wp = Instantiate(wp1, pos_wp, wp2.transform.rotation) as GameObject;
                    List_waypoints_tempo[iter] = new_wp;
                    new_wp.transform.parent = parent_waypoints;
                    iter++;

                }
            }
            Liste_waypoints_interpoles = List_waypoints_tempo;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (activer_gestion_collisions)
        {
            // Reacts when the collider is the local player or one of its ancestors, but not the
            // vehicle itself.
            if (player.transform.IsChildOf(col.gameObject.transform) || player.transform == col.gameObject.transform)
            {
                if (col.gameObject.transform != vehicule.transform)
                {
                    playerP = null;

                    if (player.transform == col.gameObject.transform)
                    {
                        playerP = player;
                    }
                    else
                    {
                        // When the hit object is an ancestor of the player, the object boarded is
                        // the one findInParents_ContainInTag returns for "my", not the hit object.
                        Transform found_parent = Tools_modele.findInParents_ContainInTag(player.transform, "my");
                        if (found_parent != null)
                        {
                            playerP = found_parent.gameObject;
                        }
                    }

                    if (playerP != null)
                    {
                        //on désactive l'envoi de position/rotation réseau du script classique
                        NetworkTransformSender nts_ = playerP.GetComponent<NetworkTransformSender>();
                        // Stays disabled until OnCollisionExit or OnTriggerExit re-enables it and
                        // calls StartSending.
                        if (nts_)
                        {
                            nts_.enabled = false;
                        }

                        // Parenting carries the player with the vehicle; the true flag tells other
                        // clients to parent their copy too.
                        playerP.transform.parent = vehicule.transform;
                        send_child_vehicle(true);
                    }

                }
            }
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (activer_gestion_collisions)
        {
            // Releases only when the leaving object is under the vehicle and is the same object
            // stored at entry, so other children leaving change nothing.
            if (col.gameObject.transform.IsChildOf(vehicule.transform))
            {
                if (col.gameObject.gameObject == playerP)
                {
                    playerP.transform.parent = null;
                    send_child_vehicle(false);

                    NetworkTransformSender nts_ = playerP.GetComponent<NetworkTransformSender>();
                    if (nts_)
                    {
                        nts_.enabled = true;
                        nts_.StartSending();
                    }
                }
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (activer_gestion_collisions)
        {
            // Same boarding logic as OnCollisionEnter for trigger colliders; whichever fires,
            // playerP is overwritten with the newly resolved object.
            if (player.transform.IsChildOf(other.transform) || player.transform == other.transform)
            {
                if (other.transform != vehicule.transform)
                {
                    playerP = null;

                    if (player.transform == other.transform)
                    {
                        playerP = player;
                    }
                    else
                    {
                        Transform found_parent = Tools_modele.findInParents_ContainInTag(player.transform, "my");
                        if (found_parent != null)
                        {
                            playerP = found_parent.gameObject;
                        }
                    }

                    if (playerP != null)
                    {
                        //on désactive l'envoi de position/rotation réseau du script classique
                        NetworkTransformSender nts_ = playerP.GetComponent<NetworkTransformSender>();
                        if (nts_)
                        {
                            nts_.enabled = false;
                        }

                        playerP.transform.parent = vehicule.transform;
                        send_child_vehicle(true);
                    }

                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (activer_gestion_collisions)
        {

            // Trigger counterpart of OnCollisionExit, releasing only the stored playerP.
            if (other.transform.IsChildOf(vehicule.transform))
            {
                if (other.gameObject == playerP)
                {
                    playerP.transform.parent = null;
                    send_child_vehicle(false);

                    NetworkTransformSender nts_ = playerP.GetComponent<NetworkTransformSender>();
                    if (nts_)
                    {
                        nts_.enabled = true;
                        nts_.StartSending();
                    }
                }
            }
        }
    }

    IEnumerator deplacer_joueur()
    {
        // Placement is skipped when the local player already rides the vehicle; otherwise the 1 s
        // wait happens only when no tour is running.
        if (player.transform.IsChildOf(vehicule.transform))
        {
            //player deja dans le vehicule
        }
        else
        {
            // The whole hierarchy root is moved, so whatever the player is nested in goes with it.
            playerP = player.transform.root.gameObject;

            Animation camanim = came.GetComponent<Animation>();
            camanim.Play();
            if (!visite_lancee)
                yield return new WaitForSeconds(1.0f);
            playerP.transform.position = point_arrivee_players.transform.position;

            playerP.transform.rotation = point_arrivee_players.transform.rotation;

            descendre_joueur_au_sol(playerP.transform);
        }

        yield return new WaitForSeconds(1.5f); // pour eviter un effet de tremblement au lancement de la visite (controller non actif)
        // If a tour is already running, this call pauses or resumes it rather than restarting, so
        // a second click toggles motion.
        lancer_visite_guidee_vehicule_non_conduit();
    }

    public void init_visite_guidee()
    {
        StartCoroutine(deplacer_joueur());
    }

    public void lancer_visite_guidee_vehicule_conduit()
    {
        // The driven tour moves the local player object instead of the vehicle, and leaves its
        // CharacterController enabled at the end.
        vehicule_a_deplacer = player;
        lancer_visite_guidee();
    }

    private void lancer_visite_guidee_vehicule_non_conduit()
    {
        vehicule_a_deplacer = vehicule;
        lancer_visite_guidee();
    }

    private void lancer_visite_guidee()
    {
        // Three states: start a new tour, resume a paused one, or pause a moving one.
        if (!visite_lancee && activer_trajet_waypoints)
        {
            rotation_originale = vehicule_a_deplacer.transform.rotation;
            visite_lancee = true;
            // The moved object needs a CharacterController, since all movement goes through its
            // Move and is stopped by colliders.
            controller = vehicule_a_deplacer.GetComponent<CharacterController>();
            controller.enabled = true;
            // With an empty list visite_lancee is still set, but nothing moves.
            if (Liste_waypoints_interpoles.Length > 0)
            {
                index_current_waypoint = 0;
                deplacer_vehicule();
            }
        }
        else if (visite_lancee && !moveOn && activer_trajet_waypoints)
        {
            moveOn = true;
        }
        else if (visite_lancee && moveOn && activer_trajet_waypoints)
        {
            moveOn = false;
        }

    }

    private void deplacer_vehicule()
    {

        // Picks the next target and its leg length, or ends the tour once the index has passed the
        // end of the list.
        if (index_current_waypoint < Liste_waypoints_interpoles.Length)
        {
            waypoint_dest = Liste_waypoints_interpoles[index_current_waypoint];

            if (index_current_waypoint == 0)
            {
                // The first leg is measured from wherever the moved object stands now, not from a
                // waypoint.
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, vehicule_a_deplacer.transform.position);
            }
            else
            {
                GameObject waypoint_prec = Liste_waypoints_interpoles[index_current_waypoint - 1];
                distance_waypoints = Vector3.Distance(waypoint_dest.transform.position, waypoint_prec.transform.position);
            }

            moveOn = true;
        }
        else
        {
            // fin du tour des waypoints
            if (vehicule_a_deplacer != player)
            {
                // Only a vehicle's controller is switched off; the local player's stays enabled.
                controller.enabled = false;
            }

            visite_lancee = false;
            if (revenir_a_rotation_originale_a_la_fin)
            {
                // FixedUpdate then turns back to rotation_originale at the rotation speed.
                rotate_vehicle_back = true;
            }
        }

    }

    private void rotate_vehicule(Quaternion rot_finale)
    {
        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, rot_finale, vitesse_rotation_vehicule * Time.deltaTime);
        // RotateTowards returns the target once it is within one step, so this equality eventually
        // ends the return turn.
        if (vehicule_a_deplacer.transform.rotation == rot_finale)
        {
            rotate_vehicle_back = false;
        }
    }


    private void move_on()
    {
        if (waypoint_dest != null)
        {
            // One physics step toward waypoint_dest. Example: leg 20, remaining 1.5 gives
            // dist_pourcent 7 after truncation, below 10, so the heading already aims at the next
            // waypoint.
            Vector3 Oyvec = waypoint_dest.transform.position - vehicule_a_deplacer.transform.position;
            float dist_wp = Vector3.Distance(waypoint_dest.transform.position, vehicule_a_deplacer.transform.position);
            int dist_pourcent = (int)(dist_wp * 100 / distance_waypoints);

            // Within 0.3 units the waypoint counts as reached, and the next leg starts in the same
            // step.
            if (dist_wp < 0.3)
            {
                // fin du passage au waypoint on passe au suivant (si il existe)
                moveOn = false;
                index_current_waypoint += 1;
                deplacer_vehicule();
            }
            else
            {
                // sinon on continue...
                Vector3 movDir = Oyvec.normalized * vitesse_vehicule * Time.deltaTime;

                // A full step still falls short, so the object moves by the step; otherwise the
                // later branches move by the whole remainder Oyvec to land on the waypoint without
                // overshooting.
                if (movDir.sqrMagnitude < Oyvec.sqrMagnitude)
                {
                    // Never applies at the last waypoint, as there is no next one to face.
                    if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && dist_pourcent < pourcentage_anticipation_rotation_avant_waypoint)
                    {
                        GameObject waypoint_suivant = Liste_waypoints_interpoles[index_current_waypoint + 1];

                        Vector3 new_vec = waypoint_suivant.transform.position - vehicule_a_deplacer.transform.position;

                        Vector3 new_movDir = new_vec.normalized * vitesse_vehicule * Time.deltaTime;

                        // rotation_offset_vehicule is added in Euler degrees, so a model whose
                        // front is not its local forward axis still faces its travel direction.
                        Quaternion new_rotation = Quaternion.Euler(Quaternion.LookRotation(new_movDir).eulerAngles + rotation_offset_vehicule);

                        // Zeroing the x and z quaternion components leaves only a turn about the
                        // vertical axis, so pitch and roll from climbing or diving legs are
                        // dropped.
                        new_rotation.x = 0;
                        new_rotation.z = 0;

                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, new_rotation, vitesse_rotation_vehicule * Time.deltaTime);

                        controller.Move(movDir);
                    }
                    else
                    {
                        Quaternion new_rotation = Quaternion.Euler(Quaternion.LookRotation(movDir).eulerAngles + rotation_offset_vehicule);

                        new_rotation.x = 0;
                        new_rotation.z = 0;

                        vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, new_rotation, vitesse_rotation_vehicule * Time.deltaTime);

                        controller.Move(movDir);
                    }
                }
                else if (index_current_waypoint < Liste_waypoints_interpoles.Length - 1 && dist_pourcent < pourcentage_anticipation_rotation_avant_waypoint)
                {
                    GameObject waypoint_suivant = Liste_waypoints_interpoles[index_current_waypoint + 1];

                    Vector3 new_vec = waypoint_suivant.transform.position - vehicule_a_deplacer.transform.position;

                    Quaternion new_rotation = Quaternion.Euler(Quaternion.LookRotation(new_vec).eulerAngles + rotation_offset_vehicule);

                    new_rotation.x = 0;
                    new_rotation.z = 0;

                    vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, new_rotation, vitesse_rotation_vehicule * Time.deltaTime);
                    controller.Move(Oyvec);
                }
                else
                {
                    Quaternion new_rotation = Quaternion.Euler(Quaternion.LookRotation(Oyvec).eulerAngles + rotation_offset_vehicule);

                    new_rotation.x = 0;
                    new_rotation.z = 0;

                    vehicule_a_deplacer.transform.rotation = Quaternion.RotateTowards(vehicule_a_deplacer.transform.rotation, new_rotation, vitesse_rotation_vehicule * Time.deltaTime);

                    controller.Move(Oyvec);
                }
            }
        }
        else
        {
            // A null or destroyed waypoint_dest ends the tour like running out of waypoints, but
            // without the return turn.
            if (vehicule_a_deplacer != player)
            {
                controller.enabled = false;
            }

            visite_lancee = false;
            moveOn = false;
        }
    }

    private void send_child_vehicle(bool on)
    {
        // Tells the server that this vehicle, by name, gained or lost the local player; receivers
        // match on the name, so vehicle names must be unique in the scene.
        ISFSObject dataObj = new SFSObject();
        dataObj.PutUtfString("cmd", "ChildV");
        dataObj.PutUtfString("nom_v", vehicule.name);
        dataObj.PutBool("on", on);
        smartFox.Send(new ExtensionRequest("ChildV", dataObj));
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        // Every extension response arrives here; only "ChildV" is handled and other commands are
        // ignored.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "ChildV":
                // sid = emetteur
                int emetteur = dataObj.GetInt("sid");
                string nom_v = dataObj.GetUtfString("nom_v");
                bool on = dataObj.GetBool("on");

                // Ignores other vehicles and the echo of this client's own message, since the
                // collision handlers have already parented the local player.
                if (nom_v.Equals(vehicule.name) && emetteur != smartFox.MySelf.Id)
                {
                    sit_on_vehicle(emetteur, on);
                }
                break;


        }
    }

    private void sit_on_vehicle(int rem_id, bool on)
    {
        // Remote players are found by the name remote_ plus the sender id; if no such object
        // exists, the message is dropped.
        GameObject remote_player = GameObject.Find("remote_" + rem_id);
        if (remote_player)
        {
            if (on)
            {
                // When findInParents_ContainInTag finds an ancestor for "my", that ancestor is
                // moved and its NetworkTransformReceiverUnicorn paused; otherwise the remote
                // object itself is moved and its NetworkTransformReceiver paused.
                Transform pl_my = Tools_modele.findInParents_ContainInTag(remote_player.transform, "my");

                GameObject player_to_deplace;

                if (pl_my != null)
                {
                    //si on a trouve un parent avec le tag my
                    NetworkTransformReceiverUnicorn ntr_u = pl_my.GetComponent<NetworkTransformReceiverUnicorn>();
                    if (ntr_u)
                    {
                        ntr_u.enabled = false;
                    }

                    player_to_deplace = pl_my.gameObject;
                }
                else
                {
                    NetworkTransformReceiver ntr = remote_player.GetComponent<NetworkTransformReceiver>();

                    if (ntr)
                    {
                        ntr.enabled = false;
                    }

                    player_to_deplace = remote_player;
                }

                // Scatter in tenths: offset x 1.5 gives val_x 15, and Next(-15,15) yields -15..14,
                // so x shifts by -1.5 to 1.4. An offset of 0 gives Next(0,0), which returns 0, so
                // there is no scatter.
                int val_x = (int)(offsets_zone_arrivee_players.x * 10);
                int val_z = (int)(offsets_zone_arrivee_players.z * 10);

                System.Random rnd_ = new System.Random();

                Vector3 posi_arrivee_player = point_arrivee_players.transform.position;
                float x_play = posi_arrivee_player.x + rnd_.Next(-val_x,val_x) / 10f;
                float y_play = posi_arrivee_player.y;
                float z_play = posi_arrivee_player.z + rnd_.Next(-val_z,val_z) / 10f;
                Vector3 position_assise = new Vector3(x_play, y_play, z_play);

                player_to_deplace.transform.position = position_assise;

                player_to_deplace.transform.rotation = point_arrivee_players.transform.rotation;

                // Parented after placement, so the world position set above is kept and the player
                // then rides with the vehicle.
                player_to_deplace.transform.parent = vehicule.transform;

                // Grounding works on remote_player, which is either the moved object or a child of
                // it.
                descendre_joueur_au_sol(remote_player.transform);
            }
            else
            {
                // Release mirrors boarding: the same object that was moved is unparented and its
                // receiver restarted.
                Transform pl_my = Tools_modele.findInParents_ContainInTag(remote_player.transform, "my");

                if (pl_my != null)
                {
                    pl_my.parent = null;
                    NetworkTransformReceiverUnicorn ntr_u = pl_my.GetComponent<NetworkTransformReceiverUnicorn>();
                    if (ntr_u)
                    {
                        ntr_u.enabled = true;
                        ntr_u.StartReceiving();
                    }
                }
                else
                {
                    remote_player.transform.parent = null;
                    NetworkTransformReceiver ntr = remote_player.GetComponent<NetworkTransformReceiver>();

                    if (ntr)
                    {
                        ntr.enabled = true;
                        ntr.StartReceiving();
                    }
                }
            }
        }
    }

    /// <summary>
    /// PAS D'INDICATION DE LA HAUTEUR DE L'OBJET/BODY
    /// ON PART DU principe du raycast au niveau des pieds/jambes...
    /// </summary>
    /// <param name="player"></param>
    void descendre_joueur_au_sol(Transform player) {
        // Steps the transform down 0.05 units at a time until a short downward ray hits something
        // or it has dropped 5 units, about 100 steps; the parameter hides the player field, so it
        // acts on whatever transform is passed.
        Vector3 pos_player = player.position;
        float ecart_jusqua_miniraycast = 0.0f; // distance à prendre en comptele retour par défaut est hautt! 
        float max_hauteur_eval = 5.0f;

        bool supporte_sol = is_touching_the_ground(player);

        while (supporte_sol == false && ecart_jusqua_miniraycast < max_hauteur_eval)
        {
            float posx = player.position.x;
            float posy = player.position.y;
            float posz = player.position.z;

            posy -= 0.05f;

            player.position = new Vector3(posx, posy, posz);

            supporte_sol = is_touching_the_ground(player);
            ecart_jusqua_miniraycast = Vector3.Distance(player.position, pos_player);
        }

        // On landing, the idle animation of whichever controller the object carries is played; an
        // object with neither is simply left grounded.
        if (supporte_sol)
        {
            // on appelle la fonction idle du personnage dans son script correspondant si ok
            UnicornAnimController uac = player.GetComponent<UnicornAnimController>();
            AvatarAnimController avac = player.GetComponent<AvatarAnimController>();
            if (uac)
            {
                uac.walk_idle_unicorn();
            }
            if (avac)
            {
                avac.walk_idle_avatar();
            }
        }
        else
        {
            // sinon on la remet à sa position de depart
            if (ecart_jusqua_miniraycast >= max_hauteur_eval)
            {
                // No ground within 5 units, so the object goes back to where it started.
                player.position = pos_player;
            }
        }
    }

    bool is_touching_the_ground(Transform player)
    {
        // True when a ray of 0.2 units straight down from the transform's pivot hits any collider,
        // the vehicle's floor included.
        RaycastHit hit;
        float distance = 0.2f;
        Vector3 dir = Vector3.down;

        if (Physics.Raycast(player.position, dir, out hit, distance))
            return true;
        else
            return false;

    }
}
