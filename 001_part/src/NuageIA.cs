/*
 * Spins a cloud around its Y axis until a score check ends the spin, then shows the formalisation
 * object scaled by the score and hands control to the next NuageIA in a chain. Update restarts two
 * coroutines, each guarded by its own busy flag. Rotation draws new spin factors every two
 * seconds. Check reads megaScore from the CentraliseurNoir component twice, 25 seconds apart. The
 * systeme flag, toggled with F9 and F10, decides whether Check ends the spin by calling
 * Formalisation.
 */
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class NuageIA : MonoBehaviour
{
	public bool rotationy;

	public bool busy;

	public bool time1busy;

	public bool time2busy;

	public float random1;

	public float random2;

	public float megaRand1;

	public float megaRand2;

	public GameObject formalisation;

	public GameObject preformel;

	public GameObject suivant;

	public float megaScore1;

	public float megaScore2;

	public GameObject centraliseurNoir;

	public bool systeme;

	public virtual void Start()
	{
		rotationy = true;
	}

	public virtual void Update()
	{
		// Once Formalisation makes formalisation active, this block stops running whatever
		// rotationy holds.
		if (!formalisation.active && rotationy)
		{
			// The step is in degrees per frame, not scaled by frame time; for example random1=0.8
			// and random2=0.5 give megaRand1=0.4 and megaRand2=0.32, so 0.4*0.32*50=6.4 degrees
			// each frame.
			transform.Rotate(0, megaRand1 * megaRand2 * 50, 0);
			if (!time1busy)
			{
				StartCoroutine(Check());
			}
			if (!time2busy)
			{
				StartCoroutine(Rotation());
			}
		}
		// GetKey holds true on every frame the key is down, so the last key held sets systeme; its
		// starting value comes from the constructor.
		if (Input.GetKey("f9"))
		{
			systeme = true;
		}
		if (Input.GetKey("f10"))
		{
			systeme = false;
		}
	}

	public virtual System.Collections.IEnumerator Check()
	{
		time1busy = true;
		// The score is read by property name, so the target object needs a component named
		// CentraliseurNoir with a megaScore that unboxes to a float.
		megaScore1 = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(centraliseurNoir.GetComponent("CentraliseurNoir"), "megaScore"));
		Debug.Log(RuntimeServices.op_Addition("megaScore1 = ", megaScore1));
		yield return new WaitForSeconds(25);
		megaScore2 = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(centraliseurNoir.GetComponent("CentraliseurNoir"), "megaScore"));
		Debug.Log(RuntimeServices.op_Addition("megaScore2 = ", megaScore2));
		// The branch depends only on systeme. When systeme is false, time1busy is released so the
		// next Update starts another 25-second sample.
		if (systeme)
		{
			// Clearing rotationy while time1busy stays set stops both the spin and any further
			// Check runs.
			rotationy = false;
			Debug.Log("la rotation s'arrete parce que les deux scores sont différents");
			Formalisation();
		}
		else
		{
			time1busy = false;
			Debug.Log("la rotation continue, les scores sont identiques");
		}
	}

	public virtual System.Collections.IEnumerator Rotation()
	{
		time2busy = true;
		// Random.value lies in [0,1], so megaRand1=r1*r2 and megaRand2=r1²*r2 also lie in [0,1]
		// and lean toward small values.
		random1 = Random.value;
		random2 = Random.value;
		megaRand1 = random1 * random2;
		megaRand2 = megaRand1 * random1;
		yield return new WaitForSeconds(2);
		time2busy = false;
	}

	public virtual void Formalisation()
	{
		int preformelUsage;
		formalisation.active = true;
		var localScale = formalisation.transform.localScale;
		// All three axes get the same scale, megaScore2*1000; a score of 0.02 gives a uniform
		// scale of 20.
		localScale.y = megaScore2 * 1000;
		formalisation.transform.localScale = localScale;
		localScale = formalisation.transform.localScale;
		localScale.x = megaScore2 * 1000;
		formalisation.transform.localScale = localScale;
		localScale = formalisation.transform.localScale;
		localScale.z = megaScore2 * 1000;
		formalisation.transform.localScale = localScale;
		// Class 1 covers (1,15), class 2 [15,25), class 3 [25,35) and class 4 [35,50); a score of
		// 20 logs class 2, and a score at or below 1 or at 50 and above logs no class.
		if (!(megaScore2 <= 1) && !(megaScore2 >= 15))
		{
			preformelUsage = 1;
			Debug.Log("Nuage de Classe 1");
		}
		if (!(megaScore2 < 15) && !(megaScore2 >= 25))
		{
			preformelUsage = 2;
			Debug.Log("Nuage de Classe 2");
		}
		if (!(megaScore2 < 25) && !(megaScore2 >= 35))
		{
			preformelUsage = 3;
			Debug.Log("Nuage de Classe 3");
		}
		if (!(megaScore2 < 35) && !(megaScore2 >= 50))
		{
			preformelUsage = 4;
			Debug.Log("Nuage de Classe 4");
		}
		preformel.GetComponent<Animation>().Play("Lancement");
		// The next cloud is enabled and its busy flags are cleared, so its Update starts fresh
		// coroutines; this component disables itself only after that.
		RuntimeServices.SetProperty(suivant.GetComponent("NuageIA"), "enabled", true);
		RuntimeServices.SetProperty(suivant.GetComponent("NuageIA"), "time1busy", false);
		RuntimeServices.SetProperty(suivant.GetComponent("NuageIA"), "time2busy", false);
		RuntimeServices.SetProperty(suivant.GetComponent("NuageIA"), "rotationy", true);
		RuntimeServices.SetProperty(gameObject.GetComponent("NuageIA"), "enabled", false);
	}

	public virtual void Main()
	{
	}

	public NuageIA()
	{
		rotationy = true;
		// Because systeme starts true, the first Check ends the spin unless F10 has been pressed
		// before it finishes.
		systeme = true;
	}
}
