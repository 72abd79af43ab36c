// A plain stand-in for the Unity engine: 3D box colliders and mouse picking. A box is axis-aligned (its size
// times the object's scale). Each frame, before Update, the nearest box that the ray from the main camera
// through the mouse meets gets OnMouseOver, as Unity sends it every frame the pointer is over a collider.
namespace UnityEngine
{
	public class Collider : Component {}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
			}
		}
	}

	static class Pointer3D
	{
		internal static void MouseOver() {
			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			Camera cam = Camera.main;
			if (boxes.Length == 0 || cam == null) return;
			Vector3 origin = cam.transform.position, direction = cam.ScreenToWorldPoint(new Vector3(Input.s_mouse.x, Input.s_mouse.y, 1)) - origin;
			BoxCollider nearest = null;
			float best = float.MaxValue, enter;
			foreach (BoxCollider box in boxes)
				if (Hit(box.bounds, origin, direction, out enter) && enter < best) {
					best = enter;
					nearest = box;
				}
			if (nearest == null) return;
			foreach (Component c in nearest.gameObject.m_components.ToArray())
				if (c is MonoBehaviour b && b.isActiveAndEnabled) Host.Send(b, "OnMouseOver");
		}

		/// <summary>Where the ray enters the box (a slab test), in multiples of its direction; false when it misses.</summary>
		static bool Hit(Bounds box, Vector3 origin, Vector3 direction, out float enter) {
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				if (Mathf.Abs(d[axis]) < 1e-6f) {
					if (o[axis] < min[axis] || o[axis] > max[axis]) far = -1;
					continue;
				}
				float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			enter = near;
			return near <= far;
		}
	}
}
