[System.Serializable]
public class ReverseYawSpinnerSlow : UnityEngine.MonoBehaviour
{
	public ReverseYawSpinnerSlow()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, -0.2f, (float)0);
	}

	public virtual void OnBecameVisible()
	{
		((UnityEngine.Behaviour)this).enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		((UnityEngine.Behaviour)this).enabled = false;
	}
}
