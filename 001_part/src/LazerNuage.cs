/*
 * Runs a timed laser show as a coroutine of about 52 seconds (0.01+0.01+7+7+7+9+15+7). The small
 * lasers in slots 0–3 play "LazerN", then the large lasers in slots 4–7 play "Lazer" three times,
 * then lazerB plays "LazerB" while the four eclair meshes show for seven seconds. Each volley is
 * paired with one of the three sound objects. Nothing in this class starts Lazer, so another
 * script has to launch it with StartCoroutine; a plain call only builds the iterator and runs none
 * of it.
 */
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class LazerNuage : MonoBehaviour
{
	/// <summary>
	/// Slots 0–3 take the "LazerN" clip and slots 4–7 the "Lazer" clip; an unassigned slot makes
	/// the coroutine throw at its first use and stops the rest of the show.
	/// </summary>
	public GameObject[] lazer = new GameObject[8];

	public GameObject lazerB;

	public GameObject NormalSound;

	public GameObject BigSound;

	public GameObject BlueSound;

	/// <summary>
	/// Only the MeshRenderer enabled flag of these four is touched, and it is set by name through
	/// the Boo runtime rather than through a typed component.
	/// </summary>
	public GameObject[] eclair = new GameObject[4];

	public virtual System.Collections.IEnumerator Lazer()
	{
		lazer[0].GetComponent<Animation>().Play("LazerN");
		lazer[1].GetComponent<Animation>().Play("LazerN");
		lazer[2].GetComponent<Animation>().Play("LazerN");
		lazer[3].GetComponent<Animation>().Play("LazerN");
		yield return new WaitForSeconds(0.01f);
		// Stop also rewinds the clips, so the Play after the 0.01-second pause starts the small
		// lasers from their first frame.
		lazer[0].GetComponent<Animation>().Stop();
		lazer[1].GetComponent<Animation>().Stop();
		lazer[2].GetComponent<Animation>().Stop();
		lazer[3].GetComponent<Animation>().Stop();
		yield return new WaitForSeconds(0.01f);
		lazer[0].GetComponent<Animation>().Play("LazerN");
		lazer[1].GetComponent<Animation>().Play("LazerN");
		lazer[2].GetComponent<Animation>().Play("LazerN");
		lazer[3].GetComponent<Animation>().Play("LazerN");
		// The sound plays with each volley, so the two small volleys give two NormalSound plays
		// seven seconds apart.
		NormalSound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(7);
		lazer[0].GetComponent<Animation>().Play("LazerN");
		lazer[1].GetComponent<Animation>().Play("LazerN");
		lazer[2].GetComponent<Animation>().Play("LazerN");
		lazer[3].GetComponent<Animation>().Play("LazerN");
		NormalSound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(7);
		lazer[4].GetComponent<Animation>().Play("Lazer");
		lazer[5].GetComponent<Animation>().Play("Lazer");
		lazer[6].GetComponent<Animation>().Play("Lazer");
		lazer[7].GetComponent<Animation>().Play("Lazer");
		BigSound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(7);
		lazer[4].GetComponent<Animation>().Play("Lazer");
		lazer[5].GetComponent<Animation>().Play("Lazer");
		lazer[6].GetComponent<Animation>().Play("Lazer");
		lazer[7].GetComponent<Animation>().Play("Lazer");
		BigSound.GetComponent<AudioSource>().Play();
		// The gaps after the large volleys grow from 7 to 9 and then to 15 seconds before the blue
		// finale.
		yield return new WaitForSeconds(9);
		lazer[4].GetComponent<Animation>().Play("Lazer");
		lazer[5].GetComponent<Animation>().Play("Lazer");
		lazer[6].GetComponent<Animation>().Play("Lazer");
		lazer[7].GetComponent<Animation>().Play("Lazer");
		BigSound.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(15);
		lazerB.GetComponent<Animation>().Play("LazerB");
		BlueSound.GetComponent<AudioSource>().Play();
		// The lightning stays visible for the seven seconds of the next wait, then the four
		// renderers are hidden again.
		RuntimeServices.SetProperty(eclair[0].GetComponent("MeshRenderer"), "enabled", true);
		RuntimeServices.SetProperty(eclair[1].GetComponent("MeshRenderer"), "enabled", true);
		RuntimeServices.SetProperty(eclair[2].GetComponent("MeshRenderer"), "enabled", true);
		RuntimeServices.SetProperty(eclair[3].GetComponent("MeshRenderer"), "enabled", true);
		yield return new WaitForSeconds(7);
		RuntimeServices.SetProperty(eclair[0].GetComponent("MeshRenderer"), "enabled", false);
		RuntimeServices.SetProperty(eclair[1].GetComponent("MeshRenderer"), "enabled", false);
		RuntimeServices.SetProperty(eclair[2].GetComponent("MeshRenderer"), "enabled", false);
		RuntimeServices.SetProperty(eclair[3].GetComponent("MeshRenderer"), "enabled", false);
	}

	public virtual void Main()
	{
	}

	public LazerNuage()
	{
		// These arrays only hold until Unity deserializes the inspector values over them.
		lazer = new GameObject[8];
		eclair = new GameObject[4];
	}
}
