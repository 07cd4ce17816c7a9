// Stand-in for the SimpleFileBrowser plug-in: the dialog's answer is the path the host sets in HostAnswer (null: cancelled).
using System.Collections;
using UnityEngine;

namespace SimpleFileBrowser
{
	public static class FileBrowser
	{
		public class Filter
		{
			public readonly string name; public readonly string[] extensions;
			public Filter(string name, params string[] extensions) { this.name = name; this.extensions = extensions; }
		}
		public static string HostAnswer;
		public static string Result { get; private set; }
		static Filter[] filters = new Filter[0];
		static bool showAllFiles = true;
		static readonly System.Collections.Generic.Dictionary<string, string> quickLinks = new System.Collections.Generic.Dictionary<string, string>();

		public static void SetFilters(bool showAllFilesFilter, params Filter[] filters) { showAllFiles = showAllFilesFilter; FileBrowser.filters = filters; }
		public static bool AddQuickLink(string name, string path, Sprite icon = null) { if (quickLinks.ContainsKey(name)) return false; quickLinks[name] = path; return true; }
		// Opens the dialog for one frame, then answers with HostAnswer.
		public static IEnumerator WaitForLoadDialog(bool folderMode = false, string initialPath = null, string title = "Load", string loadButtonText = "Select")
		{
			Result = null;
			Debug.Log("FileBrowser: " + title);
			yield return null;
			Result = HostAnswer;
		}
	}
}
