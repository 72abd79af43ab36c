// A plain stand-in for the Unity engine: uGUI (Text, Image, Button, Toggle, InputField, CanvasGroup),
// UnityEvent and the EventSystem handlers, which the host reaches by the `tap` and `drag` commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		internal List<UnityAction> m_listeners = new List<UnityAction>();
		/// <summary>The scene's persistent calls: a target object and its method; Instantiate points a copy's at the copied target.</summary>
		internal List<KeyValuePair<Object, Action<Object>>> m_persistent = new List<KeyValuePair<Object, Action<Object>>>();

		public void AddListener(UnityAction call) { m_listeners.Add(call); }

		/// <summary>A persistent call, as the scene registers one: the method of target.</summary>
		public void AddListener<T>(T target, Action<T> call) where T : Object {
			m_persistent.Add(new KeyValuePair<Object, Action<Object>>(target, o => call((T) o)));
		}

		public override void RemoveAllListeners() { m_listeners.Clear(); }

		public void Invoke() {
			foreach (KeyValuePair<Object, Action<Object>> p in m_persistent.ToArray()) p.Value(p.Key);
			foreach (UnityAction call in m_listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour {}

	public sealed class CanvasGroup : Component
	{
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler {}
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData data); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData data); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData data); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData data); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData data); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData data); }

	public class BaseEventData {}

	/// <summary>Unity's EventTrigger, holding the one entry the scenes use: pointer down.</summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler
	{
		public Events.UnityEvent onPointerDown = new Events.UnityEvent();

		public void OnPointerDown(PointerEventData data) { onPointerDown.Invoke(); }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerDrag;
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>Delivers the host's taps to uGUI objects and their handlers.</summary>
	public class EventSystem : UIBehaviour
	{
		internal static bool Reachable(GameObject go) {
			foreach (CanvasGroup g in go.GetComponentsInParentAll())
				if (!g.blocksRaycasts) return false;
			return true;
		}

		static void Call(Action action) {
			try { action(); } catch (Exception e) { Host.Log(e); }
		}

		/// <summary>Presses and releases the object's handlers, then runs a frame; false when it has none.</summary>
		internal static bool Click(GameObject go) {
			PointerEventData data = new PointerEventData { position = Host.ScreenPoint(go) };
			bool handled = false;
			foreach (Component c in go.m_components.ToArray()) {
				if (!(c is Behaviour b) || !b.isActiveAndEnabled) continue;
				if (c is UI.Selectable s && (!s.interactable || !Reachable(go))) { handled = true; continue; }
				if (c is IPointerDownHandler down) { Call(() => down.OnPointerDown(data)); handled = true; }
				if (c is IPointerUpHandler up) { Call(() => up.OnPointerUp(data)); handled = true; }
				if (c is UI.Button button) { Call(() => button.onClick.Invoke()); handled = true; }
			}
			if (handled) Host.Frame();
			return handled;
		}

		/// <summary>A drag's step for the object's handlers: "down" (pointer down, begin drag), "drag", or "up" (a drop on the colliders under the pointer, end drag, pointer up).</summary>
		internal static bool Drag(GameObject go, string step, Vector2 position) {
			PointerEventData data = new PointerEventData { position = position, pointerDrag = go };
			bool handled = false;
			IDropHandler drop = step != "up" ? null : Contacts.At(c => c.gameObject != go && Contacts.ContainsScreenPoint(c, position))
				.SelectMany(c => c.gameObject.m_components).FirstOrDefault(c => c is IDropHandler && ((Behaviour) c).isActiveAndEnabled) as IDropHandler;
			if (drop != null) Call(() => drop.OnDrop(data));
			foreach (Component c in go.m_components.ToArray()) {
				if (!(c is Behaviour b) || !b.isActiveAndEnabled || c is UI.Selectable s && !s.interactable) continue;
				if (step == "down" && c is IPointerDownHandler down) { Call(() => down.OnPointerDown(data)); handled = true; }
				if (step == "down" && c is IBeginDragHandler begin) { Call(() => begin.OnBeginDrag(data)); handled = true; }
				if (step == "drag" && c is IDragHandler drag) { Call(() => drag.OnDrag(data)); handled = true; }
				if (step == "up" && c is IEndDragHandler end) { Call(() => end.OnEndDrag(data)); handled = true; }
				if (step == "up" && c is IPointerUpHandler up) { Call(() => up.OnPointerUp(data)); handled = true; }
			}
			return handled;
		}

		/// <summary>Clicks the active Button whose child Text reads text.</summary>
		internal static bool ClickButton(string text) {
			foreach (UI.Button button in Object.FindObjectsOfType<UI.Button>())
				if (button.GetComponentsInChildren<UI.Text>().Any(t => t.text == text) || button.name == text)
					return Click(button.gameObject);
			return false;
		}
	}

	static class Parents
	{
		internal static IEnumerable<CanvasGroup> GetComponentsInParentAll(this GameObject go) {
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>()) yield return g;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public abstract class MaskableGraphic : Graphic {}

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Filled }

		public Sprite sprite;
		public Type type;
		public float fillAmount = 1;
	}

	public class RawImage : MaskableGraphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	/// <summary>Pressed from a pointer down on it until the pointer is up.</summary>
	public class Selectable : UIBehaviour, EventSystems.IPointerDownHandler, EventSystems.IPointerUpHandler
	{
		public bool interactable = true;
		bool m_pressed;

		public virtual void OnPointerDown(EventSystems.PointerEventData data) { m_pressed = true; }

		public virtual void OnPointerUp(EventSystems.PointerEventData data) { m_pressed = false; }

		protected bool IsPressed() { return m_pressed && IsActive() && interactable; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	/// <summary>A text field: a tap focuses it, the host's typing goes to the focused one, and its child Text shows its text.</summary>
	public class InputField : Selectable
	{
		internal static InputField s_focused;
		string m_text = string.Empty;

		public string text {
			get { return m_text; }
			set {
				m_text = value ?? string.Empty;
				Text shown = GetComponentInChildren<Text>();
				if (shown != null) shown.text = m_text;
			}
		}

		public override void OnPointerDown(EventSystems.PointerEventData data) { s_focused = this; }

		internal void Type(string typed) {
			foreach (char c in typed) text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
		}
	}
}
