using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InstantSoundTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{

		if (other.CompareTag("groundPlane")) {
			Debug.Log ("I play Foot-Sound");
			this.GetComponent<AudioSource> ().Play ();
		}
	}
}
