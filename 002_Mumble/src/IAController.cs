/*
 * Sends a typed question to the SmartFox server extension and shows the reply in a text field.
 * Awake reuses the shared connection when it is initialized, otherwise creates a new client, and
 * subscribes to extension responses. lancer_requete_IA sends the question with the wanted answer
 * count, and OnExtensionResponse writes the answer when the command is IAResp. The trigger that
 * opened the panel registers itself through setdeclencheur, so exit_pannel can hand the closing
 * back to it.
 */
using UnityEngine;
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

public class IAController : MonoBehaviour {

	[Header(" ")]
	public InputField question_field;
	public Button bt_ok;
	public Text reponse_text;

	declencheurIA declencheur;

	SmartFox smartFox;
	[Header("Parametres Recherche IA :")]
	public int nb_reponses = 5;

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
	}
	
	// Update is called once per frame
	void Update () {

	}



	public void setdeclencheur(declencheurIA dec)
	{	declencheur = dec;	}

	public void init()
	{
		question_field.text = string.Empty;
		reponse_text.text = string.Empty;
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

    public void lancer_requete_IA()
    {
        // A question that is empty or only whitespace sends nothing; the question that is sent is
        // trimmed.
        if(!question_field.text.Trim().Equals(string.Empty))
        {
            SFSObject sfso = new SFSObject();
            sfso.PutUtfString("cmd", "IARqst");
            sfso.PutUtfString("question", question_field.text.Trim());
            sfso.PutInt("nb_rep", nb_reponses);
            smartFox.Send(new Sfs2X.Requests.ExtensionRequest("IARqst", sfso));
        }
    }

	public void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		ISFSObject param = (SFSObject) evt.Params["params"];
		
		// Every extension response reaches this listener, so commands other than IAResp are
		// ignored.
		switch(cmd)
		{
			case "IAResp":
                reponse_text.text = param.GetUtfString("reponse");
                break;

		}
		
	}

	public void exit_pannel()
	{	declencheur.exit();	}

}
