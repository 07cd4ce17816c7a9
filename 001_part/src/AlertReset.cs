/// <summary>
/// Desactivation clears the shared alert and busy flags and turns vigilance back on.
/// </summary>
[System.Serializable]
public class AlertReset : UnityEngine.MonoBehaviour
{
	public AlertReset()
	{
	}

	public virtual void Desactivation()
	{
		AlertCentralisor.alerte = false;
		AlertCentralisor.busy = false;
		AlertCentralisor.vigilance = true;
	}
}
