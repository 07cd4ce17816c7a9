/*
 * Unity MonoBehaviours that drive legacy Animation clips, audio and a small IMGUI dialog in one
 * scene; most classes only play a named clip on their own object or on referenced objects when
 * their public method runs. FinOperation only sets the retour flag on four RetourMission
 * components, and each RetourMission notices it on its next Update and runs the return sequence:
 * reparent the ship under itself, zero its local pose, then play a clip. InterventionSquad runs
 * the same reparent-and-play sequence for four ships one after another. AnimationChain steps a
 * counter through six stages, the Lazer*Nuage coroutines fire timed laser bursts with sound,
 * ControleOnOff spawns or removes a control object from F6/F7, and HostessDialog moves between
 * panels through a set of boolean flags.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MiniLazerNLP1 : MonoBehaviour
{
	/// <summary>
	/// Indexes 0 to 3 are all read, so the array needs four non-null entries, each with an
	/// Animation holding a "MiniLazerNP1" clip; the Inspector's serialized array replaces the one
	/// built in the constructor.
	/// </summary>
	public GameObject[] miniL;
	public MiniLazerNLP1()
	{
		miniL = new GameObject[4];
	}

	/// <summary>
	/// Plays the same clip on all four objects in array order; a clip that is already running is
	/// not rewound by Play, so calling again mid-clip does not restart it.
	/// </summary>
	public virtual void MiniLazerN()
	{
		((Animation)miniL[0].GetComponent("Animation")).Play("MiniLazerNP1");
		((Animation)miniL[1].GetComponent("Animation")).Play("MiniLazerNP1");
		((Animation)miniL[2].GetComponent("Animation")).Play("MiniLazerNP1");
		((Animation)miniL[3].GetComponent("Animation")).Play("MiniLazerNP1");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
[RequireComponent(typeof(Animation))]
public class AnimationChain : MonoBehaviour
{
	public string anim1;

	public string anim2;

	public string anim3;

	public string anim4;

	public string anim5;

	public string anim6;

	/// <summary>
	/// Current stage, 1 to 6; it starts at 1 because Start plays anim1, so the first Enchainement
	/// call moves to stage 2.
	/// </summary>
	public int numero;

	/// <summary>
	/// Seconds Start waits before the first clip; temp1 to temp6 are the delays before the clip of
	/// the matching stage.
	/// </summary>
	public float tempStart;

	public float temp1;

	public float temp2;

	public float temp3;

	public float temp4;

	public float temp5;

	public float temp6;

	public GameObject cible;

	public AnimationChain()
	{
		numero = 1;
	}

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the wait delays only this component's
	/// first clip, not the scene.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(tempStart);
		((Animation)this.GetComponent("Animation")).Play(anim1);
	}

	/// <summary>
	/// Each call advances the stage, waits that stage's delay, then plays its clip, so clips follow
	/// anim1, anim4, anim2, anim4, anim3, anim4, with anim4 on every even stage.
	/// </summary>
	public virtual IEnumerator Enchainement()
	{
		numero++;
		// Wraps 6 back to 1: a call made at stage 6 gives 7, reset to 1, waits temp1 and plays
		// anim1.
		if (numero == 7) numero = 1;
		if (numero == 1)
		{
			yield return new WaitForSeconds(temp1);
			// While anim6 is playing, the stage's clip is skipped, but the counter has already
			// advanced, so that stage is lost rather than retried.
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim1);
		}
		if (numero == 2)
		{
			yield return new WaitForSeconds(temp2);
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim4);
		}
		if (numero == 3)
		{
			yield return new WaitForSeconds(temp3);
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim2);
		}
		if (numero == 4)
		{
			yield return new WaitForSeconds(temp4);
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim4);
		}
		if (numero == 5)
		{
			yield return new WaitForSeconds(temp5);
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim3);
		}
		if (numero == 6)
		{
			yield return new WaitForSeconds(temp6);
			if (((Animation)this.GetComponent("Animation")).IsPlaying(anim6) == false) ((Animation)this.GetComponent("Animation")).Play(anim4);
		}
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class RetourMission : MonoBehaviour
{
	/// <summary>
	/// Polled in Update; set by FinOperation.FinOpe to ask for a return.
	/// </summary>
	public bool retour;

	public GameObject vaisseau;

	public RetourMission()
	{
	}

	public virtual void Update()
	{
		// StartCoroutine runs Retour up to its first yield right away, and Retour clears retour
		// first, so each set of the flag starts only one coroutine.
		if (retour) StartCoroutine(Retour());
	}

	public virtual IEnumerator Retour()
	{
		retour = false;
		((Animation)vaisseau.GetComponent("Animation")).Stop();
		((Animation)vaisseau.GetComponent("Animation")).Rewind();
		// Reparenting keeps the world pose for now; the local pose is zeroed after a short wait.
		vaisseau.transform.parent = gameObject.transform;
		yield return new WaitForSeconds(0.05f);
		// Zeroed local position and identity rotation place the ship exactly on this object's
		// origin and orientation, so the clip below starts from there.
		vaisseau.transform.localPosition = new Vector3(0, 0, 0);
		vaisseau.transform.localRotation = Quaternion.identity;
		// A second 0.05 s wait separates the pose reset from the clip start; the whole sequence
		// takes at least 0.1 s.
		yield return new WaitForSeconds(0.05f);
		((Animation)vaisseau.GetComponent("Animation")).Play("RetourAttaque");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class SwitchAterissRonde : MonoBehaviour
{
	public SwitchAterissRonde()
	{
	}

	/// <summary>
	/// Needs an Animation on this same object with an "AterissageSurveil" clip; without one,
	/// GetComponent gives null and the call fails.
	/// </summary>
	public virtual void Switch2()
	{
		((Animation)this.GetComponent("Animation")).Play("AterissageSurveil");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class SwitchAterissRondeAtk : MonoBehaviour
{
	public SwitchAterissRondeAtk()
	{
	}

	/// <summary>
	/// Same pattern, but plays "RetourAttaque", the clip RetourMission also plays after its reset.
	/// </summary>
	public virtual void Switch2()
	{
		((Animation)this.GetComponent("Animation")).Play("RetourAttaque");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class SwitchDecolRonde : MonoBehaviour
{
	public SwitchDecolRonde()
	{
	}

	/// <summary>
	/// Plays "Surveillance" on this object's own Animation.
	/// </summary>
	public virtual void Switch()
	{
		((Animation)this.GetComponent("Animation")).Play("Surveillance");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class SwitchDecolRondeAtk : MonoBehaviour
{
	public SwitchDecolRondeAtk()
	{
	}

	/// <summary>
	/// Plays "SurveillanceAtk" on this object's own Animation.
	/// </summary>
	public virtual void Switch()
	{
		((Animation)this.GetComponent("Animation")).Play("SurveillanceAtk");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class NextStationSwitch : MonoBehaviour
{
	/// <summary>
	/// Object whose Animation gets the "DecolageSurveil" clip; it must have one.
	/// </summary>
	public GameObject suivant;

	public NextStationSwitch()
	{
	}

	public virtual void TourDeGarde()
	{
		((Animation)suivant.GetComponent("Animation")).Play("DecolageSurveil");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class ControleOnOff : MonoBehaviour
{
	/// <summary>
	/// True while a spawned control object is expected to exist; it pairs F6 with F7.
	/// </summary>
	public bool switchy;

	public GameObject controle;

	public Transform centre;

	public bool busy;

	public ControleOnOff()
	{
	}

	public virtual void Update()
	{
		// GetKey stays true for every frame the key is held, so the switchy check keeps a held F6
		// from spawning a copy each frame.
		if (Input.GetKey("f6") && !switchy && !busy) On();
		if (Input.GetKey("f7") && switchy && !busy) Off();
	}

	public virtual void On()
	{
		busy = true;
		// The copy is spawned at centre's pose and parented to centre, so it follows centre
		// afterward.
		GameObject pilote = UnityEngine.Object.Instantiate(controle, centre.position, centre.rotation) as GameObject;
		pilote.transform.parent = centre;
		switchy = true;
		busy = false;
	}

	public virtual void Off()
	{
		busy = true;
		// Off finds the object by tag, not by reference, so the prefab in controle must carry the
		// "Controle" tag; FindWithTag returns a single tagged object.
		GameObject newControl = GameObject.FindWithTag("Controle");
		Destroy(newControl);
		switchy = false;
		busy = false;
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class HostessDialog : MonoBehaviour
{
	/// <summary>
	/// largeur and hauteur size every panel; margeG and margeH set its offset from the screen's
	/// top-left corner.
	/// </summary>
	private int largeur;

	private int hauteur;

	private int margeG;

	private int margeH;

	/// <summary>
	/// ecran shows the welcome panel, ecranExplic1 to ecranExplic4 the four help images, and
	/// ecranTeleport the destination choice; each button clears its own flag and sets the next one.
	/// </summary>
	private bool ecran;

	private bool ecranExplic1;

	private bool ecranExplic2;

	private bool ecranExplic3;

	private bool ecranExplic4;

	private bool ecranTeleport;

	private bool e1;

	private bool e2;

	public AudioClip clickme;

	public AudioClip bonjourVoyageur;

	public AudioClip cEstTresSimple;

	public Texture2D image1;

	public Texture2D image2;

	public Texture2D image3;

	public Texture2D image4;

	public Transform joueur;

	public Transform destination1;

	public Transform destination2;

	private GameObject cam;

	public GameObject interro;

	public HostessDialog()
	{
		largeur = 300;
		hauteur = 260;
		margeG = 10;
		margeH = 10;
	}

	public virtual void Start()
	{
		// The camera must be tagged "MainCamera" and have an Animation whose default clip plays
		// during teleports.
		cam = GameObject.FindWithTag("MainCamera");
	}

	/// <summary>
	/// Fires only if this object has a collider; it plays the greeting and opens the welcome panel.
	/// </summary>
	public virtual void OnMouseDown()
	{
		GetComponent<AudioSource>().PlayOneShot(bonjourVoyageur);
		ecran = true;
	}

	/// <summary>
	/// Panels are checked in order, so a flag set by a button earlier in the same OnGUI pass, such
	/// as ecranExplic1 set from the welcome panel, gets drawn later in that same pass.
	/// </summary>
	public virtual void OnGUI()
	{
		if (ecran)
		{
			// interro stays hidden while any panel is open; the closing buttons show it again.
			interro.active = false;
			// Rects inside the group are relative to its corner, so the 70x30 button at (220, 220)
			// sits at the bottom right of the 300x260 box.
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), "Hotesse d'accueil");
			GUI.Label(new Rect(10, 20, 280, 80), "Bonjour voyageur! Je suis une hotesse d'accueil. Je peux vous aider a mieux comprendre comment diriger votre avatar, ou bien vous teleporter a un endroit de votre choix, desirez-vous quelque chose ?");
			if (GUI.Button(new Rect(40, 120, 220, 30), "Comment deplacer mon avatar ?"))
			{
				GetComponent<AudioSource>().PlayOneShot(cEstTresSimple);
				ecranExplic1 = true;
				ecran = false;
			}
			if (GUI.Button(new Rect(40, 160, 220, 30), "Je voudrais me teleporter"))
			{
				ecranTeleport = true;
				ecran = false;
			}
			if (GUI.Button(new Rect(220, 220, 70, 30), "Au revoir"))
			{
				ecran = false;
				interro.active = true;
			}
			GUI.EndGroup();
		}
		if (ecranExplic1)
		{
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), image1);
			if (GUI.Button(new Rect(220, 220, 70, 30), "Suivant >>"))
			{
				ecranExplic2 = true;
				ecranExplic1 = false;
			}
			GUI.EndGroup();
		}
		if (ecranExplic2)
		{
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), image2);
			if (GUI.Button(new Rect(220, 220, 70, 30), "Suivant >>"))
			{
				ecranExplic3 = true;
				ecranExplic2 = false;
			}
			GUI.EndGroup();
		}
		if (ecranExplic3)
		{
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), image3);
			if (GUI.Button(new Rect(220, 220, 70, 30), "Suivant >>"))
			{
				ecranExplic4 = true;
				ecranExplic3 = false;
			}
			GUI.EndGroup();
		}
		if (ecranExplic4)
		{
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), image4);
			// The last help image ends the chain and shows interro again without reopening the
			// welcome panel.
			if (GUI.Button(new Rect(220, 220, 70, 30), "Merci !"))
			{
				ecranExplic4 = false;
				interro.active = true;
			}
			GUI.EndGroup();
		}
		if (ecranTeleport)
		{
			GUI.BeginGroup(new Rect(margeG, margeH, largeur, hauteur));
			GUI.Box(new Rect(0, 0, largeur, hauteur), "Hotesse d'accueil");
			GUI.Label(new Rect(10, 20, 280, 20), "Tres bien, ou voulez-vous que je vous teleporte ?");
			if (GUI.Button(new Rect(40, 60, 220, 30), "Dans la coupole de méditation"))
			{
				// The panel closes at once, while the player moves only when the coroutine
				// finishes one second later.
				StartCoroutine(Teleport1());
				ecranTeleport = false;
				interro.active = true;
			}
			if (GUI.Button(new Rect(40, 100, 220, 30), "Stars Temple"))
			{
				StartCoroutine(Teleport2());
				ecranTeleport = false;
				interro.active = true;
			}
			if (GUI.Button(new Rect(220, 220, 70, 30), "Au revoir"))
			{
				ecranTeleport = false;
				interro.active = true;
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Plays the camera's default clip, then after one second moves the player to destination1;
	/// Teleport2 does the same with destination2.
	/// </summary>
	public virtual IEnumerator Teleport1()
	{
		((Animation)cam.GetComponent("Animation")).Play();
		yield return new WaitForSeconds(1);
		joueur.transform.position = destination1.position;
	}

	public virtual IEnumerator Teleport2()
	{
		((Animation)cam.GetComponent("Animation")).Play();
		yield return new WaitForSeconds(1);
		joueur.transform.position = destination2.position;
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class mouseOver : MonoBehaviour
{
	/// <summary>
	/// Captured in Start so OnMouseExit can undo the white highlight; reading Renderer.material
	/// gives this renderer its own material instance.
	/// </summary>
	public Color initialColor;

	public GameObject interro;

	public GameObject mouse;

	public AudioClip clickme;

	public mouseOver()
	{
	}

	public virtual void Start()
	{
		initialColor = ((Renderer)GetComponent("Renderer")).material.color;
	}

	/// <summary>
	/// Needs a collider; it highlights the object, starts interro's animation, plays the hint sound
	/// and shows the mouse object.
	/// </summary>
	public virtual void OnMouseEnter()
	{
		((Renderer)GetComponent("Renderer")).material.color = Color.white;
		((Animation)interro.GetComponent("Animation")).Play();
		GetComponent<AudioSource>().PlayOneShot(clickme);
		mouse.active = true;
	}

	/// <summary>
	/// Unity allows mouse handlers to be coroutines; the Stop, Play, Stop with 0.01 s gaps restarts
	/// interro's clip briefly and leaves it stopped near the clip's first frame rather than
	/// mid-motion.
	/// </summary>
	public virtual IEnumerator OnMouseExit()
	{
		((Renderer)GetComponent("Renderer")).material.color = initialColor;
		mouse.active = false;
		((Animation)interro.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)interro.GetComponent("Animation")).Play();
		yield return new WaitForSeconds(0.01f);
		((Animation)interro.GetComponent("Animation")).Stop();
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class FinOperation : MonoBehaviour
{
	public GameObject desactivation;

	/// <summary>
	/// Each entry needs a RetourMission component; all four indexes are read.
	/// </summary>
	public GameObject[] vaisseau;

	public FinOperation()
	{
		vaisseau = new GameObject[4];
	}

	/// <summary>
	/// Only raises each ship's retour flag; the reparent and return clip run on each
	/// RetourMission's next Update, after this method returns.
	/// </summary>
	public virtual void FinOpe()
	{
		((RetourMission)vaisseau[0].GetComponent("RetourMission")).retour = true;
		((RetourMission)vaisseau[1].GetComponent("RetourMission")).retour = true;
		((RetourMission)vaisseau[2].GetComponent("RetourMission")).retour = true;
		((RetourMission)vaisseau[3].GetComponent("RetourMission")).retour = true;
		// Deactivated in the same call, right after the four flags are raised.
		desactivation.active = false;
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class InterventionSquad : MonoBehaviour
{
	public GameObject[] vaisseau;

	public InterventionSquad()
	{
		vaisseau = new GameObject[4];
	}

	/// <summary>
	/// Repeats RetourMission's stop, reparent, zero and play steps for each ship in turn, each
	/// costing at least 0.1 s, so ship 0 starts its clip near 0.1 s, ship 1 near 0.2 s, ship 2 near
	/// 0.3 s and ship 3 near 0.4 s.
	/// </summary>
	public virtual IEnumerator Intervention()
	{
		((Animation)vaisseau[0].GetComponent("Animation")).Stop();
		((Animation)vaisseau[0].GetComponent("Animation")).Rewind();
		vaisseau[0].transform.parent = gameObject.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau[0].transform.localPosition = new Vector3(0, 0, 0);
		vaisseau[0].transform.localRotation = Quaternion.identity;
		yield return new WaitForSeconds(0.05f);
		((Animation)vaisseau[0].GetComponent("Animation")).Play("InterventionAtk");
		((Animation)vaisseau[1].GetComponent("Animation")).Stop();
		((Animation)vaisseau[1].GetComponent("Animation")).Rewind();
		vaisseau[1].transform.parent = gameObject.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau[1].transform.localPosition = new Vector3(0, 0, 0);
		vaisseau[1].transform.localRotation = Quaternion.identity;
		yield return new WaitForSeconds(0.05f);
		((Animation)vaisseau[1].GetComponent("Animation")).Play("InterventionAtk2");
		((Animation)vaisseau[2].GetComponent("Animation")).Stop();
		((Animation)vaisseau[2].GetComponent("Animation")).Rewind();
		vaisseau[2].transform.parent = gameObject.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau[2].transform.localPosition = new Vector3(0, 0, 0);
		vaisseau[2].transform.localRotation = Quaternion.identity;
		yield return new WaitForSeconds(0.05f);
		((Animation)vaisseau[2].GetComponent("Animation")).Play("InterventionAtk3");
		((Animation)vaisseau[3].GetComponent("Animation")).Stop();
		((Animation)vaisseau[3].GetComponent("Animation")).Rewind();
		vaisseau[3].transform.parent = gameObject.transform;
		yield return new WaitForSeconds(0.05f);
		vaisseau[3].transform.localPosition = new Vector3(0, 0, 0);
		vaisseau[3].transform.localRotation = Quaternion.identity;
		yield return new WaitForSeconds(0.05f);
		((Animation)vaisseau[3].GetComponent("Animation")).Play("InterventionAtk4");
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class Lazer2Nuage : MonoBehaviour
{
	public GameObject lazer;

	public GameObject lazerN;

	public Lazer2Nuage()
	{
	}

	/// <summary>
	/// Fires three lazerN bursts, then four lazer bursts; counting 0.02 s per burst, sounds start
	/// near 2.02, 7.04, 12.06, then 17.08, 20.10, 25.12 and 28.14 s, and later since each wait ends
	/// on a frame.
	/// </summary>
	public virtual IEnumerator LazerP1()
	{
		yield return new WaitForSeconds(2);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		// Play restarts the source's clip, so each burst gets its sound from the beginning.
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class Lazer3Nuage : MonoBehaviour
{
	public GameObject lazer;

	public GameObject lazerN;

	public Lazer3Nuage()
	{
	}

	/// <summary>
	/// Same burst pattern, starting at 3 s: lazerN near 3, 9 and 13 s, then lazer near 19, 23, 26
	/// and 30 s, each shifted about 0.02 s per earlier burst.
	/// </summary>
	public virtual IEnumerator LazerP1()
	{
		yield return new WaitForSeconds(3);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(6);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(4);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(6);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(4);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(4);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class Lazer4Nuage : MonoBehaviour
{
	public GameObject lazer;

	public GameObject lazerN;

	public Lazer4Nuage()
	{
	}

	/// <summary>
	/// Same burst pattern, starting at 4 s: lazerN near 4, 9 and 14 s, then lazer near 17, 22, 26
	/// and 29 s, plus about 0.02 s per earlier burst.
	/// </summary>
	public virtual IEnumerator LazerP1()
	{
		yield return new WaitForSeconds(4);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazerN.GetComponent("Animation")).Play("LazerNP1");
		lazerN.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(5);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(4);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(3);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Stop();
		yield return new WaitForSeconds(0.01f);
		((Animation)lazer.GetComponent("Animation")).Play("LazerP1");
		lazer.GetComponent<AudioSource>().Play();
	}

	public virtual void Main()
	{
	}
}
