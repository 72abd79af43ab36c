/*
 * Draws back and options buttons on the play screen. Back ends the game through
 * GamePlayManagerController.EndGame, which resets scores and destroys the grid, and then returns
 * to the start screen. Options hides both the canvas and the grid, and Update shows them again
 * once the options screen is gone.
 */
using UnityEngine;

namespace Module026
{
	public class PlayScreenController : MonoBehaviour
	{
		public Texture2D m_image_back;
		public Texture2D m_image_options;
		public GameObject PlayScreenCanvas;
		public GameObject GameManagerController;

		void OnGUI()
		{
			if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			{
				return;
			}

			float small_border = AiMHelpers.ConvertDpToPx(10);
			float arrow_size = AiMHelpers.ConvertDpToPx(50);

			// Back button
			Rect pos_back = new Rect(0.5f * small_border, 0.5f * small_border, arrow_size, arrow_size);
			if (GUI.Button(pos_back,
				m_image_back,
				AiMCore.GetSingleton().m_empty_button_style)
				||
				Input.GetKeyUp(KeyCode.Escape) &&
				Event.current.type == EventType.Repaint
				)
			{
				GameManagerController.GetComponent<GamePlayManagerController>().EndGame();
				// EndGame runs first, so the start screen is reached with the game state already
				// cleared.
				AiMModule026Controller.GetSingleton().ShowStartScreen();
			}

			// Options button
			Rect pos_gear = new Rect(Screen.width - 0.5f * small_border - arrow_size, 0.5f * small_border, arrow_size, arrow_size);
			if (GUI.Button(pos_gear, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
				PlayScreenCanvas.SetActive(false);
				GameObject grid = GameManagerController.GetComponent<GamePlayManagerController>().Grid;
				// The grid is a separate object from the canvas, so it has to be hidden on its
				// own.
				grid.SetActive(false);
			}
		}

		void Start()
		{
			PlayScreenCanvas.SetActive(true);
			// Relies on the grid that GamePlayManagerController has already created.
			GameObject grid = GameManagerController.GetComponent<GamePlayManagerController>().Grid;
			grid.SetActive(true);
		}

		void Update()
		{
			if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !PlayScreenCanvas.activeSelf)
			{
				PlayScreenCanvas.SetActive(true);
				GameObject grid = GameManagerController.GetComponent<GamePlayManagerController>().Grid;
				grid.SetActive(true);
			}
		}

	}
}
