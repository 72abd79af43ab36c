/*
 * Turns the tower group between three fixed orientations (front, right and up) from arrow buttons
 * or mouse drags. Each arrow action sets the target state, shows the arrows for the reachable
 * states and starts a move. Update reads drags through Gestures, and while a move runs, MoveCamera
 * rotates the towers a step each frame until they reach the target angles. ResetSettings fills the
 * target angles and snaps back to the front view, and GameController calls it when a level starts
 * and ends.
 */
using UnityEngine;

namespace Module029
{
    public class RotationController : MonoBehaviour
    {
			public enum CameraStatus{Right, Up, Front};
			public GameObject LeftArrow;
			public GameObject RightArrow;
			public GameObject UpArrow;
			public GameObject DownArrow;
			public GameObject TowersObjects;
			private float rx;
			private float ry;
			private float rz;
		    /// <summary>
		    /// This is set once MoveCamera has computed rx and ry for the current move, so the
		    /// steps are not recomputed from partly turned angles each frame.
		    /// </summary>
		    private bool IsRotationSet;
			private CameraView UpView = new CameraView();
			private CameraView FrontView = new CameraView();
		    private CameraView RightView = new CameraView();
			/// <summary>
			/// True while a move runs; drags are ignored until it ends.
			/// </summary>
			private bool IsCameraMoving;
		    private CameraStatus CamStatus = CameraStatus.Front;
			private bool IsMouseDown;
			private Vector2 StartMousePosition;

			public void ResetSettings()
			{
				SetCameraViews ();
				LeftArrowAction ();
			    TowersObjects.transform.eulerAngles = new Vector3 (0, 0, 0);
				// This is cleared after LeftArrowAction set it, so the reset leaves no move
				// pending and keeps only the arrows that call set up.
				IsCameraMoving = false;
				IsMouseDown = false;
				IsRotationSet = false;
			}

			public void LeftArrowAction()
			{
				CamStatus = CameraStatus.Front;
				RightArrow.SetActive (true);
				UpArrow.SetActive (true);
				LeftArrow.SetActive (false);
				DownArrow.SetActive (false);
				IsCameraMoving = true;
			}

			public void RightArrowAction()
			{
				CamStatus = CameraStatus.Right;
				UpArrow.SetActive (true);
				LeftArrow.SetActive (true);
				RightArrow.SetActive (false);
				DownArrow.SetActive (false);
				IsCameraMoving = true;
			}

			public void UpArrowAction()
			{
				CamStatus = CameraStatus.Up;
				DownArrow.SetActive (true);
				RightArrow.SetActive (true);
				UpArrow.SetActive (false);
				LeftArrow.SetActive (false);
				IsCameraMoving = true;
			}

			public void DownArrowAction()
			{
				CamStatus = CameraStatus.Front;
				RightArrow.SetActive (true);
				UpArrow.SetActive (true);
				LeftArrow.SetActive (false);
				DownArrow.SetActive (false);
				IsCameraMoving = true;
			}

			private void SetCameraViews()
			{
				// A value of 300° on x equals -60°, so MoveCamera takes the 60° path to it from
				// the front view.
				UpView.rotation = new Vector3 (300, 0, 0);
				FrontView.rotation = new Vector3 (0, 0, 0);
				RightView.rotation = new Vector3 (0, 90, 0);
			}

			private void Gestures()
			{
				// The press position is recorded once per press and kept while the button is held,
				// so distances are measured from where the drag began.
				if (Input.GetMouseButton (0) && !IsMouseDown) 
				{
					IsMouseDown = true;
					StartMousePosition = Input.mousePosition;
				}
				if (Input.GetMouseButtonUp (0)) 
				{
					IsMouseDown = false;
				}
				if (IsMouseDown && !IsCameraMoving) {
					// Distances are in screen pixels with y growing upward. A drag over 50 px left
					// selects right, over 50 px right selects front unless the state is up, over
					// 50 px down selects up, and over 50 px up selects front unless the state is
					// right. Horizontal drags are tested first.
					if (StartMousePosition.x - Input.mousePosition.x > 50) 
					{
						RightArrowAction ();
					}
					else if (StartMousePosition.x - Input.mousePosition.x < -50) 
					{
						if (CamStatus != CameraStatus.Up) 
						{
							LeftArrowAction ();
						}
					}
					else if (StartMousePosition.y - Input.mousePosition.y > 50) 
					{
						UpArrowAction ();
					}
					else if (StartMousePosition.y - Input.mousePosition.y < -50 && CamStatus != CameraStatus.Right) 
					{
						DownArrowAction();
					}
				}
			}

