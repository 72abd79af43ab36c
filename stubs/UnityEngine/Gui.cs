// A plain stand-in for the Unity engine: immediate-mode GUI (GUI, GUIStyle, GUISkin, Event). Nothing is
// drawn; each control answers input as Unity's does and is recorded for `show` and for tests.
using System;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
		Repaint = 7, Layout = 8, Used = 12, Ignore = 11,
		mouseDown = 0, mouseUp = 1, mouseDrag = 3, keyDown = 4, keyUp = 5, repaint = 7, layout = 8, used = 12
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class Event
	{
		public static Event current { get; internal set; }

		public EventType type;
		/// <summary>In GUI coordinates (origin top left), relative to the window being drawn.</summary>
		public Vector2 mousePosition;

		public void Use() { type = EventType.Used; }
	}

	public sealed class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public sealed class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public sealed class GUIStyle
	{
		public Font font;
		public int fontSize;
		public float fixedWidth, fixedHeight;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public FontStyle fontStyle;
		public Vector2 contentOffset;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();

		public GUIStyle() {}

		/// <summary>
		/// fixedWidth and fixedHeight are not copied here, unlike Unity's copy constructor, which
		/// copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) {
			if (other == null) return;
			font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
			contentOffset = other.contentOffset; richText = other.richText; fontStyle = other.fontStyle;
			normal = new GUIStyleState { textColor = other.normal.textColor };
			hover = new GUIStyleState { textColor = other.hover.textColor };
		}

		/// <summary>Grows with the font size: about half an em a character, 1.2 em a line.</summary>
		public Vector2 CalcSize(GUIContent content) {
			// The size ignores the font and the style's padding and word wrap. Unity measures the
			// text with the style's font and adds its padding.
			float size = fontSize > 0 ? fontSize : 13;
			string text = content == null || content.text == null ? string.Empty : content.text;
			return new Vector2(text.Length * size * 0.5f, size * 1.2f);
		}
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle button = new GUIStyle { alignment = TextAnchor.MiddleCenter };
		public GUIStyle textField = new GUIStyle();
		public GUIStyle verticalSlider = new GUIStyle();
		public GUIStyle verticalSliderThumb = new GUIStyle();
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		static Vector2 s_offset;
		static bool s_in_window;
		internal static int s_next_control;
		internal static int s_hot_control;
		internal static int s_keyboard_control;
		/// <summary>A modal window drawn in the last frame takes all input from the controls outside it.</summary>
		internal static bool s_modal_last_frame;
		internal static bool s_modal_this_frame;

		static Rect Absolute(Rect r) { return new Rect(r.x + s_offset.x, r.y + s_offset.y, r.width, r.height); }

		static bool Reachable() { return enabled && (s_in_window || !s_modal_last_frame); }

		static string Name(Texture t) { return t == null ? string.Empty : "[" + t.name + "]"; }

		static bool Clickable(string kind, Rect rect, string text, bool repeat) {
			int id = ++s_next_control;
			Rect abs = Absolute(rect);
			Host.Record(kind, text, abs, enabled);
			Event e = Event.current;
			bool inside = abs.Contains(Input.s_gui_mouse);
			switch (e.type) {
			case EventType.MouseDown:
				if (Reachable() && inside) {
					s_hot_control = id;
					e.Use();
					return repeat;
				}
				return false;
			case EventType.MouseUp:
				if (s_hot_control == id) {
					s_hot_control = 0;
					e.Use();
					return Reachable() && inside;
				}
				return false;
			case EventType.Repaint:
				return repeat && s_hot_control == id && inside && Reachable() && Input.GetMouseButton(0);
			}
			return false;
		}

		public static bool Button(Rect rect, string text, GUIStyle style) { return Clickable("Button", rect, text, false); }
		public static bool Button(Rect rect, Texture image, GUIStyle style) { return Clickable("Button", rect, Name(image), false); }

		public static bool RepeatButton(Rect rect, string text, GUIStyle style) { return Clickable("RepeatButton", rect, text, true); }

		/// <summary>While pressed on it, the value follows the pointer: the top value at the top edge.</summary>
		public static float VerticalSlider(Rect rect, float value, float topValue, float bottomValue) {
			// The value changes only while the pointer stays inside the rect. Unity's slider keeps
			// following a drag that leaves the rect until the mouse is released.
			if (!Clickable("VerticalSlider", rect, string.Empty, true)) return value;
			Rect abs = Absolute(rect);
			return topValue + (bottomValue - topValue) * Mathf.Clamp01((Input.s_gui_mouse.y - abs.y) / abs.height);
		}

		public static bool Toggle(Rect rect, bool value, string text, GUIStyle style) {
			return Clickable(value ? "Toggle(on)" : "Toggle(off)", rect, text, false) ? !value : value;
		}

		public static string TextField(Rect rect, string text, GUIStyle style) { return Field("TextField", rect, text, '\0'); }
		public static string PasswordField(Rect rect, string text, char mask, GUIStyle style) { return Field("PasswordField", rect, text, mask); }

		static string Field(string kind, Rect rect, string text, char mask) {
			int id = ++s_next_control;
			Rect abs = Absolute(rect);
			text = text ?? string.Empty;
			Host.Record(kind, mask == '\0' ? text : new string(mask, text.Length), abs, enabled);
			Event e = Event.current;
			if (e.type == EventType.MouseDown && Reachable() && abs.Contains(Input.s_gui_mouse)) {
				s_keyboard_control = id;
				e.Use();
			} else if (e.type == EventType.KeyDown && s_keyboard_control == id && Reachable()) {
				foreach (char c in Input.s_typed)
					text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
				e.Use();
			}
			return text;
		}

		public static void Label(Rect rect, string text, GUIStyle style) { Host.Record("Label", text, Absolute(rect), enabled); }

		public static void Box(Rect rect, string text) { Host.Record("Box", text, Absolute(rect), enabled); }
		public static void Box(Rect rect, string text, GUIStyle style) { Host.Record("Box", text, Absolute(rect), enabled); }

		public static void DrawTexture(Rect rect, Texture image) { Host.Record("Image", Name(image), Absolute(rect), enabled); }
		/// <summary>
		/// The scale mode is ignored: the whole rect is recorded, where Unity fits or crops the
		/// image inside it.
		/// </summary>
		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode) { DrawTexture(rect, image); }
		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode, bool alpha_blend) { DrawTexture(rect, image); }
		public static void DrawTextureWithTexCoords(Rect rect, Texture image, Rect coords) { DrawTexture(rect, image); }

		/// <summary>
		/// func runs at once, inside the caller's OnGUI, and the rect comes back unchanged. Unity
		/// runs window functions apart from the rest of the GUI and returns the rect as the user
		/// dragged it.
		/// </summary>
		public static Rect Window(int id, Rect rect, WindowFunction func, string text) {
			Rect abs = Absolute(rect);
			Host.Record("Window", text, abs, enabled);
			Vector2 old_offset = s_offset;
			bool old_in_window = s_in_window;
			Vector2 old_mouse = Event.current.mousePosition;
			s_offset = abs.position;
			s_in_window = true;
			Event.current.mousePosition = old_mouse - rect.position;
			try {
				func(id);
			} finally {
				s_offset = old_offset;
				s_in_window = old_in_window;
				Event.current.mousePosition = old_mouse;
			}
			return rect;
		}

		public static Rect ModalWindow(int id, Rect rect, WindowFunction func, string text) {
			s_modal_this_frame = true;
			return Window(id, rect, func, text);
		}
	}
}
