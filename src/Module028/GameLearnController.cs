/*
 * Free-build practice mode with no timer and a disabled check button, where the ground-plane
 * numbers follow the building instead of setting a target. Each cube built raises its cell's
 * counter and each cube removed lowers it. Clicking a coordinate button adds a floor to that cell,
 * or clears the cell once its counter is above 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    public class GameLearnController : GameController {

		void OnEnable() {
			isCameraMoving = false;
			isMouseDown = false;
			isInicialized = false;
			TimePanel.SetActive (false);
			Message.SetActive (true);
			BuildAndDeleteButton.SetActive (true);
			CheckButton.interactable = false;
		}

		public override void CreateCube(int i, int j, GameObject plane) {
			if (DeleteMessage.activeSelf) {
				DeleteMessage.SetActive (false);
			}

			if (isCameraMoving || CheckedPanel.activeSelf || isZooming) {
				return;
			}

			if (BuildAndDeleteButton.GetComponent<BuildAndDeleteButtonController> ().Setting == BuildAndDeleteButtonController.BuildSetting.Build) {
				// A cell takes at most four cubes: the plane plus four cubes gives a Count of 5.
				if (matrix [i, j].Count > 4) {
					return;
				}

				GameObject cube = Instantiate (CubePrefab);
				cube.transform.parent = GameObject.Find ("Cubes").transform;

				// CubeOrder equals the number of cubes below the new one plus one, because Count
				// includes the plane. The first cube sits 2.5 above the plane and later ones sit 5
				// above the current top.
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
				// Flips the row back to ground-plane orientation for the counter.
				PrivateRiseCoordinate (Dimensions - i - 1, j);
				cube.GetComponent<CubeController> ().BasePlane = plane;
			} else {
				if (matrix [i, j].Count > 1) {
					DeleteFloor (i, j);
				} else {
					if (BadMessage.activeSelf) {
						BadMessage.SetActive (false);
					}
					DeleteMessage.SetActive (true);
				}
			}
		}

        public override void RiseCoordinate (int Iindex, int Jindex) {
            // Coordinate buttons use ground-plane rows, and matrix rows run the other way: with
            // Dimensions 4, button row 0 is matrix row 3.
            int iIndex = Dimensions - Iindex - 1;
            int jIndex = Jindex;
            if (privateGroundPlane [Iindex, Jindex] > 3) {
				DeleteAllFloors(iIndex, jIndex);
				return;
			} else if (matrix [iIndex, jIndex].Count > 1) {
				// The base plane comes from the top cube when one exists; otherwise the stack's
				// only entry is the plane itself.
				CreateCube (iIndex, jIndex, matrix [iIndex, jIndex].Peek().GetComponent<CubeController>().BasePlane);
			} else {
				CreateCube (iIndex, jIndex, matrix [iIndex, jIndex].Peek());
			}
		}

		public override void SetGroundPlane() {
			for (int iCounter = 0; iCounter < GroundPlane.Length; iCounter++) {
				// The texts are set to "0" and then parsed back, so every counter starts at zero.
				GroundPlane [iCounter].text = 0.ToString();
			}

			privateGroundPlane = new int[Dimensions,Dimensions];
			for (int iCounter = 0; iCounter < Dimensions; iCounter++) {
				for (int jCounter = 0; jCounter < Dimensions; jCounter++) {
					privateGroundPlane [iCounter, jCounter] = int.Parse (GroundPlane [iCounter * 4 + jCounter].text);
				}
			}
		}

		protected override void ResetMatrix() {
			// Only cubes are removed; each stack keeps its plane.
			for (int iCounter = 0; iCounter < Dimensions; iCounter++) {
				for (int jCounter = 0; jCounter < Dimensions; jCounter++) {	
					while (matrix[iCounter, jCounter].Count > 1) {						
						GameObject cube = matrix [iCounter, jCounter].Pop ();
						cube.GetComponent<CubeController> ().DeleteCube ();
					}
				}
			}
		}

		private void PrivateRiseCoordinate(int Iindex, int Jindex) {
			int currentValue = privateGroundPlane [Iindex, Jindex];
			// Values 0 to 3 go up by one, and anything above 3 wraps back to 0.
			if (currentValue > 3) {
				currentValue = 0;
			} else {
				currentValue++;
			}
			privateGroundPlane [Iindex, Jindex] = currentValue;
			GroundPlane [Iindex*4 + Jindex].text = currentValue.ToString();
		}

		private void DecreaseCoordinate(int Iindex, int Jindex) {
			int currentValue = privateGroundPlane [Iindex, Jindex];
			if (currentValue < 1) {
				return;
			}
			currentValue--;
			privateGroundPlane [Iindex, Jindex] = currentValue;
			GroundPlane [Iindex * 4 + Jindex].text = currentValue.ToString();
		}

		private void DeleteAllFloors(int i, int j) {
			while (matrix[i, j].Count > 1) {
				DeleteFloor (i, j);
			}
		}

		private void DeleteFloor(int i, int j) {
			GameObject cube = matrix [i, j].Pop ();
			cube.GetComponent<CubeController> ().DeleteCube ();
			if (matrix [i, j].Count > 1) {
				// The exposed top cube takes the delete colour, since this path runs in delete
				// mode or while a cell is being cleared.
				matrix [i, j].Peek ().GetComponent<CubeController> ().SetColor (true);
			}
			DecreaseCoordinate (Dimensions - i - 1, j);
		}

	}
}
