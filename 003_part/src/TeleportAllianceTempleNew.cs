/*
 * When a collider tagged Player enters this object's trigger, the main camera's animation plays,
 * and after one second the player is moved to the destination object's position.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class TeleportAllianceTempleNew : MonoBehaviour
{
	public TeleportAllianceTempleNew()
	{
	}

	public virtual void Start()
	{
		cam = GameObject.FindWithTag("MainCamera");
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.CompareTag("Player"))
		{
			StartCoroutine(TeleportPlayer(other));
		}
	}

	public virtual IEnumerator TeleportPlayer(UnityEngine.Collider other)
	{
		// If Start found no camera, the player is not moved and only a message is printed.
		if (cam)
		{
			cam.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(1f);
			other.transform.position = destination.transform.position;
			yield return new WaitForSeconds(0.05f);
		}
		else
		{
			print(" ne trouve pas la camera");
		}
	}

	public virtual void Main()
	{
	}
}
