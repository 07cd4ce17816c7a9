/// <summary>
/// Spins the object about Y by 0.2 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class YawSpinnerFast : UnityEngine.MonoBehaviour
{
	public YawSpinnerFast()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.2f, 0);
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
