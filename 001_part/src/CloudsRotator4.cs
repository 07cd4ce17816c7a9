[System.Serializable]
public class CloudsRotator4 : UnityEngine.MonoBehaviour
{
	public CloudsRotator4()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, 0.04f, (float)0);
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
