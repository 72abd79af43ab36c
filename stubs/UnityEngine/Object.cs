// A plain stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) with Unity's lifecycle, as the project's code relies on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: objects that compare equal to null once destroyed, game
	/// objects holding a component list led by their Transform, behaviours, coroutine handles and a
	/// parent and child transform hierarchy.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored in this stub, unlike Unity, where adding the component also adds the
		/// required one.
		/// </summary>
		public RequireComponent(Type type) {}
	}

	public class Object
	{
		static int s_next_id;
		[NonSerialized] internal int m_id = ++s_next_id;
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] string m_name = string.Empty;

		public string name { get { return m_name; } set { m_name = value; } }

		public int GetInstanceID() { return m_id; }

		public override string ToString() { return name; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_destroyed; }

		public override int GetHashCode() { return m_id; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Takes effect at the end of the frame; null is accepted.</summary>
		public static void Destroy(Object o) { if (!IsNull(o)) Host.s_destroy_queue.Add(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T) Cloner.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object clone = Cloner.Clone(original);
			Transform t = clone is GameObject go ? go.transform : ((Component) clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Only components are collected here, so asking for GameObject gives an empty array in
		/// this stub, unlike Unity, which returns the active game objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> result = new List<T>();
			foreach (GameObject go in Host.ActiveSceneObjects())
				foreach (Component c in go.m_components)
					if (c is T t) result.Add(t);
			return result.ToArray();
		}

	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_active_self = true;
		[NonSerialized] internal bool m_in_scene = true;
		[NonSerialized] Transform m_transform;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, false) {}

		internal GameObject(string name, bool rect) {
			this.name = name;
			m_transform = rect ? new RectTransform() : new Transform();
			m_transform.m_game_object = this;
			m_components.Add(m_transform);
			Host.s_roots.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type type in components) AddComponent(type);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_active_self; } }

		public bool activeInHierarchy {
			get {
				if (m_destroyed || !m_active_self) return false;
				Transform parent = m_transform.parent;
				return parent == null ? m_in_scene : parent.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// False for a prefab: it stays outside the active scene, never ticks, and is only copied.
		/// Switching it changes the whole hierarchy below this root.
		/// </summary>
		public bool inScene {
			get { return m_in_scene; }
			set { m_in_scene = value; }
		}

		public void SetActive(bool value) {
			if (m_active_self == value) return;
			bool was = activeInHierarchy;
			m_active_self = value;
			bool now = activeInHierarchy;
			if (!was && now) Host.Activate(this);
			else if (was && !now) Host.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component) Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b && activeInHierarchy) Host.Awaken(b);
			return c;
		}

		internal void Attach(Component c) {
			c.m_game_object = this;
			if (c is Transform t) {
				m_components[0] = t;
				m_transform = t;
			} else {
				m_components.Add(c);
				if (c is Behaviour b) Host.s_behaviours.Add(b);
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed) return t;
			return default(T);
		}

		public T[] GetComponents<T>() {
			List<T> result = new List<T>();
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed) result.Add(t);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>
		/// The flag is ignored, and CollectInChildren searches inactive children as well as active
		/// ones; Unity's overloads without the flag, or with false, leave inactive game objects
		/// out.
		/// </summary>
		public T GetComponentInChildren<T>(bool include_inactive) { return GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() {
			List<T> result = new List<T>();
			CollectInChildren(result);
			return result.ToArray();
		}

		void CollectInChildren<T>(List<T> result) {
			result.AddRange(GetComponents<T>());
			foreach (Transform child in m_transform.m_children) child.gameObject.CollectInChildren(result);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = m_transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>The first active scene object with that name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.ActiveSceneObjects())
				if (go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_game_object;

		public GameObject gameObject { get { return m_game_object; } }

		public Transform transform { get { return m_game_object.transform; } }

		public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }

		public new string name { get { return m_game_object.name; } set { m_game_object.name = value; } }

		public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
		/// <summary>
		/// The flag is ignored in this stub, so inactive children are searched either way, unlike
		/// Unity, where false or no flag leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool include_inactive) { return m_game_object.GetComponentsInChildren<T>(); }
		public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool include_inactive) { return m_game_object.GetComponentInChildren<T>(); }

		public T GetComponentInParent<T>() { return m_game_object.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;
		[NonSerialized] internal int m_enabled_frame = -1;
		/// <summary>OnEnable was sent and OnDisable not yet: each runs once however activations nest.</summary>
		[NonSerialized] internal bool m_on;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_game_object == null || !m_game_object.activeInHierarchy || !m_awoken) return;
				if (value) Host.Awaken(this);
				else Host.Disable(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_game_object.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string method) {
			MethodInfo m = Host.FindMessage(GetType(), method);
			return m == null ? null : Host.StartCoroutine(this, (IEnumerator) m.Invoke(this, null), method);
		}

		public void StopCoroutine(IEnumerator routine) { Host.s_coroutines.RemoveAll(c => c.m_owner == this && c.m_root == routine); }

		public void StopCoroutine(Coroutine routine) { Host.s_coroutines.Remove(routine); }

		public void StopCoroutine(string method) { Host.s_coroutines.RemoveAll(c => c.m_owner == this && c.m_method == method); }
	}

	public class YieldInstruction {}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal float m_wake;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_local_position;
		internal Quaternion m_local_rotation = Quaternion.identity;
		internal Vector3 m_local_scale = Vector3.one;

		public Transform parent {
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value, bool world_position_stays) {
			Vector3 world = position;
			Quaternion world_rotation = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			else Host.s_roots.Remove(gameObject);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
			else Host.s_roots.Add(gameObject);
			if (world_position_stays) {
				position = world;
				rotation = world_rotation;
				Vector3 parent_scale = value == null ? Vector3.one : value.lossyScale;
				m_local_scale = new Vector3(Div(scale.x, parent_scale.x), Div(scale.y, parent_scale.y), Div(scale.z, parent_scale.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (!was && now) Host.Activate(gameObject);
			else if (was && !now) Host.Deactivate(gameObject);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name) {
			Transform current = this;
			foreach (string part in name.Split('/', StringSplitOptions.RemoveEmptyEntries)) {
				Transform next = null;
				foreach (Transform child in current.m_children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return m_local_position; } set { m_local_position = value; } }

		public Vector3 localScale { get { return m_local_scale; } set { m_local_scale = value; } }

		public Quaternion localRotation { get { return m_local_rotation; } set { m_local_rotation = value; } }

		public Vector3 localEulerAngles {
			get { return m_local_rotation.eulerAngles; }
			set { m_local_rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get {
				Vector3 s = m_local_scale;
				if (m_parent == null) return s;
				Vector3 p = m_parent.lossyScale;
				return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
			}
		}

		public Quaternion rotation {
			get { return m_parent == null ? m_local_rotation : m_parent.rotation * m_local_rotation; }
			set { m_local_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 local) {
			Vector3 scaled = new Vector3(local.x * m_local_scale.x, local.y * m_local_scale.y, local.z * m_local_scale.z);
			Vector3 p = m_local_rotation * scaled + m_local_position;
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 world) {
			Vector3 p = m_parent == null ? world : m_parent.InverseTransformPoint(world);
			p = Quaternion.Inverse(m_local_rotation) * (p - m_local_position);
			return new Vector3(Div(p.x, m_local_scale.x), Div(p.y, m_local_scale.y), Div(p.z, m_local_scale.z));
		}

		public Vector3 position {
			get { return m_parent == null ? m_local_position : m_parent.TransformPoint(m_local_position); }
			set { m_local_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public void Translate(Vector3 offset) { position = position + rotation * offset; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 euler) { m_local_rotation = m_local_rotation * Quaternion.Euler(euler); }

		/// <summary>Turns by angle degrees about the axis, in the object's own space.</summary>
		public void Rotate(Vector3 axis, float angle) { m_local_rotation = m_local_rotation * Quaternion.AngleAxis(angle, axis); }

		/// <summary>Turns and moves the object by angle degrees about the axis through point, in world space.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

		public Vector3 up { get { return rotation * Vector3.up; } }

	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// The stub has no anchors and takes sizeDelta as the size; in Unity, sizeDelta equals the
		/// rect's size only when the anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
