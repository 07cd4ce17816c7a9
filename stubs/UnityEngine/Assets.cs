// Stand-in for the Unity engine's assets (textures, sprites, materials, clips): names and values, no pixels drawn.
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) { return new Sprite { texture = t, rect = r, name = t ? t.name : "" }; }
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float pixelsPerUnit) { return Create(t, r, pivot); }
	}
}

namespace UnityEngine
{
	public partial class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name, where Unity returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public partial class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; name = m.name; foreach (var p in m.props) props[p.Key] = p.Value; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST", Vector2.one); } set { props["_MainTex_ST"] = value; } }
		T Get<T>(string n, T d) { return props.TryGetValue(n, out var v) ? (T)v : d; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		public void SetTextureOffset(string n, Vector2 o) { props[n + "_offset"] = o; }
		public Vector2 GetTextureOffset(string n) { return Get(n + "_offset", Vector2.zero); }
		/// <summary>
		/// Always true, where Unity returns false for a property the shader does not have.
		/// </summary>
		public bool HasProperty(string n) { return true; }
	}
	public partial class Renderer : Component
	{
		Material mat;
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public Material sharedMaterial { get; set; } = new Material((Shader)null);
		// The engine gives each renderer its own copy of the shared material when it is first asked for.
		public Material material { get { return mat ?? (mat = new Material(sharedMaterial)); } set { mat = value; } }
		/// <summary>
		/// Only one material per renderer: the getter gives a one-element array and the setter
		/// keeps only the first.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) mat = value[0]; } }
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { if (value.Length > 0) sharedMaterial = value[0]; } }
		public bool isVisible { get; internal set; } = true;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
