/*
 * Draws the play screen's IMGUI buttons and leads back to the module list. While the host's
 * options or leaderboard screen is visible, OnGUI hides the canvas, camera and tower objects once
 * and draws nothing; when both are closed, it shows them again. The back button or Escape removes
 * the towers and ground, closes the result panel and ends the game before asking AiMCore for the
 * module category screen.
 */
using UnityEngine;

namespace Module029
{
    public class PlayScreenController : MonoBehaviour
    {
			public Texture2D m_image_back;
			public Texture2D m_image_options;
			public GameObject Canvas;
			public GameObject Camera;
			public GameObject MainGamePlay;
			public GameObject Towers;
			public GameObject TowersObject;
			/// <summary>
			/// Records whether HideScreen ran, so the objects are toggled only when visibility
			/// changes rather than on every OnGUI call.
			/// </summary>
			private bool isScreenHide;

			public void PlayGame()
			{
			}

			void OnGUI()
			{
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

				// The buttons are 50 dp squares inset 5 dp from the top corners, with options on
				// the right and back on the left.
				Rect optionsButtonRect = new Rect (Screen.width - (spacing * 0.5f) - buttonSize, spacing * 0.5f, buttonSize, buttonSize);
				if (GUI.Button (optionsButtonRect, m_image_options, AiMCore.GetSingleton ().m_empty_button_style)) {
					AiMCore.GetSingleton ().ShowOptionsScreen ();
				}

				Rect backButtonRect = new Rect (spacing * 0.5f, spacing * 0.5f, buttonSize, buttonSize);

				if (GUI.Button (backButtonRect, m_image_back, AiMCore.GetSingleton ().m_empty_button_style)) {
					BackButtonClick ();
				}
				else if(Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.keyUp)
				{
					BackButtonClick ();
				}



			}

		    public void BackButtonClick()
		    {
				Towers.GetComponent<TowersController> ().DestroyGround ();
				Towers.GetComponent<TowersController> ().DestroyTowers ();
				if (MainGamePlay.GetComponent<MainGameController> ().ResultPanel.activeSelf) 
				{
					MainGamePlay.GetComponent<MainGameController> ().ResultPanel.SetActive (false);
				}
				MainGamePlay.GetComponent<MainGameController> ().EndGame ();
				AiMCore.GetSingleton().ShowChooseModuleScreen(Module029Controller.GetSingleton().GetCategoryId(), false);
		    }


			private void HideScreen()
			{
				Canvas.SetActive (false);
				Camera.SetActive (false);
				TowersObject.SetActive (false);
				isScreenHide = true;
			}

			private void ShowScreen()
			{
				TowersObject.SetActive (true);
				Canvas.SetActive (true);
				Camera.SetActive (true);
				isScreenHide = false;
			}
    }
}
