[System.Serializable]
public class ReverseRollSpinner : UnityEngine.MonoBehaviour
{
	public ReverseRollSpinner()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, (float)0, -0.5f);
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
