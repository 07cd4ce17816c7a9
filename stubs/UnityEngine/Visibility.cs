// Stand-in for the Unity engine's renderer visibility: OnBecameVisible/OnBecameInvisible when a renderer enters or leaves the main camera's view.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Visibility
	{
		static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

		// Each frame, a renderer is visible when it is enabled and a corner or the centre of its bounds is in the main camera's view.
		// A renderer not yet seen is not visible and gets no OnBecameInvisible; with no main camera nothing changes.
		internal static void Step()
		{
			var cam = Camera.main;
			if (!cam) return;
			seen.RemoveWhere(r => r.destroyed);
			foreach (var r in World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Renderer>()).ToList())
			{
				bool now = r.enabled && InView(cam, r.bounds);
				r.isVisible = now;
				if (now == seen.Contains(r)) continue;
				if (now) seen.Add(r); else seen.Remove(r);
				Messages.Send(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}
		static bool InView(Camera cam, Bounds b)
		{
			for (int i = 0; i < 9; i++)
			{
				var p = i == 8 ? b.center : b.center + Vector3.Scale(b.extents, new Vector3((i & 1) * 2 - 1, (i >> 1 & 1) * 2 - 1, (i >> 2 & 1) * 2 - 1));
				var s = cam.WorldToScreenPoint(p);
				if (s.z >= cam.nearClipPlane && s.z <= cam.farClipPlane && s.x >= 0f && s.x <= Screen.width && s.y >= 0f && s.y <= Screen.height) return true;
			}
			return false;
		}
	}
}
