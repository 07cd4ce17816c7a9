/*
 * Parking poses of the scene's shuttles 01 to 12 (objects tagged "vehicle_01" ... "vehicle_12"):
 * recorded when the scene starts, before anyone flies them, so DB_TakeAShuttle can put a shuttle
 * back on its parking place.
 */
using UnityEngine;

/// <summary>
/// Records the pose of each tagged shuttle in Awake, into static arrays shared by all instances; if
/// another instance wakes later, it overwrites them with wherever the shuttles stand then.
/// </summary>
public class ShuttlesParkingPositions : MonoBehaviour
{
    /// <summary>
    /// Thirteen slots, so shuttle numbers 1 to 12 index directly; slot 0 is never written.
    /// </summary>
    private static readonly Vector3[] pos = new Vector3[13];
    private static readonly Quaternion[] rot = new Quaternion[13];

    void Awake()
    {
        for (int i = 1; i <= 12; i++)
        {
            // ToString("00") pads to two digits, so i = 3 looks up the tag "vehicle_03". A shuttle
            // that is not found leaves a zero position and an identity rotation.
            GameObject shuttle = GameObject.FindWithTag("vehicle_" + i.ToString("00"));
            pos[i] = shuttle != null ? shuttle.transform.position : Vector3.zero;
            rot[i] = shuttle != null ? shuttle.transform.rotation : Quaternion.identity;
        }
    }

    /// <summary>
    /// Each property reads the slot of its own number. Before any Awake has run, positions are
    /// Vector3.zero and rotations are the default all-zero quaternion, not identity.
    /// </summary>
    public static Vector3 vehicle_01_Pos { get { return pos[1]; } }
    public static Quaternion vehicle_01_Rot { get { return rot[1]; } }
    public static Vector3 vehicle_02_Pos { get { return pos[2]; } }
    public static Quaternion vehicle_02_Rot { get { return rot[2]; } }
    public static Vector3 vehicle_03_Pos { get { return pos[3]; } }
    public static Quaternion vehicle_03_Rot { get { return rot[3]; } }
    public static Vector3 vehicle_04_Pos { get { return pos[4]; } }
    public static Quaternion vehicle_04_Rot { get { return rot[4]; } }
    public static Vector3 vehicle_05_Pos { get { return pos[5]; } }
    public static Quaternion vehicle_05_Rot { get { return rot[5]; } }
    public static Vector3 vehicle_06_Pos { get { return pos[6]; } }
    public static Quaternion vehicle_06_Rot { get { return rot[6]; } }
    public static Vector3 vehicle_07_Pos { get { return pos[7]; } }
    public static Quaternion vehicle_07_Rot { get { return rot[7]; } }
    public static Vector3 vehicle_08_Pos { get { return pos[8]; } }
    public static Quaternion vehicle_08_Rot { get { return rot[8]; } }
    public static Vector3 vehicle_09_Pos { get { return pos[9]; } }
    public static Quaternion vehicle_09_Rot { get { return rot[9]; } }
    public static Vector3 vehicle_10_Pos { get { return pos[10]; } }
    public static Quaternion vehicle_10_Rot { get { return rot[10]; } }
    public static Vector3 vehicle_11_Pos { get { return pos[11]; } }
    public static Quaternion vehicle_11_Rot { get { return rot[11]; } }
    public static Vector3 vehicle_12_Pos { get { return pos[12]; } }
    public static Quaternion vehicle_12_Rot { get { return rot[12]; } }
}
