// Stand-in for the Unity engine's UnityEngine.Assertions namespace: only imported by the scripts, nothing called.
namespace UnityEngine.Assertions
{
	public static partial class Assert { }
}
