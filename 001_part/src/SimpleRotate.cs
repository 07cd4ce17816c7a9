/*
 * Rolls the object about Z at speed degrees per second, 4 by default, with Update off while
 * unseen.
 */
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
		enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		enabled = false;
	}

	public virtual void Update()
	{
		transform.Rotate(0, 0, Time.deltaTime * speed);
	}
}
