/*
 * Holds the logic shared by the house-building game modes. Each cell of a Dimensions by Dimensions
 * grid holds a stack whose bottom entry is the cell's plane and whose upper entries are cubes;
 * subclasses decide how cubes are built and how target heights are set. Every frame, Update orbits
 * and zooms the camera around MiddleOfPlanes and counts the timer down. Check compares cube counts
 * with the targets in privateGroundPlane and adjusts the score, ResetGame moves on to the next
 * level, and EndGame destroys everything built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    public abstract class GameController : MonoBehaviour {

		public GameObject Cam;
		/// <summary>
		/// Loops over GroundPlane use a fixed row stride of 4, which matches this value.
		/// </summary>
		protected int Dimensions = 4;
		public GameObject NextLevel;
		public GameObject CubePrefab;
		public GameObject TimePanel;
		public GameObject BuildAndDeleteButton;
		public GameObject PlaneSystemCreator;
		public GameObject CheckedPanel;
		public GameObject MiddleOfPlanes;
		public GameObject BadMessage;
		public GameObject Message;
		public GameObject DeleteMessage;
		public Button CheckButton;
		public Button ContinueButton;

		protected int levelNumber;
		protected Vector3 mousePosition;
		public List<GameObject> Lines = new List<GameObject>();
		public Text[] GroundPlane;
		public List<GameObject> SidePlanes = new List<GameObject>();
		public bool isZooming = false;
		public Text TimeText;
		public int score = 0;
		protected float time;
		protected float inputAxis;
		protected bool isCameraMoving;
		protected bool isMouseDown;
		/// <summary>
		/// The plane is the bottom entry of each stack, so Count minus one is the number of cubes
		/// in that cell.
		/// </summary>
		protected Stack<GameObject>[,] matrix;
		/// <summary>
		/// Target heights parsed from the GroundPlane texts, with rows flipped relative to matrix:
		/// ground row r matches matrix row Dimensions - 1 - r.
		/// </summary>
		protected int[,] privateGroundPlane;
		protected bool isInicialized = false;
		protected Vector2 firstTouch;
		protected Vector2 secondTouch;

		protected Vector3 mouseClickCoordinates;
		protected float distanceBetweenTouchs;

		public enum BuildState{Build=0, Delet=1}; 

		/// <summary>
		/// Removing listeners before adding them leaves one handler per button however often this
		/// runs.
		/// </summary>
		public void SetButtons() {
			CheckButton.onClick.RemoveAllListeners ();
			ContinueButton.onClick.RemoveAllListeners ();
			CheckButton.onClick.AddListener(() => { Check(); });
			ContinueButton.onClick.AddListener(() => { ResetGame(); });

			if (GameObject.Find ("GamePlayLevel2")!=null) {
				ResetMatrix();
				SetGroundPlane ();
			}
		}

		protected void SetTime() {
			time = 90f;
		}

		public void CreateMatrix(int i, int j) {
			// Must run before any push or any loop over matrix; it fills every cell with an empty
			// stack.
			matrix = new Stack<GameObject>[i,j];
			for(int iCounter=0;iCounter<i;iCounter++){
				for(int jCounter=0;jCounter<j;jCounter++){
					matrix [iCounter, jCounter] = new Stack<GameObject> ();
				}
			}
		}

		public void AddLine(GameObject line) {
			Lines.Add (line);
		}

		public void AddSidePlane(GameObject plane) {
			SidePlanes.Add (plane);
		}

		public void PushToMtrix(int i, int j, GameObject cube){
			matrix [i, j].Push (cube);
		}

		public abstract void CreateCube (int i, int j, GameObject plane);

		public abstract void RiseCoordinate (int Iindex, int Jindex);

		/// <summary>
		/// State 1 restores each top cube's normal material, and any other value paints it with the
		/// delete material; cells holding only their plane are skipped.
		/// </summary>
		public void ChangeBuildStatus(int state) {
			if (state == 1) {
				for(int iCounter=0;iCounter<Dimensions;iCounter++){
					for(int jCounter=0;jCounter<Dimensions;jCounter++){
						if (matrix [iCounter, jCounter].Count > 1) {
							matrix [iCounter, jCounter].Peek ().GetComponent<CubeController> ().SetColor (false);
						}
					}
				}
			} else {
				for(int iCounter=0;iCounter<Dimensions;iCounter++){
					for(int jCounter=0;jCounter<Dimensions;jCounter++){
						if (matrix [iCounter, jCounter].Count > 1) {
							matrix [iCounter, jCounter].Peek ().GetComponent<CubeController> ().SetColor (true);
						}
					}
				}
			}

		}

		// Update is called once per frame
		void Update () {
			RotateGestures ();
			ZoomGestures ();

			// The countdown pauses while the success panel or the options screen is shown and
			// stops at zero; the label shows whole seconds, so 12.6 displays as "13 s.".
			if (time > 0 && !CheckedPanel.activeSelf && !AiMCore.GetSingleton ().IsOptionsScreenVisible()) {
				time -= Time.deltaTime * 1f;
				TimeText.text = Mathf.Round(time).ToString() + " s.";
			}
		}

		protected abstract void ResetMatrix();

		public abstract void SetGroundPlane();

		protected void ZoomGestures() {		
			// isZooming stays true while up or down is held and is cleared only when the key is
			// released; CreateCube ignores clicks in that time.
			if (Input.GetKey ("up")) {
				ZoomIn ();
			} else if (Input.GetKey ("down")) {
				ZoomOut ();
			} else if (Input.GetKeyUp ("up") || Input.GetKeyUp ("down")) {
				isZooming = false;
			}

			SetCamera ();
		}

		public void ZoomIn() {
			// Each frame the camera covers a deltaTime fraction of the remaining distance to the
			// centre, and it stops once the vertical gap is 30 units or less.
			if (System.Math.Abs((Cam.transform.position - MiddleOfPlanes.transform.position).y) > 30f) {
				Cam.transform.position = Vector3.Lerp (Cam.transform.position, MiddleOfPlanes.transform.position, 1.0f * Time.deltaTime);
			}

			isZooming = true;
		}
		public void ZoomOut() {
			Vector3 distance = Cam.transform.position - MiddleOfPlanes.transform.position;
			if (System.Math.Abs(distance.y) < 250.0f) {
				// The target is the current offset doubled away from the centre, so the camera
				// backs off along its line of sight until the vertical gap reaches 250.
				Vector3 newPosition = Cam.transform.position + Cam.transform.position - MiddleOfPlanes.transform.position;
				Cam.transform.position = Vector3.Lerp (Cam.transform.position, newPosition, 1.0f * Time.deltaTime);
			}

			isZooming = true;
		}

		protected void RotateGestures() {
			// Inertia: after release, the last horizontal drag speed decays by 4 per second and
			// keeps spinning the camera until it rounds to zero, that is, a magnitude of 0.5 or
			// less.
			if (!isMouseDown && System.Math.Round ((double)inputAxis) != 0) {
				if (inputAxis > 0) {
					inputAxis -= 4.0f * Time.deltaTime;
				} else {
					inputAxis += 4.0f * Time.deltaTime;
				}

				Cam.GetComponent<Camera> ().transform.RotateAround (MiddleOfPlanes.transform.position, MiddleOfPlanes.transform.up, inputAxis);
				SetCamera ();
			}

		
			if (Input.GetMouseButton (0) && Input.touchCount < 2 && !isInicialized) {
				if (!isMouseDown) {
					mousePosition = Input.mousePosition;
					isMouseDown = true;
				}
				// A press becomes a camera drag once the pointer has moved more than 20 pixels in
				// Manhattan distance from where it went down, for example 15 right and 8 up (23);
				// the flag then stays set until release.
				if (System.Math.Abs ((Input.mousePosition - mousePosition).x) + System.Math.Abs ((Input.mousePosition - mousePosition).y) > 20 || isCameraMoving) {
					isCameraMoving = true;
				}
			} 

			if (Input.GetMouseButtonUp (0)) {
				isCameraMoving = false;
				isMouseDown = false;
				isInicialized = false;
			}

			if (isCameraMoving) {
				// Both axes spin the camera about the vertical axis, and the sign flips with the
				// pointer's screen half: horizontal motion is reversed in the upper half and
				// vertical motion in the left half.
				if(Input.mousePosition.y > Screen.height/2)
					Cam.GetComponent<Camera>().transform.RotateAround(MiddleOfPlanes.transform.position, MiddleOfPlanes.transform.up, Input.GetAxis ("Mouse X") * -1);
				else
					Cam.GetComponent<Camera>().transform.RotateAround(MiddleOfPlanes.transform.position, MiddleOfPlanes.transform.up, Input.GetAxis ("Mouse X"));
				
				if(Input.mousePosition.x > Screen.width/2)
					Cam.GetComponent<Camera>().transform.RotateAround(MiddleOfPlanes.transform.position, MiddleOfPlanes.transform.up, Input.GetAxis ("Mouse Y"));
				else
					Cam.GetComponent<Camera>().transform.RotateAround(MiddleOfPlanes.transform.position, MiddleOfPlanes.transform.up, Input.GetAxis ("Mouse Y") * -1);
				
					
				// Kept for the inertia branch at the top of this method.
				inputAxis = Input.GetAxis ("Mouse X");
				SetCamera ();
			}
		}

		public void SetCamera() {
			Cam.GetComponent<Camera> ().transform.LookAt (MiddleOfPlanes.transform);
		}

		public void Check() {
			DeleteMessage.SetActive (false);
			if (ComparePlaneWithBuilding ()) {
				CheckedPanel.SetActive (true);
				IncreaseScore ();
				TimePanel.SetActive (false);
				BadMessage.SetActive (false);
			} else {
				BadMessage.SetActive (true);
				score--;
			}
		}

		/// <summary>
		/// With Dimensions 4, matrix cell [0,2] holding its plane and three cubes (Count 4) passes
		/// only if privateGroundPlane[3,2] is 3.
		/// </summary>
		protected bool ComparePlaneWithBuilding() {
			for(int iCounter=0;iCounter<Dimensions;iCounter++){
				for(int jCounter=0;jCounter<Dimensions;jCounter++){
					if (matrix [iCounter, jCounter].Count - 1 != privateGroundPlane [Dimensions - 1 - iCounter, jCounter]) {
						return false;
					}
				}
			}	

			return true;
		}

		protected void IncreaseScore() {
			// The cast truncates, so finishing with 37.8 s left adds 57.
			score += (int)time + 20;
			GameObject scoreText = GameObject.Find ("ScoreText");
			if (scoreText == null) {
				return;
			}
			scoreText.GetComponent<Text>().text = score.ToString();
		}

		public void ResetGame() {
			ResetCamera ();
			ResetMatrix();
			ResetBuildSettings ();

			time = 90f;
			SetGroundPlane ();
			CheckedPanel.SetActive (false);
			BadMessage.SetActive (false);

			// The score is copied before EndGame sets it to zero. It is handed to a level-2
			// controller on NextLevel when one exists; otherwise it is written back to ScoreText
			// after the switch.
			if (levelNumber == 0) {

				bool setScore = true;

				int currentScore = score;
				levelNumber = 0;

				if (NextLevel.GetComponent<GamePlayLevel2Controller> () != null) {
					NextLevel.GetComponent<GamePlayLevel2Controller> ().score = score;
					setScore = false;
				}

				EndGame ();
				NextLevel.SetActive (true);
				this.gameObject.SetActive (false);
				PlaneSystemCreator.GetComponent<PlanesSystemController> ().Create ();

				if (setScore) {
					GameObject scoreText = GameObject.Find ("ScoreText");
					if (scoreText != null) {
						scoreText.GetComponent<Text>().text = currentScore.ToString();
					}
				}
			} else {
				TimePanel.SetActive (true);
				levelNumber++;
			}
		}

		public void EndGame() {
			DeleteMatrix ();
			DeleteLines ();
			ResetCamera ();
			ResetTexts ();
			ResetBuildSettings ();
			TimePanel.SetActive (true);
			// A zero time halts the countdown in Update.
			time = 0.0f;
			score = 0;
			levelNumber = 0;

			// Requires an object named "SidePlanes" in the scene; all of its children are
			// destroyed.
			GameObject planesMessage = GameObject.Find ("SidePlanes");

			foreach (Transform planesMessageTransform in planesMessage.transform) {
				Destroy (planesMessageTransform.gameObject);
			}
			if (CheckedPanel.activeSelf) {
				CheckedPanel.SetActive (false);
			}

			Message.SetActive (false);
		}

		private void ResetCamera() {
			Cam.transform.position = new Vector3 (10, 40, -20);
		}

		private void ResetTexts() {
			if (DeleteMessage.activeSelf) {
				DeleteMessage.SetActive (false);
			}
			if (BadMessage.activeSelf) {
				BadMessage.SetActive (false);
			}
			if (Message.activeSelf) {
				Message.SetActive (false);
			}
		}

		private void ResetBuildSettings() {
			// Switching back from Delete goes through ChangeButtonSettings, which also restores
			// the cube colours.
			if (BuildAndDeleteButton.GetComponent<BuildAndDeleteButtonController> ().Setting == BuildAndDeleteButtonController.BuildSetting.Delete) {
				BuildAndDeleteButton.GetComponent<BuildAndDeleteButtonController> ().ChangeButtonSettings ();
			}
		}

		protected void DeleteMatrix() {
			for (int iCounter = 0; iCounter < Dimensions; iCounter++) {
				for (int jCounter = 0; jCounter < Dimensions; jCounter++) {					
					// Cubes are popped first, then the one remaining entry is removed as the
					// plane, which leaves every stack empty.
					while (matrix[iCounter, jCounter].Count > 1) {
						GameObject cube = matrix [iCounter, jCounter].Pop ();
						cube.GetComponent<CubeController> ().DeleteCube ();
					}

					if (matrix [iCounter, jCounter].Count == 1) {
						GameObject plane = matrix [iCounter, jCounter].Pop ();
						plane.GetComponent<PlaneController> ().DeletePlane ();
					}
				}
			}
		}

		protected void DeleteLines() {
			foreach (GameObject line in Lines) {
				Destroy (line);
			}
			Lines = new List<GameObject> ();
		}

		protected void DeleteSidePlanes() {
			foreach (GameObject plane in SidePlanes) {
				Destroy (plane);
			}
			SidePlanes = new List<GameObject> ();
		}
	}
}
