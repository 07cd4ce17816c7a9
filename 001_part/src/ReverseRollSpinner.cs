/// <summary>
/// Rolls the object about Z by -0.5 degrees each frame, with Update off while no camera sees it.
/// </summary>
[System.Serializable]
public class ReverseRollSpinner : UnityEngine.MonoBehaviour
{
	public ReverseRollSpinner()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0, -0.5f);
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
