/*
 * Hands this object's root to DontDestroyOnLoadManager when it wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyAtLoad : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoadManager.DontDestroyOnLoad(transform.root.gameObject);
    }
}
