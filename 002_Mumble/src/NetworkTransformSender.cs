/*
 * Sends the pose of its object (the local player, or the robot or unicorn it drives) to the others
 * in the room: the extension request "tr" with x, y, z, rx, ry, rz, w and the movement animation
 * number An, which the server relays with the sender's id. Sends nothing until StartSending; then
 * at most every sendingPeriod seconds and only when the pose or the animation changed.
 * ForceSendTransform sends at once, changed or not. Stops while the component is disabled.
 * The clips that SimpleMove06_Anims plays on this object go to the room as "an" {anim, no} once
 * StartSendingAnim was called, each time the clip changes.
 */
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

public class NetworkTransformSender : MonoBehaviour
{
    public float sendingPeriod = 0.1f;

    private bool sendMode;
    private float timeLastSending;
    private NetworkTransform lastState;
    private bool sendAnim;
    private string lastAnim;

    private AvatarAnimController avatarAnim;
    private RobotAnimController robotAnim;
    private UnicornAnimController unicornAnim;

    void Awake()
    {
        robotAnim = GetComponent<RobotAnimController>();
        unicornAnim = GetComponent<UnicornAnimController>();
    }

    public void StartSending()
    {
        lastState = new NetworkTransform(gameObject, get_no_anim());
        sendMode = true;
        SendTransform();
    }

    public void ForceSendTransform()
    {
        if (sendMode && enabled)
        {
            lastState.UpdateIfDifferent(get_no_anim());
            SendTransform();
        }
    }

    // The body changed (out of body, back in): takes the animation controller of the new body and
    // sends a frame with no animation, as if one was lost, so the next one replays the animation
    // on the remote copies.
    public void MAJ_animCtrler()
    {
        MAJ_animCtrler(gameObject);
    }

    public void MAJ_animCtrler(GameObject body)
    {
        avatarAnim = body.GetComponentInChildren<AvatarAnimController>();
        if (sendMode && enabled)
        {
            lastState.UpdateIfDifferent(0);
            SendTransform();
        }
    }

    public void StartSendingAnim()
    {
        sendAnim = true;
    }

    public void PlayAnimation(string anim)
    {
        SmartFox smartFox = SFS2X_Connection.Connection;
        if (!sendAnim || anim == lastAnim || smartFox == null || smartFox.LastJoinedRoom == null)
        {
            return;
        }
        lastAnim = anim;
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "an");
        data.PutUtfString("anim", anim);
        data.PutFloat("no", 0f);
        smartFox.Send(new ExtensionRequest("an", data, smartFox.LastJoinedRoom));
    }

    void Update()
    {
        if (sendMode && Time.time >= timeLastSending + sendingPeriod)
        {
            if (lastState.UpdateIfDifferent(get_no_anim()))
            {
                SendTransform();
            }
            timeLastSending = Time.time;
        }
    }

    private int get_no_anim()
    {
        if (robotAnim != null) return robotAnim.get_no_current_anim_mvnt();
        if (unicornAnim != null) return unicornAnim.get_no_current_anim_mvnt();
        if (avatarAnim == null) avatarAnim = GetComponentInChildren<AvatarAnimController>();
        if (avatarAnim != null) return avatarAnim.get_no_current_anim_mvnt();
        return 0;
    }

    private void SendTransform()
    {
        SmartFox smartFox = SFS2X_Connection.Connection;
        if (smartFox == null || smartFox.LastJoinedRoom == null)
        {
            return;
        }
        ISFSObject data = new SFSObject();
        data.PutFloat("x", lastState.position.x);
        data.PutFloat("y", lastState.position.y);
        data.PutFloat("z", lastState.position.z);
        data.PutFloat("rx", lastState.rotation.x);
        data.PutFloat("ry", lastState.rotation.y);
        data.PutFloat("rz", lastState.rotation.z);
        data.PutFloat("w", lastState.rotation.w);
        data.PutInt("An", lastState.No_An);
        smartFox.Send(new ExtensionRequest("tr", data, smartFox.LastJoinedRoom));
        timeLastSending = Time.time;
    }
}
