/// <summary>
/// A collider tagged Nuage that enters raises the shared alert, clears busy and vigilance, and is
/// retagged Cible, the tag GetClass checks for.
/// </summary>
[System.Serializable]
public class Vigilance : UnityEngine.MonoBehaviour
{
	public Vigilance()
	{
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.tag == "Nuage")
		{
			AlertCentralisor.busy = false;
			AlertCentralisor.vigilance = false;
			AlertCentralisor.alerte = true;
			UnityEngine.Debug.Log("Nuage detecte, ALERTE!!!!");
			other.tag = "Cible";
		}
	}
}
