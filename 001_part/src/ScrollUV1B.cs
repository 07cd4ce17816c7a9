/*
 * Scrolls the main texture by setting its offset to elapsed time times each speed, so with the
 * defaults the offset is (2, 2) at 4 s.
 */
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
		float offsetX = Time.time * scrollSpeed_X;
		float offsetY = Time.time * scrollSpeed_Y;
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}
}
