/*
 * Plays the main camera's Animation, then after 1 s optionally moves the player to destination and
 * opens URL_ToOpen; the trigger path or the click path applies according to EnterWithMouse.
 * Passengers only get the camera animation replayed.
 */
using UnityEngine;
using System.Collections;

public class OpenURL_ByMouseOrTrigger : MonoBehaviour {
   
	public bool EnterWithMouse;

	public string URL_ToOpen = "";
	
	public Transform destination;	// l'objet qui aura la transformée de la position d'arrivée
	
	private GameObject cam;	
	private GameObject player;

	void Start(){
		cam = GameObject.FindWithTag("MainCamera");
		player = GameObject.FindWithTag("Player");
	}
	
	IEnumerator OnTriggerEnter(Collider other) {
		if (!EnterWithMouse){
			if(other.CompareTag("Player") && cam!=null)
			{
				cam.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(1f);
				// A null destination skips the teleport and an empty URL skips the browser, so one
				// component can do either or both.
				if (destination != null){
					other.transform.position = destination.transform.position;
				}
				if (!string.IsNullOrEmpty(URL_ToOpen)){
					Application.OpenURL(URL_ToOpen);
				}
				yield return new WaitForSeconds(0.05f);
			} 
			
			if(other.CompareTag("passenger") && cam!=null)
			{
				cam.GetComponent<Animation>().Play();
			} 
		}
	}

    IEnumerator OnMouseDown(){
        if (EnterWithMouse){
			if (cam!=null){
				cam.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(1f);
				if (destination != null){
					// The click path moves the Player found in Start, not whatever was clicked.
					player.transform.position = destination.transform.position;
				}
				if (!string.IsNullOrEmpty(URL_ToOpen)){
					Application.OpenURL(URL_ToOpen);
				}
				yield return new WaitForSeconds(0.05f);
			}
			
			GameObject[] pas = GameObject.FindGameObjectsWithTag("passenger");
			foreach (GameObject p in pas){
				if (cam!=null)
				{
					cam.GetComponent<Animation>().Play();
				}
			}
        }
    }
}
