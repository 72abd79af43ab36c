/*
 * Runs the coordinate-system module's start menu. Start wires the three buttons. Each finds the
 * module controller by its scene object name, switches it to the play screen and activates the
 * game object for its mode. OnGUI draws immediate-mode options and back buttons in the top
 * corners, but only while an object named "TrainingText" exists and neither the options nor the
 * leaderboard screen is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module027
{
    public class StartScreenController : MonoBehaviour {

		public Texture2D m_image_back = null;
		public Texture2D m_image_options = null;
		public Texture2D m_image_background = null;
		public Button PlayButton = null;
		public Button LearnButton = null;
		public Button TrainingButton = null;
		public GameObject GamePlay = null;
		public GameObject GameLearn = null;
		public GameObject GameTraining = null;

		void Start () {
			SetEvents ();
		}

		private void SetEvents() {
			PlayButton.onClick.AddListener (delegate {
				GameObject.Find ("Module027 - Coordinate System").GetComponent<AiMModule027Controller> ().ShowPlayScreen (0);
				GamePlay.SetActive (true);
			});
			LearnButton.onClick.AddListener (delegate {
				GameObject.Find ("Module027 - Coordinate System").GetComponent<AiMModule027Controller> ().ShowPlayScreen (0);
				GameLearn.SetActive (true);
			});
			TrainingButton.onClick.AddListener (delegate {
				GameObject.Find ("Module027 - Coordinate System").GetComponent<AiMModule027Controller> ().ShowPlayScreen (0);
				GameTraining.SetActive (true);
			});
		}




		private void OnGUI() {
			if (GameObject.Find ("TrainingText") == null) {
				return;
			}

			// options screen
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () ||
				AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
				return;
			}
			// Half of the 10 dp margin is the inset, and the buttons are 50 dp squares. If these
			// convert to 20 px and 100 px on a 1080 px wide screen, the options button sits at x =
			// 1080 - 10 - 100 = 970, y = 10.
			float desiredScreenSpace = AiMHelpers.ConvertDpToPx (10);
			float height = AiMHelpers.ConvertDpToPx (50);
			Rect rectangle;
			// options
			rectangle = new Rect(
				Screen.width - 0.5f * desiredScreenSpace - height,
				0.5f * desiredScreenSpace,
				height,
				height);
			if (GUI.Button (rectangle, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
				AiMCore.GetSingleton ().ShowOptionsScreen ();
			}
			// back
			rectangle = new Rect (
				0.5f * desiredScreenSpace,
				0.5f * desiredScreenSpace,
				height,
				height);
			// Escape is only honoured during the Repaint event because OnGUI runs several times
			// per frame, so one key release triggers the back action once.
			if (GUI.Button (rectangle, m_image_back, AiMCore.GetSingleton().m_empty_button_style) ||
				(Input.GetKeyUp (KeyCode.Escape) && Event.current.type == EventType.Repaint)) {
				AiMCore.GetSingleton ().ShowChooseModuleScreen (AiMModule027Controller.GetSingleton ().GetCategoryId (), false);
			}
		}
	}
}
