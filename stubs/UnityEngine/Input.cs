// Stand-in for the Unity engine's Input, Debug, Application and SceneManager, fed by the Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2
	}
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static partial class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), holding = new HashSet<string>();
		static readonly HashSet<string> lastFrame = new HashSet<string>();
		internal static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseWas = new bool[3], mouseNow = new bool[3];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2 mouseMove;
		internal static float wheel;
		public static Vector3 mousePosition { get; set; }
		public static DeviceOrientation deviceOrientation { get; internal set; }

		// Unity key names ("left ctrl", "[enter]", "f6") and KeyCode names come to one form.
		static readonly Dictionary<string, string> names = new Dictionary<string, string>
		{
			{ "return", "return" }, { "enter", "return" }, { "[enter]", "keypadenter" }, { "[/]", "keypaddivide" }, { "[*]", "keypadmultiply" },
			{ "left ctrl", "leftcontrol" }, { "right ctrl", "rightcontrol" }, { "left alt", "leftalt" }, { "right alt", "rightalt" },
			{ "left shift", "leftshift" }, { "right shift", "rightshift" }, { "up", "uparrow" }, { "down", "downarrow" },
			{ "left", "leftarrow" }, { "right", "rightarrow" }, { "esc", "escape" }
		};
		internal static string Norm(string key)
		{
			key = key.Trim().ToLowerInvariant();
			if (names.TryGetValue(key, out var n)) return n;
			if (key.Length == 3 && key[0] == '[' && key[2] == ']' && char.IsDigit(key[1])) return "keypad" + key[1];
			if (key.Length == 1 && char.IsDigit(key[0])) return "alpha" + key;
			return key.Replace(" ", "");
		}
		static string Norm(KeyCode k) { return k.ToString().ToLowerInvariant(); }

		internal static void Clear()
		{
			held.Clear(); down.Clear(); up.Clear(); holding.Clear(); lastFrame.Clear(); axes.Clear();
			Array.Clear(mouse, 0, 3); Array.Clear(mouseWas, 0, 3); Array.Clear(mouseNow, 0, 3);
			mousePosition = Vector3.zero; mouseMove = Vector2.zero; wheel = 0f; deviceOrientation = DeviceOrientation.Unknown;
		}
		internal static void Hold(string key, bool on) { if (on) holding.Add(Norm(key)); else holding.Remove(Norm(key)); }
		internal static void NextFrame(IEnumerable<string> pressed)
		{
			var now = new HashSet<string>(holding);
			foreach (var k in pressed) now.Add(Norm(k));
			down.Clear(); up.Clear();
			foreach (var k in now) if (!lastFrame.Contains(k)) down.Add(k);
			foreach (var k in lastFrame) if (!now.Contains(k)) up.Add(k);
			held.Clear(); held.UnionWith(now);
			lastFrame.Clear(); lastFrame.UnionWith(now);
			for (int i = 0; i < 3; i++) { mouseWas[i] = mouseNow[i]; mouseNow[i] = mouse[i] || now.Contains("mouse" + i); }
		}

		/// <summary>
		/// A key name this code does not recognise gives false here, where Unity throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKey(string k) { return held.Contains(Norm(k)); }
		public static bool GetKeyDown(string k) { return down.Contains(Norm(k)); }
		public static bool GetKeyUp(string k) { return up.Contains(Norm(k)); }
		public static bool GetKey(KeyCode k) { return held.Contains(Norm(k)); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(Norm(k)); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(Norm(k)); }
		public static bool GetMouseButton(int b) { return mouseNow[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseNow[b] && !mouseWas[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseNow[b] && mouseWas[b]; }
		// An axis the host set, else as the engine's default input settings make it from the devices.
		public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) && v != 0f ? v : Device(name); }
		static float Device(string name)
		{
			switch (name)
			{
				case "Vertical": return Pair("w", "uparrow", "s", "downarrow");
				case "Horizontal": return Pair("d", "rightarrow", "a", "leftarrow");
				case "Mouse X": return mouseMove.x * 0.1f;
				case "Mouse Y": return mouseMove.y * 0.1f;
				case "Mouse ScrollWheel": return wheel * 0.1f;
				default: return 0f;
			}
		}
		static float Pair(string plus, string altPlus, string minus, string altMinus)
		{
			return (held.Contains(plus) || held.Contains(altPlus) ? 1f : 0f) - (held.Contains(minus) || held.Contains(altMinus) ? 1f : 0f);
		}
		/// <summary>
		/// Same as GetAxis here, so keyboard axes jump straight to -1, 0 or 1; in Unity only
		/// GetAxisRaw does that, GetAxis is smoothed, and an axis that is not set up throws instead
		/// of giving 0.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetButton(string name) { return GetAxis(name) != 0f || GetKey(name); }
		/// <summary>
		/// Reads a key of the same name rather than an input-manager button, so "Fire1" is down
		/// only when a key normalised to "fire1" was pressed; Unity maps the button to its
		/// configured keys.
		/// </summary>
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static partial class Debug
	{
		public static void Log(object m) { Host.Write(m == null ? "Null" : m.ToString()); }
		public static void Log(object m, Object context) { Log(m); }
		public static void LogFormat(string f, params object[] a) { Log(string.Format(f, a)); }
		public static void LogWarning(object m) { Host.Write("Warning: " + m); }
		public static void LogWarning(object m, Object context) { LogWarning(m); }
		public static void LogError(object m) { Host.Write("Error: " + m); }
		public static void LogError(object m, Object context) { LogError(m); }
		public static void LogErrorFormat(string f, params object[] a) { LogError(string.Format(f, a)); }
		public static void LogException(Exception e) { Host.Write("Exception: " + e); }
		/// <summary>
		/// Draws nothing here; Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WebGLPlayer }

	public static partial class Application
	{
		public static string productName { get; set; } = "Program";
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool quitRequested { get; private set; }
		// This process's own cache folder, made on first use.
		public static string temporaryCachePath { get { return System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cache-" + Environment.ProcessId)).FullName; } }
		public static void OpenURL(string url) { Host.Write("OpenURL " + url); }
		/// <summary>
		/// Unlike Unity's player, which exits, this only sets quitRequested and sends
		/// OnApplicationQuit, and the process carries on.
		/// </summary>
		public static void Quit()
		{
			Host.Write("Application.Quit");
			quitRequested = true;
			foreach (var b in World.Running()) Messages.Call(b, "OnApplicationQuit");
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public bool isLoaded { get { return name != null; } }
		public bool IsValid() { return name != null; }
	}

	public static class SceneManager
	{
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static readonly List<string> order = new List<string>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void Clear() { active = new Scene { name = "", buildIndex = -1 }; sceneLoaded = null; order.Clear(); }
		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string name) { LoadSceneAsync(name); }
		/// <summary>
		/// The mode is ignored, so Additive acts as Single here, unlike Unity, which keeps the
		/// current scene for Additive.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) { LoadSceneAsync(name); }
		public static void LoadScene(int index) { LoadSceneAsync(order.Count > index ? order[index] : World.builders.Keys.ElementAtOrDefault(index)); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			Host.Write("LoadScene " + name);
			World.pendingScene = name;
			return new SceneLoad(name);
		}
		sealed class SceneLoad : AsyncOperation
		{
			readonly string name;
			public SceneLoad(string n) { name = n; }
			public override bool isDone { get { return World.pendingScene != name; } }
		}
		internal static void Activate(string name)
		{
			if (!order.Contains(name)) order.Add(name);
			// buildIndex here is the order in which scenes were first activated, not their place
			// in Unity's build settings.
			active = new Scene { name = name, buildIndex = order.IndexOf(name) };
		}
		internal static void Loaded(string name) { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
	}
}
