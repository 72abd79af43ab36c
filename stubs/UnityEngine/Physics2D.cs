// A plain stand-in for the Unity engine: 2D bodies, colliders, contacts and mouse picking. A body moves by its
// velocity, which a force changes. A collider's bounds are its own sprite's, or its first child's; two
// colliders touch when their bounds overlap (z ignored), and each new touch sends OnCollisionEnter2D to both
// objects, as a contact does (OnTriggerEnter2D when one is a trigger). A press sends OnMouseDown to the topmost collider under the pointer (highest sorting order, then
// nearest the camera), the release OnMouseUp to the same one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Bounds bounds {
			get {
				SpriteRenderer sprite = GetComponentsInChildren<SpriteRenderer>().FirstOrDefault();
				Bounds b = sprite != null ? sprite.bounds : new Bounds(transform.position, Vector3.zero);
				b.center = new Vector3(b.center.x, b.center.y, 0);
				return b;
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D {}

	/// <summary>Moves its object by its velocity each frame; a force changes the velocity over one step (mass 1, no gravity).</summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		Vector2 m_force;

		public void AddForce(Vector2 force) { m_force += force; }

		internal void Step(float dt) {
			if (isKinematic) return;
			velocity += m_force * Host.c_frame_time;
			m_force = Vector2.zero;
			transform.position += (Vector3) (velocity * dt);
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>The topmost collider at a world point (the direction is zero wherever the code casts).</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			return new RaycastHit2D { collider = Contacts.At(c => Contacts.Contains(c, origin)).FirstOrDefault() };
		}
	}

	static class Contacts
	{
		static Collider2D s_pressed;

		/// <summary>A world point inside the collider's bounds, z ignored.</summary>
		internal static bool Contains(Collider2D c, Vector2 p) {
			Bounds b = c.bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}

		/// <summary>A screen point inside the collider, seen through its camera.</summary>
		internal static bool ContainsScreenPoint(Collider2D c, Vector2 screen) {
			Camera cam = c.GetComponentInParent<Camera>() ?? Camera.main;
			return Contains(c, cam == null ? (Vector3) screen : cam.ScreenToWorldPoint(screen));
		}

		/// <summary>The active colliders that pass the test, the topmost (highest sorting order, then nearest the camera) first.</summary>
		internal static IEnumerable<Collider2D> At(System.Func<Collider2D, bool> test) {
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled && test(c))
				.OrderByDescending(c => c.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0)
				.ThenBy(c => c.transform.position.z - ((c.GetComponentInParent<Camera>() ?? Camera.main)?.transform.position.z ?? 0));
		}

		/// <summary>OnMouseDown on a press, OnMouseUp on the release to the collider that was pressed.</summary>
		internal static void Mouse() {
			if (Input.s_pressed) {
				s_pressed = At(c => ContainsScreenPoint(c, Input.s_mouse)).FirstOrDefault();
				Send(s_pressed, "OnMouseDown");
			}
			if (Input.s_released) {
				Send(s_pressed, "OnMouseUp");
				s_pressed = null;
			}
		}

		static void Send(Collider2D target, string message) {
			if (target == null) return;
			foreach (Component c in target.gameObject.m_components.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled) Host.Send(b, message);
		}

		static HashSet<(Collider2D, Collider2D)> s_touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Moves the bodies, then sends OnCollisionEnter2D for each pair of active colliders that began to overlap.</summary>
		internal static void Step() {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(Time.deltaTime);
			List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.isActiveAndEnabled).ToList();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Bounds a = colliders[i].bounds, b = colliders[j].bounds;
					if (!a.Intersects(b)) continue;
					touching.Add((colliders[i], colliders[j]));
					if (s_touching.Contains((colliders[i], colliders[j]))) continue;
					Vector2 point = (Vector2) (a.center + b.center) * 0.5f;
					Enter(colliders[i], colliders[j], point);
					Enter(colliders[j], colliders[i], point);
				}
			s_touching = touching;
		}

		static void Enter(Collider2D self, Collider2D other, Vector2 point) {
			if (self == null || other == null) return;
			bool trigger = self.isTrigger || other.isTrigger;
			object argument = trigger ? (object) other : new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
			foreach (Component c in self.gameObject.m_components.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled) Host.Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", argument);
		}
	}
}
