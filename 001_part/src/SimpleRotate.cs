using UnityEngine;

[System.Serializable]
public class SimpleRotate : UnityEngine.MonoBehaviour
{
	public float speed;

	public SimpleRotate()
	{
		speed = 4f;
	}

	public virtual void OnBecameVisible()
	{
		((UnityEngine.Behaviour)this).enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		((UnityEngine.Behaviour)this).enabled = false;
	}

	public virtual void Update()
	{
		((UnityEngine.Component)this).transform.Rotate((float)0, (float)0, Time.deltaTime * speed);
	}
}
