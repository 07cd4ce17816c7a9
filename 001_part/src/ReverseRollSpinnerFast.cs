/// <summary>
/// Rolls about Z by -1000 degrees each frame, which gives the same angle as +80, paused while it is
/// unseen.
/// </summary>
[System.Serializable]
public class ReverseRollSpinnerFast : UnityEngine.MonoBehaviour
{
	public ReverseRollSpinnerFast()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0, -1000);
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
