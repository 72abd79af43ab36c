// A plain stand-in for the Unity engine: uGUI (Text, Image, Button, Toggle, InputField, CanvasGroup),
// UnityEvent and the EventSystem handlers, which the host reaches by the `tap` and `drag` commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
		public override void RemoveAllListeners() { m_listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in m_listeners.ToArray()) call(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
		public override void RemoveAllListeners() { m_listeners.Clear(); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> call in m_listeners.ToArray()) call(arg); }
	}
}

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler {}
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData data); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData data); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData data); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData data); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData data); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData data); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData data); }

	public class BaseEventData {}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 delta;
		public GameObject pointerDrag;
		public GameObject pointerPress;
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>Delivers the host's taps and drags to uGUI objects and their handlers.</summary>
	public class EventSystem : UIBehaviour
	{
		static bool Reachable(GameObject go) {
			foreach (CanvasGroup g in go.GetComponentsInParentAll())
				if (!g.interactable || !g.blocksRaycasts) return false;
			return true;
		}

		static void Call(Action action) {
			try { action(); } catch (Exception e) { Host.Log(e); }
		}

		/// <summary>Presses and releases the object's handlers, then runs a frame; false when it has none.</summary>
		internal static bool Click(GameObject go) {
			PointerEventData data = new PointerEventData { position = Host.ScreenPoint(go), pointerPress = go };
			bool handled = false;
			foreach (Component c in go.m_components.ToArray()) {
				if (!(c is Behaviour b) || !b.isActiveAndEnabled) continue;
				if (c is UI.Selectable s && (!s.interactable || !Reachable(go))) { handled = true; continue; }
				if (c is IPointerDownHandler down) { Call(() => down.OnPointerDown(data)); handled = true; }
				if (c is IPointerUpHandler up) { Call(() => up.OnPointerUp(data)); handled = true; }
				if (c is IPointerClickHandler click) { Call(() => click.OnPointerClick(data)); handled = true; }
				if (c is UI.Button button) { Call(() => button.onClick.Invoke()); handled = true; }
				if (c is UI.Toggle toggle) { Call(() => toggle.isOn = !toggle.isOn); handled = true; }
			}
			if (handled) Host.Frame();
			return handled;
		}

		/// <summary>Clicks the active Button whose child Text reads text.</summary>
		internal static bool ClickButton(string text) {
			foreach (UI.Button button in Object.FindObjectsOfType<UI.Button>())
				if (button.GetComponentsInChildren<UI.Text>().Any(t => t.text == text) || button.name == text)
					return Click(button.gameObject);
			return false;
		}

		/// <summary>Begin-drag, drag over several frames, drop on the objects under the end point, end-drag.</summary>
		internal static bool Drag(GameObject go, Vector2 to) {
			IBeginDragHandler begin = go.GetComponent<IBeginDragHandler>();
			IDragHandler drag = go.GetComponent<IDragHandler>();
			IEndDragHandler end = go.GetComponent<IEndDragHandler>();
			if (begin == null && drag == null && end == null) return false;
			Vector2 from = Host.ScreenPoint(go);
			PointerEventData data = new PointerEventData { position = from, pointerDrag = go, pointerPress = go };
			if (begin != null) Call(() => begin.OnBeginDrag(data));
			for (int i = 1; i <= 8; i++) {
				Vector2 p = Vector2.Lerp(from, to, i / 8f);
				data.delta = p - data.position;
				data.position = p;
				if (drag != null) Call(() => drag.OnDrag(data));
				Host.Frame();
			}
			foreach (GameObject target in Host.AllSceneObjects().ToList())
				if (target != go && target.activeInHierarchy && ScreenRect(target).Contains(to))
					foreach (IDropHandler drop in target.GetComponents<IDropHandler>()) Call(() => drop.OnDrop(data));
			if (end != null) Call(() => end.OnEndDrag(data));
			Host.Frame();
			return true;
		}

		/// <summary>A UI object's rect on screen (origin bottom left), centred on its position.</summary>
		internal static Rect ScreenRect(GameObject go) {
			if (!(go.transform is RectTransform rt)) return new Rect();
			Vector3 scale = rt.lossyScale;
			Vector2 size = new Vector2(rt.sizeDelta.x * scale.x, rt.sizeDelta.y * scale.y);
			Vector2 p = rt.position;
			return new Rect(p.x - rt.pivot.x * size.x, p.y - rt.pivot.y * size.y, size.x, size.y);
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
		public Font font;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public bool IsInteractable() { return interactable; }

		public bool IsPressed() { return false; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {}

		bool m_is_on;

		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn {
			get { return m_is_on; }
			set {
				if (m_is_on == value) return;
				m_is_on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = string.Empty;
	}
}
