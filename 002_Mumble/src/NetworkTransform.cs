/*
 * One pose sample of a GameObject (position, rotation and movement animation number), used by the
 * senders to detect a change and by the receivers as interpolation targets. InitFromValues keeps
 * the previous values so that isDifferent tells whether the new ones moved away from them.
 */
using UnityEngine;

public class NetworkTransform
{
    private const float minDistance = 0.005f;
    private const float minAngle = 0.5f;

    private GameObject obj;
    private Vector3 lastPosition;
    private Quaternion lastRotation;
    private int lastNo_An;

    public Vector3 position;
    public Quaternion rotation;
    public int No_An;

    public NetworkTransform(GameObject obj, int noAnim)
    {
        this.obj = obj;
        InitFromValues(obj.transform.position, obj.transform.rotation, noAnim);
    }

    public void InitFromValues(Vector3 position, Quaternion rotation, int noAn)
    {
        lastPosition = this.position;
        lastRotation = this.rotation;
        lastNo_An = No_An;
        this.position = position;
        this.rotation = rotation;
        No_An = noAn;
    }

    // Position or rotation moved past the thresholds since the previous values.
    public bool isDifferent()
    {
        return Vector3.Distance(position, lastPosition) > minDistance || Quaternion.Angle(rotation, lastRotation) > minAngle;
    }

    // Takes the object's current pose; keeps it and returns true only if it or the animation changed.
    public bool UpdateIfDifferent(int noAn)
    {
        Vector3 savedPosition = position;
        Quaternion savedRotation = rotation;
        int savedNo_An = No_An;
        InitFromValues(obj.transform.position, obj.transform.rotation, noAn);
        if (isDifferent() || No_An != lastNo_An)
        {
            return true;
        }
        position = savedPosition;
        rotation = savedRotation;
        No_An = savedNo_An;
        return false;
    }
}
