/*
 * Timed building mode. Enabling it restarts the 90-second timer and enables checking, and
 * SetGroundPlane draws a random target height for every cell. Building and deleting change the
 * per-cell stacks without touching the targets, and coordinate buttons have no effect here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    public class GamePlayController : GameController {

		void OnEnable() {
			
			isCameraMoving = false;
			isMouseDown = false;
			isInicialized = false;
			SetTime ();
			Message.SetActive (true);
			BuildAndDeleteButton.SetActive (true);
			CheckButton.interactable = true;

		}

		public override void CreateCube(int i, int j, GameObject plane) {
			if (DeleteMessage.activeSelf) {
				DeleteMessage.SetActive (false);
			}

			// Clicks are ignored during a camera drag or zoom and after a successful check.
			if (isCameraMoving || CheckedPanel.activeSelf || isZooming) {
				return;
			}

			if (BuildAndDeleteButton.GetComponent<BuildAndDeleteButtonController> ().Setting == BuildAndDeleteButtonController.BuildSetting.Build) {
				if (matrix [i, j].Count > 4) {
					return;
				}

				GameObject cube = Instantiate (CubePrefab);
				cube.transform.parent = GameObject.Find ("Cubes").transform;

				// The first cube goes 2.5 above its plane with CubeOrder 1. Later cubes stack 5
				// above the current top, with CubeOrder equal to the cubes already there plus one,
				// up to four cubes.
				if (matrix [i, j].Count == 1) {
					cube.GetComponent<CubeController> ().CubeOrder = matrix [i, j].Count;
					cube.transform.position = new Vector3 (plane.transform.position.x, plane.transform.position.y + 2.5f, plane.transform.position.z);
					PushToMtrix (i, j, cube);
				} else {
					GameObject aux = matrix [i, j].Peek();
					cube.transform.position = new Vector3 (aux.transform.position.x, aux.transform.position.y + 5f, aux.transform.position.z);
					cube.GetComponent<CubeController> ().CubeOrder = matrix [i, j].Count;
					PushToMtrix (i, j, cube);
					cube.GetComponent<CubeController> ().SetColor (false);
				}

				cube.GetComponent<CubeController> ().BasePlane = plane;
			} else {
				if (matrix [i, j].Count > 1) {
					GameObject cube = matrix [i, j].Pop ();
					cube.GetComponent<CubeController> ().DeleteCube ();
					// After a removal, the exposed top cube is shown in the delete colour; a cell
					// holding only its plane shows the delete message instead.
					if (matrix [i, j].Count > 1) {
						matrix [i, j].Peek ().GetComponent<CubeController> ().SetColor (true);
					}

				} else {
					if (BadMessage.activeSelf) {
						BadMessage.SetActive (false);
					}
					DeleteMessage.SetActive (true);
				}
			}
		}

        public override void RiseCoordinate(int Iindex, int Jindex)
        {
        }

        protected override void ResetMatrix() {
			for (int iCounter = 0; iCounter < Dimensions; iCounter++) {
				for (int jCounter = 0; jCounter < Dimensions; jCounter++) {	
					while (matrix[iCounter, jCounter].Count > 1) {						
						GameObject cube = matrix [iCounter, jCounter].Pop ();
						cube.GetComponent<CubeController> ().DeleteCube ();
					}
				}
			}
		}

		public override void SetGroundPlane() {
			for (int iCounter = 0; iCounter < GroundPlane.Length; iCounter++) {
				// The integer overload excludes its maximum, so each target is 0 to 4, matching
				// the four-cube limit per cell.
				int randomNumber = Random.Range (0, 5);
				GroundPlane [iCounter].text = randomNumber.ToString();
			}

			privateGroundPlane = new int[Dimensions,Dimensions];
			for (int iCounter = 0; iCounter < Dimensions; iCounter++) {
				for (int jCounter = 0; jCounter < Dimensions; jCounter++) {
					privateGroundPlane [iCounter, jCounter] = int.Parse (GroundPlane [iCounter * 4 + jCounter].text);
				}
			}
		}
	}
}
