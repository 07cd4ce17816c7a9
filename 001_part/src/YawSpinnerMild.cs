/// <summary>
/// Spins the object about Y by 0.05 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class YawSpinnerMild : UnityEngine.MonoBehaviour
{
	public YawSpinnerMild()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0.05f, 0);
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
