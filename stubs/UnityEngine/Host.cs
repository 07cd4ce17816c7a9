// Stand-in for what the Unity player and the devices do: frames, clock, keys, mouse, GUI clicks, scene builders, the log.
// Host is not part of the engine's API: the example, the tests and any check drive the program through it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> Log = new List<string>();
		public static bool Echo = true;
		internal static GameObject pointed, pressed;
		internal static string guiClick;
		static readonly List<string> keyPresses = new List<string>();

		public static void Write(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// Empty world, clock at 0, no scene builders.
		public static void Reset()
		{
			World.Reset();
			Input.Clear();
			Time.time = 0f; Time.frameCount = 0;
			Log.Clear(); keyPresses.Clear();
			pointed = pressed = null; guiClick = null;
		}

		public static void Scene(string name, Action build) { World.builders[name] = build; }
		// Builds objects as a scene load does: Awake and OnEnable after the builder has set the fields.
		public static void Build(Action build) { World.Build(build); }
		// A prefab: a template outside the scene that Instantiate copies; it never runs.
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		public static void Frame()
		{
			Input.NextFrame(keyPresses);
			keyPresses.Clear();
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (var b in World.Running()) Started(b);
			foreach (var b in World.Running()) { Started(b); Messages.Call(b, "FixedUpdate"); }
			Coroutines.Resume(Coroutines.Phase.Fixed);
			Physics.Step();
			Pointer();
			foreach (var b in World.Running()) { Started(b); Messages.Call(b, "Update"); }
			Coroutines.Resume(Coroutines.Phase.Update);
			foreach (var b in World.Running()) { Started(b); Messages.Call(b, "LateUpdate"); }
			Visibility.Step();
			GUI.Drawn.Clear();
			Render.Step();
			foreach (var b in World.Running()) if (Messages.Has(b, "OnGUI")) GUI.Run(b);
			guiClick = null;
			Coroutines.Resume(Coroutines.Phase.End);
			World.EndOfFrame();
		}
		// Start comes before a behaviour's first update, also for one enabled during the frame.
		static void Started(MonoBehaviour b) { if (!b.started) { b.started = true; Messages.Call(b, "Start"); } }
		public static void Run(float seconds)
		{
			int n = Mathf.CeilToInt(seconds / Time.deltaTime - 1e-3f);
			for (int i = 0; i < n; i++) Frame();
		}

		// Mouse messages for the pointed object, as the engine sends them before Update.
		static GameObject entered;
		static void Pointer()
		{
			var now = pointed ? pointed : null;
			if (entered != now)
			{
				if (entered) Messages.Send(entered, "OnMouseExit", null, false);
				entered = now;
				if (now) Messages.Send(now, "OnMouseEnter", null, false);
			}
			if (now) Messages.Send(now, "OnMouseOver", null, false);
			if (Input.GetMouseButtonDown(0) && now) { pressed = now; Messages.Send(now, "OnMouseDown", null, false); }
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				var p = pressed;
				pressed = null;
				Messages.Send(p, "OnMouseUp", null, false);
				if (p == now) Messages.Send(p, "OnMouseUpAsButton", null, false);
			}
		}

		// Points the mouse at an object: the main camera's ray through the mouse position reaches it.
		public static void Point(GameObject go)
		{
			pointed = go;
			if (go && Camera.main) Input.mousePosition = Camera.main.WorldToScreenPoint(Physics.Center(go));
		}
		// A click as a person makes it: a UI Button or Toggle is pressed, anything else gets the mouse button down then up.
		public static void Click(GameObject go)
		{
			if (UIInput.Clickable(go)) { Frame(); return; }
			Point(go);
			Input.mouse[0] = true;
			Frame();
			Input.mouse[0] = false;
			Frame();
		}
		public static void Key(string key) { keyPresses.Add(key); Frame(); }
		public static void Hold(string key, bool down) { Input.Hold(key, down); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		// A drag: the mouse button pressed and the mouse moved by (dx, dy) pixels in one frame (what the axes "Mouse X"/"Mouse Y" read), released the next.
		public static void Drag(int button, float dx, float dy)
		{
			Input.mouse[button] = true;
			Input.mouseMove = new Vector2(dx, dy);
			Frame();
			Input.mouseMove = Vector2.zero;
			Input.mouse[button] = false;
			Frame();
		}
		// The mouse wheel turned by some notches (forward: positive) for one frame.
		public static void Wheel(float notches) { Input.wheel = notches; Frame(); Input.wheel = 0f; }
		// The device turned to another orientation, then one frame.
		public static void Turn(DeviceOrientation o) { Input.deviceOrientation = o; Frame(); }
		public static void GuiClick(string label) { guiClick = label; Frame(); }
		// Types into an InputField (or a Text) as a person would.
		public static void Type(GameObject go, string text) { UIInput.Type(go, text); Frame(); }
	}
}
