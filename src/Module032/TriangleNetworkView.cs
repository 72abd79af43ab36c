/*
 * Builds a grid of up- and down-pointing triangle objects inside a screen rectangle, lets the
 * player mark triangles by clicking, and can fill in a target shape's solution. The bounds setter
 * must run before Create. Create lays out five rows of triangles as children of this object and
 * stores their controllers in m_triangles, which Update, SetShape and ShowSolution then read.
 * Clicks keep the marked set connected: a triangle toggles only if it touches the set, and the
 * toggle is undone if it splits the set. Adjacency comes from fixed column/row offset tables, with
 * separate tables for up and down triangles.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace Module032
{
	public class TriangleNetworkView : MonoBehaviour 
	{	
		private const int TRIANGLES_VERTICAL_COUNT = 5;
		/// <summary>
		/// Each row array holds twice the chosen count minus one triangles: 15 with this count, 17
		/// with the odd count.
		/// </summary>
		private const int TRIANGLES_HORIZONTAL_EVEN_COUNT = 8;
		private const int TRIANGLES_HORIZONTAL_ODD_COUNT = 9;

		public bool isClickable = true;

		/// <summary>
		/// Create(bool) picks one of these at random, so the array needs at least one entry.
		/// </summary>
		[SerializeField] Color[] triangleColors;
		[SerializeField] GameObject triangleGameObject;

		TriangleMarkedListener m_onTriangleMarkedListener;
		/// <summary>
		/// Indexed [row][column], with row 0 at the top. Every row has the same length, which
		/// TryGetTriangle relies on when it checks columns against row 0 only.
		/// </summary>
		TriangleController[][] m_triangles;

		int m_horizontalCount;
		Rect m_bounds;

		public Shape shape { get; private set; }

		/// <summary>
		/// Takes a screen rectangle with a top-left origin (y is flipped through Screen.height) and
		/// stores it in world units. The top edge becomes yMin, so the stored height is normally
		/// negative. That is why CreateLines uses its absolute value and lays rows out downward
		/// from yMin. Needs a Camera on this object or a parent.
		/// </summary>
		public Rect bounds 
		{
			set 
			{
				Camera camera = GetComponentInParent<Camera>();
				Vector3 topLeft = camera.ScreenToWorldPoint(new Vector2(value.min.x,Screen.height - value.min.y));
				Vector3 bottomRight = camera.ScreenToWorldPoint(new Vector2(value.max.x, Screen.height - value.max.y));
				m_bounds = Rect.MinMaxRect(topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
			}
		}

		#region MonoBehaviour

		void Update()
		{
			// While updates are blocked, every triangle child is deactivated each frame and
			// reactivated once updates are allowed again.
			if(!CoreHelper.CanPerformUpdateAction())
			{
				SetChildrenEnableState(false);
				return;
			}
			else
			{
				SetChildrenEnableState(true);
			}
			if(!isClickable)
			{
				return;
			}
			if(Input.GetMouseButtonDown(0))
			{
				Camera camera = GetComponentInParent<Camera>();
				Vector3 mousePosition = camera.ScreenToWorldPoint(Input.mousePosition);
				for (int i = 0; i < m_triangles.Length; i++) 
				{
					for (int j = 0; j < m_triangles[i].Length; j++) 
					{
						TriangleController triangle = m_triangles[i][j];
						if(triangle.ContainsPoint(mousePosition))
						{
							// A triangle may change only if nothing is marked yet, if it is
							// already marked, or if some position in its neighbour table holds a
							// marked triangle.
							if(GetMarkedTrinaglesCount() == 0 || triangle.isMarked || HasMarkedNeighbourn(i, j))
							{
								triangle.ToogleMarked();
								NotifyOntriangleMarkedListener();
								// If the toggle split the marked set into separate groups, it is
								// toggled back; the listener has already been called by then. The
								// count check comes first because IsConected needs at least one
								// marked triangle.
								if(GetMarkedTrinaglesCount() > 0 && !IsConected())
								{
									triangle.ToogleMarked();
								}
							}
						}
					}
				}
			}
		}
		#endregion


		#region Public
		public void SetListener(TriangleMarkedListener listener)
		{
			m_onTriangleMarkedListener = listener;
		}

		public void Create(bool withEvenCount)
		{
			Create(withEvenCount, triangleColors[Random.Range(0, triangleColors.Length)]);
		}

		public void Create(bool withEvenCount, Color color)
		{
			m_horizontalCount = withEvenCount ? TRIANGLES_HORIZONTAL_EVEN_COUNT : TRIANGLES_HORIZONTAL_ODD_COUNT;
			CreateLines();
			SetTrianglesToNormalColor();
			// Assigned through the type, so this marked colour applies to every view, not just
			// this one.
			TriangleMeshController.markedColor = color;
		}

		/// <summary>
		/// position.y is the row and position.x the column. Each preset triangle is marked and gets
		/// wide lines on its three listed sides.
		/// </summary>
		public void SetShape(Shape _shape)
		{
			shape = _shape;
			foreach(var position in shape.positions)
			{
				var triangle = m_triangles[position.y][position.x];
				triangle.SetMarked();
				triangle.CreateWideLineOnSide(position.firstHighlightedSide);
				triangle.CreateWideLineOnSide(position.secondHighlightedSide);
				triangle.CreateWideLineOnSide(position.thirdHighlightedSide);
			}
		}

		public bool IsShapeCorrect()
		{
			return shape.IsPaintedCorrectTriangles(GetMarkedTrinaglesCount());
		}

		/// <summary>
		/// Unlike ResetToDefaultShape, this also drops the controller array, so Create must run
		/// again before any click or solution call.
		/// </summary>
		public void Clear()
		{
			foreach (Transform child in this.transform)
			{
				GameObject.Destroy(child.gameObject);
			}
			m_triangles = null;
		}

		/// <summary>
		/// Children are gathered into a list first and destroyed afterwards; m_triangles keeps its
		/// references.
		/// </summary>
		public void ResetToDefaultShape()
		{
			var children = new List<GameObject>();
			foreach (Transform child in transform) 
			{
				children.Add(child.gameObject);
			}
			children.ForEach(child => Destroy(child));
		}


		/// <summary>
		/// When the marked count isn't judged bigger than the shape's fraction, or nothing is
		/// marked, the grid is rebuilt from the shape's preset with the same colour. The second
		/// check then either grows the marked set one side neighbour at a time or trims it one
		/// triangle at a time until IsShapeCorrect holds.
		/// </summary>
		public void ShowSolution()
		{
			if(!shape.IsDrawFractionBigger(GetMarkedTrinaglesCount())  || GetMarkedTrinaglesCount() == 0)
			{
				Clear();
				Create(shape.requireEvenNetwork, TriangleMeshController.markedColor);
				SetShape(shape);
			}
			if(shape.IsDrawFractionBigger(GetMarkedTrinaglesCount()))
			{
				while (!IsShapeCorrect())
				{
					AddRandomTriangleIntoSolution();
				}
			}
			else
			{
				while (!IsShapeCorrect())
				{
					UnmarkRandomMarkedTriangle();
				}
			}
		}

		#endregion
		#region Private

		private void SetChildrenEnableState(bool enabled)
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.SetActive(enabled);
			}
		}

		/// <summary>
		/// Each marked triangle is toggled off, kept as a candidate if the rest stays connected,
		/// and toggled back. Only removals that keep the shape in one piece can then be chosen.
		/// With no candidate, indexing the empty list throws.
		/// </summary>
		void UnmarkRandomMarkedTriangle()
		{
			var indeces = new List<int[]>();
			for (int row = 0; row < m_triangles.Length; row++) 
			{
				for (int column = 0; column < m_triangles[row].Length; column++) 
				{
					if(m_triangles[row][column].isMarked)
					{
						m_triangles[row][column].ToogleMarked(false);
						if(IsConected())
						{
							indeces.Add(new int[]{row, column});
						}
						m_triangles[row][column].ToogleMarked(false);
					}
				}
			}
			var randomIndex = indeces[Random.Range(0, indeces.Count)];
			m_triangles[randomIndex[0]][randomIndex[1]].ToogleMarked(false);
		}

		/// <summary>
		/// Candidates are marked triangles with at least one unmarked side neighbour inside the
		/// grid. One is picked at random, and one of its side neighbours is marked.
		/// </summary>
		void AddRandomTriangleIntoSolution()
		{
			var indeces = new List<int[]>();
			for (int row = 0; row < m_triangles.Length; row++) 
			{
				for (int column = 0; column < m_triangles[row].Length; column++) 
				{
					if(m_triangles[row][column].isMarked && HasUnmarkedSideTriangle(row, column))
					{
						indeces.Add(new int[]{row, column});
					}
				}
			}
			var randomIndex = indeces[Random.Range(0, indeces.Count)];
			var triangle = PickRandomTriangleFromSideNeighbourns(randomIndex[0], randomIndex[1]);
			triangle.SetMarked();
		}

		/// <summary>
		/// Side neighbours are filtered only by bounds, not by mark state, so the chosen triangle
		/// may already be marked; ShowSolution's loop keeps calling until the shape is correct.
		/// </summary>
		TriangleController PickRandomTriangleFromSideNeighbourns(int row, int column)
		{
			var neighbourns = m_triangles[row][column].isMainCornerUp ? GetSideNeighbournsForUpTriangle() : GetSideNeighbournsForDownTriangle();
			var triangles = new List<TriangleController>();
			foreach(var n in neighbourns) 
			{
				TriangleController t = null;
				if(TryGetTriangle(row + n[1], column + n[0], out t))
				{
					triangles.Add(t);
				}
			}
			return triangles[Random.Range(0, triangles.Count)];
		}

		bool HasUnmarkedSideTriangle(int row, int column)
		{
			var neighbourns = m_triangles[row][column].isMainCornerUp ? GetSideNeighbournsForUpTriangle() : GetSideNeighbournsForDownTriangle();
			foreach(var n in neighbourns) 
			{
				TriangleController t = null;
				if(TryGetUnmarkedTriangle(row + n[1], column + n[0], out t))
				{
					return true;
				}
			}
			return false;
		}

		#region Mark Triangles
		void NotifyOntriangleMarkedListener()
		{
			if(m_onTriangleMarkedListener != null)
			{
				m_onTriangleMarkedListener.OnTriangleMarked();
			}
		}

		/// <summary>
		/// Full scan on every call; Update and ShowSolution call it several times per change.
		/// </summary>
		int GetMarkedTrinaglesCount()
		{
			int count = 0;
			for (int i = 0; i < m_triangles.Length; i++) 
			{
				for (int j = 0; j < m_triangles[i].Length; j++) 
				{
					count += m_triangles[i][j].isMarked ? 1 : 0;
				}
			}
			return count;
		}

		bool HasMarkedNeighbourn(int row, int column)
		{
			int[][] neighbourns;
			TriangleController triangle = m_triangles[row][column];
			if(triangle.isMainCornerUp)
			{
				neighbourns = GetNeighbournsForUpTriangle();
			}
			else
			{
				neighbourns = GetNeighbournsForDownTriangle();
			}

			foreach (var n in neighbourns) 
			{
				TriangleController t = null;
				if(TryGetTriangle(row + n[1], column + n[0], out t) && t.isMarked)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Breadth-first search from the first marked triangle over marked positions in the
		/// twelve-offset tables. A cell can be queued more than once; the visited check on dequeue
		/// skips repeats. The set counts as connected when the number visited equals the total
		/// marked count. With nothing marked, the start is null.
		/// </summary>
		bool IsConected()
		{
			var triangles = new List<int[]>();
			var queue = new Queue<int[]>();

			queue.Enqueue(PickRandomTriangel());
			while(queue.Count > 0)
			{
				var row = queue.Dequeue();
				if(ContainsArray(triangles, row))
				{
					continue;
				}
				triangles.Add(row);
				int[][] neighbourns;
				if(m_triangles[row[0]][row[1]].isMainCornerUp)
				{
					neighbourns = GetNeighbournsForUpTriangle();
				}
				else
				{
					neighbourns = GetNeighbournsForDownTriangle();
				}

				foreach (int[] n in neighbourns) 
				{
					int nRow = row[0] + n[1];
					int nColumn = row[1] + n[0];
					TriangleController t = null;
					if(TryGetTriangle(nRow, nColumn, out t) && t.isMarked)
					{
						queue.Enqueue(new int[]{nRow, nColumn});
					}
				}
			}
			return triangles.Count == GetMarkedTrinaglesCount();
		}

		bool ContainsArray(List<int[]> list, int[] array)
		{
			foreach(var l in list)
			{
				if(l.SequenceEqual(array))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first marked triangle, scanning rows top to bottom and columns left to
		/// right, or null when none is marked.
		/// </summary>
		int[] PickRandomTriangel()
		{
			for (int i = 0; i < m_triangles.Length; i++) 
			{
				for (int j = 0; j < m_triangles[i].Length; j++) 
				{
					if(m_triangles[i][j].isMarked)
					{
						return new int[]{i, j};
					}
				}
			}
			return null;
		}
		#endregion

		#region Create triangles
		/// <summary>
		/// The side is the bounds width divided by the per-row count, and the height is side·√3/2.
		/// If five rows don't fit, the bounds shrink by 0.1 on each side horizontally until they
		/// do. Example: width 8, count 8, height 4: side 1 gives 4.33 in total. After four steps
		/// the width is 7.2, the side 0.9, and the total 3.90, which fits. The shrunk bounds are
		/// kept for later Create calls.
		/// </summary>
		void CreateLines()
		{
			float side = GetTriangleSideSize();
			float heightOfTriangle = GetHeightOfTriangle(side);

			float miniumBoundsStep = 0.1f;
			while(heightOfTriangle * TRIANGLES_VERTICAL_COUNT > Mathf.Abs(m_bounds.height))
			{
				m_bounds = Rect.MinMaxRect(m_bounds.xMin + miniumBoundsStep ,m_bounds.yMin, m_bounds.xMax - miniumBoundsStep, m_bounds.yMax);
				side = GetTriangleSideSize	();
				heightOfTriangle = GetHeightOfTriangle(side);
			}

			m_triangles = new TriangleController[TRIANGLES_VERTICAL_COUNT][];
			for (int i = 0; i < TRIANGLES_VERTICAL_COUNT; i++) 
			{
				m_triangles[i] = new TriangleController[m_horizontalCount * 2 - 1];
			}

			// Each j places two triangles, at columns 2j-1 and 2j, except j = 0, which places one
			// at column 0. Even rows start with a down triangle, odd rows with an up one. Up
			// corners sit half a side further right in odd rows, and down corners half a side
			// further left.
			for (int i = 0; i < TRIANGLES_VERTICAL_COUNT; i++)
			{
				for (int j = 0; j < m_horizontalCount; j++) 
				{
					if(i % 2 == 0)
					{
						float xPositionUp = j * side + m_bounds.xMin;
						// Each row is one triangle height lower than the row before, counting down
						// from the top edge. Down-pointing corners sit one further height below
						// their row's top.
						float yPositionUp = -i * heightOfTriangle + m_bounds.yMin;
						var mainCornerUp = new Vector3(xPositionUp, yPositionUp, 1);
						float xPositionDown = (j * side) + (side / 2) + m_bounds.xMin;
						float yPositionDown = -i * heightOfTriangle - heightOfTriangle + m_bounds.yMin;
						var mainCornderDown = new Vector3(xPositionDown, yPositionDown, 1);
						if(j == 0)
						{
							var trinagleDown = InstatiateMainCornerDownTriangel(mainCornderDown, side);
							m_triangles[i][j] = trinagleDown;
						}
						else
						{
							var trinagleDown = InstatiateMainCornerDownTriangel(mainCornderDown, side);
							var trinagleUp = InstatiateMainCornerUpTriangel(mainCornerUp, side);
							m_triangles[i][(j * 2) - 1] = trinagleUp;
							m_triangles[i][j * 2] = trinagleDown;
						}
					}
					else
					{
						float xPositionUp = (j * side) + (side / 2) + m_bounds.xMin;
						float yPositionUp = -i * heightOfTriangle + m_bounds.yMin;
						var mainCornerUp = new Vector3(xPositionUp, yPositionUp, 1);
						float xPositionDown = (j * side) + m_bounds.xMin;
						float yPositionDown = -i * heightOfTriangle - heightOfTriangle + m_bounds.yMin;
						var mainCornderDown = new Vector3(xPositionDown, yPositionDown, 1);
						if(j == 0)
						{
							var trianglUp = InstatiateMainCornerUpTriangel(mainCornerUp, side);
							m_triangles[i][j] = trianglUp;
						}
						else
						{
							var trinagleDown = InstatiateMainCornerDownTriangel(mainCornderDown, side);
							var trinagleUp = InstatiateMainCornerUpTriangel(mainCornerUp, side);
							m_triangles[i][j * 2] = trinagleUp;
							m_triangles[i][(j * 2) - 1] = trinagleDown;
						}
					}
				}
			}
		}

		void SetTrianglesToNormalColor()
		{
			for (int i = 0; i < m_triangles.Length; i++) 
			{
				for (int j = 0; j < m_triangles[i].Length; j++) 
				{
					m_triangles[i][j].SetAsNormal();
				}
			}
		}

		TriangleController InstatiateMainCornerUpTriangel(Vector3 mainCorner, float side)
		{
			GameObject triangleGameObjectInstance = Instantiate(triangleGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			// Parenting under this object is what lets Clear, ResetToDefaultShape and
			// SetChildrenEnableState reach every triangle.
			triangleGameObjectInstance.transform.parent = this.transform;
			TriangleController triangle = triangleGameObjectInstance.GetComponent<TriangleController>();
			triangle.SetupWithMainUp(mainCorner, side);
			return triangle;
		}

		TriangleController InstatiateMainCornerDownTriangel(Vector3 mainCorner, float side)
		{
			GameObject triangleGameObjectInstance = Instantiate(triangleGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			triangleGameObjectInstance.transform.parent = this.transform;
			TriangleController triangle = triangleGameObjectInstance.GetComponent<TriangleController>();
			triangle.SetupWithMainDown(mainCorner, side);
			return triangle;
		}

		float GetTriangleSideSize()
		{
			return m_bounds.width / m_horizontalCount;
		}

		float GetHeightOfTriangle(float side)
		{
			return ((side / 2) * Mathf.Sqrt(3));
		}
		#endregion
		#region Neighbourn
		/// <summary>
		/// Offsets are {column, row}. An up triangle's side neighbours are left, right and the same
		/// column one row below; down triangles use the row above instead.
		/// </summary>
		int[][] GetSideNeighbournsForUpTriangle()
		{
			return new int[][]
			{
				new int[]{-1, 0},
				new int[]{1, 0},
				new int[]{0, 1}
			};
		}
		
		int[][] GetSideNeighbournsForDownTriangle()
		{
			return new int[][]
			{
				new int[]{-1, 0},
				new int[]{1, 0},
				new int[]{0, -1}
			};
		}

		/// <summary>
		/// Twelve offsets: three in the row above, four beside and five in the row below; the down
		/// table mirrors this vertically. These tables drive click adjacency and connectivity,
		/// while the side tables drive solution growth.
		/// </summary>
		int[][] GetNeighbournsForUpTriangle()
		{
			return new int[][]
			{	
				new int[]{-1, -1}, 
				new int[]{0 , -1}, 
				new int[]{1 , -1},
				new int[]{-2, 0},
				new int[]{-1, 0},
				new int[]{1, 0},
				new int[]{2, 0},
				new int[]{-2, 1},
				new int[]{-1, 1},
				new int[]{0, 1},
				new int[]{1, 1},
				new int[]{2, 1}
			};
		}

		int[][] GetNeighbournsForDownTriangle()
		{
			return new int[][]
			{
				new int[]{-1, 1}, 
				new int[]{0 , 1}, 
				new int[]{1 , 1},
				new int[]{-2, 0},
				new int[]{-1, 0},
				new int[]{1, 0},
				new int[]{2, 0},
				new int[]{-2, -1},
				new int[]{-1, -1},
				new int[]{0, -1},
				new int[]{1, -1},
				new int[]{2, -1}
			};
		}

		/// <summary>
		/// The out value is set whenever the position is inside the grid, even when the triangle is
		/// marked and the method returns false.
		/// </summary>
		bool TryGetUnmarkedTriangle(int row, int column, out TriangleController triangle)
		{
			triangle = null;
			if(row < 0 || row >= m_triangles.Length)
			{
				return false;
			}
			if(column < 0 || column >= m_triangles[0].Length)
			{
				return false;
			}
			triangle = m_triangles[row][column];
			return !triangle.isMarked;
		}

		bool TryGetTriangle(int row, int column, out TriangleController triangle)
		{
			triangle = null;
			if(row < 0 || row >= m_triangles.Length)
			{
				return false;
			}
			if(column < 0 || column >= m_triangles[0].Length)
			{
				return false;
			}
			triangle = m_triangles[row][column];
			return true;
		}
		#endregion
		#endregion
		/// <summary>
		/// Called once per accepted click, after the toggle and before any connectivity revert; a
		/// missing listener is skipped.
		/// </summary>
		public interface TriangleMarkedListener
		{
			void OnTriangleMarked();
		}
	}
}
