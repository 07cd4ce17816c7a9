/*
 * Keeps two static lists of GameObjects. Each object in the persistent list is flagged to survive
 * scene loads, and DestroyAll destroys them all. The to-destroy list collects objects that are
 * destroyed together in one batch. Neither list takes duplicates, and entries already destroyed
 * are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps the objects that live across scene loads, so that the login screen can wipe them,
// and the objects to drop before the next scene loads.
public static class DontDestroyOnLoadManager
{
    static List<GameObject> objets_persistants = new List<GameObject>();
    static List<GameObject> objects_to_destroy = new List<GameObject>();

    public static void DontDestroyOnLoad(GameObject obj)
    {
        Object.DontDestroyOnLoad(obj);
        if (!objets_persistants.Contains(obj))
        {
            objets_persistants.Add(obj);
        }
    }

    public static void DestroyAll()
    {
        foreach (GameObject obj in objets_persistants)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
        objets_persistants.Clear();
        // The to-destroy list is emptied here without destroying its objects, unless they are also
        // in the persistent list.
        objects_to_destroy.Clear();
    }

    public static void add_to_list__objects_to_destroy(GameObject obj)
    {
        if (!objects_to_destroy.Contains(obj))
        {
            objects_to_destroy.Add(obj);
        }
    }

    public static void remove_from_list__objects_to_destroy(GameObject obj)
    {
        objects_to_destroy.Remove(obj);
    }

    public static void destroy_list__objects_to_destroy()
    {
        foreach (GameObject obj in objects_to_destroy)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
        // Object.Destroy only takes effect at the end of the frame, so the entries are cleared
        // right after the destroys are scheduled.
        objects_to_destroy.Clear();
    }
}
