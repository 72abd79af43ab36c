/*
 * Runs one level: it builds cube towers on a 4×4 grid and lays out three 4×4 tables of toggle
 * boxes, titled ground plane, delineation and side view. PlayGame resets the rotation and then
 * builds the towers, the ground and the tables, and EndLevel tears them down. CheckResults
 * compares each table's marked boxes with the tower heights from TowersController and counts wrong
 * tables in Mistakes. It then colors the marked boxes through MarkResults. The three Correct flags
 * are shared between those two methods and must be true when a check starts.
 */
using UnityEngine;

namespace Module029
{
    public class GameController : MonoBehaviour
    {
			public GameObject TablesParent;
			public GameObject TablePlane;
			public GameObject TowersPrefab;
			public GameObject Camera;
			private GameObject GroundPlane;
			private GameObject Delineation;
			private GameObject SideView;
			/// <summary>
			/// Each flag starts true and is cleared by CheckResults when any cell of its table
			/// disagrees. MarkResults sets all three back to true, which keeps a later check from
			/// starting with stale failures.
			/// </summary>
			internal bool CorrectGroundPlane = true;
			internal bool CorrectDelineation = true;
			internal bool CorrectSideView = true;

			/// <summary>
			/// This is the number of wrong tables from the latest CheckResults, from 0 to 3, not
			/// the number of wrong cells.
			/// </summary>
			public int Mistakes { get; set; }

			public void PlayGame()
			{
				gameObject.GetComponent<RotationController> ().ResetSettings ();
				// The towers are created before the tables because CreateTowers fills the height
				// table that CheckResults reads.
				TowersPrefab.GetComponent<TowersController> ().CreateTowers ();
				TowersPrefab.GetComponent<TowersController> ().CreateGround ();
				CreateTables ();
			}

			public void DestroyTables()
			{
				Destroy (GroundPlane);
				Destroy(Delineation);
				Destroy (SideView);
			}

			public void EndLevel()
			{
				DestroyTables ();
				TowersPrefab.GetComponent<TowersController> ().DestroyGround ();
				TowersPrefab.GetComponent<TowersController> ().DestroyTowers ();
				gameObject.GetComponent<RotationController> ().ResetSettings ();
			}

			public bool CheckResults()
			{
				Mistakes = 0;
				// result[r, c] is the cube count of the tower at grid row r and column c.
				int[,] result = TowersPrefab.GetComponent<TowersController> ().GetResultTable ();
				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 4; j++)
					{
						if (GroundPlane.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().GetStatus () == false) 
						{
							// The ground table's row i maps to tower row 3 - i, so its rows are
							// flipped. A box must be marked exactly where that tower has at least
							// one cube.
							if (result [3 - i, j] != 0) 
							{
								CorrectGroundPlane = false;
							}
						} 
						else 
						{
							if (result [3 - i, j] == 0) 
							{
								CorrectGroundPlane = false;
							}
						}
						// Delineation and side view read their boxes bottom-up, with table row 3 -
						// i standing for height level i. A box in column j must be marked exactly
						// when the tallest tower in grid column j has more than i cubes. For
						// example, column heights 0, 2, 1, 0 give a tallest of 2, so rows 3 and 2
						// are marked and rows 1 and 0 are not.
						if (Delineation.GetComponent<TableController> ().GetBoxes () [3 - i, j].GetComponent<BoxController> ().GetStatus () == true) 
						{
							bool column = false;
							for (int t = 0; t < 4; t++) {
								if (result [3 - t, j] - 1 >= i) 
								{
									column = true;
									break;
								}
							}
							if (!column) 
							{
								CorrectDelineation = false;
							}
						} 
						else {
							bool column = true;
							for (int t = 0; t < 4; t++) {
								if (result [3 - t, j] - 1 >= i) 
								{
									column = false;
									break;
								}
							}
							if (!column) 
							{
								CorrectDelineation = false;
							}
						}
						// The side view uses the same rule, but its column j takes the tallest
						// tower along grid row j by scanning result[j, t].
						if (SideView.GetComponent<TableController> ().GetBoxes () [3 - i, j].GetComponent<BoxController> ().GetStatus () == true) 
						{
							bool column = false;
							for (int t = 0; t < 4; t++) {
								if (result [j, t] - 1 >= i) 
								{
									column = true;
									break;
								}
							}
							if (!column) 
							{
								CorrectSideView = false;
							}
						} 
						else {
							bool column = true;
							for (int t = 0; t < 4; t++) {
								if (result [j, t] - 1 >= i) 
								{
									column = false;
									break;
								}
							}
							if (!column) 
							{
								CorrectSideView = false;
							}
						}

					}
				}

