/*
 * Plays robot animations on a legacy Animation component by clip name, always cross-fading. Names
 * and codes 1–19 map both ways: unknown names record 0, and unknown codes play "idle". While
 * driving locally, Play_Animation records the code whenever the name changes, for the sender to
 * read through get_no_current_anim_mvnt. Remote copies play codes through Play_Animation(int).
 * Gesture methods also force a transform send when driving; locomotion ones do not.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System;
using UnityEngine;

public class RobotAnimController : MonoBehaviour {

    private Animation thisAnim;

    private string current_anim;

    /// <summary>
    /// 0 means the last recorded name was not recognised.
    /// </summary>
    private int no_current_anim_mvnt;

    private string last_anim;

    /// <summary>
    /// Codes shared by enregistrer_num_anim and playAnimation_remote; both switches must change
    /// together.
    /// </summary>
    private const int anim_mvnt_FlyIdle = 1;
    private const int anim_mvnt_Fly = 2;
    private const int anim_mvnt_Idle = 3;
    private const int anim_mvnt_Walk = 4;
    private const int anim_mvnt_Run = 5;
    private const int anim_mvnt_SwimIdle = 6;
    private const int anim_mvnt_Swim = 7;
    private const int anim_mvnt_Cercle = 8;
    private const int anim_mvnt_Connect = 9;
    private const int anim_mvnt_Danse1 = 10;
    private const int anim_mvnt_Danse2 = 11;
    private const int anim_mvnt_Danse3 = 12;
    private const int anim_mvnt_Doubleflip = 13;
    private const int anim_mvnt_Lotus = 14;
    private const int anim_mvnt_Jump = 15;
    private const int anim_mvnt_Sleep = 16;
    private const int anim_mvnt_Transat = 17;
    private const int anim_mvnt_Turn = 18;
    private const int anim_mvnt_Wave = 19;

    /// <summary>
    /// False after Awake; only a driven robot records codes and forces sends.
    /// </summary>
    private bool driver_robot;
    private float speed;

    private NetworkTransformSender ntwtr;



    public int get_no_current_anim_mvnt() { return no_current_anim_mvnt; }

    public string get_last_anim() { return last_anim; }
    // Use this for initialization
    void Awake () {
        thisAnim = GetComponent<Animation>();

        driver_robot = false;
    } 

    public void setdriver_robot(bool on)
    {
        driver_robot = on;
    }

    /// <summary>
    /// Maps a clip name to its code; any other name, including an empty one, records 0.
    /// </summary>
    void enregistrer_num_anim(string current_anim)
    {
        switch (current_anim)
        {
            case "flyidle":
                no_current_anim_mvnt = anim_mvnt_FlyIdle;
                break;

            case "fly":
                no_current_anim_mvnt = anim_mvnt_Fly;
                break;

            case "idle":
                no_current_anim_mvnt = anim_mvnt_Idle;
                break;

            case "walk":
                no_current_anim_mvnt = anim_mvnt_Walk;
                break;

            case "run":
                no_current_anim_mvnt = anim_mvnt_Run;
                break;

            case "swimidle":
                no_current_anim_mvnt = anim_mvnt_SwimIdle;
                break;

            case "swim":
                no_current_anim_mvnt = anim_mvnt_Swim;
                break;

            case "cercle":
                no_current_anim_mvnt = anim_mvnt_Cercle;
                break;

            case "connect":
                no_current_anim_mvnt = anim_mvnt_Connect;
                break;

            case "dance1":
                no_current_anim_mvnt = anim_mvnt_Danse1;
                break;

            case "dance2":
                no_current_anim_mvnt = anim_mvnt_Danse2;
                break;

            case "dance3":
                no_current_anim_mvnt = anim_mvnt_Danse3;
                break;

            case "doubleflip":
                no_current_anim_mvnt = anim_mvnt_Doubleflip;
                break;

            case "lotus":
                no_current_anim_mvnt = anim_mvnt_Lotus;
                break;

            case "jump":
                no_current_anim_mvnt = anim_mvnt_Jump;
                break;

            case "sleep":
                no_current_anim_mvnt = anim_mvnt_Sleep;
                break;

            case "transat":
                no_current_anim_mvnt = anim_mvnt_Transat;
                break;

            case "turn":
                no_current_anim_mvnt = anim_mvnt_Turn;
                break;

            case "wave":
                no_current_anim_mvnt = anim_mvnt_Wave;
                break;
            default:
                no_current_anim_mvnt = 0;
                break;

        }
    }

    /// <summary>
    /// Records only when driving and the name differs from last_anim, but always cross-fades, even
    /// to the same clip.
    /// </summary>
    public void Play_Animation(string anim)
    {
        if (driver_robot)
        {
            current_anim = anim;

            if (!current_anim.Equals(last_anim))
            {
                last_anim = current_anim;
                enregistrer_num_anim(current_anim);
            }
        }

        thisAnim.CrossFade(anim);    }

    /// <summary>
    /// The code is stored first. When driving, a name change then re-records it from the name: 25
    /// plays "idle" and becomes 3. When not driving, 25 stays stored.
    /// </summary>
    public void Play_Animation(int no_anim)
    {
        no_current_anim_mvnt = no_anim;
        playAnimation_remote(no_anim);

    }


    /// <summary>
    /// Does not store the code itself; codes outside 1–19 play "idle".
    /// </summary>
    public void playAnimation_remote(int no)
    {

        string anim = string.Empty;

        switch (no)
        {

            case anim_mvnt_FlyIdle:
                anim = "flyidle";
                break;

            case  anim_mvnt_Fly:
                anim = "fly";
                break;

            case  anim_mvnt_Idle:
                anim = "idle";
                break;

            case anim_mvnt_Walk:
                anim = "walk";
                break;

            case anim_mvnt_Run:
                anim = "run";
                break;

            case anim_mvnt_SwimIdle:
                anim = "swimidle";
                break;

            case anim_mvnt_Swim:
                anim = "swim";
                break;

            case anim_mvnt_Cercle:
                anim = "cercle";
                break;

            case anim_mvnt_Connect:
                anim = "connect";
                break;

            case anim_mvnt_Danse1:
                anim = "dance1";
                break;

            case anim_mvnt_Danse2:
                anim = "dance2";
                break;   

            case anim_mvnt_Danse3:
                anim = "dance3";
                break;

            case anim_mvnt_Doubleflip:
                anim = "doubleflip";
                break;

            case anim_mvnt_Lotus:
                anim = "lotus";
                break;

            case anim_mvnt_Jump:
                anim = "jump";
                break;

            case anim_mvnt_Sleep:
                anim = "sleep";
                break;

            case anim_mvnt_Transat:
                anim = "transat";
                break;

            case anim_mvnt_Turn:
                anim = "turn";
                break;

            case anim_mvnt_Wave:
                anim = "wave";
                break;
            default:
                anim = "idle";
                break;

        }

        Play_Animation(anim);

    }

    public void Play_Animation_AtArrival(string anim)
    {
        Play_Animation(anim);
    }

    /// <summary>
    /// Gestures force an immediate transform send when driving, so the new code goes out without
    /// waiting.
    /// </summary>
    public void Cercle_robot()
    {
        Play_Animation("cercle");

        if (driver_robot)
        sendtransform();
    }

    public void Connect_robot()
    {
        Play_Animation("connect");

        if (driver_robot)
            sendtransform();
    }

    public void Dance1_robot()
    {
        Play_Animation("dance1");

        if (driver_robot)
            sendtransform();
    }

    public void Dance2_robot()
    {
        Play_Animation("dance2");

        if (driver_robot)
            sendtransform();
    }

    public void Dance3_robot()
    {
        Play_Animation("dance3");

        if (driver_robot)
            sendtransform();
    }

    public void DoubleFlip()
    {
        Play_Animation("doubleflip");

        if (driver_robot)
            sendtransform();
    }

    /// <summary>
    /// Plays the fly clip (code 2) and sends nothing.
    /// </summary>
    public void Fly_robot()
    {
        Play_Animation("fly");
    }

    public void FlyIdle_robot()
    {
        Play_Animation("flyidle");
    }

    public void Idle_robot()
    {
        Play_Animation("idle");
    }

    public void Jump_robot()
    {
        Play_Animation("jump");

        if (driver_robot)
            sendtransform();
    }

    public void Lotus_robot()
    {
        Play_Animation("lotus");

        if (driver_robot)
            sendtransform();
    }

    /// <summary>
    /// Locomotion changes are left to the sender's regular updates; no send is forced.
    /// </summary>
    public void Run_robot()
    {
        Play_Animation("run");
    }

    public void Sleep_robot()
    {
        Play_Animation("sleep");

        if (driver_robot)
            sendtransform();
    }

    public void Swim_robot()
    {
        Play_Animation("swim");

        if (driver_robot)
            sendtransform();
    }

    public void SwimIdle_robot()
    {
        Play_Animation("swimidle");
    }
    public void Transat_robot()
    {
        Play_Animation("transat");

        if (driver_robot)
            sendtransform();
    }

    public void Turn_robot()
    {
        Play_Animation("turn");

        if (driver_robot)
            sendtransform();
    }

    public void Walk_robot()
    {
        Play_Animation("walk");
    }

    public void Wave_robot()
    {
        Play_Animation("wave");

        if (driver_robot)
            sendtransform();
    }
    /// <summary>
    /// Looks the sender up on each call; without one, nothing is sent.
    /// </summary>
    void sendtransform()
    {
        
        NetworkTransformSender ntwtr = GetComponent<NetworkTransformSender>();
        
        if (ntwtr)
        {
            ntwtr.ForceSendTransform();
        }
    }

}
