using UnityEngine;

[System.Serializable]
public class ScrollUV1B : UnityEngine.MonoBehaviour
{
	public float scrollSpeed_X;

	public float scrollSpeed_Y;

	public ScrollUV1B()
	{
		scrollSpeed_X = 0.5f;
		scrollSpeed_Y = 0.5f;
	}

	public virtual void Update()
	{
		float num = Time.time * scrollSpeed_X;
		float num2 = Time.time * scrollSpeed_Y;
		((UnityEngine.Component)this).GetComponent<Renderer>().material.mainTextureOffset = new Vector2(num, num2);
	}
}
