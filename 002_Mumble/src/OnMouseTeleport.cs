/*
 * Teleports a player to destination after starting the main camera's Animation, triggered either
 * by entering this trigger or by clicking, as EnterWithMouse selects. The move happens 1 s after
 * the animation starts; passenger-tagged objects only get the camera animation replayed.
 */
using UnityEngine;
using System.Collections;

public class OnMouseTeleport : MonoBehaviour {
   
	public bool EnterWithMouse;
	
	public Transform destination;	// l'objet qui aura la transformée de la position d'arrivée
	
	private GameObject cam;	
	private GameObject flyship;
	private GameObject player;
   
	void Awake (){}
   	
	void Start(){
		cam = GameObject.FindWithTag("MainCamera");
		flyship = GameObject.FindWithTag("Vessel");
		player = GameObject.FindWithTag("Player");
	}
   
   void Update(){}
	
	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine; the camera must carry an Animation
	/// component.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider other) {
		if (!EnterWithMouse){
			if(other.CompareTag("Player") && cam!=null)
			{
				cam.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(1f);
				other.transform.position = destination.transform.position;
				yield return new WaitForSeconds(0.05f);
			} 
			
			if(other.CompareTag("passenger") && cam!=null)
			{
				cam.GetComponent<Animation>().Play();
			} 
		}
	}

    /// <summary>
    /// Clicking moves the Player-tagged object found in Start, then plays the camera animation once
    /// per passenger; three passengers mean three Play calls.
    /// </summary>
    IEnumerator OnMouseDown(){
        if (EnterWithMouse){
        	
        	Debug.Log("c'est avec le click de la souris que je m'active! ");
        	
			if (cam!=null)
			{
				
				cam.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(1f);
				player.transform.position = destination.transform.position;
				yield return new WaitForSeconds(0.05f);
			}
			
			GameObject[] passengers = GameObject.FindGameObjectsWithTag("passenger");
			foreach (GameObject p in passengers){
				if (cam!=null)
				{
					cam.GetComponent<Animation>().Play();
				}
			}
    	}
    }
 }
