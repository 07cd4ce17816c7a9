/*
 * Animates a "Loading" label while panel_image_chargement stays active, then clears the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextLoading : MonoBehaviour
{

    public Text txt_loading;

    public GameObject panel_image_chargement;

    void Start()
    {
        StartCoroutine(Activer_Loading_text());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Starts at "Loading " and adds one dot every 0.2 s. On reaching "Loading ..." it resets, so
    /// indice_suite goes 0, 1, 2 and never leaves the three-dot string. Started only from Start: if
    /// the panel is already inactive, the label is cleared at once and never animates again.
    /// </summary>
    IEnumerator Activer_Loading_text()
    {

        string text_loading_0 = "Loading ...";
        string text_loading_base = "Loading ";
        string text_loading_move = "...";

        txt_loading.text = text_loading_base;

        int indice_suite = 0;

        while (panel_image_chargement.activeSelf)
        {
            if (txt_loading.text.Equals(text_loading_0))
            {
                txt_loading.text = text_loading_base;
                indice_suite = 0;
            }
            else
            {
                txt_loading.text = txt_loading.text + text_loading_move[indice_suite];
                indice_suite++;
            }
            yield return new WaitForSeconds(0.2f);
        }

        txt_loading.text = string.Empty;
                

    }
}
