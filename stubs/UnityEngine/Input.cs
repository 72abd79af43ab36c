// A plain stand-in for the Unity engine: Input. The host sets the mouse and keys each frame; touch 0
// mirrors the left mouse button (Began on the press frame, Moved or Stationary while held, Ended on the
// release frame), and a second finger, where the host puts one down for a pinch, is touch 1.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Mouse0, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public sealed class Input
	{
		internal static bool s_held, s_pressed, s_released;
		internal static Vector2 s_mouse, s_last_mouse;
		/// <summary>The second finger of a pinch, while it is down.</summary>
		internal static Vector2? s_second, s_last_second;
		/// <summary>The mouse in GUI coordinates: origin top left.</summary>
		internal static Vector2 s_gui_mouse;
		internal static HashSet<KeyCode> s_keys_held = new HashSet<KeyCode>(), s_keys_down = new HashSet<KeyCode>(), s_keys_up = new HashSet<KeyCode>();
		internal static string s_typed = string.Empty;
		static Touch[] s_touches = new Touch[0];

		/// <summary>Sets this frame's state from what the host applied.</summary>
		internal static void NewFrame() {
			List<Touch> touches = new List<Touch>();
			if (s_held || s_released) {
				TouchPhase phase = s_pressed ? TouchPhase.Began : s_released ? TouchPhase.Ended
					: s_mouse != s_last_mouse ? TouchPhase.Moved : TouchPhase.Stationary;
				touches.Add(new Touch { position = s_mouse, phase = phase });
				if (s_second.HasValue)
					touches.Add(new Touch { position = s_second.Value, phase = s_pressed ? TouchPhase.Began : s_released ? TouchPhase.Ended
						: s_second != s_last_second ? TouchPhase.Moved : TouchPhase.Stationary });
			}
			s_touches = touches.ToArray();
			s_gui_mouse = new Vector2(s_mouse.x, Screen.height - s_mouse.y);
		}

		public static Vector3 mousePosition { get { return s_mouse; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_held; }

		/// <summary>"Mouse X" and "Mouse Y": the mouse's move this frame, a tenth per pixel, as Unity's default axes; other axes rest at 0.</summary>
		public static float GetAxis(string name) {
			return name == "Mouse X" ? (s_mouse.x - s_last_mouse.x) * 0.1f : name == "Mouse Y" ? (s_mouse.y - s_last_mouse.y) * 0.1f : 0;
		}
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_released; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_pressed; }

		public static bool GetKeyUp(KeyCode key) { return s_keys_up.Contains(key); }

		public static bool GetKeyUp(string name) { return s_keys_up.Contains(KeyByName(name)); }

		/// <summary>True while the key is held.</summary>
		public static bool GetKey(string name) { return s_keys_held.Contains(KeyByName(name)); }

		/// <summary>Unity's key names ("escape", "up", "a", "return"...) or KeyCode names.</summary>
		public static KeyCode KeyByName(string name) {
			switch (name.ToLowerInvariant()) {
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
			case "left": return KeyCode.LeftArrow;
			case "right": return KeyCode.RightArrow;
			case "enter": return KeyCode.Return;
			}
			KeyCode key;
			return Enum.TryParse(name, true, out key) ? key : KeyCode.None;
		}

		public static int touchCount { get { return s_touches.Length; } }

		public static Touch[] touches { get { return (Touch[]) s_touches.Clone(); } }

		public static Touch GetTouch(int index) { return s_touches[index]; }

		/// <summary>Clears the mouse button and key flags for the rest of this frame.</summary>
		public static void ResetInputAxes() {
			s_pressed = s_released = false;
			s_keys_down.Clear();
			s_keys_up.Clear();
		}
	}
}
