/// <summary>
/// Spins the object about Y by 2 degrees per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class YawSpinnerVeryRapid : UnityEngine.MonoBehaviour
{
	public YawSpinnerVeryRapid()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 2, 0);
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
