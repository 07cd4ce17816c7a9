/*
 * Swaps the materials of the two body renderers for a costume's lower and upper materials, and
 * maps an accessory type string to the GameObject slot where that kind of accessory is attached.
 */
using UnityEngine;

// On an avatar (local or remote): dresses its body with a costume and gives the slot of each kind of accessory.
public class AvatarClothesController : MonoBehaviour
{
    public Renderer corps_lower;
    public Renderer corps_upper;

    public GameObject emplacement_capes;
    public GameObject emplacement_sceptres;
    public GameObject emplacement_braceletG;
    public GameObject emplacement_braceletD;
    public GameObject emplacement_couronnes;

    public void porter_costume(Material lower_mat, Material upper_mat)
    {
        corps_lower.material = lower_mat;
        corps_upper.material = upper_mat;
    }

    public GameObject get_emplacement_prefab(string type_prefab)
    {
        switch (type_prefab)
        {
            case "capes":
                return emplacement_capes;
            case "sceptres":
                return emplacement_sceptres;
            case "braceletG":
                return emplacement_braceletG;
            case "braceletD":
                return emplacement_braceletD;
            case "couronnes":
                return emplacement_couronnes;
            // Any other string gives null, including a known type that differs only in case, such
            // as "Capes".
            default:
                return null;
        }
    }
}
