/*
 * On a click or a trigger entry, finds the vessel by name and runs a coroutine. The coroutine may
 * request an automatic seat from the vessel's DB_FlyShipCentralCommand and pass this component's
 * waypoints to its VisiteGuidee. Then, when the local player pilots, it starts the driven tour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VisiteGuideeVesselDeclencheur : MonoBehaviour
{
    [Header("Nom vessel Unity (doit etre unique !)")]
    public string nom_vessel_unity;

    [Header("Options :")]
    public bool placement_onboard;
    public bool lancer_visite_guidee;
    private GameObject vessel;
    [Header("Initialisation visite :")]
    public GameObject[] Liste_waypoints;

    [Header("Declenchement trigger :")]
    public bool declencher_on_clic = true;
    public bool declencher_on_trigger = true;

    // Start is called before the first frame update
    void Start()
    {
        GameObject vess = FindInParentsWithTag(gameObject, "Vessel");
        if (vess != null)
        {
            nom_vessel_unity = vess.name;
        }
    }

    private void OnMouseUp()
    {

        if (declencher_on_clic)
        {
            vessel = GameObject.Find(nom_vessel_unity);

            StartCoroutine(welcome_on_board());

        }
    }

    /// <summary>
    /// Reacts only to the local player (tag "Player") entering.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (declencher_on_trigger && other.CompareTag("Player"))
        {
            vessel = GameObject.Find(nom_vessel_unity);
            StartCoroutine(welcome_on_board());

        }
    }

    IEnumerator welcome_on_board()
    {
        if (vessel != null)
        {
            VisiteGuidee visite = vessel.GetComponent<VisiteGuidee>();

            if (placement_onboard)
            {
                GameObject player = GameObject.Find("LocalPlayer");
                //verification si joueur n'est pas encore a bord ou pilote...
                bool est_passager = player.transform.IsChildOf(vessel.transform);
                // Passenger means the player sits under the vessel; pilot means the vessel sits
                // under the player.
                bool est_pilote = vessel.transform.IsChildOf(player.transform);

                // Only a player in neither state is seated and has the waypoints handed over;
                // Initialiser_visite ignores them while a tour is running.
                if (!est_passager && !est_pilote)
                {
                    DB_FlyShipCentralCommand fscntrlcmd_ = vessel.GetComponent<DB_FlyShipCentralCommand>();
                    fscntrlcmd_.demander_attribution_siege_auto();

                    if (visite != null)
                    {
                        visite.Initialiser_visite(vessel, Liste_waypoints);
                    }
                }
                // This pause runs even when nothing was requested, and it delays the pilot check
                // below.
                yield return new WaitForSeconds(1.0f);


            }

            if (lancer_visite_guidee)
            {
                bool conduit = vessel.GetComponent<DB_FlyShipCentralCommand>().is_local_player_pilot();

                if (conduit && visite != null)
                {
                    visite.lancer_visite_guidee_vehicule_conduit();
                }
            }
        }
    }
    /// <summary>
    /// Starts at the parent, so the object's own tag is not checked; returns the first ancestor
    /// whose tag matches exactly, or null at the root.
    /// </summary>
    public GameObject FindInParentsWithTag(GameObject gameObject, string tag)
    {
        Transform t = gameObject.transform.parent;
        Transform t_precedent = gameObject.transform;


        while (t != null)
        {
            if (t.gameObject.tag.Equals(tag))
            {
                return t.gameObject;
            }

            t_precedent = t;
            t = t_precedent.parent;
        }

        return null;
    }
}
