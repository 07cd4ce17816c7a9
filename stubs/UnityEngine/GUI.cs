// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent, Event): draws nothing; a button the host clicked returns true once.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, KeyUp, Repaint, Layout }

	public partial class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; set; }
		public bool control { get { return Input.GetKey("left ctrl") || Input.GetKey("right ctrl"); } }
		public bool alt { get { return Input.GetKey("left alt") || Input.GetKey("right alt"); } }
		public bool shift { get { return Input.GetKey("left shift") || Input.GetKey("right shift"); } }
	}

	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}
	public class GUIStyle
	{
		public string name { get; set; } = "";
		public int fontSize { get; set; } = 12;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; }
		// Width from the text length, height of one line.
		public Vector2 CalcSize(GUIContent c) { return new Vector2((c.text ?? "").Length * fontSize * 0.6f, fontSize + 6f); }
	}
	public class GUISkin : ScriptableObject
	{
		public GUIStyle box { get; set; } = new GUIStyle { name = "Box" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "Button" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "Label" };
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
		public GUIStyle GetStyle(string n)
		{
			foreach (var s in new[] { box, button, label }) if (s.name == n) return s;
			foreach (var s in customStyles) if (s.name == n) return s;
			return new GUIStyle { name = n };
		}
	}
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public static partial class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		// The boxes and labels drawn by every OnGUI in the last frame, for whoever looks at the screen.
		public static readonly List<string> Drawn = new List<string>();

		internal static void Run(MonoBehaviour b)
		{
			var saved = skin;
			// Unity calls OnGUI several times a frame, for Layout, Repaint and each input event;
			// here it runs once a frame with a Repaint event.
			Event.current = new Event { type = EventType.Repaint };
			try { Messages.Call(b, "OnGUI"); }
			finally { Event.current = null; skin = saved; }
		}
		/// <summary>
		/// Buttons are matched by label, not by position, so when two buttons share a label only
		/// the first drawn takes the click.
		/// </summary>
		static bool Clicked(string label)
		{
			Drawn.Add(label);
			if (label == null || label != Host.guiClick || !enabled) return false;
			Host.guiClick = null;
			return true;
		}
		public static bool Button(Rect r, string text) { return Clicked(text); }
		public static bool Button(Rect r, string text, GUIStyle s) { return Clicked(text); }
		public static bool Button(Rect r, GUIContent c) { return Clicked(c.text); }
		public static bool Button(Rect r, GUIContent c, GUIStyle s) { return Clicked(c.text); }
		public static bool Button(Rect r, Texture t) { return Clicked(t ? t.name : null); }
		public static bool Button(Rect r, Texture t, GUIStyle s) { return Clicked(t ? t.name : null); }
		public static void Box(Rect r, string text) { Drawn.Add(text); }
		public static void Box(Rect r, string text, GUIStyle s) { Drawn.Add(text); }
		public static void Box(Rect r, GUIContent c) { Drawn.Add(c.text); }
		public static void Box(Rect r, GUIContent c, GUIStyle s) { Drawn.Add(c.text); }
		public static void Box(Rect r, Texture t) { Drawn.Add(t ? t.name : null); }
		public static void Label(Rect r, string text) { Drawn.Add(text); }
		public static void Label(Rect r, string text, GUIStyle s) { Drawn.Add(text); }
		public static void Label(Rect r, GUIContent c) { Drawn.Add(c.text); }
		public static void Label(Rect r, Texture t) { Drawn.Add(t ? t.name : null); }
		public static void BeginGroup(Rect r) { }
		public static void BeginGroup(Rect r, GUIStyle s) { }
		public static void EndGroup() { }
		public static void DrawTexture(Rect r, Texture t) { }
	}
	public static class GUIUtility
	{
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
	}
}
