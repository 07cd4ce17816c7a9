/*
 * On Start, finds the NetworkController's MultiSceneControler, opens its loading panel for
 * nom_scene_UNITY and asks it to load that scene with dematerialisation on. The options come from
 * this component when options_particulieres_a_ce_trigger is set, and otherwise from the
 * controller's scene list. A null result loads nothing, though the panel has already been opened.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitLoadScene : MonoBehaviour
{
    public string nom_scene_UNITY;

    MultiSceneControler MultiSceneCtrl;

    [Header("Activation des options dans la scene a charger :")]
    public bool options_particulieres_a_ce_trigger = false;
    public SceneInterfaceProperties options;


    void Awake()
    {
        
    }

    void Start()
    {
        
        MultiSceneCtrl = GameObject.Find("NetworkController").GetComponent<MultiSceneControler>();
        MultiSceneCtrl.ouvrir_panel_chargement(nom_scene_UNITY);
        charger_scene();
          
    }

    void charger_scene()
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
