// Stand-in for the Unity engine's Animation, Animator and AudioSource: named clips with a length, state only, no pose.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public partial class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationClip() { }
		public AnimationClip(string name) { this.name = name; }
	}
	public partial class AnimationState
	{
		internal float start = -1f;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
		public float time { get { return start < 0f ? 0f : (Time.time - start) * speed; } set { start = Time.time - value / (speed == 0f ? 1f : speed); } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
	}

	public partial class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name] { get { return State(name); } }
		/// <summary>
		/// Unity's indexer gives null for an unknown name; this stub makes a state for it, with a
		/// new clip of length 1 unless the name is clip's.
		/// </summary>
		AnimationState State(string name)
		{
			if (!states.TryGetValue(name, out var s))
				states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip(name) };
			return s;
		}
		public void AddClip(AnimationClip c, string name) { states[name] = new AnimationState { name = name, clip = c }; }
		public AnimationClip GetClip(string name) { return states.TryGetValue(name, out var s) ? s.clip : null; }
		public int GetClipCount() { return states.Count; }

		public bool Play() { return clip != null ? Play(clip.name) : states.Count > 0 && Play(states.Keys.First()); }
		public bool Play(PlayMode m) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// Returns true and makes a state even for a name with no clip, where Unity returns false;
		/// the mode is ignored and every other state stops.
		/// </summary>
		public bool Play(string name, PlayMode m)
		{
			foreach (var o in states.Values) { o.start = -1f; o.enabled = false; }
			var s = State(name);
			s.start = Time.time; s.enabled = true;
			return true;
		}
		/// <summary>
		/// The fade time is ignored: the clip switches at once.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode m) { Play(name); }
		public AnimationState PlayQueued(string name) { Play(name); return State(name); }
		public void Blend(string name) { Play(name); }
		public void Stop() { foreach (var s in states.Values) { s.start = -1f; s.enabled = false; } }
		public void Stop(string name) { var s = State(name); s.start = -1f; s.enabled = false; }
		public void Rewind() { foreach (var s in states.Values) if (s.start >= 0f) s.start = Time.time; }
		public void Rewind(string name) { var s = State(name); if (s.start >= 0f) s.start = Time.time; }
		public void Sample() { }
		public bool IsPlaying(string name) { return states.TryGetValue(name, out var s) && Playing(s); }
		public bool isPlaying { get { return states.Values.Any(Playing); } }
		bool Playing(AnimationState s)
		{
			if (s.start < 0f) return false;
			var w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
			return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || s.time < s.length;
		}
	}

	// The controller asset's state machine (there are no assets: a scene builder gives it): the clip that plays for the animator's state and parameters, null for the state itself.
	public partial class RuntimeAnimatorController : Object { public System.Func<Animator, string> clipFor { get; set; } }
	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}
	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string n) { return state == n || state != null && state.EndsWith("." + n); }
		public float normalizedTime { get; internal set; }
		public float length { get { return 1f; } }
	}
	public partial class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string current = "idle";
		float since;
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetBool(string n, bool v) { parameters[n] = v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public void SetFloat(string n, float v, float damp, float dt) { parameters[n] = v; }
		public void SetInteger(string n, int v) { parameters[n] = v; }
		/// <summary>
		/// Stays true until ResetTrigger, where Unity clears a trigger when a transition uses it.
		/// </summary>
		public void SetTrigger(string n) { parameters[n] = true; }
		public void ResetTrigger(string n) { parameters[n] = false; }
		public bool GetBool(string n) { return parameters.TryGetValue(n, out var v) && (bool)v; }
		public float GetFloat(string n) { return parameters.TryGetValue(n, out var v) ? (float)v : 0f; }
		public int GetInteger(string n) { return parameters.TryGetValue(n, out var v) ? (int)v : 0; }
		public void Play(string state) { Play(state, -1, 0f); }
		public void Play(string state, int layer) { Play(state, layer, 0f); }
		public void Play(string state, int layer, float t) { current = state; since = Time.time; }
		public void CrossFade(string state, float d) { Play(state); }
		public void CrossFade(string state, float d, int layer) { Play(state); }
		public void CrossFadeInFixedTime(string state, float d) { Play(state); }
		/// <summary>
		/// normalizedTime here is seconds since the last Play, not the fraction of the state's
		/// length; length is always 1.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = current, normalizedTime = Time.time - since }; }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) { return new[] { new AnimatorClipInfo { clip = new AnimationClip(runtimeAnimatorController?.clipFor?.Invoke(this) ?? current), weight = 1f } }; }
	}

	public partial class AudioClip : Object
	{
		public float length { get; set; } = 1f;
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}
	public partial class AudioSource : Behaviour
	{
		float start = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get { return start < 0f ? 0f : Time.time - start; } set { start = Time.time - value; } }
		public bool isPlaying { get { return start >= 0f && (loop || clip == null || time < clip.length); } }
		// The clip last started, by Play or PlayOneShot.
		public AudioClip lastPlayed { get; private set; }
		public void Play() { start = Time.time; lastPlayed = clip; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float d) { Play(); }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float v) { lastPlayed = c; if (!isPlaying) { start = Time.time; } }
		public void Stop() { start = -1f; }
		/// <summary>
		/// Unlike Unity, pausing forgets the position, so UnPause restarts the clip from the
		/// beginning.
		/// </summary>
		public void Pause() { start = -1f; }
		public void UnPause() { Play(); }
	}
	public partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
