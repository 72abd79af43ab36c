/*
 * Draws the start screen's IMGUI options and back buttons. While the host's options or leaderboard
 * screen is visible, it hides its canvas and camera once and draws nothing, and it restores them
 * when both close. PlayGame switches the module to its play screen and starts the game through
 * MainGameController.
 */
using UnityEngine;

namespace Module029
{
    public class StartScreenController : MonoBehaviour
    {
			public Texture2D m_image_back;
			public Texture2D m_image_options;
			public GameObject GamePlay;
			public GameObject Camera;
			public GameObject Canvas;
			private bool isScreenHide;

			public  void PlayGame()
			{
				// The module is found by its scene object name, so this lookup depends on that
				// exact name.
				GameObject.Find ("Module029 - Building Houses 2").GetComponent<Module029Controller> ().ShowPlayScreen (0);
				GamePlay.GetComponent<MainGameController> ().PlayGame ();
			}

			public void LearnGame()
			{
			}

			void OnGUI() {

				if ((AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ())) 
				{
					if (isScreenHide == false) {
						HideScreen ();
					}
					return;
				}
				if (isScreenHide) {
					ShowScreen ();
				}

				float spacing = AiMHelpers.ConvertDpToPx (10.0f);
				float buttonSize = AiMHelpers.ConvertDpToPx (50.0f);

				Rect optionsButtonRect = new Rect (Screen.width - (spacing * 0.5f) - buttonSize, spacing * 0.5f, buttonSize, buttonSize);
				if (GUI.Button (optionsButtonRect, m_image_options, AiMCore.GetSingleton ().m_empty_button_style)) {
					AiMCore.GetSingleton ().ShowOptionsScreen ();
				}

				Rect backButtonRect = new Rect (spacing * 0.5f, spacing * 0.5f, buttonSize, buttonSize);
				// && binds tighter than ||, so Escape counts only on its key-up event, while a
				// button click counts on its own.
				if (GUI.Button (backButtonRect, m_image_back, AiMCore.GetSingleton ().m_empty_button_style) || Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.keyUp) 
				{
					AiMCore.GetSingleton ().ShowChooseModuleScreen (Module029Controller.GetSingleton ().GetCategoryId (), false);
				}
			}

			private void HideScreen()
			{
				Canvas.SetActive (false);
				Camera.SetActive (false);
				isScreenHide = true;
			}

			private void ShowScreen()
			{
				Canvas.SetActive (true);
				Camera.SetActive (true);
				isScreenHide = false;
			}
    }
}
