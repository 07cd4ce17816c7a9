/// <summary>
/// Spins the object about Y by 0.1 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class YawSpinnerSlow : UnityEngine.MonoBehaviour
{
	public YawSpinnerSlow()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.1f, 0);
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
