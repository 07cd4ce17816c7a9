// Stand-in for the Unity engine's physics and camera: box-shaped colliders, rays, character moves, trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { on = value; } }
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		/// <summary>
		/// Any collider type that does not override this, such as MeshCollider, gets a unit box
		/// here; Unity sizes a mesh collider from its mesh.
		/// </summary>
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds
		{
			get
			{
				var t = transform; var s = Vector3.Scale(t.lossyScale, LocalSize);
				var ext = Vector3.zero;
				foreach (var ax in new[] { Vector3.right * s.x, Vector3.up * s.y, Vector3.forward * s.z })
				{
					var d = t.rotation * ax * 0.5f;
					ext += new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z));
				}
				return new Bounds(t.TransformPoint(LocalCenter), ext * 2f);
			}
		}
		public Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}
	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { var v = Vector3.one * radius * 2f; v[direction] = Math.Max(height, radius * 2f); return v; } }
	}
	public partial class MeshCollider : Collider { public bool convex { get; set; } }

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public partial class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float stepOffset { get; set; } = 0.3f;
		public float slopeLimit { get; set; } = 45f;
		public bool isGrounded { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		// Moves by the offset; a collider below stops the fall and makes the controller grounded.
		public CollisionFlags Move(Vector3 motion)
		{
			var flags = CollisionFlags.None;
			var b = bounds;
			// Only downward motion is checked here: sideways or upward moves pass through
			// colliders and the Sides and Above flags are never set, while Unity stops the
			// controller on every side.
			if (motion.y < 0f)
			{
				float feet = b.min.y;
				foreach (var c in Physics.Solid().Where(c => c != this && !c.transform.IsChildOf(transform)))
				{
					var cb = c.bounds;
					float x = b.center.x + motion.x, z = b.center.z + motion.z;
					if (x < cb.min.x || x > cb.max.x || z < cb.min.z || z > cb.max.z) continue;
					if (cb.max.y <= feet + stepOffset + 1e-3f && feet + motion.y <= cb.max.y)
					{
						motion.y = cb.max.y - feet;
						flags |= CollisionFlags.Below;
					}
				}
			}
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			collisionFlags = flags;
			return flags;
		}
		/// <summary>
		/// The y part of speed is kept here and gravity is added as a fixed speed; Unity's
		/// SimpleMove ignores speed.y and lets gravity build up over time.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return isGrounded; }
	}

	public partial class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// The body is placed at once here, even when it is not kinematic; Unity applies
		/// MovePosition during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }
		public void AddForce(Vector3 f) { velocity += f / mass * Time.fixedDeltaTime; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public static partial class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static IEnumerable<Collider> All()
		{
			return World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}
		internal static IEnumerable<Collider> Solid() { return All().Where(c => !c.isTrigger); }
		internal static Vector3 Center(GameObject go)
		{
			var c = go.GetComponent<Collider>();
			return c ? c.bounds.center : go.transform.position;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float max) { return Raycast(ray.origin, ray.direction, out hit, max, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float max, int mask) { return Raycast(ray.origin, ray.direction, out hit, max, mask); }
		public static bool Raycast(Ray ray, float max) { return Raycast(ray.origin, ray.direction, out _, max, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 o, Vector3 d) { return Raycast(o, d, out _, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 o, Vector3 d, float max) { return Raycast(o, d, out _, max, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit) { return Raycast(o, d, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float max) { return Raycast(o, d, out hit, max, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit hit, float max, int mask)
		{
			hit = default(RaycastHit);
			d = d.normalized;
			float best = max;
			foreach (var c in All())
			{
				if ((mask & (1 << c.gameObject.layer)) == 0) continue;
				if (Inside(c.bounds, o)) continue; // as the engine: no hit on a collider the ray starts in
				if (c.bounds.IntersectRay(new Ray(o, d), out float dist) && dist <= best && (dist > 0f || c.bounds.Contains(o + d * 1e-3f))) // nor on one it starts on and leaves
				{
					best = dist;
					// The normal is always the reverse of the ray here; Unity returns the normal
					// of the surface that was hit.
					hit = new RaycastHit { collider = c, distance = dist, point = o + d * dist, normal = -d };
				}
			}
			return hit.collider != null;
		}
		static bool Inside(Bounds b, Vector3 p)
		{
			for (int i = 0; i < 3; i++) if (p[i] <= b.min[i] || p[i] >= b.max[i]) return false;
			return true;
		}
		public static bool Linecast(Vector3 a, Vector3 b) { return Linecast(a, b, out _); }
		public static bool Linecast(Vector3 a, Vector3 b, out RaycastHit hit) { return Raycast(a, b - a, out hit, Vector3.Distance(a, b)); }

		static bool Moving(Collider c) { return c.GetComponentInParent<Rigidbody>() != null || c is CharacterController; }
		// One physics step: trigger enter/stay/exit for overlapping triggers and moving bodies.
		internal static void Step()
		{
			var all = All();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var t in all.Where(c => c.isTrigger))
				foreach (var o in all.Where(o => o != t && o.gameObject != t.gameObject && (Moving(o) || Moving(t))))
					if (t.bounds.Intersects(o.bounds) && !(o.isTrigger && now.Contains((o, t)))) now.Add((t, o));
			foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 && p.Item2) Send(p, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
			StepCollisions();
		}
		static void Send((Collider t, Collider o) p, string msg)
		{
			Messages.Send(p.t.gameObject, msg, p.o, true);
			var body = p.o.GetComponentInParent<Rigidbody>();
			Messages.Send(body ? body.gameObject : p.o.gameObject, msg, p.t, true);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is 1024 by 768 unless set; Unity reports the real window size and does not
		/// allow width or height to be assigned.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static bool fullScreen { get; set; }
	}

	public partial class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var c = go.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}
		float Focal { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Math.Abs(l.z) < 1e-6f) l.z = 1e-6f;
			return new Vector3(Screen.width * 0.5f + l.x / l.z * Focal, Screen.height * 0.5f + l.y / l.z * Focal, l.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			var d = new Vector3(s.x - Screen.width * 0.5f, s.y - Screen.height * 0.5f, Focal);
			return new Ray(transform.position, transform.rotation * d.normalized);
		}
		/// <summary>
		/// Here s.z is measured along the ray, so points off the screen centre land closer to the
		/// camera plane; in Unity s.z is the depth along the camera's forward axis.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 s) { var r = ScreenPointToRay(s); return r.origin + r.direction * s.z; }
	}
}
