/*
 * Builds and tracks one equilateral triangle cell. A setup call computes the three corners from a
 * main corner and a side length, draws three thin outline lines, and creates a filled mesh whose
 * child TriangleMeshController colors it. Marking toggles between the normal and marked colors,
 * with or without animation, and point hit tests go through the mesh. Wide lines can later be
 * drawn along one named side from the stored corners, so a setup call must come first.
 */
using Shared021_025;
using UnityEngine;

namespace Module032
{
    public class TriangleController : MonoBehaviour
	{
		[SerializeField] private GameObject thinLineGameObject;

		[SerializeField] private GameObject wideLineGameObject;

		[SerializeField] private GameObject triangleMeshGameObject;

		private bool m_isMarked;

		private float m_side;
		/// <summary>
		/// True when the main corner is the top vertex and the other two corners lie below it.
		/// </summary>
		private bool m_isMainCornerUp;

		private Vector3 m_main;
		private Vector3 m_left;
		private Vector3 m_right;

		private TriangleMeshController m_meshController;


		public bool isMarked
		{
			get { return m_isMarked; }
		}
		public bool isMainCornerUp
		{
			get { return m_isMainCornerUp; }
		}
		private float halfSide
		{
			get { return m_side / 2; }
		}
		private float height
		{
			// This is the equilateral height, side·√3/2; for a side of 2 it is about 1.732.
			get { return (m_side / 2 * Mathf.Sqrt(3)); }
		}

		public void SetAsNormal()
		{
			// The controller is looked up here as well, in case Start has not run yet.
			if (m_meshController == null)
			{
				m_meshController = GetComponentInChildren<TriangleMeshController>();
			}
			m_meshController.SetNormalColor();
		}

		public void CreateWideLineOnSide(Side side)
		{
			// MAIN is the edge opposite the main corner (left to right); LEFT and RIGHT are the
			// edges from the main corner to that side's corner.
			if (side == Side.MAIN)
			{
				InstantiateWideLine(m_left, m_right);
			}
			if (side == Side.LEFT)
			{
				InstantiateWideLine(m_main, m_left);
			}
			if (side == Side.RIGHT)
			{
				InstantiateWideLine(m_main, m_right);
			}
		}

		public bool ContainsPoint(Vector2 point)
		{
			// Depends on m_meshController, which is set by Start or SetAsNormal.
			return m_meshController.IsPointInside(point);
		}

		public void SetMarked()
		{
			m_isMarked = true;
			SetColor(false);
		}

		public void ToogleMarked()
		{
			m_isMarked = !m_isMarked;
			SetColor(true);
		}

		public void ToogleMarked(bool animation)
		{
			m_isMarked = !m_isMarked;
			SetColor(animation);
		}

		public void SetupWithMainUp(Vector3 mainCorner, float side)
		{
			// For main corner (0,0) and side 2, the other corners are (-1,-1.732) and (1,-1.732);
			// SetupWithMainDown mirrors them to +1.732.
			m_side = side;
			m_isMainCornerUp = true;
			// All corners get z 0.9, while wide lines are placed at 0.5, so they sit at a
			// different depth from the outline and the mesh.
			var main = new Vector3(mainCorner.x, mainCorner.y, 0.9f);
			var left = new Vector3(main.x - halfSide, main.y - height, 0.9f);
			var right = new Vector3(main.x + halfSide, main.y - height, 0.9f);

			InitializeTriangle(main, left, right);
		}

		public void SetupWithMainDown(Vector3 mainCorner, float side)
		{
			m_side = side;
			m_isMainCornerUp = false;
			var main = new Vector3(mainCorner.x, mainCorner.y, 0.9f);
			var left = new Vector3(main.x - halfSide, main.y + height, 0.9f);
			var right = new Vector3(main.x + halfSide, main.y + height, 0.9f);

			InitializeTriangle(main, left, right);
		}

		// Use this for initialization
		void Start()
		{
			m_meshController = GetComponentInChildren<TriangleMeshController>();
		}

		private void SetColor(bool animate)
		{
			if (m_isMarked)
			{
				m_meshController.SetMarkedColor(animate);
			}
			else
			{
				m_meshController.SetNormalColor(animate);
			}
		}

		private void InitializeTriangle(Vector3 mainCorner, Vector3 leftCorner, Vector3 rightCorner)
		{
			InstantiateThinLine(mainCorner, leftCorner);
			InstantiateThinLine(leftCorner, rightCorner);
			InstantiateThinLine(rightCorner, mainCorner);

			InitializeTriangleMesh(mainCorner, leftCorner, rightCorner);
		}

		private GameObject InstantiateThinLine(Vector3 from, Vector3 to)
		{
			GameObject lineObject = Instantiate(thinLineGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			lineObject.transform.parent = transform;
			SingleLineController lineController = lineObject.GetComponent<SingleLineController>();
			lineController.SetPosition(from, to);
			return lineObject;
		}

		private GameObject InstantiateWideLine(Vector3 from, Vector3 to)
		{
			GameObject lineObject = Instantiate(wideLineGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			lineObject.transform.parent = transform;
			SingleLineController lineController = lineObject.GetComponent<SingleLineController>();
			from.z = 0.5f;
			to.z = 0.5f;
			lineController.SetPosition(from, to);
			return lineObject;
		}

		private void InitializeTriangleMesh(Vector3 mainCorner, Vector3 leftCorner, Vector3 rightCorner)
		{
			GameObject meshObject = Instantiate(triangleMeshGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			meshObject.transform.parent = transform;
			// The corners are stored here, after the thin lines are drawn; CreateWideLineOnSide
			// later reads them.
			m_main = mainCorner;
			m_left = leftCorner;
			m_right = rightCorner;
			Mash2D trianglMesh = meshObject.GetComponent<Mash2D>();
			trianglMesh.DrawPolygon(new Vector2[] {
				new Vector2(mainCorner.x, mainCorner.y),
				new Vector2(leftCorner.x, leftCorner.y),
				new Vector2(rightCorner.x, rightCorner.y)
			});
		}
		#region private functions
		private float GetTriangleHeight()
		{
			return (m_side / 2 * Mathf.Sqrt(3));
		}
		#endregion
	}
}
