/*
 * Puts one material model on every renderer under the object, inactive ones included, and steps to
 * the next or previous model from the index last applied, wrapping at both ends.
 */
using UnityEngine;

// On an accessory prefab: its material models, one applied at a time to all its renderers.
public class Accessoire_Material_Controller : MonoBehaviour
{
    public Material[] modeles;

    private int index_accessoire;

    public void appliquer_modele_Accessoire(int no_modele)
    {
        if (modeles.Length == 0)
        {
            return;
        }

        // Wraps any index, negative ones too, into 0..Length-1: with 3 models, -1 gives (-1 % 3 +
        // 3) % 3 = 2, and 3 gives 0.
        index_accessoire = (no_modele % modeles.Length + modeles.Length) % modeles.Length;
        foreach (Renderer rendu in GetComponentsInChildren<Renderer>(true))
        {
            rendu.material = modeles[index_accessoire];
        }
    }

    public void appliquer_modele_accessoire_next()
    {
        appliquer_modele_Accessoire(index_accessoire + 1);
    }

    public void appliquer_modele_accessoire_prev()
    {
        appliquer_modele_Accessoire(index_accessoire - 1);
    }

    public int get_index_accessoire()
    {
        return index_accessoire;
    }
}
