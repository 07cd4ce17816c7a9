// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): state and events, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public abstract class UnityEventBase
	{
		// Instantiate copies an event: a listener that is a method of a copied component calls the copy's method.
		internal UnityEventBase CopyFor(Func<object, object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.Calls = new List<Delegate>();
			foreach (var c in Calls)
			{
				var t = c.Target == null ? null : map(c.Target);
				copy.Calls.Add(t == null || t == c.Target ? c : Delegate.CreateDelegate(c.GetType(), t, c.Method));
			}
			return copy;
		}
		internal List<Delegate> Calls = new List<Delegate>();
	}
	public class UnityEvent : UnityEventBase
	{
		List<Delegate> calls { get { return Calls; } }
		public void AddListener(UnityAction a) { calls.Add(a); }
		public void RemoveListener(UnityAction a) { calls.Remove(a); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
	}
	public class UnityEvent<T0> : UnityEventBase
	{
		List<Delegate> calls { get { return Calls; } }
		public void AddListener(UnityAction<T0> a) { calls.Add(a); }
		public void RemoveListener(UnityAction<T0> a) { calls.Remove(a); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 v) { foreach (UnityAction<T0> c in calls.ToArray()) c(v); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// Only the object is recorded here. Unity's SetSelectedGameObject also sends OnDeselect to
		/// the previous selection and OnSelect to the new one, so here an InputField neither gains
		/// focus nor fires onEndEdit through it.
		/// </summary>
		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
		void OnEnable() { current = this; }
	}
	public class BaseEventData
	{
		public BaseEventData(EventSystem system) { }
	}
}

namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// The size comes from sizeDelta alone, unlike Unity, which adds the parent's size times
		/// the anchor spread (anchorMax minus anchorMin), so stretched anchors give a different
		/// rect there.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
	}
	public partial class Canvas : Behaviour
	{
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which rebuilds the layout and graphics of every
		/// canvas.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	// How the host's typing and clicking reach the UI.
	static class UIInput
	{
		internal static bool Clickable(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return false;
			var s = go.GetComponent<Selectable>();
			if (s == null) return false;
			if (s.enabled && s.interactable) s.Press();
			return true;
		}
		internal static void Type(GameObject go, string text)
		{
			var f = go.GetComponent<InputField>();
			if (f) { if (f.enabled && f.interactable) f.text = text; }
			else go.GetComponent<Text>().text = text;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}
	public class MaskableGraphic : Graphic { }
	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
		public int fontSize { get; set; } = 14;
	}
	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
	public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public virtual void Select() { if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject); }
		public virtual void OnSelect(BaseEventData e) { }
		public virtual void OnDeselect(BaseEventData e) { }
		internal virtual void Press() { }
	}
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		internal override void Press() { onClick.Invoke(); }
	}
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff { get; set; }
	}
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public ToggleGroup group { get; set; }
		bool on;
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (value && group)
					foreach (var t in FindObjectsOfType<Toggle>()) if (t != this && t.group == group) t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
		internal override void Press() { if (!on || group == null || group.allowSwitchOff) isOn = !on; }
	}
	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public Text textComponent { get; set; }
		public bool isFocused { get; private set; }
		string value = "";
		public string text
		{
			get { return value; }
			set { var v = value ?? ""; if (v == this.value) return; this.value = v; onValueChanged.Invoke(v); }
		}
		public override void OnSelect(BaseEventData e) { isFocused = true; }
		public override void OnDeselect(BaseEventData e) { isFocused = false; onEndEdit.Invoke(value); }
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}
	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public string text { get; set; }
		}
		public class DropdownEvent : UnityEvent<int> { }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		int v;
		/// <summary>
		/// The value is not clamped here, unlike Unity, which keeps it within the option indices.
		/// </summary>
		public int value { get { return v; } set { if (v == value) return; v = value; onValueChanged.Invoke(value); } }
	}
	public class Scrollbar : Selectable { public float value { get; set; } public float size { get; set; } }
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		float v;
		/// <summary>
		/// The value is not clamped here, unlike Unity, which keeps it between minValue and
		/// maxValue.
		/// </summary>
		public float value { get { return v; } set { if (v == value) return; v = value; onValueChanged.Invoke(value); } }
	}
	public partial class ScrollRect : UIBehaviour
	{
		public float verticalNormalizedPosition { get; set; } = 1f;
		public float horizontalNormalizedPosition { get; set; }
		public RectTransform content { get; set; }
	}
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
	}
}
