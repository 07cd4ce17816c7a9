/*
 * Static lookup helpers over the transform hierarchy, each returning the first match it meets or
 * null when nothing matches. One walks up through ancestors by tag substring and one scans only
 * direct children by exact tag. The rest scan every descendant by name or tag. Start and Update
 * are empty, so the helpers need no instance.
 */
using UnityEngine;

public class Tools_modele : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The search starts at trans.parent, so trans itself is never tested. Reaching the root
    /// without finding a tag that contains containtag returns null.
    /// </summary>
    public static Transform findInParents_ContainInTag(Transform trans, string containtag)
    {
        while (trans.parent != null)
        {
            if (trans.parent.gameObject.tag.Contains(containtag))
            {
                return trans.parent;
            }

            trans = trans.parent;
        }

        return null;
    }
    /// <summary>
    /// Only immediate children are checked, in index order, so grandchildren are never reached.
    /// </summary>
    public static GameObject FindGameObjectInChildWithTag(GameObject parent, string tag)
    {
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.tag == tag)
            {
                return t.GetChild(i).gameObject;
            }
        }
        return null;
    }


    public static GameObject FindInChildren(GameObject gameObject, string name)
    {
        // Passing true includes inactive objects, and the result also contains gameObject itself,
        // so it can match.
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in trans)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }

        return null;
    }

    public static GameObject FindInChildrenwithTag(GameObject gameObject, string tag)
    {
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in trans)
        {
            if (t.gameObject.tag.Equals(tag))
            {
                return t.gameObject;
            }
        }

        return null;
    }

    public static GameObject FindInChildrenwithTags(GameObject gameObject, string[] tags)
    {
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in trans)
        {
            // The transform loop is the outer one, so the first transform that matches any tag
            // wins, whatever the order of tags.
            foreach (string tag in tags)
            {
                if (t.gameObject.tag.Equals(tag))
                {
                    return t.gameObject;
                }
            }
        }

        return null;
    }
    public static GameObject FindInChildren_contains(GameObject gameObject, string name)
    {
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in trans)
        {
            if (t.name.Contains(name))
            {
                return t.gameObject;
            }
        }

        return null;
    }
}
