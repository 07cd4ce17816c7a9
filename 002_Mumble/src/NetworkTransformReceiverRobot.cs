/*
 * Counterpart of NetworkTransformReceiverUnicorn for a remote robot: NetworkController sends it the
 * "tr" updates of the player driving it (ReceiveTransform). Changed states are queued, and each
 * Update moves the robot towards the current target over interpolationPeriod seconds, playing the
 * target's animation number through RobotAnimController.
 */
using System;
using System.Collections;
using Sfs2X.Entities.Data;
using UnityEngine;

public class NetworkTransformReceiverRobot : MonoBehaviour
{
    public float interpolationPeriod = 0.2f;
    /// <summary>
    /// Holds NetworkTransform targets in arrival order; the robot moves through them one
    /// interpolation period at a time.
    /// </summary>
    public Queue queue = new Queue();
    /// <summary>
    /// When set, the whole queue is dropped the next time a target is reached and the flag is
    /// reset, so the robot stays on that target.
    /// </summary>
    public bool emptyQueue = false;

    private bool receiveMode;
    private NetworkTransform lastState;
    private NetworkTransform interpolateTo;
    private NetworkTransform interpolateFrom;
    /// <summary>
    /// interpolationPoint counts frames up to maxInterpolationPoints, and each frame adds
    /// interpolationDelta to the blend factor.
    /// </summary>
    private int interpolationPoint;
    private int maxInterpolationPoints;
    private float interpolationDelta;
    /// <summary>
    /// Animation number of the last queued state, so a message with the same pose but a new
    /// animation is still queued.
    /// </summary>
    private int last_noAn = -1;
    private FPSStorage fpsStorage;
    private RobotAnimController RobotAnCtlr;

    void Awake()
    {
        Application.runInBackground = true;
        RobotAnCtlr = GetComponent<RobotAnimController>();
        StartReceiving();
    }

    public void StartReceiving()
    {
        lastState = new NetworkTransform(gameObject, 0);
        fpsStorage = GameObject.FindWithTag("FPS").GetComponent(typeof(FPSStorage)) as FPSStorage;
        receiveMode = true;
    }

    void Update()
    {
        if (receiveMode)
        {
            InterpolateTransform();
        }
    }

    private void ReceiveTransform(ISFSObject data)
    {
        if (!receiveMode)
        {
            return;
        }
        Vector3 position = new Vector3(data.GetFloat("x"), data.GetFloat("y"), data.GetFloat("z"));
        Quaternion rotation = new Quaternion(data.GetFloat("rx"), data.GetFloat("ry"), data.GetFloat("rz"), data.GetFloat("w"));
        int No_An = data.GetInt("An");
        // lastState shifts its previous values back first, so isDifferent compares this message
        // with the one received just before, whether or not that one was queued.
        lastState.InitFromValues(position, rotation, No_An);
        if (lastState.isDifferent() || last_noAn != No_An)
        {
            last_noAn = No_An;
            // Each queued state gets its own object, because lastState is overwritten by every
            // message.
            NetworkTransform newState = new NetworkTransform(gameObject, No_An);
            newState.InitFromValues(position, rotation, No_An);
            queue.Enqueue(newState);
        }
    }

    private void InterpolateTransform()
    {
        if (interpolationPoint < maxInterpolationPoints)
        {
            interpolationPoint++;
            // Example: at 60 fps and 0.2 s there are 12 points with a delta of 1/12, so the 12th
            // frame reaches t = 1; Min caps any rounding overshoot.
            float t = Mathf.Min(interpolationPoint * interpolationDelta, 1f);
            transform.position = Vector3.Lerp(interpolateFrom.position, interpolateTo.position, t);
            transform.rotation = Quaternion.Slerp(interpolateFrom.rotation, interpolateTo.rotation, t);
            PlayAnim(interpolateTo.No_An);
            return;
        }
        // Snaps onto the finished target so the robot ends exactly there, even when the last blend
        // step fell short.
        if (interpolateTo != null)
        {
            transform.position = interpolateTo.position;
            transform.rotation = interpolateTo.rotation;
            PlayAnim(interpolateTo.No_An);
        }
        if (queue.Count == 0)
        {
            interpolateTo = null;
        }
        else if (emptyQueue)
        {
            queue.Clear();
            emptyQueue = false;
        }
        else
        {
            interpolateTo = queue.Dequeue() as NetworkTransform;
            // The move starts from the robot's pose at this moment, not from the previous target.
            interpolateFrom = new NetworkTransform(gameObject, interpolateTo.No_An);
            interpolationPoint = 0;
            // Example: at 30 fps, Round(30 × 0.2) = 6 frames, so the delta is 1/6. A result of 0
            // skips the blend, and the next Update snaps straight to the target.
            maxInterpolationPoints = Convert.ToInt32(Math.Round(fpsStorage.GetCurrentFPS() * interpolationPeriod));
            interpolationDelta = 1f / Convert.ToSingle(maxInterpolationPoints);
        }
    }

    // Plays a code only when it changes, so the cross-fade is not restarted every frame.
    private void PlayAnim(int no_anim)
    {
        // Codes of 0 or less are never played.
        if (RobotAnCtlr != null && no_anim > 0 && RobotAnCtlr.get_no_current_anim_mvnt() != no_anim)
        {
            RobotAnCtlr.Play_Animation(no_anim);
        }
    }
}
