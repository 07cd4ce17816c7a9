/*
 * Fetches a daily message from the server extension and signals its arrival on a button. Start
 * waits 12 seconds, then requests the AmiDeChaqueJour document in the current language. When an
 * IAMessage response carries non-empty text, the button flashes and the text goes into the panel.
 * Clicking the button toggles the panel and restores the first sprite. The SmartFox connection is
 * the shared one when it is initialized, otherwise a new client.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Util;
using Sfs2X.Exceptions;
using Sfs2X.Protocol.Serialization;

public class IAMessageController : MonoBehaviour {

	public Sprite image_bouton_1;
	public Sprite image_bouton_2;
	public GameObject pannel_IAMessage;
	public Text text_IAmessage;

	public Button bouton_IAMessage;

	SmartFox smartFox;

	void Awake () {
		if(SFS2X_Connection.IsInitialized)
		{
	            smartFox = SFS2X_Connection.Connection;
        	    }
		else
		{
			smartFox = new SmartFox();
		}
		SubscribeEvents();	
	}

	// Use this for initialization
	void Start () {
		/* onglet Ami de chaque jour mise au bouton helper */
		StartCoroutine(DemandeAmiChaqueJourDemarrage());
				
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void SubscribeEvents()
	{
		// Registering SFS event listeners
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	
	private void UnSubscribeEvents()
	{
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	IEnumerator DemandeAmiChaqueJourDemarrage()
	{
		yield return new WaitForSeconds (12f);
		demander_AmiChaqueJour_IA();
	}

	//Messages Schedulés
	void WarnMessageArrived()
	{
		StartCoroutine(Flash (2));
	}

	IEnumerator Flash(int flashCount)
	{
		// Each cycle shows the second sprite and then the first, for 0.2 s each, so flashCount 2
		// takes 0.8 s. The loop ends on the second sprite, which leaves the button marked until it
		// is clicked.
		for (int i = 0; i < flashCount; i++)
		{
			//display caution on/off
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_2;
			yield return new WaitForSeconds (0.2f);
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_1;
			yield return new WaitForSeconds (0.2f);
		}
		bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_2;
	}

	public void OnIAMessageClick()
	{
		// Both branches reset the button to the first sprite, which clears the flash marker
		// whether the panel opens or closes.
		if(pannel_IAMessage.activeSelf)
		{
			pannel_IAMessage.SetActive(false);
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_1;

		}
		else 
		{
			pannel_IAMessage.SetActive(true);
			bouton_IAMessage.GetComponent<Image> ().sprite = image_bouton_1;
		}
	}

	public void demander_AmiChaqueJour_IA()
    {
		SFSObject sfso = new SFSObject();
		sfso.PutUtfString("cmd", "IAMessage");
		sfso.PutUtfString("document", "AmiDeChaqueJour");
		sfso.PutUtfString("langue", StaticSwitches.langue);
		smartFox.Send(new Sfs2X.Requests.ExtensionRequest("IAMessage", sfso));
    }

	public void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		ISFSObject param = (SFSObject) evt.Params["params"];
		
		switch(cmd)
		{
			case "IAMessage":
				string message = param.GetUtfString("message");
				// An empty message leaves the panel text unchanged and does not flash the button.
				if(!message.Equals(string.Empty))
				{
					WarnMessageArrived();
					text_IAmessage.text = message;
				}
				break;

		}
		
	}

}
