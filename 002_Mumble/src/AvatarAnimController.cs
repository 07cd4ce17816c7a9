/*
 * Drives an avatar's Animator from named animations and encodes the current one as a number for
 * other players. Play_Animation is the main entry point: it clears any lotus, sit or scripted pose
 * through stop_anims, then sets parameters or plays the PlayerAnims state. For the local player,
 * Update turns clip changes into a movement code. Scripted poses set their own 1xx or 2xx code,
 * and playAnimation_Mvnt_remote decodes such a code back into a name and number on a remote
 * avatar.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public class AvatarAnimController : MonoBehaviour {


	private Animator thisAnim;

	private string current_anim;
	private int no_current_anim_mvnt;
	private string last_anim;

	/// <summary>
	/// Movement codes run from 1 to 8. Scripted poses use 100 plus their number and dances use 200
	/// plus theirs, so any code below 100 is a plain movement.
	/// </summary>
	private const int anim_mvnt_WalkB = 1;
	private const int anim_mvnt_Idle = 2;
	private const int anim_mvnt_Walk = 3;
	private const int anim_mvnt_Jog = 4;
	private const int anim_mvnt_Run = 5;
	private const int anim_mvnt_Flyidle = 6;
	private const int anim_mvnt_Fly = 7; 
	private const int anim_mvnt_lotus = 8;	

	private bool activate_fly = true;
	private bool grounded = true;
	private bool est_local_player;

	private MAv_UniversalMove_01 mav;

	private float speed;

	/// <summary>
	/// True while a PAnim or Danse pose runs. It pauses Update's clip tracking and tells stop_anims
	/// to reset NoPAnim and NoDanse.
	/// </summary>
	private bool anim_on;
	private bool lotus;
	private bool sit;
	private float no_Panim;
	private float no_Danse;

	private NetworkTransformSender ntwtr;

	private static Dictionary<string, int> ds;

	SmartFox smartFox = new SmartFox();

	public int get_no_current_anim_mvnt()
	{
		return no_current_anim_mvnt;
	}

	public string get_last_anim()
	{
		return last_anim;
	}

	// Use this for initialization
	void Awake () {

		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
		}
	
		thisAnim = GetComponent<Animator> ();

		if (gameObject.tag.Equals ("localAvatar") || gameObject.tag.Equals("LocalEther")) {
			est_local_player = true;
		} else {
			est_local_player = false;
		}

		// activate_fly is copied from the LocalPlayer mover here and again in each local Update,
		// and it changes how MAJ_anim handles airborne speed.
		mav = GameObject.Find ("LocalPlayer").GetComponent<MAv_UniversalMove_01> ();
		if (mav != null) {
			activate_fly = mav.activate_fly;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (est_local_player && StaticSwitches.LinkedToRobot == false && anim_on == false) {
			if (mav != null) {
				activate_fly = mav.activate_fly;
			}
		
			// Reads the first clip on layer 0 by name, so the code is recomputed only when the
			// visible clip changes.
			current_anim = thisAnim.GetCurrentAnimatorClipInfo (0) [0].clip.name;
			if (!current_anim.Equals (last_anim)) {
		
				last_anim = current_anim;
			
				enregistrer_num_anim_mvnt ();

			}
		}
	
	}


	/// <summary>
	/// set_current_anim_avatar_state writes the same six names back, so this pair can save and
	/// restore a pose.
	/// </summary>
	public AvatarAnim get_current_anim_avatar_state()
	{
		return new AvatarAnim(
			thisAnim.GetFloat ("NoPAnim"), 
			thisAnim.GetFloat ("NoDanse"), 
			thisAnim.GetBool ("Grounded"), 
			thisAnim.GetBool ("Lotus"),
			thisAnim.GetBool("SitOnSeat"),
			thisAnim.GetFloat ("NoSit")
		);
	}

	public void set_current_anim_avatar_state(AvatarAnim avan)
	{
		thisAnim.SetFloat ("NoPAnim", avan.NoPAnim);
		thisAnim.SetFloat ("NoDanse", avan.NoDanse);
		thisAnim.SetBool ("Grounded", avan.Grounded);
		thisAnim.SetBool ("Lotus", avan.Lotus);
		thisAnim.SetBool ("SitOnSeat", avan.Sit);
		thisAnim.SetFloat ("NoSit", avan.NoSit);
	}

	public void Play_Animation (string anim, float no)
	{
		stop_anims ();
		switch (anim) {

		case "lotus":
			lotus = true;
			thisAnim.SetBool ("Lotus", lotus);
			break;

		case "sit":
			sit = true;
			thisAnim.SetBool ("SitOnSeat", sit);
			thisAnim.SetFloat ("NoSit", no);
			break;

		// These names map to speeds 0, -0.1, 0.1, 0.4 and 0.7, which enregistrer_num_anim_mvnt
		// later reads back as codes 2, 1, 3, 4 and 5.
		case "idle":
			walk_avatar (0);
			break;
		
		case "walkB":
			walk_avatar (-0.1f);
			break;

		case "walk":
			walk_avatar (0.1f);
			break;

		case "jog":
			walk_avatar (0.4f);
			break;

		case "run":
			walk_avatar (0.7f);
			break;

		case "flyidle":
			fly_avatar (0);
			break;

		case "fly":
			fly_avatar (0.5f);
			break;

		case "PAnim":
			NetworkTransformSender ScriptNtwkTr = GetComponentInParent<NetworkTransformSender> ();
			if (ScriptNtwkTr) {
				ScriptNtwkTr.ForceSendTransform ();
			}

			thisAnim.Play ("PlayerAnims", -1, 0f);
			no_Panim = no;
			thisAnim.SetFloat ("NoPAnim", no_Panim);
			anim_on = true;

			// Builds the code as text: no = 5 gives 1, 0, 5, parsed as 105, and no = 12 gives 112.
			// The added zero keeps one-digit numbers inside the 100 range.
			string no_Mvnt_Panim = "1";
			if (no_Panim < 10) {
				no_Mvnt_Panim += "0";
			}
			no_Mvnt_Panim += no_Panim;
			no_current_anim_mvnt = int.Parse (no_Mvnt_Panim);
			break;

		case "Danse":
			NetworkTransformSender scriptNtwkTr = GetComponentInParent<NetworkTransformSender> ();
			if (scriptNtwkTr) {
				scriptNtwkTr.ForceSendTransform ();
			}

			thisAnim.Play ("PlayerAnims", -1, 0f);
			no_Panim = 1;
			thisAnim.SetFloat ("NoPAnim", no_Panim);
			no_Danse = no;
			thisAnim.SetFloat ("NoDanse", no_Danse);
			anim_on = true;
		
			// Same encoding with a leading 2: dance 3 gives 203 and dance 14 gives 214. NoPAnim is
			// held at 1 while NoDanse picks the dance.
			string no_Mvnt_Danse = "2";
			if (no_Danse < 10 ) {
				no_Mvnt_Danse += "0";
			}
			no_Mvnt_Danse += no_Danse;
			no_current_anim_mvnt = int.Parse (no_Mvnt_Danse);
			break;
		}
	}

	public void playAnimation_remote(string anim, float no)
	{
		last_anim = anim;
		Play_Animation (anim, no);
	}

	/// <summary>
	/// Clears lotus, or sit if lotus is not set, then zeroes whichever scripted-pose floats are
	/// above 0. The animator is only written for flags that were on.
	/// </summary>
	private void stop_anims ()
	{
		if (lotus) {
			lotus = false;
			thisAnim.SetBool ("Lotus", lotus);
		}
		else if (sit) {
			sit = false;
			thisAnim.SetBool ("SitOnSeat", sit);
		}

		if (anim_on) {
			if (no_Panim > 0) {
				no_Panim = 0;
				thisAnim.SetFloat ("NoPAnim", no_Panim);
			}
			if (no_Danse > 0) {
				no_Danse = 0;
				thisAnim.SetFloat ("NoDanse", no_Danse);
			}
			anim_on = false;
		}
	}
		
	public void Play_Animation_AtArrival (string anim)
	{
		// Strings such as Danse_3 or PAnim_7 carry the number after the prefix. If float.Parse
		// rejects the suffix, the exception is swallowed and nothing plays. Any other string is
		// played with number 0.
		if (anim.Contains ("Danse_")) {
			string an = anim.Replace ("Danse_", string.Empty);
			try {
				float no = float.Parse (an);
				Play_Animation (("Danse"), no);
			} catch (System.Exception) {
			}
		} else if (anim.Contains ("PAnim_")) {
			string an = anim.Replace ("PAnim_", string.Empty);
			try {
				float no = float.Parse (an);
				Play_Animation (("PAnim"), no);
			} catch (System.Exception) {
			}
		} else {
			Play_Animation (anim, 0);
		}
	}

	public void walk_avatar(float speed)
	{
		this.speed = speed;
		grounded = true;
		MAJ_anim ();
	}

	public void fly_avatar (float speed)
	{
		this.speed = speed;
		grounded = false;
		MAJ_anim ();
	}

	public void walk_idle_avatar()
	{
		walk_avatar (0);
	}

	public void fly_idle_avatar()
	{
		fly_avatar (0);
	}

	public void Obe_avatar(bool on)
	{
		thisAnim.SetBool ("Obe", on);
	}

	public void sit_down_avatar()
	{
		speed = 0;
		lotus = true;
		Play_Animation ("lotus", 0);
	}

	public void sit_avatar(float no_sit)
	{
		speed = 0;
		Play_Animation ("sit", no_sit);
	}

	public void swim_avatar()
	{
	}

	public void swim_idle_avatar()
	{
	}

	public void Anim_avatar (string anim, float no)
	{
		speed = 0;
		Play_Animation (anim, no);
	}

	private void MAJ_anim()
	{
			// Each movement change also ends any lotus, sit or scripted pose.
			stop_anims ();

		// With flying enabled, speed passes through in the air. Otherwise an airborne avatar gets
		// speed 0, while Grounded still follows the flag.
		if (activate_fly) {
			thisAnim.SetFloat("Speed", speed);
			thisAnim.SetBool ("Grounded", grounded);
		} else {
			thisAnim.SetBool ("Grounded", grounded);

			if (!grounded) {
				thisAnim.SetFloat ("Speed", 0);
			} else {
				thisAnim.SetFloat ("Speed", speed);
			}

		}
	}

	/// <summary>
	/// Lotus takes priority. In the air, 0.5 separates flyidle from fly. On the ground the bands
	/// end below 0, 0.1, 0.4 and 0.7, so speed 0.4 gives jog (4).
	/// </summary>
	private void enregistrer_num_anim_mvnt()
	{
		if (lotus) {
			no_current_anim_mvnt = anim_mvnt_lotus;
		} else if (!grounded) {
			if (speed < 0.5) {
				no_current_anim_mvnt = anim_mvnt_Flyidle;
			} else if (speed >= 0.5) {
				no_current_anim_mvnt = anim_mvnt_Fly;
			}
		} else if (speed < 0) {
			no_current_anim_mvnt = anim_mvnt_WalkB;
		} else if (speed >= 0 && speed < 0.1) {
			no_current_anim_mvnt = anim_mvnt_Idle;
		} else if (speed >= 0.1 && speed < 0.4) {
			no_current_anim_mvnt = anim_mvnt_Walk;
		} else if (speed >= 0.4 && speed < 0.7) {
			no_current_anim_mvnt = anim_mvnt_Jog;
		}else if (speed >= 0.7) {
			no_current_anim_mvnt = anim_mvnt_Run;
		}
	}

	public void playAnimation_Mvnt_remote(int no_anim)
	{
		// Zero, negative and repeated codes are ignored, so a movement is not restarted each time
		// the same code arrives.
		if (no_anim > 0 && no_anim != no_current_anim_mvnt) {
			no_current_anim_mvnt = no_anim;
			string nom_anim = string.Empty;
			//no mvnt
			if (no_anim < 100) {
				switch(no_anim){
				case anim_mvnt_WalkB:
					nom_anim = "walkB";
					break;
				case anim_mvnt_Idle:
					nom_anim = "idle";
					break;
				case anim_mvnt_Walk:
					nom_anim = "walk";
					break;
				case anim_mvnt_Jog:
					nom_anim = "jog";
					break;
				case anim_mvnt_Run:
					nom_anim = "run";
					break;
				case anim_mvnt_Flyidle:
					nom_anim = "flyidle";
					break;
				case anim_mvnt_Fly:
					nom_anim = "fly";
					break;
				case anim_mvnt_lotus:
					nom_anim = "lotus";
					break;
				}
			}//No Panim
			else if (no_anim < 200) {
				nom_anim = "PAnim";
				no_anim -= 100;
			} 
			//No Danse
			else if (no_anim < 300) {
				nom_anim = "Danse";
				no_anim -= 200;
			}
			last_anim = nom_anim;
			Play_Animation (nom_anim, no_anim);
		}
	}

	private void SendAnimationMessage(string anim, float no)
	{
		int m_id = smartFox.MySelf.Id;
		
		ISFSObject sfsObj = new SFSObject();
		sfsObj.PutUtfString ("cmd", "an");
		sfsObj.PutUtfString ("anim", anim);
		sfsObj.PutFloat ("no", no);
		
		smartFox.Send(new ExtensionRequest("an", sfsObj));
	}

}
