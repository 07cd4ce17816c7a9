using UnityEngine;

public class GetParentPosition : MonoBehaviour {

	void Start () {

		var localPlayer = GameObject.Find ("LocalPlayer");
		Vector3 pos = localPlayer.transform.position;
		transform.position = pos;
		
		Quaternion rot = localPlayer.transform.rotation;
		transform.rotation = rot;
		
	}
}
