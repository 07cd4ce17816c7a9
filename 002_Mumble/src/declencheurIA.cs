/*
 * A trigger zone that opens the AI panel and stops the player while inside. Entering freezes
 * movement and opens the panel; leaving, or exit called from the panel, restores movement and
 * closes it. ControlMove sets enterKey at once but changes the move script's enabled state only
 * 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class declencheurIA : MonoBehaviour {

	bool actif;
	
	InterfaceMenuController imc;

	void Awake () {
		actif = true;
		imc = GameObject.FindGameObjectWithTag("InterfaceController").GetComponent<InterfaceMenuController>();
		imc.Panel_IA.GetComponent<IAController>().setdeclencheur(this);
}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter(Collider other)
	{
		if(actif)
		{
			StartCoroutine(ControlMove(false));
			imc.ouvrir_pannel_IA();
		}
	}
	
	public void	exit()
	{
		StartCoroutine(ControlMove(true));
		imc.fermer_panel_IA();
	}
	
	void OnTriggerExit(Collider other)
	{
		if(actif)
		{	exit();	}
	}

	IEnumerator ControlMove(bool canMove)
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		MAv_UniversalMove_01 mytargetScript = player.GetComponent<MAv_UniversalMove_01>();
		mytargetScript.enterKey = !canMove;

		yield return new WaitForSeconds (0.2f);
		if(canMove)
		{
			mytargetScript.enabled = true;
		}
		else
		{
			mytargetScript.StartIdle();
			mytargetScript.enabled = false;
		}
	}
}
