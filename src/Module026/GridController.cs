/*
 * Builds the board. It splits the shorter screen side into NumberOfVerticalLines equal cells,
 * scales the line and wood prefabs to the screen and allocates the manager's point table. It then
 * instantiates the vertical and horizontal lines at the cell centres and puts a wood piece on each
 * side of the square. The points appear later, when the line colliders overlap.
 */
using UnityEngine;

namespace Module026
{
	public class GridController : MonoBehaviour
	{
		#region FIELDS
		public GameObject HorizontalLineGO;
		public GameObject VerticalLineGO;
		public GameObject WoodGO;
		public int NumberOfVerticalLines;
		public int NumberOfHorizontalLines;
		private bool verticalScene;
		private GameObject GamePlayManagerGO;
		private float spaceBetweenLines;
		#endregion

		#region GETTERS/SETTERS
		public float SpaceBetweenLines
		{
			get
			{
				return spaceBetweenLines;
			}
		}
		#endregion

		//tworzy siatkę o rozmiarze numberOfLines X numberOfLines
		void Start()
		{
			GamePlayManagerGO = GameObject.Find("GamePlayGO");

			// Example: a 1080×1920 portrait screen with 9 lines gives 120-pixel cells, lines at
			// 60, 180, …, 1020, and 840 pixels of free space along the longer side.
			spaceBetweenLines = NumberOfVerticalLines;
			float freeSpace;
			if (Screen.height > Screen.width)
			{
				freeSpace = Screen.height - Screen.width;
				spaceBetweenLines = Screen.width / spaceBetweenLines;
				verticalScene = true;
			}
			else
			{
				freeSpace = Screen.width - Screen.height;
				spaceBetweenLines = Screen.height / spaceBetweenLines;
				verticalScene = false;
			}

			// The scale is set on the prefabs before any instances exist, so every line
			// instantiated below inherits it.
			setLengthOfLines();
			// The point table must exist before the lines are created, because their trigger
			// callbacks fill it.
			SetGamePlayManager();
			for (int x = 1; x <= NumberOfVerticalLines; x++)
			{
				GameObject verticalLine = Instantiate(VerticalLineGO);
				// Subtracting half a cell puts each line in the middle of its cell instead of on
				// its edge; line numbers start at 1.
				verticalLine.GetComponent<VerticalController>().DrawLine(spaceBetweenLines * x - spaceBetweenLines / 2.0f, x, freeSpace, false);
			}
			for (int y = 1; y <= NumberOfHorizontalLines; y++)
			{
				GameObject horizontalLayerGO = Instantiate(HorizontalLineGO);
				horizontalLayerGO.GetComponent<HorizontalLayerController>().DrawLine(spaceBetweenLines * y - spaceBetweenLines / 2.0f, y, freeSpace, false);
			}
			GameObject woodLeftGO = Instantiate(WoodGO);
			// The wood pieces sit at mid-height, 2 units from the camera. One is placed at half
			// the free space and the other a full board width further along.
			woodLeftGO.transform.position = (GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(freeSpace / 2, Screen.height / 2f, 2.0f)));
			woodLeftGO.transform.parent = this.gameObject.transform;
			GameObject woodRightGO = Instantiate(WoodGO);
			woodRightGO.transform.position = (GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(spaceBetweenLines * NumberOfVerticalLines + freeSpace / 2, Screen.height / 2f, 2.0f)));
			woodRightGO.transform.parent = this.gameObject.transform;
		}

		private void SetGamePlayManager()
		{
			GamePlayManagerGO.GetComponent<GamePlayManagerController>().SetListOfPoints(NumberOfVerticalLines, NumberOfHorizontalLines);
		}

		private void setLengthOfLines()
		{
			// Takes a world-space length from the camera, divides it by the sprite's native size
			// to get a scale factor, and doubles that for the line length. The line thickness is
			// fixed at 0.2.
			if (verticalScene)
			{
				Vector3 tmp = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, Screen.width, 0.0f));
				float worldScreenHeight = tmp.x;
				float worldScreenWidth = tmp.x;
				float unitsToPixels = worldScreenWidth / HorizontalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
				HorizontalLineGO.transform.localScale = new Vector3(unitsToPixels * 2, 0.2f, 1);
				tmp = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, Screen.width, 0.0f));
				worldScreenHeight = tmp.x;
				worldScreenWidth = tmp.x;
				unitsToPixels = worldScreenWidth / VerticalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
				VerticalLineGO.transform.localScale = new Vector3(0.2f, unitsToPixels * 2, 1);
			}
			else
			{
				Vector3 tmp = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f));
				float worldScreenHeight = tmp.y;
				float worldScreenWidth = tmp.y;
				float unitsToPixels = worldScreenWidth / HorizontalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
				HorizontalLineGO.transform.localScale = new Vector3(unitsToPixels * 2, 0.2f, 1);
				tmp = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f));
				worldScreenHeight = tmp.y;
				worldScreenWidth = tmp.y;
				// In landscape the wood prefab is stretched the same way, with a depth scale of 2.
				unitsToPixels = worldScreenWidth / WoodGO.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
				WoodGO.transform.localScale = new Vector3(unitsToPixels * 2, 0.2f, 2);
				tmp = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0.0f));
				worldScreenHeight = tmp.y;
				worldScreenWidth = tmp.y;
				unitsToPixels = worldScreenWidth / VerticalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
				VerticalLineGO.transform.localScale = new Vector3(0.2f, unitsToPixels * 2, 1);
			}
		}
	}
}
