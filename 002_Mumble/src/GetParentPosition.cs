/*
 * On start, copies position and rotation from the object named "LocalPlayer".
 */
using UnityEngine;

public class GetParentPosition : MonoBehaviour {

	void Start () {

		var localPlayer = GameObject.Find ("LocalPlayer");
		transform.position = localPlayer.transform.position;
		
		transform.rotation = localPlayer.transform.rotation;
		
	}
}
