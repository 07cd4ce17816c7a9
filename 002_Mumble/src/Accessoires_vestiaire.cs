using UnityEngine;

// The accessories of one type ("capes", "sceptres", "braceletG", "braceletD", "couronnes") for one genre and hierarchy; a null entry wears nothing.
[System.Serializable]
public class Accessoires_vestiaire
{
    public string type_prefab;
    public string genre;
    public string hierarchie;
    public GameObject[] prefabs;
}