			private void MoveCamera()
			{
				CameraView CameraPosition;
				switch (CamStatus) 
				{
					case CameraStatus.Front:
						CameraPosition = FrontView;
						break;
					case CameraStatus.Up:
						CameraPosition = UpView;
						break;
					default:
						CameraPosition = RightView;
						break;
				}
				if (!IsRotationSet) 
				{
					// Steps are a hundredth of the remaining angle, scaled later by 400 ×
					// deltaTime, so without the snap below a move would take about 0.25 s.
					rx = (CameraPosition.rotation.x - TowersObjects.transform.eulerAngles.x) / 100;
					float degre;
					// This adds or subtracts 360° to reach the same angle across the wrap and uses
					// that path if it is shorter. From x = 0 to 300, degre is 360, and because |0
					// - 300| = 300 exceeds |360 - 300| = 60, rx becomes -0.6.
					if (TowersObjects.transform.eulerAngles.x > 180f) 
					{
						degre = TowersObjects.transform.eulerAngles.x - 360f;
					} else 
					{
						degre = TowersObjects.transform.eulerAngles.x + 360f;
					}
					if (Mathf.Abs (TowersObjects.transform.eulerAngles.x - CameraPosition.rotation.x) > Mathf.Abs (degre - CameraPosition.rotation.x)) 
					{
						rx = (CameraPosition.rotation.x - degre) / 100;
					}
					ry = (CameraPosition.rotation.y - TowersObjects.transform.eulerAngles.y) / 100;
					if (TowersObjects.transform.eulerAngles.y > 180f) 
					{
						degre = TowersObjects.transform.eulerAngles.y - 360f;
					} else 
					{
						degre = TowersObjects.transform.eulerAngles.y + 360f;
					}
					if (Mathf.Abs (TowersObjects.transform.eulerAngles.y - CameraPosition.rotation.y) > Mathf.Abs (degre - CameraPosition.rotation.y)) 
					{
						ry = - (CameraPosition.rotation.y - degre) / 100;
					}
					IsRotationSet = true;
				}
				// Within 15° of the target on an axis, the angle is set exactly and that axis
				// stops turning, while z is forced to 0.
				if (Mathf.Abs (TowersObjects.transform.eulerAngles.x - CameraPosition.rotation.x) < 15f) 
				{
					TowersObjects.transform.eulerAngles = new Vector3 (CameraPosition.rotation.x, TowersObjects.transform.eulerAngles.y, 0);
					rx = 0f;
				}
				if (Mathf.Abs (TowersObjects.transform.eulerAngles.y - CameraPosition.rotation.y) < 15f) 
				{
					TowersObjects.transform.eulerAngles = new Vector3 (TowersObjects.transform.eulerAngles.x, CameraPosition.rotation.y, 0);
					ry = 0f;
				}
				// Unity compares Vector3 values approximately, so the move ends once both axes
				// have snapped, and IsRotationSet is cleared so the next move computes fresh
				// steps.
				if (TowersObjects.transform.eulerAngles == CameraPosition.rotation) 
				{
					IsCameraMoving = false;
					IsRotationSet = false;
					return;
				}
				TowersObjects.transform.Rotate(new Vector3 (rx * Time.deltaTime * 400, ry * Time.deltaTime * 400, rz));
			}

			// Use this for initialization
			void Start ()
			{

			}

			// Update is called once per frame
			void Update ()
			{
				Gestures ();
				if (IsCameraMoving) {
					MoveCamera ();
				}

			}
    }

		/// <summary>
		/// Only rotation is read in the shown code.
		/// </summary>
		internal class CameraView
		{
			public Vector3 position { get; set; }
			public Vector3 rotation { get; set; }
		}
}
