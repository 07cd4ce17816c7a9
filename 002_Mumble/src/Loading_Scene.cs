/*
 * Scene portal that asks the NetworkController's MultiSceneControler to load nom_scene_UNITY. A
 * left-click release whose raycast hits a collider named like this object triggers it, and so does
 * any trigger entry. activer_clic gates only the click path. Nothing loads while the local player
 * is a passenger of a vessel in translation. The options come from this component or from the
 * controller's scene list.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Entities.Variables;

public class Loading_Scene : MonoBehaviour
{
    public string nom_scene_UNITY;
    MultiSceneControler MultiSceneCtrl;

    [Header("Activation des options dans la scene a charger :")]
    public bool options_particulieres_a_ce_trigger = false;
    public SceneInterfaceProperties options;

    public bool activer_clic = true;


    void Awake()
    {
        gameObject.layer = 10;
    }




    void Start()
    {
        MultiSceneCtrl = GameObject.Find("NetworkController").GetComponent<MultiSceneControler>();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Compares names, not colliders, so a hit on any other object with the same name
                // also counts.
                if (hit.collider.name == transform.name)
                {
                    clic_souris();
                }
            }
        }
    }

    void clic_souris()
    {
        if (activer_clic)
            charger_scene();
    }

    void OnTriggerEnter(Collider other)
    {
        charger_scene();
    }


    void charger_scene()
    {

        VesselController vssctrl = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
        // Passengers do nothing here; on the pilot's side the controller sends them a CSc object
        // message instead.
        if (vssctrl.is_local_player_passenger_of_vesselInTranslation())
        {
            return;
        }

        else
        {
            SceneInterfaceProperties s = options;

            if (!options_particulieres_a_ce_trigger)
            {
                s = MultiSceneCtrl.get_options_scene_UNITY(nom_scene_UNITY);
            }

            if (s != null)
            {
                MultiSceneCtrl.charger_scene(nom_scene_UNITY, s, true);
            }
        }
    }

}
