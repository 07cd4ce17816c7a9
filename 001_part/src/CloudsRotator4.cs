/// <summary>
/// Spins the object about Y by 0.04 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class CloudsRotator4 : UnityEngine.MonoBehaviour
{
	public CloudsRotator4()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.04f, 0);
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
