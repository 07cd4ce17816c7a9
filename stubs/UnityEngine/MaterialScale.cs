// Stand-in for the Unity engine's Material.SetTextureScale (the tiling of a texture property).
namespace UnityEngine
{
	public partial class Material
	{
		public void SetTextureScale(string n, Vector2 s) { props[n + "_ST"] = s; }
	}
}
