[System.Serializable]
public class ReverseRollSpinnerFast : UnityEngine.MonoBehaviour
{
	public ReverseRollSpinnerFast()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, (float)0, (float)(-1000));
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
