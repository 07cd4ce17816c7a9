// Stand-in for the Unity engine's coroutines, yield instructions and simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		/// <summary>
		/// realtimeSinceStartup is the simulated game clock in this stub, so this waits in game
		/// time.
		/// </summary>
		public WaitForSecondsRealtime(float t) { until = Time.realtimeSinceStartup + t; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; }
		public override bool keepWaiting { get { return !p(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; }
		public override bool keepWaiting { get { return p(); } }
	}
	public partial class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1, with none of the steps in between that Unity reports while loading.
		/// </summary>
		public virtual float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine>();
		internal enum Phase { Fixed, Update, End }

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			var c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}
		public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in running.Where(c => c.owner == owner && which(c)).ToList()) { c.done = true; running.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}
		static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

		static bool Ready(Coroutine c, Phase p)
		{
			switch (c.wait)
			{
				case WaitForFixedUpdate _: return p == Phase.Fixed && c.frame < Time.frameCount;
				case WaitForEndOfFrame _: return p == Phase.End;
				case WaitForSeconds _: return p == Phase.Update && c.frame < Time.frameCount && Time.time >= c.until - 1e-4f;
				case Coroutine other: return p == Phase.Update && other.done;
				case CustomYieldInstruction y: return p == Phase.Update && !y.keepWaiting;
				case AsyncOperation a: return p == Phase.Update && a.isDone;
				default: return p == Phase.Update && c.frame < Time.frameCount;
			}
		}
		public static void Resume(Phase p)
		{
			foreach (var c in running.ToList())
				if (!c.done && Ready(c, p))
				{
					if (c.wait is CustomYieldInstruction) c.wait = null;
					Step(c);
				}
		}
	}

	public static partial class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Host.Frame adds this to time each frame without regard to timeScale, and the unscaled
		/// values below equal the scaled ones.
		/// </summary>
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float unscaledDeltaTime { get { return deltaTime; } }
		/// <summary>
		/// FixedUpdate runs once per frame whatever this value is, and fixedTime is the frame's
		/// time.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static float unscaledTime { get { return time; } }
	}
}
