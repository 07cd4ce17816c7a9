// Stand-in for the Unity engine's asset bundles and their cache. A bundle's bytes are UTF-8 text: the paths of the
// scenes it holds, one per line (e.g. "Assets/Scenes/scene_multi_01.unity"); the scenes themselves are host builders.
using System;
using System.Linq;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		string[] scenes = new string[0];
		internal static AssetBundle FromBytes(byte[] bytes, string url)
		{
			var lines = System.Text.Encoding.UTF8.GetString(bytes).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
			return new AssetBundle { name = url.Substring(url.LastIndexOf('/') + 1), scenes = lines };
		}
		public string[] GetAllScenePaths() { return (string[])scenes.Clone(); }
		public void Unload(bool unloadAllLoadedObjects) { scenes = new string[0]; destroyed = true; }
	}
	public static class Caching
	{
		public static bool ClearCache() { return true; }
	}
}
