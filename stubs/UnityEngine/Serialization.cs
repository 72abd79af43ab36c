// A plain stand-in for the Unity engine: what Unity's serializer does for a scene and for Instantiate.
// Empty serialized fields start non-null (blank art placeholders, styles, strings, arrays, lists), and
// Instantiate copies a hierarchy, pointing references inside it at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original) {
			if (original is GameObject go) return CloneHierarchy(go, out _);
			if (original is Component c) {
				Dictionary<Object, Object> map;
				CloneHierarchy(c.gameObject, out map);
				return map[c];
			}
			// Objects other than a GameObject or Component get a shallow memberwise copy with a
			// fresh id, so a list or array field stays shared with the original, whereas Unity's
			// Instantiate copies such an object through serialization and gives the copy its own
			// collections.
			Object copy = (Object) typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			copy.m_id = new Object().m_id;
			return copy;
		}

		static GameObject CloneHierarchy(GameObject original, out Dictionary<Object, Object> map) {
			map = new Dictionary<Object, Object>();
			GameObject root = CreateCopies(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			root.transform.m_local_position = original.transform.position;
			root.transform.m_local_rotation = original.transform.rotation;
			root.transform.m_local_scale = original.transform.lossyScale;
			if (root.activeInHierarchy) Host.Activate(root);
			return root;
		}

		static GameObject CreateCopies(GameObject original, GameObject parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name, original.transform is RectTransform);
			copy.m_active_self = original.m_active_self;
			copy.tag = original.tag;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null) {
				Host.s_roots.Remove(copy);
				copy.transform.m_parent = parent.transform;
				parent.transform.m_children.Add(copy.transform);
			}
			foreach (Component c in original.m_components) {
				if (c is Transform) continue;
				Component cc = (Component) Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.m_children) CreateCopies(child.gameObject, copy, map);
			return copy;
		}

		internal static bool IsSerialized(FieldInfo f) {
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			return f.DeclaringType.Assembly == typeof(Cloner).Assembly || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		internal static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(target, Copy(f.GetValue(source), map));
		}

		static object Copy(object value, Dictionary<Object, Object> map) {
			switch (value) {
			case null: return null;
			case Object o: { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			case GUIStyle style: return new GUIStyle(style);
			case Array array: {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			case IList list when value.GetType().IsGenericType: {
				IList copy = (IList) Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			case IDictionary dictionary: return Activator.CreateInstance(value.GetType(), dictionary);
			case Events.UnityEvent e: {
				Events.UnityEvent copy = (Events.UnityEvent) Activator.CreateInstance(value.GetType());
				// Runtime listeners added with AddListener(UnityAction) are carried into the copy
				// here, whereas Unity serializes only persistent calls, so its Instantiate drops
				// runtime listeners.
				copy.m_listeners.AddRange(e.m_listeners);
				foreach (KeyValuePair<Object, Action<Object>> p in e.m_persistent)
					copy.m_persistent.Add(new KeyValuePair<Object, Action<Object>>((Object) Copy(p.Key, map), p.Value));
				return copy;
			}
			}
			return value;
		}

		/// <summary>Fills the empty serialized fields of every component below root, as Unity's serializer does.</summary>
		internal static void FillDefaults(GameObject root) {
			foreach (Component c in root.GetComponentsInChildren<Component>())
				foreach (FieldInfo f in Fields(c.GetType())) {
					bool engine = f.DeclaringType.Assembly == typeof(Cloner).Assembly;
					object value = f.GetValue(c);
					if (value == null && (!engine || IsArt(f.FieldType))) f.SetValue(c, Default(f.FieldType, f.Name));
					else if (value is Array array && IsArt(array.GetType().GetElementType()))
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) == null) array.SetValue(Default(array.GetType().GetElementType(), f.Name + i), i);
				}
		}

		static bool IsArt(Type type) {
			return type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || type == typeof(Font)
				|| type == typeof(Material) || type == typeof(AudioClip);
		}

		static object Default(Type type, string name) {
			// Unassigned texture, sprite, font, material and audio-clip fields get a placeholder
			// from Host here, whereas Unity leaves such a reference null.
			if (IsArt(type)) return Host.Placeholder(type, name);
			if (type == typeof(string)) return string.Empty;
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type)) return null;
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			if (type.IsGenericType || type == typeof(GUIStyle) || type.GetCustomAttribute<SerializableAttribute>() != null || type.Namespace == "UnityEngine.Events")
				return Activator.CreateInstance(type);
			return null;
		}
	}
}
