// Stand-in for the Unity engine's 3D text and the audio members not in Animation.cs: values only.
namespace UnityEngine
{
	public partial class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
	public partial class AudioSource
	{
		public int priority { get; set; } = 128;
	}
}
