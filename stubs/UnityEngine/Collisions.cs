// Stand-in for the Unity engine's layer masks, collision messages and masked line casts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value { get; set; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Collision
	{
		/// <summary>
		/// The collision carries only the other collider, with no contact points or relative
		/// velocity.
		/// </summary>
		internal Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static partial class Physics
	{
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit, int mask) { return Raycast(a, b - a, out hit, Vector3.Distance(a, b), mask); }

		static readonly HashSet<(Collider, Collider)> colliding = new HashSet<(Collider, Collider)>();
		// Solid colliders overlapping while one has a non-kinematic Rigidbody: OnCollisionEnter/Stay/Exit to both.
		internal static void StepCollisions()
		{
			// Contact is judged by overlapping bounds boxes, not by the colliders' shapes.
			var solid = Solid().ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in solid.Where(c => c.attachedRigidbody && !c.attachedRigidbody.isKinematic))
				foreach (var b in solid.Where(b => b.attachedRigidbody != a.attachedRigidbody))
					if (a.bounds.Intersects(b.bounds) && !now.Contains((b, a))) now.Add((a, b));
			foreach (var p in now) Collide(p, colliding.Contains(p) || colliding.Contains((p.Item2, p.Item1)) ? "OnCollisionStay" : "OnCollisionEnter");
			foreach (var p in colliding.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList()) if (p.Item1 && p.Item2) Collide(p, "OnCollisionExit");
			colliding.Clear();
			colliding.UnionWith(now);
		}
		static void Collide((Collider a, Collider b) p, string msg)
		{
			Messages.Send(p.a.attachedRigidbody ? p.a.attachedRigidbody.gameObject : p.a.gameObject, msg, new Collision(p.b), true);
			Messages.Send(p.b.attachedRigidbody ? p.b.attachedRigidbody.gameObject : p.b.gameObject, msg, new Collision(p.a), true);
		}
	}
}
