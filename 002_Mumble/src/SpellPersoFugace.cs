/*
 * Marks a personal spell of an avatar race as fleeting (fugace): while the component is enabled,
 * DB_PersonalSpells_03 announces the spell as fugace (the server does not keep it) and each
 * copy of it disappears by itself after duree seconds.
 */
using UnityEngine;

public class SpellPersoFugace : MonoBehaviour
{
    public float duree = 10f;

    void Start()
    {
        Destroy(gameObject, duree);
    }
}
