[System.Serializable]
public class Vigilance : UnityEngine.MonoBehaviour
{
	public Vigilance()
	{
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (((UnityEngine.Component)other).tag == "Nuage")
		{
			AlertCentralisor.busy = false;
			AlertCentralisor.vigilance = false;
			AlertCentralisor.alerte = true;
			UnityEngine.Debug.Log((object)"Nuage detecte, ALERTE!!!!");
			((UnityEngine.Component)other).tag = "Cible";
		}
	}
}
