/*
 * Holds the loading panel and its progress and error texts, assigned in the Inspector, and hands
 * them to MultiSceneControler through getters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelLoading : MonoBehaviour
{
    public GameObject Panel_loading;
    public Text Text_loading_progress;
    public Text Text_Error;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public GameObject get_Panel_loading()
    {
        return Panel_loading;
    }

    public Text get_Text_loading_progress()
    {
        return Text_loading_progress;
    }

    public Text get_Text_Error()
    {
        return Text_Error;
    }

}
