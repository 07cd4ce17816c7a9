/// <summary>
/// Turns this object each frame so its forward axis points at cam.
/// </summary>
[System.Serializable]
public class Billboard_ : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform cam;

	public Billboard_()
	{
	}

	public virtual void Update()
	{
		transform.LookAt(cam.transform);
	}
}
