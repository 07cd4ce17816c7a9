/*
 * Clicking this object reports its name and an id taken from that name to the local player's
 * DB_PersonalSpells_03 through MessageFromRemote.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI ;

public class HittedByMouse : MonoBehaviour {

	private GameObject 			localPlayer;
	private DB_PersonalSpells_03 scriptPS ;
	
	private string				parentName = string.Empty ;
	private string				id = string.Empty ;
	
	void Start() 
	{
		localPlayer = GameObject.FindWithTag ("Player") ;
		// Start requires a "Player"-tagged object carrying DB_PersonalSpells_03.
		scriptPS = (DB_PersonalSpells_03) localPlayer.GetComponent (typeof(DB_PersonalSpells_03));

		parentName = transform.name ;
		// Drops the first seven characters of the object's name; names shorter than seven
		// characters throw.
		id = parentName.Remove (0,7) ; // on réduit "vesselId" à son nombre

	}


	void Update () 
	{
	}

	void OnMouseDown ()
	{	
		print (" suis clique !");
		scriptPS.MessageFromRemote ("tu as clique " + parentName + " !, je suis ici avec le ID : ", id);
	}
}
