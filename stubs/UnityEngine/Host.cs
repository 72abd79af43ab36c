// A plain stand-in for the Unity engine: the host's part. It keeps the scene, sends the messages, runs
// the frame loop (fixed 0.02 s frames) and coroutines, and takes input as a C# API and as typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public const float c_frame_time = 0.02f;

		/// <summary>A control drawn in the last Repaint pass.</summary>
		public sealed class Control
		{
			public string kind, text;
			public Rect rect;
			public bool enabled;
			public override string ToString() { return kind + " \"" + text + "\" [" + rect + "]" + (enabled ? "" : " (disabled)"); }
		}

		internal static List<GameObject> s_roots = new List<GameObject>();
		internal static List<Behaviour> s_behaviours = new List<Behaviour>();
		internal static List<Object> s_destroy_queue = new List<Object>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static int s_frame;
		internal static bool s_load_pending;
		static Action s_build;
		static List<Control> s_recording = new List<Control>();

		/// <summary>The controls of the last frame's Repaint pass, in drawing order.</summary>
		public static List<Control> Controls { get; private set; } = new List<Control>();

		/// <summary>Every exception a message threw, as Unity logs it.</summary>
		public static List<Exception> Errors { get; } = new List<Exception>();

		public static bool HasQuit { get; private set; }

		// ---- scene and lifecycle ----

		/// <summary>Clears everything and builds the scene with the given method, as a level load does.</summary>
		public static void Load(Action build) {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			s_build = build;
			Clear();
			Time.s_time = Time.s_unscaled = 0;
			Time.timeScale = 1;
			s_frame = 0;
			HasQuit = false;
			Errors.Clear();
			Controls = new List<Control>();
			ReleaseAll();
			build();
		}

		static void Clear() {
			foreach (GameObject go in s_roots.ToArray())
				if (go.m_in_scene) DestroyNow(go);
			s_roots.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroy_queue.Clear();
			s_load_pending = false;
			GUI.s_hot_control = GUI.s_keyboard_control = 0;
			GUI.s_modal_last_frame = false;
		}

		internal static IEnumerable<GameObject> AllSceneObjects() {
			foreach (GameObject root in s_roots.ToArray())
				if (root.m_in_scene && !root.m_destroyed)
					foreach (GameObject go in Walk(root)) yield return go;
		}

		/// <summary>The active objects of the scene; inactive branches are not entered.</summary>
		internal static IEnumerable<GameObject> ActiveSceneObjects() {
			foreach (GameObject root in s_roots.ToArray())
				if (root.m_in_scene && !root.m_destroyed && root.m_active_self)
					foreach (GameObject go in WalkActive(root)) yield return go;
		}

		static IEnumerable<GameObject> WalkActive(GameObject go) {
			yield return go;
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_active_self)
					foreach (GameObject g in WalkActive(child.gameObject)) yield return g;
		}

		static IEnumerable<GameObject> Walk(GameObject go) {
			yield return go;
			foreach (Transform child in go.transform.m_children.ToArray())
				foreach (GameObject g in Walk(child.gameObject)) yield return g;
		}

		internal static void Activate(GameObject go) {
			foreach (GameObject g in Walk(go).ToList()) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is Behaviour b) Awaken(b);
			}
		}

		/// <summary>Awake the first time, then OnEnable when enabled.</summary>
		internal static void Awaken(Behaviour b) {
			if (!b.gameObject.activeInHierarchy || b.m_destroyed) return;
			if (!b.m_awoken) {
				b.m_awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy && !b.m_on) {
				b.m_on = true;
				b.m_enabled_frame = s_frame;
				Send(b, "OnEnable");
			}
		}

		/// <summary>OnDisable, once after each OnEnable.</summary>
		internal static void Disable(Behaviour b) {
			if (!b.m_on) return;
			b.m_on = false;
			Send(b, "OnDisable");
		}

		/// <summary>OnDisable for the object that was switched off and its children that were on with it.</summary>
		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.m_components.ToArray())
				if (c is Behaviour b && b.m_awoken && b.enabled && !b.m_destroyed) {
					Disable(b);
					s_coroutines.RemoveAll(r => r.m_owner == b);
				}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_active_self) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object o) {
			if (o.m_destroyed) return;
			if (o is GameObject go) {
				if (go.activeInHierarchy) Deactivate(go);
				foreach (GameObject g in Walk(go).ToList()) {
					foreach (Component c in g.m_components) {
						c.m_destroyed = true;
						if (c is Behaviour bb) s_behaviours.Remove(bb);
					}
					g.m_destroyed = true;
					s_coroutines.RemoveAll(r => r.m_owner.m_game_object == g);
				}
				Transform parent = go.transform.m_parent;
				if (parent != null) parent.m_children.Remove(go.transform);
				else s_roots.Remove(go);
			} else if (o is Component c) {
				if (c is Behaviour b) {
					if (b.m_awoken && b.enabled && b.gameObject.activeInHierarchy) Disable(b);
					s_behaviours.Remove(b);
					s_coroutines.RemoveAll(r => r.m_owner == b);
				}
				c.m_destroyed = true;
				c.m_game_object.m_components.Remove(c);
			} else {
				o.m_destroyed = true;
			}
		}

		/// <summary>Fills the empty serialized fields of every object, prefabs too, as Unity's serializer does: blank art, styles, strings, arrays, lists.</summary>
		public static void FillDefaults() { foreach (GameObject root in s_roots.ToArray()) Cloner.FillDefaults(root); }

		/// <summary>Blank art with a non-zero size: a 64 x 64 texture, a sprite one world unit square, a font, a material, a sound.</summary>
		public static T Placeholder<T>(string name) where T : Object { return (T) Placeholder(typeof(T), name); }

		internal static Object Placeholder(System.Type type, string name) {
			Object art;
			if (type == typeof(Sprite)) art = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) art = new Texture2D(64, 64);
			else if (type == typeof(Material)) art = new Material((Shader) null);
			else art = (Object) Activator.CreateInstance(type, true);
			art.name = name;
			return art;
		}

		// ---- messages ----

		static Dictionary<(System.Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The most-derived method of that name without parameters, public or not.</summary>
		internal static MethodInfo FindMessage(System.Type type, string name) {
			MethodInfo m;
			if (s_messages.TryGetValue((type, name), out m)) return m;
			for (System.Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null && m.DeclaringType.Assembly == typeof(Host).Assembly) m = null;
			s_messages[(type, name)] = m;
			return m;
		}

		/// <summary>Calls the message; an exception is logged as Unity logs it and the frame goes on.</summary>
		internal static object Send(Behaviour b, string name) {
			return Send(b, FindMessage(b.GetType(), name), name, null);
		}

		/// <summary>Calls the message that takes one argument of that type, such as OnCollisionEnter2D(Collision2D).</summary>
		internal static object Send(Behaviour b, string name, object argument) {
			MethodInfo m = null;
			for (System.Type t = b.GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { argument.GetType() }, null);
			return Send(b, m, name, new[] { argument });
		}

		static object Send(Behaviour b, MethodInfo m, string name, object[] arguments) {
			if (m == null) return null;
			try {
				object result = m.Invoke(b, arguments);
				if (result is IEnumerator routine && name == "Start") StartCoroutine((MonoBehaviour) b, routine, null);
				return result;
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
				return null;
			}
		}

		internal static void Log(Exception e) {
			Errors.Add(e);
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static List<Behaviour> ActiveBehaviours() {
			return s_behaviours.Where(b => !b.m_destroyed && b.m_game_object.activeInHierarchy && b.enabled).ToList();
		}

		/// <summary>Started, still active, and not switched on during this frame (that one waits for the next).</summary>
		static bool Ticks(Behaviour b) {
			return b.m_started && b.isActiveAndEnabled && !b.m_destroyed && b.m_enabled_frame != s_frame;
		}

		static void RunStarts() {
			foreach (Behaviour b in ActiveBehaviours())
				if (!b.m_started && b.isActiveAndEnabled && b.m_awoken && b.m_enabled_frame != s_frame) {
					b.m_started = true;
					Send(b, "Start");
				}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield: WaitForSeconds wakes it on the simulated clock, anything else next frame.</summary>
		static void Step(Coroutine c) {
			bool more;
			try {
				more = c.m_root.MoveNext();
			} catch (Exception e) {
				Log(e);
				more = false;
			}
			if (!more) s_coroutines.Remove(c);
			else c.m_wake = c.m_root.Current is WaitForSeconds w ? Time.s_time + w.m_seconds : 0;
		}

		static void RunCoroutines() {
			foreach (Coroutine c in s_coroutines.ToList())
				if (s_coroutines.Contains(c) && Time.s_time >= c.m_wake - 1e-4f) Step(c);
		}

		// ---- the frame ----

		/// <summary>Runs one frame: input, Start, Update, coroutines, OnGUI per event and Repaint, then destroys.</summary>
		public static void Frame() {
			if (HasQuit) return;
			s_frame++;
			Time.s_time += Time.deltaTime;
			Time.s_unscaled += c_frame_time;
			Input.NewFrame();
			RunStarts();
			Contacts.Mouse();
			Pointer3D.MouseOver();
			List<Behaviour> snapshot = ActiveBehaviours();
			foreach (Behaviour b in snapshot)
				if (Ticks(b)) Send(b, "FixedUpdate");
			foreach (Behaviour b in snapshot)
				if (Ticks(b)) Send(b, "Update");
			Contacts.Step();
			RunCoroutines();
			RunGui();
			EndFrame();
		}

		static void RunGui() {
			List<EventType> passes = new List<EventType>();
			if (Input.s_pressed) passes.Add(EventType.MouseDown);
			if (Input.s_released) passes.Add(EventType.MouseUp);
			if (Input.s_keys_down.Count > 0 || Input.s_typed.Length > 0) passes.Add(EventType.KeyDown);
			if (Input.s_keys_up.Count > 0) passes.Add(EventType.KeyUp);
			passes.Add(EventType.Repaint);
			GUI.s_modal_this_frame = false;
			s_recording = new List<Control>();
			foreach (EventType type in passes) {
				Event e = new Event { type = type, mousePosition = Input.s_gui_mouse };
				foreach (Behaviour b in ActiveBehaviours()) {
					if (!Ticks(b)) continue;
					Event.current = e;
					GUI.enabled = true;
					GUI.color = Color.white;
					GUI.s_next_control = b.m_id * 100000;
					Send(b, "OnGUI");
				}
				if (type == EventType.MouseUp) GUI.s_hot_control = 0;
			}
			Controls = s_recording;
			GUI.s_modal_last_frame = GUI.s_modal_this_frame;
		}

		internal static void Record(string kind, string text, Rect rect, bool enabled) {
			if (Event.current != null && Event.current.type == EventType.Repaint)
				s_recording.Add(new Control { kind = kind, text = text ?? string.Empty, rect = rect, enabled = enabled });
		}

		static void EndFrame() {
			while (s_destroy_queue.Count > 0) {
				List<Object> queue = new List<Object>(s_destroy_queue);
				s_destroy_queue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			Input.s_pressed = Input.s_released = false;
			Input.s_keys_down.Clear();
			Input.s_keys_up.Clear();
			Input.s_typed = string.Empty;
			Input.s_last_mouse = Input.s_mouse;
			Input.s_last_second = Input.s_second;
			if (!Input.s_held) Input.s_second = null;
			if (s_load_pending && s_build != null) {
				Clear();
				s_build();
			}
		}

		internal static void Quit() {
			if (HasQuit) return;
			foreach (Behaviour b in ActiveBehaviours()) Send(b, "OnApplicationQuit");
			HasQuit = true;
		}

		// ---- input, as a C# API ----

		static Vector2 ToScreen(float x, float y) { return new Vector2(x, Screen.height - y); }

		static void ReleaseAll() {
			Input.s_held = Input.s_pressed = Input.s_released = false;
			Input.s_keys_held.Clear();
			Input.s_keys_down.Clear();
			Input.s_keys_up.Clear();
			Input.s_typed = string.Empty;
		}

		public static void Frames(int count) { for (int i = 0; i < count && !HasQuit; i++) Frame(); }

		/// <summary>Presses the mouse (touch 0) at screen point x, y (origin top left) and runs that frame.</summary>
		public static void Press(float x, float y) {
			Input.s_mouse = ToScreen(x, y);
			Input.s_held = Input.s_pressed = true;
			Frame();
		}

		/// <summary>Moves the held mouse to x, y over the given frames.</summary>
		public static void MoveTo(float x, float y, int frames = 5) {
			Vector2 from = Input.s_mouse, to = ToScreen(x, y);
			for (int i = 1; i <= frames; i++) {
				Input.s_mouse = Vector2.Lerp(from, to, (float) i / frames);
				Frame();
			}
		}

		/// <summary>Releases the mouse where it is and runs that frame.</summary>
		public static void Release() {
			Input.s_held = false;
			Input.s_released = true;
			Frame();
		}

		public static void Click(float x, float y) {
			Press(x, y);
			Release();
		}

		/// <summary>Holds the mouse at x, y for the given frames, then releases it.</summary>
		public static void Hold(float x, float y, int frames) {
			Press(x, y);
			Frames(frames - 1);
			Release();
		}

		/// <summary>Two fingers down at a and b (origin top left), moved to a2 and b2 over several frames, then lifted.</summary>
		public static void Pinch(Vector2 a, Vector2 b, Vector2 a2, Vector2 b2) {
			Input.s_second = ToScreen(b.x, b.y);
			Press(a.x, a.y);
			for (int i = 1; i <= 8; i++) {
				Input.s_mouse = Vector2.Lerp(ToScreen(a.x, a.y), ToScreen(a2.x, a2.y), i / 8f);
				Input.s_second = Vector2.Lerp(ToScreen(b.x, b.y), ToScreen(b2.x, b2.y), i / 8f);
				Frame();
			}
			Release();
		}

		/// <summary>A quick swipe across the screen centre: "left" moves the finger to the left, "up" upwards.</summary>
		public static void Swipe(string direction) {
			float dx = direction == "left" ? -200 : direction == "right" ? 200 : 0;
			float dy = direction == "up" ? -200 : direction == "down" ? 200 : 0;
			Press(0.5f * Screen.width, 0.5f * Screen.height);
			MoveTo(0.5f * Screen.width + dx, 0.5f * Screen.height + dy, 3);
			Release();
		}

		/// <summary>Presses and releases a key (Escape, arrows...) over two frames.</summary>
		public static void Key(string name) {
			KeyCode key = Input.KeyByName(name);
			Input.s_keys_held.Add(key);
			Input.s_keys_down.Add(key);
			Frame();
			Input.s_keys_held.Remove(key);
			Input.s_keys_up.Add(key);
			Frame();
		}

		/// <summary>Types text into the focused text field (IMGUI, or the uGUI InputField last tapped).</summary>
		public static void Type(string text) {
			if (UI.InputField.s_focused != null && UI.InputField.s_focused.isActiveAndEnabled) UI.InputField.s_focused.Type(text);
			Input.s_typed = text;
			Frame();
		}

		/// <summary>Clicks the centre of the last frame's control (IMGUI or uGUI button) whose text is text.</summary>
		public static bool Button(string text) {
			Control c = Controls.LastOrDefault(x => x.text == text && x.kind != "Label" && x.kind != "Image" && x.kind != "Window");
			if (c != null) {
				Click(c.rect.center.x, c.rect.center.y);
				return true;
			}
			return EventSystems.EventSystem.ClickButton(text);
		}

		/// <summary>The active object with that name (NAME#N: the Nth of them, in scene order), else the active one whose TextMesh reads it.</summary>
		public static GameObject Find(string name) {
			int hash = name.LastIndexOf('#'), nth;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
				return ActiveSceneObjects().Where(go => go.name == name.Substring(0, hash)).ElementAtOrDefault(nth - 1);
			return ActiveSceneObjects().FirstOrDefault(go => go.name == name)
				?? ActiveSceneObjects().FirstOrDefault(go => go.GetComponent<TextMesh>()?.text == name);
		}

		/// <summary>Clicks the active object: its pointer handlers and Button, else a touch at its place.</summary>
		public static bool Tap(string name) {
			GameObject go = Find(name);
			if (go == null) return false;
			if (EventSystems.EventSystem.Click(go)) return true;
			Vector2 p = ScreenPoint(go);
			Click(p.x, Screen.height - p.y);
			return true;
		}

		/// <summary>Drags the active object (touch 0, and its uGUI handlers) to screen point x, y (origin top left) over several frames.</summary>
		public static bool Drag(string name, float x, float y) {
			GameObject go = Find(name);
			if (go == null) return false;
			Move(go, ScreenPoint(go), ToScreen(x, y));
			return true;
		}

		/// <summary>Presses touch 0 at x1, y1 (origin top left), moves it to x2, y2 over several frames and lifts it, with the uGUI handlers of the topmost collider under the press that has any.</summary>
		public static void Move(float x1, float y1, float x2, float y2) {
			Vector2 from = ToScreen(x1, y1);
			GameObject go = Contacts.At(c => Contacts.ContainsScreenPoint(c, from)).Select(c => c.gameObject)
				.FirstOrDefault(g => g.GetComponents<EventSystems.IEventSystemHandler>().Length > 0);
			Move(go, from, ToScreen(x2, y2));
		}

		/// <summary>A press-move-lift from p to to (origin bottom left) that eases out, as a finger slows before it lifts: the last of its eight steps is 1/64 of the way.</summary>
		static void Move(GameObject go, Vector2 p, Vector2 to) {
			if (go != null && !EventSystems.EventSystem.Reachable(go)) go = null;	// raycasts pass through it
			if (go != null) EventSystems.EventSystem.Drag(go, "down", p);
			Press(p.x, Screen.height - p.y);
			for (int i = 1; i <= 8; i++) {
				Input.s_mouse = Vector2.Lerp(p, to, 1 - (1 - i / 8f) * (1 - i / 8f));
				if (go != null) EventSystems.EventSystem.Drag(go, "drag", Input.s_mouse);
				Frame();
			}
			if (go != null) EventSystems.EventSystem.Drag(go, "up", to);
			Release();
		}

		/// <summary>Where an object shows on screen (origin bottom left): through its camera, or its UI position.</summary>
		public static Vector2 ScreenPoint(GameObject go) {
			if (go.transform is RectTransform) return go.transform.position;
			Camera cam = go.GetComponentInParent<Camera>() ?? Camera.main;
			return cam == null ? (Vector2) go.transform.position : (Vector2) cam.WorldToScreenPoint(go.transform.position);
		}

		// ---- what is shown ----

		/// <summary>The active screens, the last frame's IMGUI controls, the active sprites, boxes, text meshes, meshes and lines with their places, and the active uGUI texts, buttons and filled images.</summary>
		public static string Show() {
			StringBuilder s = new StringBuilder();
			s.Append("screens:");
			foreach (GameObject go in AllSceneObjects())
				if (go.activeInHierarchy && Depth(go) <= 2 && go.m_components.Any(c => c.GetType().Assembly != typeof(Host).Assembly && c is Behaviour))
					s.Append(' ').Append(go.name);
			s.AppendLine();
			foreach (Control c in Controls)
				if (c.kind != "Image") s.AppendLine(c.ToString());
			foreach (GameObject go in AllSceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (go.GetComponent<SpriteRenderer>() != null || go.GetComponent<Collider>() != null) {
					Vector2 p = ScreenPoint(go);
					Transform child = go.transform.childCount > 0 ? go.transform.GetChild(0) : null;
					TextMesh text = child != null && child.gameObject.activeInHierarchy ? child.GetComponent<TextMesh>() : null;
					s.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}{2} at {3:0},{4:0}", go.GetComponent<Collider>() != null ? "Box" : "Sprite", go.name,
						text == null ? "" : " \"" + text.text + "\"", p.x, Screen.height - p.y));
				}
				foreach (Component c in go.m_components) {
					if (c is UI.Text t && t.enabled) s.AppendLine("Text " + go.name + " \"" + t.text + "\"");
					else if (c is UI.Selectable sel && sel.enabled) s.AppendLine(sel.GetType().Name + " " + go.name + (sel.interactable ? "" : " (disabled)"));
					else if (c is UI.Image image && image.enabled && image.type == UI.Image.Type.Filled) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "Image {0} fill {1:0.##}", go.name, image.fillAmount));
					else if (c is TextMesh mesh_text) s.AppendLine("TextMesh " + go.name + " \"" + mesh_text.text + "\" at " + Place(go, go.transform.position));
					else if (c is MeshFilter filter && filter.mesh.vertices.Length > 0 && go.GetComponent<Renderer>()?.enabled != false)
						s.AppendLine("Mesh " + go.name + " at " + Place(go, go.transform.TransformPoint(filter.mesh.vertices.Aggregate((x, y) => x + y) / filter.mesh.vertices.Length))
							+ " colour " + Colour(go.GetComponent<Renderer>()?.material.color ?? Color.white));
					else if (c is LineRenderer line && line.enabled && line.positions.Length > 0)
						s.AppendLine("Line " + go.name + " colour " + Colour(line.material.color) + " points "
							+ string.Join(" ", new[] { 0, line.positions.Length / 2, line.positions.Length - 1 }.Distinct().Select(i => Place(go, line.positions[i]))));
				}
			}
			return s.ToString();
		}

		/// <summary>A world point of the object's scene on screen, origin top left, as "X,Y".</summary>
		static string Place(GameObject go, Vector3 world) {
			Camera cam = go.GetComponentInParent<Camera>() ?? Camera.main;
			Vector2 p = go.transform is RectTransform || cam == null ? (Vector2) world : (Vector2) cam.WorldToScreenPoint(world);
			return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0}", p.x, Screen.height - p.y);
		}

		static string Colour(Color c) { return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a); }

		static int Depth(GameObject go) {
			int d = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent) d++;
			return d;
		}

		// ---- typed commands ----

		/// <summary>Reads commands a line each until quit or the end of input; see the README.</summary>
		public static void Run(TextReader input, TextWriter output) {
			Frames(2);
			string line;
			while (!HasQuit && (line = input.ReadLine()) != null) {
				string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				string rest = w.Length > 1 ? w[1] : string.Empty;
				string[] a = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				try {
					if (!Command(w[0], rest, a, output)) output.WriteLine("unknown command: " + line);
				} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
					output.WriteLine("bad arguments: " + line);
				}
				output.Flush();
			}
			Quit();
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static bool Command(string name, string rest, string[] a, TextWriter output) {
			switch (name) {
			case "frames": Frames(a.Length > 0 ? int.Parse(a[0]) : 1); break;
			case "click": Click(F(a[0]), F(a[1])); break;
			case "hold": Hold(F(a[0]), F(a[1]), int.Parse(a[2])); break;
			case "button": if (!Button(rest)) output.WriteLine("no button: " + rest); break;
			case "tap": if (!Tap(rest)) output.WriteLine("no active object: " + rest); break;
			case "drag":
				int last = rest.LastIndexOf(' '), before = rest.LastIndexOf(' ', last - 1);
				if (!Drag(rest.Substring(0, before), F(rest.Substring(before + 1, last - before - 1)), F(rest.Substring(last + 1))))
					output.WriteLine("no active object: " + rest);
				break;
			case "move": Move(F(a[0]), F(a[1]), F(a[2]), F(a[3])); break;
			case "swipe": Swipe(rest); break;
			case "pinch": Pinch(new Vector2(F(a[0]), F(a[1])), new Vector2(F(a[2]), F(a[3])), new Vector2(F(a[4]), F(a[5])), new Vector2(F(a[6]), F(a[7]))); break;
			case "key": Key(rest); break;
			case "type": Type(rest); break;
			case "show": output.Write(Show()); break;
			case "quit": Quit(); break;
			default: return false;
			}
			// One idle frame after input, so that `show` sees the screen it opened.
			if (name != "frames" && name != "show") Frame();
			return true;
		}
	}
}
