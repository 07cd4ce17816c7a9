// Stand-in for the Unity engine's rendering: texture pixels kept in memory, render textures, Graphics.Blit, image-effect attributes,
// and each camera's rendering through its image effects.
using System;
using System.Linq;
using System.Reflection;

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

	public partial class Camera
	{
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
	}

	// After LateUpdate each enabled camera renders: its image (the background colour; no geometry is drawn) goes through
	// the image effects on its object (OnRenderImage(source, destination), in component order) to its target texture,
	// or to the screen when it has none.
	static class Render
	{
		static MethodInfo Effect(MonoBehaviour b)
		{
			return b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
		}
		internal static void Step()
		{
			foreach (var cam in World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList())
			{
				var effects = cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).Select(b => (b, m: Effect(b))).Where(e => e.m != null).ToList();
				if (cam.targetTexture == null && effects.Count == 0) continue;
				int w = cam.targetTexture != null ? cam.targetTexture.width : Screen.width, h = cam.targetTexture != null ? cam.targetTexture.height : Screen.height;
				var image = new RenderTexture(w, h, 0);
				var px = image.Pixels;
				for (int i = 0; i < px.Length; i++) px[i] = cam.backgroundColor;
				if (effects.Count == 0) Graphics.Blit(image, cam.targetTexture);
				for (int i = 0; i < effects.Count; i++)
				{
					var dst = i == effects.Count - 1 ? cam.targetTexture : new RenderTexture(w, h, 0);
					try { effects[i].m.Invoke(effects[i].b, new object[] { image, dst }); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					image = dst;
				}
			}
		}
	}
}
