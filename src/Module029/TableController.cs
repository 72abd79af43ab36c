/*
 * Builds one titled 4×4 grid of box buttons inside a UI rect. SetSizeAndPosition sizes the rect,
 * adds a title label and builds the boxes. Start builds them only if no grid exists yet. GetBoxes
 * hands the grid to GameController for checking and coloring.
 */
using UnityEngine;

namespace Module029
{
    public class TableController : MonoBehaviour
    {
			public GameObject BoxButton;
			public GameObject LabelPanel;
		    private RectTransform ObjectTransform;
		    private int CountOfBoxes = 4;
			private GameObject[,] Boxes;
			private float width;
			private float height;

			// Use this for initialization
			void Start ()
			{
				// This guard keeps a table already laid out by SetSizeAndPosition from getting a
				// second set of boxes.
				if (Boxes == null)
					CreateBoexes ();
			}

			public void SetSizeAndPosition(Vector2 position, Vector2 size, string title)
			{
				height = size.y;
				width = size.x;
				ObjectTransform = gameObject.GetComponent<RectTransform> ();
				ObjectTransform.sizeDelta = new Vector2 (width, height);
				ObjectTransform.anchoredPosition = position;
				GameObject Label = Instantiate (LabelPanel);
				Label.GetComponent<RectTransform> ().transform.SetParent (gameObject.transform, false);
				Label.GetComponent<LabelController> ().SetSize (new Vector2 (width, height * 0.2f));
				Label.GetComponent<LabelController> ().SetPosition (new Vector2 (0, height * 0.1f));
				Label.GetComponent<LabelController> ().SetText (title);
				CreateBoexes ();
			}

			private void CreateBoexes()
			{
				// Each box is a quarter of the table less 1 px. In a 350 px table a box is 86.5
				// px, and box [i, j] is centred at x = j·86.5 + 44.25 and y = -(i·86.5 + 44.25),
				// so the row index grows downward.
				Vector2 size = new Vector2 (width / CountOfBoxes - 1, height / CountOfBoxes - 1);
				Boxes = new GameObject[CountOfBoxes, CountOfBoxes];
				for(int i = 0; i < CountOfBoxes; i++)
				{
					for(int j = 0; j < CountOfBoxes; j++)
					{
						GameObject Cube = Instantiate (BoxButton);
						Cube.GetComponent<RectTransform> ().transform.SetParent (gameObject.transform, false);
						BoxController BuxController = Cube.GetComponent<BoxController> ();
						BuxController.SetSize (size);
						BuxController.SetPosition (j * size.x + size.x / 2 + 1, - (i * size.y + size.y /  2 + 1));
						Boxes [i, j] = Cube;
					}
				}
			}

			public GameObject[,] GetBoxes()
			{
				return Boxes;
			}

			// Update is called once per frame
			void Update ()
			{

			}
    }
}
