// Stand-in for the Unity engine's player loop: the live objects, Awake/OnEnable/Start, destruction, cloning, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static HashSet<GameObject> kept = new HashSet<GameObject>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static List<MonoBehaviour> pendingWake;
		internal static string pendingScene;

		public static void Reset()
		{
			foreach (var go in objects.ToList()) if (!go.isAsset) DestroyNow(go);
			objects.Clear(); kept.Clear(); destroyQueue.Clear(); builders.Clear(); pendingWake = null; pendingScene = null;
			Coroutines.running.Clear();
			SceneManager.Clear();
		}

		public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.Root.isAsset).ToList(); }
		public static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var c in go.transform.children.ToList()) foreach (var g in Tree(c.gameObject)) yield return g;
		}
		public static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool tree)
		{
			return (tree ? Tree(go) : new[] { go }).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
		public static List<MonoBehaviour> Running()
		{
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
		}

		// Awake (once) then OnEnable, or queued while a scene is being built so that its fields are set first.
		public static void Wake(MonoBehaviour m)
		{
			if (pendingWake != null) { if (!pendingWake.Contains(m)) pendingWake.Add(m); return; }
			// Awake runs here even on an inactive GameObject, whereas Unity holds Awake back until
			// the object becomes active; Build and ActivationChanged check activity before calling
			// this.
			if (!m.awoken)
			{
				m.awoken = true;
				Messages.Call(m, "Awake");
			}
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Messages.Call(m, "OnEnable");
		}
		public static void Build(Action build)
		{
			var outer = pendingWake;
			pendingWake = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				var list = pendingWake;
				pendingWake = outer;
				foreach (var m in list) if (!m.destroyed && m.gameObject.activeInHierarchy) Wake(m);
			}
		}

		public static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
		{
			foreach (var b in Behaviours(go, true))
			{
				bool was = before.Contains(b), now = b.gameObject.activeInHierarchy;
				if (!was && now) { if (!b.awoken || b.enabled) Wake(b); }
				else if (was && !now)
				{
					if (b.awoken && b.enabled) Messages.Call(b, "OnDisable");
					Coroutines.Stop(b, c => true);
				}
			}
		}

		public static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is Transform t) o = t.gameObject;
			if (o is GameObject go)
			{
				foreach (var c in go.transform.children.ToList()) DestroyNow(c.gameObject);
				foreach (var c in go.components.ToList()) DestroyComponent(c);
				go.transform.parentT?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				kept.Remove(go);
			}
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m && m.awoken)
			{
				if (m.enabled && m.gameObject.activeInHierarchy) Messages.Call(m, "OnDisable");
				Messages.Call(m, "OnDestroy");
			}
			if (c is MonoBehaviour mb) Coroutines.Stop(mb, x => true);
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		public static void EndOfFrame()
		{
			foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-4f).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				foreach (var go in Live().Where(g => g.transform.parent == null && !kept.Contains(g)).ToList()) DestroyNow(go);
				SceneManager.Activate(name);
				if (builders.TryGetValue(name, out var b)) Build(b);
				SceneManager.Loaded(name);
			}
		}

		// Instantiate: a deep copy of a GameObject tree, references inside the tree pointing into the copy.
		public static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject root = null;
			Build(() =>
			{
				root = CopyTree(srcGo, map);
				root.name = srcGo.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				if (pos.HasValue) root.transform.position = pos.Value;
				if (rot.HasValue) root.transform.rotation = rot.Value;
				foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Remap(c, (Component)pair.Key, map);
			});
			return original is GameObject ? root : (Object)map[original];
		}
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go; map[src.transform] = go.transform;
			var t = go.transform;
			t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
			foreach (var c in src.components.Where(c => !(c is Transform)))
			{
				Component copy;
				if (c is MonoBehaviour) copy = (Component)Activator.CreateInstance(c.GetType(), true);
				else copy = (Component)c.ShallowCopy();
				map[c] = copy;
				go.Attach(copy);
				if (copy is Behaviour bh) bh.enabled = ((Behaviour)c).enabled;
				if (copy is MonoBehaviour m) Wake(m);
			}
			foreach (var ch in src.transform.children) CopyTree(ch.gameObject, map).transform.SetParent(t, false);
			return go;
		}
		static void Remap(Component copy, Component src, Dictionary<object, object> map)
		{
			for (var ty = src.GetType(); ty != null && ty != typeof(Component); ty = ty.BaseType)
				foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "<gameObject>k__BackingField" || f.IsNotSerialized) continue;
					bool engineOwn = ty.Assembly == typeof(Object).Assembly;
					if (!engineOwn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(copy, CopyValue(f.GetValue(src), map));
				}
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Events.UnityEventBase ev) return ev.CopyFor(x => map.TryGetValue(x, out var y) ? y : x);
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(CopyValue(x, map));
				return l;
			}
			// Any other reference, such as an instance of a plain serializable class, is shared
			// between source and copy here, whereas Unity's Instantiate gives the copy its own
			// instance.
			return v;
		}
	}
}
