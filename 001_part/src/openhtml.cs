/*
 * Logs a message and opens a fixed web address in the system browser whenever something enters
 * this trigger.
 */
using UnityEngine;

[System.Serializable]
public class openhtml : UnityEngine.MonoBehaviour
{
	public openhtml()
	{
	}

	public virtual void OnTriggerEnter()
	{
		Debug.Log(" je suis dans le trigger qui déclenche mon url chéri");
		Application.OpenURL("http://www.sitevitrine.example");
	}
}
