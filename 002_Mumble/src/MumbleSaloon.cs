using UnityEngine;
using UnityEngine.SceneManagement;

public class MumbleSaloon : MonoBehaviour {
	
	public string nom_salon_mumble;	// Le saloon correspond à l'endroit où le joueur se charge et SE déplace librement
	
	GameObject mumble_object;
	MumbleComponent mblecpnt;
	bool channel_changed;
	
	void Awake () {
		mumble_object = GameObject.FindGameObjectWithTag("InterfaceController").GetComponent<ChatController>().Mumble_component;
		mblecpnt = mumble_object.GetComponent<MumbleComponent>();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter (Collider other)
	{
		// Vérification que Mumble est activé & que le chgmt de salon n'a pas déjà été fait
		if( other.CompareTag("Player") && mumble_object.activeSelf && !channel_changed)
		{
			mblecpnt.change_channel(nom_salon_mumble);
			channel_changed = true;
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		// Vérification que Mumble est activé & que le chgmt de salon n'a pas déjà été fait
		if( other.CompareTag("Player") && mumble_object.activeSelf && !channel_changed)
		{
			mblecpnt.change_channel(nom_salon_mumble);
			channel_changed = true;
		}
		
	}
	
	void OnTriggerExit (Collider other)
	{
		// Vérification que Mumble est activé
		if( other.CompareTag("Player") && mumble_object.activeSelf )
		{
			mblecpnt.change_channel(SceneManager.GetActiveScene().name);	// Retour dans le channel <<scene>> commun à tous les joueurs
			channel_changed = false;
		}
		
	}
}
