/*
 * Plays a fixed set of named character animations and passes each choice on to other components on
 * the same object. Every public method crossfades the Animation component to one clip over 0.2
 * seconds. It then sends StartSendingAnim, and after that PlayAnimation with the same clip name,
 * through SendMessage. The methods keep no state, so they can be called in any order, and each
 * call repeats the crossfade and both messages.
 */
using UnityEngine;

/// <summary>
/// SendMessage is called without options, so Unity needs at least one receiver for each message and
/// logs an error when there is none. Each clip string must match a clip name on the Animation
/// component exactly.
/// </summary>
public class SimpleMove06_Anims : MonoBehaviour {
	
	public void  Cercle (){
		GetComponent<Animation>().CrossFade ("cercle", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "cercle");
	}
	public void  Connect (){
		GetComponent<Animation>().CrossFade ("connect", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "connect");
	}
	public void  Dance1 (){
		GetComponent<Animation>().CrossFade ("dance1", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "dance1");
	}
	public void  Dance2 (){
		GetComponent<Animation>().CrossFade ("dance2", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "dance2");
	}
	public void  Dance3 (){
		GetComponent<Animation>().CrossFade ("dance3", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "dance3");
	}
	/// <summary>
	/// The clip string is all lowercase, unlike the method name. CrossFade and PlayAnimation get
	/// the same string, so receivers see the name that was actually played.
	/// </summary>
	public void  DoubleFlip (){
		GetComponent<Animation>().CrossFade ("doubleflip", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "doubleflip");
	}
	public void  Fly (){
		GetComponent<Animation>().CrossFade ("fly", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "fly");
	}
	public void  FlyIdle (){
		GetComponent<Animation>().CrossFade ("flyidle", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "flyidle");
	}
	public void  Idle (){
		GetComponent<Animation>().CrossFade ("idle", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "idle");
	}
	public void  Jump (){
		GetComponent<Animation>().CrossFade ("jump", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "jump");
	}
	public void  Lotus (){
		GetComponent<Animation>().CrossFade ("lotus", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "lotus");
	}
	public void  Run (){
		GetComponent<Animation>().CrossFade ("run", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "run");
	}
	public void  Sit (){
		// Unlike the other methods, Sit also prints a console message on every call before it
		// crossfades.
		print("Suis dans  function Sit !!!");
		GetComponent<Animation>().CrossFade ("sit", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "sit");
	}
	public void  Sleep (){
		GetComponent<Animation>().CrossFade ("sleep", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "sleep");
	}
	public void  Swim (){
		GetComponent<Animation>().CrossFade ("swim", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "swim");
	}
	public void  SwimIdle (){
		GetComponent<Animation>().CrossFade ("swimidle", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "swimidle");
	}
	public void  Transat (){
		GetComponent<Animation>().CrossFade ("transat", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "transat");
	}
	public void  Turn (){
		GetComponent<Animation>().CrossFade ("turn", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "turn");
	}
	public void  Walk (){
		GetComponent<Animation>().CrossFade ("walk", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "walk");
	}
	public void  Wave (){
		GetComponent<Animation>().CrossFade ("wave", 0.2f);
		SendMessage("StartSendingAnim");
		SendMessage("PlayAnimation", "wave");
	}

}
