/*
 * Opens URL_ToOpen when the Player enters this trigger or, if EnterWithMouse is set, when this
 * object's collider is clicked.
 */
using UnityEngine;

public class OnMouseURL : MonoBehaviour {

	public string URL_ToOpen = "";
	
	public bool EnterWithMouse;

	private GameObject player;

	// Use this for initialization
	void Start () {

		player = GameObject.FindWithTag("Player");
	}
   
	void OnTriggerEnter(Collider other) {
		if (!EnterWithMouse){
			if(other.CompareTag("Player"))
			{
				Application.OpenURL(URL_ToOpen);
			}
		}
	}

    void OnMouseDown(){
        if (EnterWithMouse){
			Application.OpenURL(URL_ToOpen);
        }
    }
}