				// A table counts as one mistake however many of its cells disagree.
				bool status = CorrectDelineation && CorrectGroundPlane && CorrectSideView;
				if (!CorrectDelineation) 
				{
					Mistakes++;
				}
				if (!CorrectGroundPlane) 
				{
					Mistakes++;
				}
				if (!CorrectSideView)
				{
					Mistakes++;
				}
				// MarkResults runs last because it resets the flags that status and Mistakes were
				// computed from.
				MarkResults ();
				return status;
			}

			/// <summary>
			/// Colors every marked box of a table with 1 if that whole table was correct and with
			/// -1 if not. Unmarked boxes keep their color.
			/// </summary>
			private void MarkResults()
			{
				for (int i = 0; i < 4; i++) 
				{
					for (int j = 0; j < 4; j++)
					{
						if (GroundPlane.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().GetStatus () == true) 
						{
							if (CorrectGroundPlane) 
							{
								GroundPlane.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (1);
							} else 
							{
								GroundPlane.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (-1);
							}
						}
						if (Delineation.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().GetStatus () == true) 
						{
							if (CorrectDelineation) 
							{
								Delineation.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (1);
							} else 
							{
								Delineation.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (-1);
							}
						}
						if (SideView.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().GetStatus () == true) 
						{
							if (CorrectSideView) 
							{
								SideView.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (1);
							} else 
							{
								SideView.GetComponent<TableController> ().GetBoxes () [i, j].GetComponent<BoxController> ().ChangeColor (-1);
							}
						}
					}
				}
				CorrectSideView = true;
				CorrectGroundPlane = true;
				CorrectDelineation = true;
			}

			private void CreateTables()
			{
				Vector2 position;
				// Each table is a square whose side is 35% of the screen height. With a height of
				// 1000 px that gives 350 px tables: the ground plane sits at (175, -350), the
				// delineation at (175, -800), and the side view 175 px in from the screen width at
				// -500.
				Vector2 size = new Vector2 (Screen.height * 0.35f, Screen.height * 0.35f);
				GroundPlane = Instantiate (TablePlane);
				GroundPlane.GetComponent<RectTransform> ().transform.SetParent (TablesParent.transform, false);
				position = new Vector2 (size.x / 2.0f, - Screen.height * 0.35f);
				GroundPlane.GetComponent<TableController> ().SetSizeAndPosition (position, size, "Ground plane");
				Delineation = Instantiate (TablePlane);
				Delineation.GetComponent<RectTransform> ().transform.SetParent (TablesParent.transform, false);
				position = new Vector2 (size.x / 2.0f, - Screen.height * 0.80f);
				Delineation.GetComponent<TableController> ().SetSizeAndPosition (position, size, "Delineation");
				SideView = Instantiate (TablePlane);
				SideView.GetComponent<RectTransform> ().transform.SetParent (TablesParent.transform, false);
				position = new Vector2 (Screen.width - size.x / 2.0f, -Screen.height * 0.5f);
				SideView.GetComponent<TableController> ().SetSizeAndPosition (position, size, "Side view");
			}

			void Update ()
			{

			}
    }
}
