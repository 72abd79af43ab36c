/*
 * Draws back and options buttons over the module's start screen and switches between its start and
 * manual canvases. isManualActive decides where back goes: it leaves the module, or it closes the
 * manual. It also decides which canvas Update brings back once the options screen closes.
 */
using UnityEngine;

namespace Module026
{
	public class Module026StartScreenController : MonoBehaviour
	{
		public Texture2D m_image_back;
		public Texture2D m_image_options;
		public GameObject StartScreenCanvas;
		public GameObject ManualScreenCanvas;
		internal bool isManualActive;

		void OnGUI()
		{
			// No buttons are drawn while the options or leaderboard screen is on top.
			if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			{
				return;
			}

			// Sizes are in density-independent units, so the buttons keep the same physical size
			// on any screen.
			float small_border = AiMHelpers.ConvertDpToPx(10);
			float arrow_size = AiMHelpers.ConvertDpToPx(50);

			// Back button
			Rect pos_back = new Rect(0.5f * small_border, 0.5f * small_border, arrow_size, arrow_size);
			// Escape counts as back only during the Repaint event, so the press is handled once
			// per frame even though OnGUI runs for several events.
			if (GUI.Button(pos_back,
				m_image_back,
				AiMCore.GetSingleton().m_empty_button_style)
				||
				Input.GetKeyUp(KeyCode.Escape) &&
				Event.current.type == EventType.Repaint
				)
			{
				if (!isManualActive)
				{
					AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule026Controller.GetSingleton().GetCategoryId(), false);
				}
				else
				{
					SetManualInactive();
				}
			}

			// Options button
			Rect pos_gear = new Rect(Screen.width - 0.5f * small_border - arrow_size, 0.5f * small_border, arrow_size, arrow_size);
			if (GUI.Button(pos_gear,
				m_image_options,
				AiMCore.GetSingleton().m_empty_button_style))
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
				// Whichever canvas is visible gets hidden behind the options screen; Update
				// restores it later.
				if (!ManualScreenCanvas.activeSelf)
					StartScreenCanvas.SetActive(false);
				else
					ManualScreenCanvas.SetActive(false);
			}
		}

		void Start()
		{
			StartScreenCanvas.SetActive(true);
		}

		void Update()
		{
			if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !StartScreenCanvas.activeSelf && !isManualActive)
			{
				StartScreenCanvas.SetActive(true);
			}
			else if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !StartScreenCanvas.activeSelf && isManualActive)
			{
				ManualScreenCanvas.SetActive(true);
			}
		}

		public void SetManualActive()
		{
			isManualActive = true;
			ManualScreenCanvas.SetActive(true);
			StartScreenCanvas.SetActive(false);
		}

		public void SetManualInactive()
		{
			isManualActive = false;
			ManualScreenCanvas.SetActive(false);
			StartScreenCanvas.SetActive(true);
		}
	}
}
