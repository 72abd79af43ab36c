// A plain stand-in for the Unity engine: assets, renderers, camera, audio, animator, Time, Screen,
// Application, Debug and WWW. Renderers and audio hold the state the code sets and reads back; nothing is
// drawn or played.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class ScriptableObject : Object {}

	public class Texture : Object
	{
		internal int m_width = 64, m_height = 64;

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
		public TextureWrapMode wrapMode { get; set; }
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height) {
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { m_pixels[y * m_width + x] = color; }

		public void Apply() {}
	}

	public sealed class Sprite : Object
	{
		Rect m_rect;
		float m_pixels_per_unit;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixels_per_unit) {
			return new Sprite { m_rect = rect, m_pixels_per_unit = pixels_per_unit, name = texture.name, texture = texture };
		}

		public Texture2D texture { get; private set; }

		public Vector4 border { get { return Vector4.zero; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_rect.width / m_pixels_per_unit, m_rect.height / m_pixels_per_unit, 0)); } }
	}

	public sealed class Font : Object {}

	public sealed class Shader : Object {}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source) { shader = source.shader; color = source.color; }

		/// <summary>The main colour, or the tint that the particle shaders use instead.</summary>
		public void SetColor(string property, Color value) { if (property == "_Color" || property == "_TintColor") color = value; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}


	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material m_material;
		[NonSerialized] bool m_own_material;

		/// <summary>This renderer's own material, as Unity copies the shared one the first time it is read (a clone shares its original's until then).</summary>
		public Material material {
			get {
				if (!m_own_material) m_material = m_material == null ? new Material((Shader) null) : new Material(m_material);
				m_own_material = true;
				return m_material;
			}
			set { m_material = value; m_own_material = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds {
			get {
				Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
			}
		}
	}

	public sealed class MeshRenderer : Renderer {}

	/// <summary>Holds the triangles the code sets; nothing is drawn.</summary>
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; }
	}

	public sealed class MeshFilter : Component
	{
		[NonSerialized] Mesh m_mesh;

		/// <summary>This filter's own mesh, as Unity gives each filter a copy: a clone starts with an empty one of its own.</summary>
		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
	}

	public sealed class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public TextAnchor anchor;
		public FontStyle fontStyle;
	}

	/// <summary>A legacy screen text: holds its text.</summary>
	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	/// <summary>Orthographic (unturned), or perspective, seeing along its forward axis; the view is the whole screen.</summary>
	public sealed class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float orthographicSize = 5;
		public bool orthographic = true;
		/// <summary>A perspective camera's vertical view angle, in degrees.</summary>
		public float fieldOfView = 60;

		public static Camera main {
			get {
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
					if (c.enabled && c.tag == "MainCamera") return c;
					if (c.enabled && first == null) first = c;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>World units per screen pixel.</summary>
		float UnitsPerPixel() { return 2 * orthographicSize / Screen.height; }

		/// <summary>A perspective camera's screen pixels per world unit, one unit in front of it.</summary>
		float PixelsPerUnit() { return 0.5f * Screen.height / Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad); }

		/// <summary>A screen z is the distance in front of the camera (added to its z when orthographic).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			if (!orthographic) {
				float k = p.z / PixelsPerUnit();
				return transform.position + transform.rotation * new Vector3((p.x - 0.5f * Screen.width) * k, (p.y - 0.5f * Screen.height) * k, p.z);
			}
			Vector3 cam = transform.position;
			float u = UnitsPerPixel();
			return new Vector3(cam.x + (p.x - 0.5f * Screen.width) * u, cam.y + (p.y - 0.5f * Screen.height) * u, cam.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			if (!orthographic) {
				Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
				float k = PixelsPerUnit() / v.z;
				return new Vector3(v.x * k + 0.5f * Screen.width, v.y * k + 0.5f * Screen.height, v.z);
			}
			Vector3 cam = transform.position;
			float u = UnitsPerPixel();
			return new Vector3((p.x - cam.x) / u + 0.5f * Screen.width, (p.y - cam.y) / u + 0.5f * Screen.height, p.z - cam.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
	}

	/// <summary>Blank art: a second of silence.</summary>
	public sealed class AudioClip : Object
	{
		public float length { get { return 1; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip clip;

		public void Play() {}
		public void Stop() {}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {}
	}

	public sealed class Animator : Behaviour
	{
		Dictionary<string, object> m_values = new Dictionary<string, object>();

		public float speed = 1;

		T Get<T>(string name) { object v; return m_values.TryGetValue(name, out v) ? (T) v : default(T); }

		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetBool(string name, bool value) { m_values[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetInteger(string name, int value) { m_values[name] = value; }
		public void SetFloat(string name, float value) { m_values[name] = value; }
	}

	public sealed class Time
	{
		internal static float s_time, s_unscaled;
		/// <summary>0 stops the clock: deltaTime, WaitForSeconds and the physics.</summary>
		public static float timeScale = 1;
		public static float deltaTime { get { return Host.c_frame_time * timeScale; } }
		public static float time { get { return s_time; } }
		public static float realtimeSinceStartup { get { return s_unscaled; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		/// <summary>160 unless a test sets it.</summary>
		public static float dpi = 160;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
		public static int sleepTimeout { get; set; }
	}

	public sealed class Application
	{
		public static int targetFrameRate { get; set; }

		/// <summary>The folder named by AIM_DATA_PATH, else an AiM folder in the user's local application data.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("AIM_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AiM");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Destroys the scene at the end of this frame and builds it again.</summary>
		public static void LoadLevel(string name) { Host.s_load_pending = true; }

		/// <summary>Sends OnApplicationQuit and ends the frame loop.</summary>
		public static void Quit() { Host.Quit(); }

		/// <summary>There is no browser here: nothing opens.</summary>
		public static void OpenURL(string url) {}
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public sealed class Handheld
	{
		public static void Vibrate() {}
	}

	public sealed class WWWForm
	{
		Dictionary<string, string> m_fields = new Dictionary<string, string>();

		public void AddField(string name, string value) { m_fields[name] = value; }
	}

	/// <summary>The sign-in server is not here and there is no network: every request ends at once with an error.</summary>
	public sealed class WWW
	{
		public WWW(string url, WWWForm form) {}

		public string error { get { return "no network"; } }
		public string text { get { return string.Empty; } }
		public int bytesDownloaded { get { return 0; } }
	}
}

// Unity's social platforms: Module012_Level4_Controller imports the namespace and calls nothing of it.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform {}
}
