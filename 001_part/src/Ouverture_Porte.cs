/*
 * Plays the door's opening clip when a collider enters this trigger and its closing clip when one
 * leaves, with the door's sound both times.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class Ouverture_Porte : MonoBehaviour
{
	public GameObject porte;

	/// <summary>
	/// Any collider counts, with no filter on what it is.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		porte.GetComponent<Animation>().Play("ouverture");
		porte.GetComponent<AudioSource>().Play();
	}

	public virtual void OnTriggerExit(Collider other)
	{
		porte.GetComponent<Animation>().Play("fermeture");
		porte.GetComponent<AudioSource>().Play();
	}

	public virtual void Main()
	{
	}

	public Ouverture_Porte()
	{
	}
}
