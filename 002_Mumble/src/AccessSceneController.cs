using UnityEngine;
using UnityEngine.UI;

// On Panel_AccessScene: asks the password of a protected scene ("Ok" / "Cancel" buttons of the menu), then teleports there.
public class AccessSceneController : MonoBehaviour
{
    public Text titre_scene;
    public InputField champ_mot_de_passe;
    public Text message;

    // protected scenes (Unity names) and their passwords, in the same order
    public string[] scenes_protegees;
    public string[] mots_de_passe;

    private string nom_affiche = string.Empty;
    private string nom_scene_UNITY = string.Empty;

    public void afficher_panel_access(string nom_affiche, string nom_scene_UNITY)
    {
        this.nom_affiche = nom_affiche;
        this.nom_scene_UNITY = nom_scene_UNITY;

        titre_scene.text = nom_affiche;
        champ_mot_de_passe.text = string.Empty;
        message.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void confirm()
    {
        int index = System.Array.IndexOf(scenes_protegees, nom_scene_UNITY);

        if (index >= 0 && champ_mot_de_passe.text.Equals(mots_de_passe[index]))
        {
            gameObject.SetActive(false);
            GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<MultiSceneControler>().teleport_to_scene(nom_affiche);
        }
        else
        {
            champ_mot_de_passe.text = string.Empty;
            message.text = "Wrong password";
        }
    }

    public void cancel()
    {
        gameObject.SetActive(false);
    }
}
