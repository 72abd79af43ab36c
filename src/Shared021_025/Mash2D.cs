/*
 * Renders a polygon outline as a mesh and answers hit tests against it. DrawPolygon stores the
 * points, writes them as vertices at GetZPosition depth and fills the triangles by ear clipping.
 * IsPointInside uses the same stored points, so hit tests follow the last drawn outline, and Clear
 * empties both. Update turns the renderer on or off each frame with CanPerformUpdateAction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A flat polygon drawn as a triangle mesh (MeshFilter and MeshRenderer on the same object),
	/// hidden while an overlay is open.
	/// </summary>
	public class Mash2D : MonoBehaviour
	{
		private Vector2[] m_points = new Vector2[0];

		/// <summary>
		/// Triangulates the outline, concave ones too, by clipping ears.
		/// </summary>
		public void DrawPolygon(Vector2[] points)
		{
			m_points = points;
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			Vector3[] vertices = new Vector3[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				// Vertex i is point i, so the indices that Triangulate returns refer directly to
				// the input points.
				vertices[i] = new Vector3(points[i].x, points[i].y, GetZPosition());
			}
			mesh.vertices = vertices;
			mesh.triangles = Triangulate(points);
		}

		public virtual void Clear()
		{
			m_points = new Vector2[0];
			GetComponent<MeshFilter>().mesh.Clear();
		}

		protected virtual float GetZPosition()
		{
			return 0;
		}

		protected virtual void Update()
		{
			GetComponent<MeshRenderer>().enabled = CoreHelper.CanPerformUpdateAction();
		}

		public void SetColor(Color color)
		{
			GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
		}

		/// <summary>
		/// Whether a world point lies inside the outline (even-odd rule).
		/// </summary>
		public bool IsPointInside(Vector2 point)
		{
			bool inside = false;
			// j trails i by one and wraps: with 4 points the edges are (0,3), (1,0), (2,1) and
			// (3,2). An empty outline returns false.
			for (int i = 0, j = m_points.Length - 1; i < m_points.Length; j = i++)
			{
				Vector2 a = m_points[i], b = m_points[j];
				// Toggles once for each edge that a ray toward +x crosses; the straddle test
				// ensures a.y != b.y, so the division never divides by zero.
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
				{
					inside = !inside;
				}
			}
			return inside;
		}

		private static int[] Triangulate(Vector2[] points)
		{
			List<int> left = new List<int>();
			float area = 0;
			for (int i = 0; i < points.Length; i++)
			{
				left.Add(i);
				Vector2 a = points[i], b = points[(i + 1) % points.Length];
				// The shoelace sum gives twice the signed area; a negative sum means the loop is
				// clockwise, so it is reversed to counter-clockwise, which the convexity test
				// assumes.
				area += a.x * b.y - b.x * a.y;
			}
			if (area < 0)
			{
				left.Reverse();
			}
			List<int> triangles = new List<int>();
			while (left.Count > 3)
			{
				int ear = -1;
				for (int i = 0; i < left.Count && ear < 0; i++)
				{
					Vector2 a = points[left[(i + left.Count - 1) % left.Count]], b = points[left[i]], c = points[left[(i + 1) % left.Count]];
					// In counter-clockwise order a convex corner has a positive cross product;
					// reflex and collinear corners are skipped.
					if (Cross(a, b, c) <= 0)
					{
						continue;
					}
					ear = i;
					foreach (int k in left)
					{
						Vector2 p = points[k];
						// If any remaining point lies inside or on the candidate triangle, the ear
						// is rejected; comparing by position means points that coincide with a
						// corner are ignored.
						if (p != a && p != b && p != c && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0)
						{
							ear = -1;
							break;
						}
					}
				}
				// With no ear found, for example on a self-intersecting outline, the loop stops
				// and the remaining polygon is left unfilled.
				if (ear < 0)
				{
					break;
				}
				triangles.Add(left[(ear + left.Count - 1) % left.Count]);
				triangles.Add(left[ear]);
				triangles.Add(left[(ear + 1) % left.Count]);
				left.RemoveAt(ear);
			}
			// Outlines of fewer than three points produce no triangles.
			if (left.Count == 3)
			{
				triangles.AddRange(left);
			}
			return triangles.ToArray();
		}

		private static float Cross(Vector2 a, Vector2 b, Vector2 c)
		{
			return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
		}
	}
}
