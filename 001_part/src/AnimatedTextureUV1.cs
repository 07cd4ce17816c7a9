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
		int num = (int)(Time.time * framesPerSecond);
		num %= uvAnimationTileX * uvAnimationTileY;
		Vector2 val = new Vector2(1f / (float)uvAnimationTileX, 1f / (float)uvAnimationTileY);
		int num2 = num % uvAnimationTileX;
		int num3 = num / uvAnimationTileX;
		Vector2 val2 = new Vector2((float)num2 * val.x, 1f - val.y - (float)num3 * val.y);
		((UnityEngine.Component)this).GetComponent<Renderer>().material.SetTextureOffset("_MainTex", val2);
		((UnityEngine.Component)this).GetComponent<Renderer>().material.SetTextureScale("_MainTex", val);
	}
}
