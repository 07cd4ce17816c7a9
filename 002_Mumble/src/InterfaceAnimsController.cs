/*
 * Routes interface animation requests to the unicorn, robot or avatar controller and runs in edit
 * mode too. Each request first sets externalAnims on the cached MAv_UniversalMove_01.
 * launch_player_anims clears that flag on the object's own mover, or, when linked to a robot,
 * switches the cache to the mover of the object tagged myRobot.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode()]
public class InterfaceAnimsController : MonoBehaviour {

	private string buttonname_01;
	private bool click = false;

	private MAv_UniversalMove_01 moveCtrlScript;
	private AvatarAnimController avatarAnimScript;

	private static Dictionary<string,int> dt;

	// Use this for initialization
	void Start () {
	
		moveCtrlScript = GetComponent<MAv_UniversalMove_01> ();
	}

	public void launch_player_anims()
	{
		if (StaticSwitches.LinkedToRobot == false) {
			moveCtrlScript = GetComponent <MAv_UniversalMove_01> ();
			moveCtrlScript.externalAnims = false;
		} else {
			GameObject robot = GameObject.FindGameObjectWithTag ("myRobot");
			moveCtrlScript = robot.GetComponent<MAv_UniversalMove_01> ();
		}

	}

	public void launch_anim(string anim, int no, bool robot, bool unicorn)
	{

		// moveCtrlScript must already be cached by Start or launch_player_anims. The flag stays
		// true until launch_player_anims resets it in the non-robot case.
		moveCtrlScript.externalAnims = true;
		if (unicorn) {
			UnicornAnimController ac_ = transform.root.GetComponent<UnicornAnimController> ();
			if (ac_) {
				ac_.Anim_unicorn (anim, no);

			}
		} else if (robot) {
			RobotAnimController ac_ = transform.root.GetComponent<RobotAnimController> ();
			if (ac_) {
				// Names must match exactly, including the spaces in Dance 1 and Double Flip. An
				// unknown name does nothing to the robot.
				switch (anim) {
				case "Cercle" : ac_.Cercle_robot();
					break;

				case "Connect": ac_.Connect_robot();
					break;

				case "Dance 1": ac_.Dance1_robot();
					break;

				case "Dance 2": ac_.Dance2_robot();
					break;

				case "Dance 3": ac_.Dance3_robot();
					break;

				case "Double Flip": ac_.DoubleFlip();
					break;

				case "Lotus": ac_.Lotus_robot();
					break;

				case "Jump": ac_.Jump_robot();
					break;

				case "Sleep": ac_.Sleep_robot();
					break;

				case "Transat": ac_.Transat_robot();
					break;

				case "Turn": ac_.Turn_robot();
					break;

				case "Wave": ac_.Wave_robot();
					break;
				}
			}
		} else {
			// The avatar controller is looked up among the children on every call, and the number
			// reaches Play_Animation through Anim_avatar.
			avatarAnimScript = this.GetComponentInChildren<AvatarAnimController> ();

			if (avatarAnimScript) {
				avatarAnimScript.Anim_avatar (anim, no);
			}
		}
	}

	public void launch_anim_unicorn(string anim, int no)
	{
		moveCtrlScript.externalAnims = true;
		UnicornAnimController ac_ = transform.root.GetComponent<UnicornAnimController> ();
		if (ac_) {
			ac_.Anim_unicorn (anim, no);
		}
	}

}
