[System.Serializable]
public class PlaySound : UnityEngine.MonoBehaviour
{
	public PlaySound()
	{
	}

	public virtual void Son()
	{
		((UnityEngine.Component)this).GetComponent<UnityEngine.AudioSource>().Play();
	}
}
