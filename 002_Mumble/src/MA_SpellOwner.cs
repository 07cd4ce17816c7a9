using UnityEngine;

public class MA_SpellOwner : MonoBehaviour {

	public int ownerCode ;																// 0 = you / 1 = ANOTHER remote player / 2 = SOLDEVO
	public string ownerName ;															// SOLDEVO ou nomdu joueur qui possede le monitoREnabled

}
