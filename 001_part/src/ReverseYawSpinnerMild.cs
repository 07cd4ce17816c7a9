[System.Serializable]
public class ReverseYawSpinnerMild : UnityEngine.MonoBehaviour
{
	public ReverseYawSpinnerMild()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, -0.02f, (float)0);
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
