/*
 * Keeps one wardrobe's costumes and accessories together with the local player's choices in it.
 * init_collections_prefabs_courants copies the accessory arrays whose genre and hierarchie match
 * StaticSwitches.avatarGenre and avatarType into a table keyed by type_prefab, each starting at
 * index 0. It has to run after those two values are set, and before the per-type index methods,
 * which only act on types it loaded. The costume index and each accessory index wrap around their
 * array in both directions. prefabs_courants is a separate record of the instance a caller places
 * for each type.
 */
using System.Collections.Generic;
using UnityEngine;

// A wardrobe: its costumes and accessories, and what the local player has chosen in it.
[System.Serializable]
public class Vestiaire
{
    public string nom_vestiaire;
    public Costume_vestiaire[] collection_Costumes;
    public Accessoires_vestiaire[] collection_Accessoires;

    private int index_costume;
    private Dictionary<string, GameObject[]> prefabs_localPlayer = new Dictionary<string, GameObject[]>();
    private Dictionary<string, int> index_prefabs = new Dictionary<string, int>();
    private Dictionary<string, GameObject> prefabs_courants = new Dictionary<string, GameObject>();

    // the accessories of the local player's genre and hierarchy, nothing chosen yet
    public void init_collections_prefabs_courants()
    {
        // All three tables and the costume index are reset, so calling init again after a change
        // of genre or type leaves nothing from the previous avatar.
        prefabs_localPlayer.Clear();
        index_prefabs.Clear();
        prefabs_courants.Clear();
        index_costume = 0;
        foreach (Accessoires_vestiaire accessoires in collection_Accessoires)
        {
            if (accessoires.genre == StaticSwitches.avatarGenre && accessoires.hierarchie == StaticSwitches.avatarType)
            {
                // If two matching entries share a type_prefab, the later one overwrites the
                // earlier one.
                prefabs_localPlayer[accessoires.type_prefab] = accessoires.prefabs;
                index_prefabs[accessoires.type_prefab] = 0;
            }
        }
    }

    public Costume_avatar select_costume_race_LocalPlayer(int no_costume)
    {
        // The index is not checked here, so no_costume must lie between 0 and
        // collection_Costumes.Length - 1.
        return collection_Costumes[no_costume].get_costume_player(StaticSwitches.avatarGenre, StaticSwitches.avatarType);
    }

    public void increment_index_costume()
    {
        // With 2 costumes, index 1 becomes (1 + 1) % 2 = 0. An empty collection_Costumes makes the
        // modulo divide by zero.
        index_costume = (index_costume + 1) % collection_Costumes.Length;
    }

    public void decrement_index_costume()
    {
        // Adding Length before subtracting keeps the operand non-negative, because C# % of -1
        // gives -1. With 2 costumes, index 0 becomes (0 + 2 - 1) % 2 = 1.
        index_costume = (index_costume + collection_Costumes.Length - 1) % collection_Costumes.Length;
    }

    public int get_index_costume()
    {
        return index_costume;
    }

    public GameObject select_type_prefab_localPlayer(string type_prefab, int no_prefab)
    {
        GameObject[] prefabs;
        // An unknown type, or an index outside the array, gives null, the same result as an array
        // slot that holds null.
        if (prefabs_localPlayer.TryGetValue(type_prefab, out prefabs) && no_prefab >= 0 && no_prefab < prefabs.Length)
        {
            return prefabs[no_prefab];
        }
        return null;
    }

    public void setPrefabCourant(string type_prefab, GameObject instance)
    {
        prefabs_courants[type_prefab] = instance;
    }

    public GameObject getPrefabCourant(string type_prefab)
    {
        GameObject instance;
        // A type with no recorded instance leaves instance at its default, null.
        prefabs_courants.TryGetValue(type_prefab, out instance);
        return instance;
    }

    /// <summary>
    /// Searches the whole collection, not the local player's filtered table, and returns the first
    /// entry matching all three keys, or null.
    /// </summary>
    public GameObject[] get_collection_Prefab_courant(string type_prefab, string genre, string hierarchie)
    {
        foreach (Accessoires_vestiaire accessoires in collection_Accessoires)
        {
            if (accessoires.type_prefab == type_prefab && accessoires.genre == genre && accessoires.hierarchie == hierarchie)
            {
                return accessoires.prefabs;
            }
        }
        return null;
    }

    public void increment_index_brefab(string type_prefab)
    {
        changer_index_prefab(type_prefab, 1);
    }

    public void decrement_index_prefab(string type_prefab)
    {
        changer_index_prefab(type_prefab, -1);
    }

    public int get_index_prefab(string type_prefab)
    {
        int index;
        // A type never loaded by init reads as 0, the same value as a loaded type at its first
        // prefab.
        index_prefabs.TryGetValue(type_prefab, out index);
        return index;
    }

    private void changer_index_prefab(string type_prefab, int pas)
    {
        GameObject[] prefabs;
        if (prefabs_localPlayer.TryGetValue(type_prefab, out prefabs) && prefabs.Length > 0)
        {
            // Example with 3 prefabs at index 0 and pas = -1: (0 - 1 + 3) % 3 = 2. Types that are
            // absent or have empty arrays are left unchanged.
            index_prefabs[type_prefab] = (get_index_prefab(type_prefab) + pas + prefabs.Length) % prefabs.Length;
        }
    }
}
