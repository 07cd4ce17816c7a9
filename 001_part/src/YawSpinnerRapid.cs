/// <summary>
/// Spins the object about Y by 1 degree per frame, paused while no camera sees it.
/// </summary>
[System.Serializable]
public class YawSpinnerRapid : UnityEngine.MonoBehaviour
{
	public YawSpinnerRapid()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 1, 0);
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
