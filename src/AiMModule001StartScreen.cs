/*
 * Draws the card game's start menu: a colour fill, a cover-fitted background image, the module
 * title, a Learn Mode button, five level buttons and the options and back icons. Level 1 is always
 * playable. Each later level stays disabled until the stored score for the level before it is at
 * least 1, which the play screen's finish window saves when a level is cleared. Escape and the
 * back icon both return to the module list for this category, and input and drawing are skipped
 * while options or leaderboard are visible.
 */
using UnityEngine;

public class AiMModule001StartScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D m_image_background;

	void Start()
	{
	}

	void Update()
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			return;

		if (Input.GetKeyUp(KeyCode.Escape))  {
			AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule001Controller.GetSingleton().GetCategoryId (), false);
		}
	}

	void OnGUI()
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			return;

		float mw = AiMHelpers.ConvertDpToPx(10);

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), AiMModule001Controller.GetSingleton().GetBackgroundColorTetxure(), ScaleMode.StretchToFill);
		
		float h = Screen.height;
		// A 1024x768 image on 1920x1080 first gets w = 1440, which falls short of the screen, so
		// it becomes 1920 by 1440 and is centred, overflowing by 180 px above and below.
		float w = h * m_image_background.width / m_image_background.height;
		if (w < Screen.width)
		{
			w = Screen.width;
			h = w * m_image_background.height / m_image_background.width;
		}
		
		Rect r0 = new Rect(0.5f * Screen.width - 0.5f * w, 0.5f * Screen.height - 0.5f * h, w, h);
		GUI.DrawTexture(r0, m_image_background, ScaleMode.ScaleAndCrop, true);

		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(40);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
		Rect r1 = new Rect(0, mw, Screen.width, AiMHelpers.ConvertDpToPx(60));
		GUI.Label(r1, AiMModule001Controller.GetSingleton().GetModuleName(), AiMCore.GetSingleton().m_basic_text_style);

		// Buttons are 30% of the screen width, capped at 250 dp.
		float bw = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx(250));
		float bh = AiMHelpers.ConvertDpToPx(60);
		Rect r2 = new Rect(0.5f * Screen.width - 0.5f * bw, 0.5f * Screen.height - 2 * mw - bh, bw, bh);
		if (GUI.Button(r2, AiMTranslator.Translate("Learn Mode"), AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowLearnScreen();
		
		// Levels 1 to 3 form a row just below the centre with gaps of mw; levels 4 and 5 form a
		// second row centred beneath it.
		Rect r3 = new Rect(0.5f * Screen.width - 1.5f * bw - mw, 0.5f * Screen.height + mw, bw, bh);
		if (GUI.Button(r3, AiMTranslator.Translate("Play Level ") + "1", AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowPlayScreen(1);
		// GUI.enabled greys out and blocks the next button. It is set back to true after each
		// button so the lock applies to that button only.
		if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 1) < 1)
			GUI.enabled = false;
		Rect r4 = new Rect(0.5f * Screen.width - 0.5f * bw, 0.5f * Screen.height + mw, bw, bh);
		if (GUI.Button(r4, AiMTranslator.Translate("Play Level ") + "2", AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowPlayScreen(2);
		GUI.enabled = true;

		if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 2) < 1)
			GUI.enabled = false;
		Rect r5 = new Rect(0.5f * Screen.width + 0.5f * bw + mw, 0.5f * Screen.height + mw, bw, bh);
		if (GUI.Button(r5, AiMTranslator.Translate("Play Level ") + "3", AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowPlayScreen(3);
		GUI.enabled = true;
		if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 3) < 1)
			GUI.enabled = false;
		Rect r6 = new Rect(0.5f * Screen.width - bw - 0.5f * mw, 0.5f * Screen.height + 2 * mw + bh, bw, bh);
		if (GUI.Button(r6, AiMTranslator.Translate("Play Level ") + "4", AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowPlayScreen(4);
		GUI.enabled = true;
		if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 4) < 1)
			GUI.enabled = false;
		Rect r7 = new Rect(0.5f * Screen.width + 0.5f * mw, 0.5f * Screen.height + 2 * mw + bh, bw, bh);
		if (GUI.Button(r7, AiMTranslator.Translate("Play Level ") + "5", AiMCore.GetSingleton().m_basic_button_style))
			AiMModule001Controller.GetSingleton().ShowPlayScreen(5);
		GUI.enabled = true;

		float mbw = AiMHelpers.ConvertDpToPx(50);
		Rect r9 = new Rect(Screen.width - 0.5f * mw - mbw, 0.5f * mw, mbw, mbw);
		if (GUI.Button(r9, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
			AiMCore.GetSingleton().ShowOptionsScreen();
		Rect r10 = new Rect(0.5f * mw, 0.5f * mw, mbw, mbw);
		if (GUI.Button(r10, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
			AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule001Controller.GetSingleton().GetCategoryId (), false);
	}
}
