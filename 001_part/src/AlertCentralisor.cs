/*
 * Drives an alert display and a four-ship response in a Unity scene. Each frame, Update reads the
 * static flags vigilance and alerte, which this class never sets, and uses the static busy flag as
 * a lock. AlerteOFF and AlerteON both set busy, so at most one of them starts per frame. AlerteON
 * switches the indicators to their alert animations, reads a number named preclasse from the
 * object tagged Cible, maps it to a class from 1 to 4 and starts the matching intervention
 * coroutine. Each intervention attaches the four ships to that target, plays their attack clips,
 * holds for 70 seconds, then clears busy and calls AlerteOFF.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


/// <summary>
/// Serializable, so the inspector fields below are stored with the component; the three static
/// flags are shared by every instance of the class.
/// </summary>
[System.Serializable]
public class AlertCentralisor : MonoBehaviour
{
	/// <summary>
	/// AlerteON plays each On indicator's "ON" clip and AlerteOFF plays its "OFF" clip, so each one
	/// needs an Animation component holding both clips.
	/// </summary>
	public GameObject OnIndicator1;

	public GameObject OnIndicator2;

	public GameObject OnIndicator3;

	public GameObject OnIndicator4;

	public GameObject OnIndicator5;

	public GameObject OnIndicator6;

	public GameObject OnIndicator7;

	public GameObject OnIndicator8;

	/// <summary>
	/// The Off indicators are driven the opposite way: "OFF" during an alert and "ON" when
	/// AlerteOFF runs.
	/// </summary>
	public GameObject OffIndicator1;

	public GameObject OffIndicator2;

	public GameObject OffIndicator3;

	public GameObject OffIndicator4;

	public GameObject OffIndicator5;

	public GameObject OffIndicator6;

	public GameObject OffIndicator7;

	public GameObject OffIndicator8;

	/// <summary>
	/// The four response ships. Each intervention reparents them to the target and plays
	/// InterventionAtk, InterventionAtk2, InterventionAtk3 and InterventionAtk4 in that order, so
	/// each ship needs an Animation component holding its clip.
	/// </summary>
	public Transform vaisseau1;

	public Transform vaisseau2;

	public Transform vaisseau3;

	public Transform vaisseau4;

	public GameObject dispo1;

	public GameObject dispo2;

	public GameObject dispo3;

	public GameObject dispo4;

	[NonSerialized]
	public static bool alerte;

	/// <summary>
	/// Lock shared by all instances. AlerteOFF and AlerteON set it, and only the end of an
	/// intervention coroutine clears it; while it is true, Update starts neither routine.
	/// </summary>
	[NonSerialized]
	public static bool busy;

	[NonSerialized]
	public static bool vigilance;

	/// <summary>
	/// Class from 1 to 4, picked by AlerteON. It is never reset, so when preclasse falls outside
	/// every range, the dispatch uses the inspector value or the value from the previous alert.
	/// </summary>
	public int classe;

	public virtual void Update()
	{
		// The vigilance check runs first. If both flags are set and busy is false, AlerteOFF sets
		// busy, and the alerte check below then fails in the same frame.
		if (vigilance && !busy)
		{
			AlerteOFF();
		}
		if (alerte && !busy)
		{
			// StartCoroutine runs AlerteON up to its first yield before returning, so busy is
			// already true and later frames do not start a second copy.
			StartCoroutine(AlerteON());
		}
	}

	public virtual void AlerteOFF()
	{
		// Sets busy without clearing it, so Update calls neither routine until an intervention
		// coroutine clears the flag.
		busy = true;
		OnIndicator1.GetComponent<Animation>().Play("OFF");
		OnIndicator2.GetComponent<Animation>().Play("OFF");
		OnIndicator3.GetComponent<Animation>().Play("OFF");
		OnIndicator4.GetComponent<Animation>().Play("OFF");
		OnIndicator5.GetComponent<Animation>().Play("OFF");
		OnIndicator6.GetComponent<Animation>().Play("OFF");
		OnIndicator7.GetComponent<Animation>().Play("OFF");
		OnIndicator8.GetComponent<Animation>().Play("OFF");
		OffIndicator1.GetComponent<Animation>().Play("ON");
		OffIndicator2.GetComponent<Animation>().Play("ON");
		OffIndicator3.GetComponent<Animation>().Play("ON");
		OffIndicator4.GetComponent<Animation>().Play("ON");
		OffIndicator5.GetComponent<Animation>().Play("ON");
		OffIndicator6.GetComponent<Animation>().Play("ON");
		OffIndicator7.GetComponent<Animation>().Play("ON");
		OffIndicator8.GetComponent<Animation>().Play("ON");
	}

	public virtual System.Collections.IEnumerator AlerteON()
	{
		busy = true;
		OnIndicator1.GetComponent<Animation>().Play("ON");
		OnIndicator2.GetComponent<Animation>().Play("ON");
		OnIndicator3.GetComponent<Animation>().Play("ON");
		OnIndicator4.GetComponent<Animation>().Play("ON");
		OnIndicator5.GetComponent<Animation>().Play("ON");
		OnIndicator6.GetComponent<Animation>().Play("ON");
		OnIndicator7.GetComponent<Animation>().Play("ON");
		OnIndicator8.GetComponent<Animation>().Play("ON");
		OffIndicator1.GetComponent<Animation>().Play("OFF");
		OffIndicator2.GetComponent<Animation>().Play("OFF");
		OffIndicator3.GetComponent<Animation>().Play("OFF");
		OffIndicator4.GetComponent<Animation>().Play("OFF");
		OffIndicator5.GetComponent<Animation>().Play("OFF");
		OffIndicator6.GetComponent<Animation>().Play("OFF");
		OffIndicator7.GetComponent<Animation>().Play("OFF");
		OffIndicator8.GetComponent<Animation>().Play("OFF");
		// Short pause after switching the indicators; the target is looked up only after it.
		yield return new WaitForSeconds(0.05f);
		// The target is the active object tagged Cible. It must exist at this point, because its
		// GetClass component is read at once.
		GameObject cible = GameObject.FindWithTag("Cible");
		// preclasse is fetched by name through the Boo runtime, so valeur is a boxed object. The
		// comparisons below go through runtime operator dispatch rather than typed arithmetic.
		object valeur = UnityRuntimeServices.GetProperty(cible.GetComponent("GetClass"), "preclasse");
		Debug.Log(RuntimeServices.InvokeBinaryOperator("op_Addition", "valeur vaut ", valeur));
		// Ranges: above 1 and below 15 gives 1, 15 to below 25 gives 2, 25 to below 35 gives 3,
		// and 35 to 50 inclusive gives 4. For example, valeur 15 fails this test (it is not below
		// 15) and passes the next, so classe becomes 2. Valeur 1 or 51 matches no range.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", valeur, 1)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", valeur, 15)))
		{
			classe = 1;
			Debug.Log("Nuage de Classe 1");
		}
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", valeur, 15)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", valeur, 25)))
		{
			classe = 2;
			Debug.Log("Nuage de Classe 2");
		}
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", valeur, 25)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", valeur, 35)))
		{
			classe = 3;
			Debug.Log("Nuage de Classe 3");
		}
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", valeur, 35)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", valeur, 50)))
		{
			classe = 4;
			Debug.Log("Nuage de Classe 4");
		}
		// Exactly one intervention starts when classe holds 1 to 4; any other value starts none
		// and leaves busy true.
		if (classe == 1)
		{
			StartCoroutine(InterventionClasse1());
		}
		if (classe == 2)
		{
			StartCoroutine(InterventionClasse2());
		}
		if (classe == 3)
		{
			StartCoroutine(InterventionClasse3());
		}
		if (classe == 4)
		{
			StartCoroutine(InterventionClasse4());
		}
	}

	public virtual System.Collections.IEnumerator InterventionClasse1()
	{
		// The target is looked up by tag again, and the reference is kept for the whole coroutine,
		// so the final retag still reaches the object after its tag has changed.
		GameObject cible = GameObject.FindWithTag("Cible");
		Debug.Log("Intervention lancee niveau 1, SUITE");
		vaisseau1.GetComponent<Animation>().Stop();
		vaisseau1.GetComponent<Animation>().Rewind();
		// Assigning parent keeps the ship's world pose. The localPosition and localRotation set
		// after the pause then snap it to the target's origin and orientation.
		vaisseau1.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau1.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau1.transform.localRotation = Quaternion.identity;
		// Each ship starts its clip before the next ship is attached, so the four attacks begin
		// 0.05 seconds apart.
		vaisseau1.GetComponent<Animation>().Play("InterventionAtk");
		vaisseau2.GetComponent<Animation>().Stop();
		vaisseau2.GetComponent<Animation>().Rewind();
		vaisseau2.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau2.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau2.transform.localRotation = Quaternion.identity;
		vaisseau2.GetComponent<Animation>().Play("InterventionAtk2");
		vaisseau3.GetComponent<Animation>().Stop();
		vaisseau3.GetComponent<Animation>().Rewind();
		vaisseau3.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau3.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau3.transform.localRotation = Quaternion.identity;
		vaisseau3.GetComponent<Animation>().Play("InterventionAtk3");
		vaisseau4.GetComponent<Animation>().Stop();
		vaisseau4.GetComponent<Animation>().Rewind();
		vaisseau4.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau4.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau4.transform.localRotation = Quaternion.identity;
		vaisseau4.GetComponent<Animation>().Play("InterventionAtk4");
		// Retagging removes the object from FindWithTag("Cible") lookups while the ships act. This
		// happens about 0.2 seconds after the coroutine began (four 0.05-second pauses).
		cible.tag = "Mutant";
		// The ships stay parented to the target through and after this wait; nothing here detaches
		// them.
		yield return new WaitForSeconds(70);
		// busy is cleared here and set again by AlerteOFF on the next line, so once this coroutine
		// finishes, busy is still true and Update starts neither routine.
		busy = false;
		AlerteOFF();
		Debug.Log("Fin de l'intervention");
		// The target ends tagged Nuage, not Cible, so a new AlerteON needs an object tagged Cible
		// again.
		cible.tag = "Nuage";
	}

	/// <summary>
	/// Same sequence as InterventionClasse1 (ships, clips, 70-second hold and final tags), but
	/// without the closing log line.
	/// </summary>
	public virtual System.Collections.IEnumerator InterventionClasse2()
	{
		GameObject cible = GameObject.FindWithTag("Cible");
		Debug.Log("Intervention lancee niveau 1, SUITE");
		vaisseau1.GetComponent<Animation>().Stop();
		vaisseau1.GetComponent<Animation>().Rewind();
		vaisseau1.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau1.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau1.transform.localRotation = Quaternion.identity;
		vaisseau1.GetComponent<Animation>().Play("InterventionAtk");
		vaisseau2.GetComponent<Animation>().Stop();
		vaisseau2.GetComponent<Animation>().Rewind();
		vaisseau2.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau2.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau2.transform.localRotation = Quaternion.identity;
		vaisseau2.GetComponent<Animation>().Play("InterventionAtk2");
		vaisseau3.GetComponent<Animation>().Stop();
		vaisseau3.GetComponent<Animation>().Rewind();
		vaisseau3.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau3.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau3.transform.localRotation = Quaternion.identity;
		vaisseau3.GetComponent<Animation>().Play("InterventionAtk3");
		vaisseau4.GetComponent<Animation>().Stop();
		vaisseau4.GetComponent<Animation>().Rewind();
		vaisseau4.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau4.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau4.transform.localRotation = Quaternion.identity;
		vaisseau4.GetComponent<Animation>().Play("InterventionAtk4");
		cible.tag = "Mutant";
		// Hold time and the busy and tag handling after it match the other interventions.
		yield return new WaitForSeconds(70);
		busy = false;
		AlerteOFF();
		cible.tag = "Nuage";
	}

	/// <summary>
	/// Same sequence as InterventionClasse1 (ships, clips, 70-second hold and final tags), but
	/// without the closing log line.
	/// </summary>
	public virtual System.Collections.IEnumerator InterventionClasse3()
	{
		GameObject cible = GameObject.FindWithTag("Cible");
		Debug.Log("Intervention lancee niveau 1, SUITE");
		vaisseau1.GetComponent<Animation>().Stop();
		vaisseau1.GetComponent<Animation>().Rewind();
		vaisseau1.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau1.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau1.transform.localRotation = Quaternion.identity;
		vaisseau1.GetComponent<Animation>().Play("InterventionAtk");
		vaisseau2.GetComponent<Animation>().Stop();
		vaisseau2.GetComponent<Animation>().Rewind();
		vaisseau2.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau2.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau2.transform.localRotation = Quaternion.identity;
		vaisseau2.GetComponent<Animation>().Play("InterventionAtk2");
		vaisseau3.GetComponent<Animation>().Stop();
		vaisseau3.GetComponent<Animation>().Rewind();
		vaisseau3.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau3.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau3.transform.localRotation = Quaternion.identity;
		vaisseau3.GetComponent<Animation>().Play("InterventionAtk3");
		vaisseau4.GetComponent<Animation>().Stop();
		vaisseau4.GetComponent<Animation>().Rewind();
		vaisseau4.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau4.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau4.transform.localRotation = Quaternion.identity;
		vaisseau4.GetComponent<Animation>().Play("InterventionAtk4");
		cible.tag = "Mutant";
		yield return new WaitForSeconds(70);
		busy = false;
		AlerteOFF();
		cible.tag = "Nuage";
	}

	/// <summary>
	/// Same sequence as InterventionClasse1 (ships, clips, 70-second hold and final tags), but
	/// without the closing log line.
	/// </summary>
	public virtual System.Collections.IEnumerator InterventionClasse4()
	{
		GameObject cible = GameObject.FindWithTag("Cible");
		Debug.Log("Intervention lancee niveau 1, SUITE");
		vaisseau1.GetComponent<Animation>().Stop();
		vaisseau1.GetComponent<Animation>().Rewind();
		vaisseau1.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau1.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau1.transform.localRotation = Quaternion.identity;
		vaisseau1.GetComponent<Animation>().Play("InterventionAtk");
		vaisseau2.GetComponent<Animation>().Stop();
		vaisseau2.GetComponent<Animation>().Rewind();
		vaisseau2.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau2.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau2.transform.localRotation = Quaternion.identity;
		vaisseau2.GetComponent<Animation>().Play("InterventionAtk2");
		vaisseau3.GetComponent<Animation>().Stop();
		vaisseau3.GetComponent<Animation>().Rewind();
		vaisseau3.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau3.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau3.transform.localRotation = Quaternion.identity;
		vaisseau3.GetComponent<Animation>().Play("InterventionAtk3");
		vaisseau4.GetComponent<Animation>().Stop();
		vaisseau4.GetComponent<Animation>().Rewind();
		vaisseau4.transform.parent = cible.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau4.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau4.transform.localRotation = Quaternion.identity;
		vaisseau4.GetComponent<Animation>().Play("InterventionAtk4");
		cible.tag = "Mutant";
		yield return new WaitForSeconds(70);
		busy = false;
		AlerteOFF();
		// As in the other interventions, the retag goes through the reference captured at the
		// start, not a new tag lookup.
		cible.tag = "Nuage";
	}

	public virtual void Main()
	{
	}
}
