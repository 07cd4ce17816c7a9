/// <summary>
/// Turns the object about Y by -0.05 degrees each frame, with Update off while no camera sees it.
/// </summary>
[System.Serializable]
public class ReverseYawSpinnerGentle : UnityEngine.MonoBehaviour
{
	public ReverseYawSpinnerGentle()
	{
	}

	public virtual void Update()
	{
		transform.Rotate(0, -0.05f, 0);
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
