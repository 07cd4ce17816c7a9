/*
 * Carries players with this object: a collider tagged Player that enters becomes a child of this
 * transform and is shifted by onDiskPositionOffset, and on leaving it is detached to the scene
 * root.
 */
using UnityEngine;

public class AttachPlayersOnBase : MonoBehaviour {
	public Vector3 onDiskPositionOffset;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			print ("je suis attache à la base");
			other.transform.parent = this.transform;	

			other.transform.position = other.transform.position + new Vector3(onDiskPositionOffset.x, onDiskPositionOffset.y, onDiskPositionOffset.z);



		}
	}
	void OnTriggerExit(Collider other) {
		if (other.CompareTag("Player")) {
			print ("je suis detache à la base");
			other.transform.parent = null;	
		}
	}
}
