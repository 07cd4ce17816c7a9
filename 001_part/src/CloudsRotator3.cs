[System.Serializable]
public class CloudsRotator3 : UnityEngine.MonoBehaviour
{
	public CloudsRotator3()
	{
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, 0.03f, (float)0);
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
