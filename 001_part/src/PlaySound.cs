/// <summary>
/// Son plays the AudioSource attached to this same object when it is called.
/// </summary>
[System.Serializable]
public class PlaySound : UnityEngine.MonoBehaviour
{
	public PlaySound()
	{
	}

	public virtual void Son()
	{
		GetComponent<UnityEngine.AudioSource>().Play();
	}
}
