/// <summary>
/// Turns the object about Y by -0.02 degrees each frame, with Update off while no camera sees it.
/// </summary>
[System.Serializable]
public class ReverseYawSpinnerMild : UnityEngine.MonoBehaviour
{
	public ReverseYawSpinnerMild()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, -0.02f, 0);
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
