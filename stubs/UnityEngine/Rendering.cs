// Stand-in for the Unity engine's rendering: texture pixels kept in memory, render textures, Graphics.Blit, image-effect attributes.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	[AttributeUsage(AttributeTargets.Class)] public class ImageEffectTransformsToLDR : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }

	public partial class Texture
	{
		Color[] px;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		// Pixels bottom row first, as the engine gives them; a new or resized texture is grey.
		internal Color[] Pixels
		{
			get
			{
				if (px == null || px.Length != width * height) { px = new Color[Math.Max(0, width * height)]; for (int i = 0; i < px.Length; i++) px[i] = Color.gray; }
				return px;
			}
			set { px = value; }
		}
		// Nearest-pixel scaled copy of this texture's pixels into another.
		internal void CopyTo(Texture dst)
		{
			var s = Pixels; var d = dst.Pixels;
			for (int y = 0; y < dst.height; y++)
				for (int x = 0; x < dst.width; x++)
					d[y * dst.width + x] = s[Math.Min(height - 1, y * height / dst.height) * width + Math.Min(width - 1, x * width / dst.width)];
		}
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
	}

	public static partial class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { if (source != null && dest != null) source.CopyTo(dest); }
	}
}
