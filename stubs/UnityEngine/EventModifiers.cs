// Stand-in for the Unity engine's IMGUI event modifier keys, read from the keys the host holds.
using System;

namespace UnityEngine
{
	[Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8 }
	public partial class Event
	{
		public EventModifiers modifiers { get { return (shift ? EventModifiers.Shift : 0) | (control ? EventModifiers.Control : 0) | (alt ? EventModifiers.Alt : 0); } }
	}
}
