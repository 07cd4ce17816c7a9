/// <summary>
/// Spins the object about Y by 0.02 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class CloudsRotator2 : UnityEngine.MonoBehaviour
{
	public CloudsRotator2()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.02f, 0);
	}

	public virtual void OnBecameVisible()
	{
		enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		enabled = false;
	}
}
