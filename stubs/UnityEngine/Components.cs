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
		public FilterMode filterMode { get; set; }
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public enum FilterMode { Point, Bilinear, Trilinear }

	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height) {
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

		public void SetPixel(int x, int y, Color color) { m_pixels[y * m_width + x] = color; }

		public Color GetPixel(int x, int y) { return m_pixels[y * m_width + x]; }

		public void Apply() {}
	}

	public sealed class Sprite : Object
	{
		Texture2D m_texture;
		Rect m_rect;
		float m_pixels_per_unit;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixels_per_unit) {
			return new Sprite { m_texture = texture, m_rect = rect, m_pixels_per_unit = pixels_per_unit, name = texture.name };
		}

		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		public Vector4 border { get { return Vector4.zero; } }
		public float pixelsPerUnit { get { return m_pixels_per_unit; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_rect.width / m_pixels_per_unit, m_rect.height / m_pixels_per_unit, 0)); } }
	}

	public sealed class Font : Object {}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material other) { color = other.color; shader = other.shader; mainTexture = other.mainTexture; name = other.name; }

		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1;
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateNormals() {}
		public void RecalculateBounds() {}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material m_material;

		public Material material { get { return m_material ?? (m_material = new Material((Shader) null)); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;

		public override Bounds bounds {
			get {
				Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
			}
		}
	}

	public sealed class MeshRenderer : Renderer {}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public sealed class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true;

		public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }

		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public FontStyle fontStyle;
		public int fontSize;
		public float characterSize = 1;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
	}

	public enum TextAlignment { Left, Center, Right }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>Orthographic unless a module sets it otherwise; the view is the whole screen.</summary>
	public sealed class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;

		public static Camera main {
			get {
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>()) {
					if (c.enabled && c.CompareTag("MainCamera")) return c;
					if (c.enabled && first == null) first = c;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float) Screen.width / Screen.height; } }

		/// <summary>World units per screen pixel at distance d from the camera.</summary>
		float UnitsPerPixel(float d) {
			return orthographic ? 2 * orthographicSize / Screen.height : 2 * d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 cam = transform.position;
			float u = UnitsPerPixel(p.z);
			return new Vector3(cam.x + (p.x - 0.5f * Screen.width) * u, cam.y + (p.y - 0.5f * Screen.height) * u, cam.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 cam = transform.position;
			float u = UnitsPerPixel(p.z - cam.z);
			return new Vector3((p.x - cam.x) / u + 0.5f * Screen.width, (p.y - cam.y) / u + 0.5f * Screen.height, p.z - cam.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public float volume = 1;
		public bool playOnAwake;
		/// <summary>How often Play was called: what a test can read back.</summary>
		public int playCount { get; private set; }
		public bool isPlaying { get; private set; }

		public void Play() { playCount++; isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { playCount++; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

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
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetFloat(string name, float value) { m_values[name] = value; }
		public void SetTrigger(string name) { m_values[name] = true; }
		public void Play(string state) { m_values["state"] = state; }
	}

	public sealed class Time
	{
		internal static float s_time, s_unscaled;
		public static float timeScale = 1;
		public static float deltaTime { get { return Host.c_frame_time * timeScale; } }
		public static float fixedDeltaTime { get { return Host.c_frame_time; } set {} }
		public static float unscaledDeltaTime { get { return Host.c_frame_time; } }
		public static float time { get { return s_time; } }
		public static float realtimeSinceStartup { get { return s_unscaled; } }
		public static float timeSinceLevelLoad { get { return s_time; } }
		public static int frameCount { get { return Host.s_frame; } }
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

	public enum RuntimePlatform { LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

	public sealed class Application
	{
		public static int targetFrameRate { get; set; }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static bool isMobilePlatform { get { return false; } }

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
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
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
		public WWW(string url) {}
		public WWW(string url, WWWForm form) {}

		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public string text { get { return string.Empty; } }
		public int bytesDownloaded { get { return 0; } }
	}
}
