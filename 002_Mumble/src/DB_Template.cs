/*
 * Skeleton component for a scene script talking to a server extension: Awake either sends the user
 * back to the login scene or takes the shared connection and listens for extension responses, and
 * OnDestroy removes that listener.
 */
using Sfs2X;
using Sfs2X.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DB_Template : MonoBehaviour {

		
	public bool 		debug = true;
	private SmartFox 	smartFox;

	private string 		extensionName = "name of the corresponding extension on the SFS side";
	private	string		loginErrorMessage = string.Empty;

	#region METHODS
	private void 			SubscribeEvents() 
	{
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	private void 			UnSubscribeEvents() 
	{
		smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	private void 			Awake() 
	{
		// Without a connection the login scene is loaded and Awake returns before subscribing,
		// leaving smartFox null.
		if (!SFS2X_Connection.IsInitialized) 	{	SceneManager.LoadScene("login") ; return ;	}
		else 										smartFox = SFS2X_Connection.Connection ;
		SubscribeEvents();
	}


	private void 			OnDestroy() 
	{
		// The null check matches that early return, so unsubscribing only happens when Awake
		// subscribed.
		if (smartFox != null)	UnSubscribeEvents();
	}


	private void 			Start() 
	{
	}


	private void 			Update() 
	{
	}

	#endregion METHODS

	#region SFS_CALL_BACKS
	private void 				OnExtensionResponse(BaseEvent evt) 
	{
	}
	#endregion
}
