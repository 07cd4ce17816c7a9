/*
 * Drives a unicorn's Animator and turns movement into numeric codes. On the avatar being driven
 * locally, Update watches the playing clip and records, on each clip change, a code from the Speed
 * value, playing a matching sound through AudioUnicorn. Remote copies receive codes through
 * playAnimation_Mvnt_remote and map them back to names. Walking states set the Speed float.
 * Special animations set NoUAnim and use codes 100 plus their index.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Carries the Animator's NoUAnim float so avatar state can be read and restored.
/// </summary>
public class UnicornAnim
{
    public UnicornAnim( float NoUAnim)
    {
        this.NoUAnim = NoUAnim;
    }
    public float NoUAnim { get; set; }
}

public class UnicornAnimController : MonoBehaviour {

    private Animator thisAnim;
    private AudioUnicorn thisAudio;

    private string current_anim;

    /// <summary>
    /// Last movement code: 1–5 for the speed bands, or 100 plus the index of a special animation.
    /// Read when queueing received states.
    /// </summary>
    private int no_current_anim_mvnt ;

    private string last_anim;

    /// <summary>
    /// Movement codes shared by the recording and replaying paths; a change here must match both
    /// switch statements.
    /// </summary>
    private const int anim_mvnt_WalkB = 1;
    private const int anim_mvnt_Idle = 2;
    private const int anim_mvnt_Walk = 3;
    private const int anim_mvnt_Run = 4;
    private const int anim_mvnt_Galop = 5;

    private bool driver_unicorn;
    private float speed;
    /// <summary>
    /// True while a special animation runs; it blocks recording in Update until an idle clip is
    /// reached.
    /// </summary>
    private bool anim_on;
    private float no_Uanim;

    private NetworkTransformSender ntwtr;


    /// <summary>
    /// Replaced in Awake by the shared connection when it is initialised.
    /// </summary>
    private Sfs2X.SmartFox smartFox = new Sfs2X.SmartFox();

   public int get_no_current_anim_mvnt() { return no_current_anim_mvnt; }

   public string get_last_anim() { return last_anim;}

    private void Awake()
    {
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
        }

        thisAnim = GetComponent<Animator>();
        thisAudio = GetComponent<AudioUnicorn>();

        driver_unicorn = false;
    }

    public void setdriver_unicorn(bool on)
    {
        driver_unicorn = on;
    }

    private void Update()

    {
        if (driver_unicorn)
        {
            // Assumes layer 0 has a clip playing; an empty clip info array makes the index throw.
            current_anim=thisAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name; //get name of current anim

            // Reaching an idle clip ends the special-animation block, so recording resumes.
            if (current_anim.Contains("idle"))
            {
                anim_on = false;
            }

            // Records only on a change of clip name, so sounds restart once per change and not
            // every frame.
            if( !current_anim.Equals(last_anim) && !anim_on)
            {
                last_anim = current_anim;
                enregistrer_num_anim_mvnt();
            }
            }
    }

    public UnicornAnim get_current_anim_avatar_state()
    {
        return new UnicornAnim(thisAnim.GetFloat("NoUAnim"));
    }

    public void set_current_anim_avatar_state(UnicornAnim avan)
    {
        thisAnim.SetFloat("NoUAnim", avan.NoUAnim);
    }

    public void Play_Animation(string anim, float no)
    {    
        anim_on = false;

        switch (anim)
        {
            // These speeds equal the lower bounds of the bands in enregistrer_num_anim_mvnt, so a
            // speed maps back to the same code.
            case "idle":
                walk_unicorn(0);
                break;
            case "walkB":
                walk_unicorn(-0.1f);
                break;

            case "walk":
                walk_unicorn(0.1f);
                break;

            case "run":
                walk_unicorn(0.4f);
                break;

            case "galop":
                walk_unicorn(0.7f);
                break;

            case "UAnim":
                thisAnim.Play("Unicorn Animations", -1, 0);
                no_Uanim = no;
                thisAnim.SetFloat("NoUAnim", no_Uanim);
                anim_on = true;
                // Builds 100 + index as text: index 7 gives "1" + "0" + "7" = 107, and index 12
                // gives 112. A fractional index yields text that int.Parse cannot read, so it
                // throws.
                string no_anim_mvnt_string = "1";
                if (no_Uanim < 10) no_anim_mvnt_string += "0";
                no_anim_mvnt_string += no_Uanim;
                no_current_anim_mvnt = int.Parse(no_anim_mvnt_string);
                break;


        }
    }

    public void playAnimation_remote(string anim, float no)
    {
        // The requested name becomes last_anim before playing.
        last_anim = anim;
        Play_Animation(anim, no);
    }

    public void Play_Animation_AtArrival(string anim)
    {
        // "UAnim_7" becomes 7 and plays special animation 7; if parsing fails, nothing is played.
        if (anim.Contains("UAnim_"))
        {
            String num_anim = anim.Replace("UAnim_", String.Empty);
            try
            {
                float numanim = float.Parse(num_anim);
                Play_Animation("UAnim", numanim);
            }
            catch (Exception) { }

           
        }
        else
        {

            // Other names pass through with index 0; an unknown name matches no case and only
            // clears anim_on.
            Play_Animation(anim, 0);
        }
    }
    
    public void walk_unicorn(float speed)
    {
        this.speed = speed;
        anim_on = false;
        MAJ_anim();
    }

    public void walk_idle_unicorn()
    {
        anim_on = false;
        walk_unicorn(0);
    }

    public void Anim_unicorn(string anim, float no)
    {
        // Speed is zeroed first, then a transform send is forced so other clients get the new
        // animation at once.
        speed = 0;
        Play_Animation(anim, no);

        NetworkTransformSender ntwtr = GetComponent<NetworkTransformSender>();
        if (ntwtr)
        {
            ntwtr.ForceSendTransform();
        }
    }


    private void MAJ_anim()
    {
        thisAnim.SetFloat("Speed", speed);
    }

    /// <summary>
    /// Bands by Speed: below 0 walk back, [0, 0.1) idle, [0.1, 0.4) walk, [0.4, 0.7) run, 0.7 and
    /// above gallop. For example, 0.4 gives Run with the galloping clip at 0.75 pitch. NaN matches
    /// no band.
    /// </summary>
    private void enregistrer_num_anim_mvnt()
    {
        if (speed < 0)
        {
            no_current_anim_mvnt = anim_mvnt_WalkB;
            thisAudio.play_HorseWalk();
        }
        else if(speed >= 0 && speed < 0.1)
        {
            no_current_anim_mvnt = anim_mvnt_Idle;
            thisAudio.play_IdleHorse();
        }
        else if(speed >= 0.1 && speed < 0.4)
        {
            no_current_anim_mvnt = anim_mvnt_Walk;
            thisAudio.play_HorseWalk();
        }
        else if(speed >= 0.4 && speed < 0.7f)
        {
            no_current_anim_mvnt = anim_mvnt_Run;
            thisAudio.play_RunningHorse();
        }
        else if(speed >= 0.7f)
        {
            no_current_anim_mvnt = anim_mvnt_Galop;
            thisAudio.play_GallopingHorse();
        }
    }

    public void playAnimation_Mvnt_remote(int no_anim)
    {
        
        // Zero, negative or unchanged codes are ignored, so repeated network updates do not
        // restart the animation.
        if (no_anim > 0 && no_anim != no_current_anim_mvnt)
        {
            no_current_anim_mvnt = no_anim;
            string anim = string.Empty;

            // Codes 6–99 leave anim empty, so Play_Animation matches nothing.
            if (no_anim < 100)
            {
            switch (no_anim)
            {
                    case anim_mvnt_WalkB:
                        anim = "walkB";
                        break;

                    case anim_mvnt_Idle:
                        anim = "idle";
                        break;

                    case anim_mvnt_Walk:
                        anim = "walk";
                        break;

                    case anim_mvnt_Run:
                        anim = "run";
                        break;

                    case anim_mvnt_Galop:
                        anim = "galop";
                        break;
            }
            }
            else if (no_anim < 200)
            {
                anim = "UAnim";
                no_anim -= 100;
            }

            last_anim = anim;
            Play_Animation(anim, no_anim);
        }
    }

    private void SendAnimationMessage(string anim, float no)
    {
        int user_id = smartFox.MySelf.Id;

        Sfs2X.Entities.Data.ISFSObject data = new Sfs2X.Entities.Data.SFSObject();

        data.PutUtfString("cmd", "an");
        data.PutUtfString("anim", anim);
        data.PutFloat("no", no);

        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("an", data));
    }

    /// <summary>
    /// Searches inactive objects and the root itself. It returns the first match in
    /// GetComponentsInChildren order, or null if there is none.
    /// </summary>
    public static GameObject FindInChildren(GameObject gameObject, string name)
    {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform child in children)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }

        return null;
    }
}
