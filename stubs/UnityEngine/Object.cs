// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The type argument is thrown away and AddComponent never looks for this attribute, so adding
	/// a component does not also add the component it requires, as Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }

	public partial class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;
		public HideFlags hideFlags { get; set; }

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object b ? this == b : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (!IsNull(o)) World.destroyQueue.Add((o, Time.time + t)); }
		public static void DestroyImmediate(Object o) { World.DestroyNow(o); }
		/// <summary>
		/// allowAssets is ignored and both overloads destroy at once; Unity refuses to destroy an
		/// asset with DestroyImmediate unless allowAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object o, bool allowAssets) { World.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			var go = o as GameObject ?? (o as Component)?.gameObject;
			// A child object or its component makes its whole root survive here, while Unity only
			// warns and keeps nothing when the object is not a root.
			if (go) World.kept.Add(go.transform.root.gameObject);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, position, rotation, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)World.Clone(original, position, rotation, parent); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)World.Clone(original, null, null, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone(original, position, rotation, null); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			var all = new List<Object>();
			foreach (var go in World.Live())
			{
				if (!go.activeInHierarchy) continue;
				if (t.IsInstanceOfType(go)) all.Add(go);
				all.AddRange(go.components.Where(c => t.IsInstanceOfType(c)));
			}
			return all.ToArray();
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool selfActive = true;
		string objTag = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			World.objects.Add(this);
		}
		public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }

		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get { return objTag; } set { objTag = value; } }
		public bool CompareTag(string t) { return objTag == t; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && selfActive && !Root.isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal GameObject Root { get { return transform.root.gameObject; } }
		[Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Every object reports the active scene here; Unity gives the scene the object belongs to,
		/// which differs when several scenes are loaded.
		/// </summary>
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			var before = World.Behaviours(this, true).Where(b => b.gameObject.activeInHierarchy).ToList();
			selfActive = value;
			World.ActivationChanged(this, before);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return transform;
			var c = (Component)Activator.CreateInstance(t, true);
			if (c is Transform rt) return SwapTransform(rt);
			Attach(c);
			if (c is MonoBehaviour m && activeInHierarchy) World.Wake(m);
			return c;
		}

		// A RectTransform takes the place of the Transform, keeping pose and hierarchy.
		Transform SwapTransform(Transform rt)
		{
			var old = transform;
			rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
			rt.parentT = old.parentT; rt.children = old.children;
			foreach (var ch in rt.children) ch.parentT = rt;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			components[components.IndexOf(old)] = rt;
			rt.gameObject = this;
			transform = rt;
			return rt;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && IsNamed(c.GetType(), type)); }
		static bool IsNamed(Type t, string n) { for (; t != null; t = t.BaseType) if (t.Name == n || t.FullName == n) return true; return false; }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type t) { return components.Where(t.IsInstanceOfType).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type t) { return GetComponentsInChildren(t, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			var list = new List<Component>();
			Collect(this, t, includeInactive, list);
			return list.ToArray();
		}
		static void Collect(GameObject go, Type t, bool inactive, List<Component> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.Where(c => t.IsInstanceOfType(c) && !c.destroyed));
			foreach (var ch in go.transform.children.ToList()) Collect(ch.gameObject, t, inactive, list);
		}
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (var tr = transform; tr != null; tr = tr.parent)
				if (includeInactive || tr.gameObject.activeInHierarchy) list.AddRange(tr.gameObject.components.OfType<T>());
			return list.ToArray();
		}

		public static GameObject Find(string path)
		{
			if (path.StartsWith("/")) path = path.Substring(1);
			var parts = path.Split('/');
			foreach (var go in World.Live())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var tr = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					tr = tr.parent;
					ok = tr != null && tr.name == parts[i];
				}
				if (ok) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub (and null from FindWithTag),
		/// unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public void SendMessage(string name) { SendMessage(name, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string name, object value) { SendMessage(name, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string name, SendMessageOptions o) { SendMessage(name, null, o); }
		public void SendMessage(string name, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, name, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		public void BroadcastMessage(string name) { BroadcastMessage(name, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string name, object value) { BroadcastMessage(name, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var go in World.Tree(this).ToList()) any |= Messages.Send(go, name, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}
		public void SendMessageUpwards(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var tr = transform; tr != null; tr = tr.parent) any |= Messages.Send(tr.gameObject, name, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public Component GetComponent(string t) { return gameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool inactive) { return gameObject.GetComponentInChildren<T>(inactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool inactive) { return gameObject.GetComponentsInChildren<T>(inactive); }
		public Component[] GetComponentsInChildren(Type t, bool inactive = false) { return gameObject.GetComponentsInChildren(t, inactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool inactive = false) { return gameObject.GetComponentsInParent<T>(inactive); }
		public void SendMessage(string n) { gameObject.SendMessage(n); }
		public void SendMessage(string n, object v) { gameObject.SendMessage(n, v); }
		public void SendMessage(string n, SendMessageOptions o) { gameObject.SendMessage(n, o); }
		public void SendMessage(string n, object v, SendMessageOptions o) { gameObject.SendMessage(n, v, o); }
		public void BroadcastMessage(string n) { gameObject.BroadcastMessage(n); }
		public void BroadcastMessage(string n, object v) { gameObject.BroadcastMessage(n, v); }
		public void BroadcastMessage(string n, object v, SendMessageOptions o) { gameObject.BroadcastMessage(n, v, o); }
		public void SendMessageUpwards(string n, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(n, v, o); }
	}

	public partial class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
				{
					if (!value) Messages.Call(m, "OnDisable");
					else Messages.Call(m, "OnEnable");
				}
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = Messages.Invoke(this, methodName, value, value != null) as IEnumerator;
			return r == null ? null : StartCoroutine(r);
		}
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.method == methodName); }
		/// <summary>
		/// Because Invoke and InvokeRepeating run as coroutines here, StopAllCoroutines also
		/// cancels pending invokes; in Unity it leaves them running and only CancelInvoke stops
		/// them.
		/// </summary>
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		public void Invoke(string methodName, float time) { Coroutines.Start(this, Later(methodName, time, -1f)).method = "Invoke:" + methodName; }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.Start(this, Later(methodName, time, repeatRate)).method = "Invoke:" + methodName; }
		public void CancelInvoke() { Coroutines.Stop(this, c => c.method != null && c.method.StartsWith("Invoke:")); }
		public void CancelInvoke(string methodName) { Coroutines.Stop(this, c => c.method == "Invoke:" + methodName); }
		public bool IsInvoking(string methodName) { return Coroutines.running.Any(c => c.owner == this && c.method == "Invoke:" + methodName); }
		IEnumerator Later(string methodName, float time, float repeat)
		{
			yield return new WaitForSeconds(time);
			do
			{
				Messages.Invoke(this, methodName, null, false);
				if (repeat >= 0f) yield return new WaitForSeconds(repeat);
			} while (repeat >= 0f);
		}
	}

	// Finds and calls a message (a method by name) on a component, as the engine does.
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static MethodInfo[] Find(Type t, string name)
		{
			if (cache.TryGetValue((t, name), out var m)) return m;
			var list = new List<MethodInfo>();
			for (var ty = t; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
				list.AddRange(ty.GetMethods(All | BindingFlags.DeclaredOnly).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod));
			return cache[(t, name)] = list.ToArray();
		}
		public static bool Has(MonoBehaviour b, string name) { return Find(b.GetType(), name).Length > 0; }

		// Calls the method; returns its result (an IEnumerator is not started here).
		public static object Invoke(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			var ms = Find(b.GetType(), name);
			MethodInfo pick = null;
			foreach (var m in ms)
			{
				var ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || hasArg == false && ps[0].IsOptional : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
				if (ps.Length == 0 && pick == null) pick = m;
			}
			if (pick == null) return null;
			var args = pick.GetParameters().Length == 0 ? new object[0] : new[] { arg ?? (pick.GetParameters()[0].IsOptional ? pick.GetParameters()[0].DefaultValue : null) };
			try { return pick.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		// Sends a message the way the engine sends its own ones: an IEnumerator result runs as a coroutine.
		public static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			if (Find(b.GetType(), name).Length == 0) return false;
			if (Invoke(b, name, arg, hasArg) is IEnumerator r) b.StartCoroutine(r);
			return true;
		}
		public static bool Send(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
				if (!m.destroyed) any |= Call(m, name, arg, hasArg);
			return any;
		}
	}
}
