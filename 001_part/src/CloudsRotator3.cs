/// <summary>
/// Spins the object about Y by 0.03 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class CloudsRotator3 : UnityEngine.MonoBehaviour
{
	public CloudsRotator3()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.03f, 0);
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
