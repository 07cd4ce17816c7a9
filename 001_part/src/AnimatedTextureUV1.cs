/*
 * Plays a sprite-sheet animation by setting the main texture's scale to one tile and moving its
 * offset to the tile picked from elapsed time.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTextureUV1 : UnityEngine.MonoBehaviour
{
	public int uvAnimationTileX;

	public int uvAnimationTileY;

	public float framesPerSecond;

	public AnimatedTextureUV1()
	{
		uvAnimationTileX = 24;
		uvAnimationTileY = 1;
		framesPerSecond = 10f;
	}

	public virtual void Update()
	{
		int index = (int)(Time.time * framesPerSecond);
		index %= uvAnimationTileX * uvAnimationTileY;
		Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		// V counts down from the top row: with the defaults (24x1 grid, 10 fps), at 2.5 s the
		// index 25 wraps to 1, giving offset (1/24, 0).
		Vector2 offset = new Vector2(uIndex * size.x, 1f - size.y - vIndex * size.y);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
	}
}
