/*
 * Draws the module 014 start menu with immediate-mode GUI: a background that covers the screen,
 * the module title, a Learn button, four level buttons, and options and back buttons in the top
 * corners. Each level button is enabled only when the user's stored score for this module reaches
 * its threshold. A click resets the score and clears usedPriklady on the matching play-screen
 * level object, switches the play screen with ShowPlayScreen and prepares that level. The Correct
 * and Wrong answer graphics on the play screen are hidden on every GUI call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module014 {
	public class AiMModule014StartScreen : MonoBehaviour {
		public Texture2D m_image_options = null;
		public Texture2D m_image_back = null;
		public Texture2D m_image_background = null;
		
		public GUIStyle myStyle;
		public GUIStyle myButtonStyle;

        void Start () {
		}

		void Update () {
			// Only returns early; the start screen has no keyboard handling of its own.
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ())
				return;
			

		}

        private void OnGUI()
        {
            // Hides the answer graphics before the options check, so they stay hidden even while
            // the options or leaderboard screen is showing.
            transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
            transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
                return;

            // Base margin of 10 dp converted to pixels; the button positions below are built from
            // multiples of it.
            float marginx = AiMHelpers.ConvertDpToPx(10.0f);

            // background
            float bgheight = Screen.height;
            // Fits the background to the screen height first, keeping the image's aspect ratio.
            float bgwidth = bgheight * m_image_background.width / m_image_background.height;
            // If that is narrower than the screen, fits to width instead, so the image always
            // covers the screen and may overflow on one axis. Example: a 1000x500 image on a
            // 1920x1080 screen gives 2160x1080, which is already wider than the screen, so the
            // height fit stays.
            if (bgwidth < Screen.width){
                bgwidth = Screen.width;
                bgheight = bgwidth * m_image_background.height / m_image_background.width;
            }
            // Centers the rect so any overflow is split evenly on both sides; in the example
            // above, x is 960 - 1080 = -120.
            Rect bgrect = new Rect(0.5f*Screen.width - 0.5f*bgwidth
            , 0.5f*Screen.height - 0.5f*bgheight
            , bgwidth
            , bgheight);
            // The rect already has the image's own ratio, so ScaleToFit draws the image at the
            // rect's full size.
            GUI.DrawTexture(bgrect, m_image_background, ScaleMode.ScaleToFit, true);


            // nastaveni fontu
            AiMCore.GetSingleton ().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx (40f);
			// These settings change the shared style held by AiMCore, not a copy, so they affect
			// every other user of m_basic_text_style.
			AiMCore.GetSingleton ().m_basic_text_style.alignment = TextAnchor.MiddleCenter;

			// Title strip across the full screen width, one margin below the top edge.
			Rect textrect = new Rect (0, marginx, (float)Screen.width, AiMHelpers.ConvertDpToPx(60.0f));
            myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(55.0f);
            GUI.Label (textrect, AiMModule014Controller.GetSingleton().GetModuleName(), myStyle);

			// 30% of the screen width, capped at 500 dp on wide screens.
			float buttonwidth = Mathf.Min (0.3f * Screen.width, AiMHelpers.ConvertDpToPx(500.0f));
			float buttonheight = AiMHelpers.ConvertDpToPx(45.0f);

            // A fresh copy is made on each call, so the font changes here leave the shared button
            // style unchanged.
            GUIStyle mystyle = new GUIStyle(AiMCore.GetSingleton().m_basic_button_style);
            mystyle.fontSize = (int)AiMHelpers.ConvertDpToPx(25.0f);
            mystyle.alignment = TextAnchor.MiddleCenter;

            // Buttons are stacked one button height plus one margin apart. If the height is 45 px
            // and the margin 10 px, the tops sit at center -100, -45, +10, +65 and +120 for Learn
            // and Levels 1 to 4.
            Rect learnButtonRect = new Rect(0.5f * Screen.width - buttonwidth * 0.5f
            , 0.5f*Screen.height - buttonheight*2 - marginx
            , buttonwidth
            , buttonheight);
            // Learn clears Level1's usedPriklady and hides PrikladText, then opens the play screen
            // at -1, which the play screen shows as LearnScreen.
            if (GUI.Button(learnButtonRect, AiMTranslator.Translate("Learn"), mystyle))
            {
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("PrikladText").gameObject.SetActive(false);
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level1.GetComponent<AiMModule014Level1Controller>().usedPriklady.Clear();
                AiMModule014Controller.GetSingleton().ShowPlayScreen(-1);
            }

            // GUI.enabled stays false only for the next button and is set back to true right after
            // it, so each later button is judged on its own threshold. Level 1 needs
            // GetScore(moduleId, 5000) to be at least 1.
            if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 5000) < 1)
            {
                GUI.enabled = false;
            }

            Rect level1ButtonRect = new Rect(0.5f*Screen.width - buttonwidth * 0.5f
				, 0.5f*Screen.height - buttonheight + 0 * marginx
				, buttonwidth
				, buttonheight);
            // The Level 1 button drives the Level2 object, matching the play screen's mapping of
            // level 1 to Level2.
            if (GUI.Button(level1ButtonRect, AiMTranslator.Translate("Level") + " 1", mystyle))
            {
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014Level2Controller>().usedPriklady.Clear();
                AiMModule014Controller.GetSingleton().ShowPlayScreen(1);
                // triesCount is reset after ShowPlayScreen here, but before it for the Level 2 and
                // Level 4 buttons.
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014Level2Controller>().triesCount = 0;
                // The play screen's OnGUI switches this ControlPanel on again whenever bezi is
                // false and the level is not -1.
                transform.parent.Find("Module014PlayScreen/Level1/ControlPanel").gameObject.SetActive(false);
                // When the info panel is toggled, the grid, the problem and the character keep
                // their state. Otherwise all three are restarted and the character's drag is
                // re-enabled.
                if (!transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014InfoPanelController>().toggled)
                {
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014GridDrawer>().restart();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014Level2Controller>().generujPriklad();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014CharacterController>().restart();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level2.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
                    
                }
            }
            GUI.enabled = true;

            // Level 2 needs GetScore(moduleId, 1) to be at least 14; Levels 3 and 4 below use 2
            // and 3 in the same way.
            if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 1) < 14)
            {
                GUI.enabled = false;
            }
			Rect level2ButtonRect = new Rect (0.5f * Screen.width - buttonwidth * 0.5f
				, 0.5f * Screen.height + 1 * marginx
				, buttonwidth
				, buttonheight);
			// Drives Level3 through ShowPlayScreen(2), hides Level2's ControlPanel, and restarts
			// the level unless Level3's info panel is toggled.
			if (GUI.Button (level2ButtonRect, AiMTranslator.Translate("Level") + " 2", mystyle)) {
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014Level3Controller>().triesCount = 0;
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014Level3Controller>().usedPriklady.Clear();
                AiMModule014Controller.GetSingleton().ShowPlayScreen(2);
                transform.parent.Find("Module014PlayScreen/Level2/ControlPanel").gameObject.SetActive(false);
                if (!transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014InfoPanelController>().toggled)
                    {
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014GridDrawer>().restart();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014Level3Controller>().generujPriklad();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014CharacterController>().restart();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level3.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;

                    }
            }

            GUI.enabled = true;

            if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 2) < 14)
            {
                GUI.enabled = false;
            }

            Rect level3ButtonRect = new Rect(0.5f * Screen.width - buttonwidth * 0.5f
           , 0.5f * Screen.height + buttonheight + 2 * marginx
           , buttonwidth
           , buttonheight);
            if (GUI.Button(level3ButtonRect, AiMTranslator.Translate("Level") + " 3", mystyle))
            {
                // cleanUp on Level4 runs first, before its counters are reset and the play screen
                // switches.
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014Level4Controller>().cleanUp();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014Level4Controller>().triesCount = 0;
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014Level4Controller>().usedPriklady.Clear();
                AiMModule014Controller.GetSingleton().ShowPlayScreen(3);
                transform.parent.Find("Module014PlayScreen/Level3/ControlPanel").gameObject.SetActive(false);
                // Level4 reads toggled from an AiMModule014InfoPanelLevel3Controller, and only its
                // grid and problem are restarted; no character reset happens here.
                if (!transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014InfoPanelLevel3Controller>().toggled)
                {
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014GridDrawer>().restart();
                    transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level4.GetComponent<AiMModule014Level4Controller>().generujPriklad();
                }
            }

            GUI.enabled = true;

            if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 3) < 14)
            {
                GUI.enabled = false;
            }


            Rect level4ButtonRect = new Rect(0.5f * Screen.width - buttonwidth * 0.5f
               , 0.5f * Screen.height + 2 * buttonheight + 3 * marginx
               , buttonwidth
               , buttonheight);
            if (GUI.Button(level4ButtonRect, AiMTranslator.Translate("Level") + " 4", mystyle))
            {
                // Unlike the other levels, Level5 always gets a new problem, with no toggled
                // check, and its Wrapper is hidden; the play screen turns the Wrapper back on when
                // withAxis is set.
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level5.GetComponent<AiMModule014Level5Controller>().triesCount = 0;
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level5.GetComponent<AiMModule014Level5Controller>().usedPriklady.Clear();
                AiMModule014Controller.GetSingleton().ShowPlayScreen(4);
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level5.GetComponent<AiMModule014Level5Controller>().generujPriklad();
                transform.parent.GetComponent <AiMModule014Controller>().m_play_screen.GetComponent<AiMModule014PlayScreen>().Level5.transform.Find("Wrapper").gameObject.SetActive(false);
            }

            // Re-enabled before the corner buttons, so options and back work whatever the stored
            // scores are.
            GUI.enabled = true;

            // options button
            float optionsbuttonwidth = AiMHelpers.ConvertDpToPx (50f);
			Rect optionsbuttonrect = new Rect (Screen.width - (0.5f * marginx) - optionsbuttonwidth, (0.5f)*marginx, optionsbuttonwidth, optionsbuttonwidth);
			// Hides the answer graphics again before handing over to the options screen.
			if (GUI.Button (optionsbuttonrect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
                transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
                AiMCore.GetSingleton ().ShowOptionsScreen();
			}

			// LeftButton
			Rect backbuttonrect = new Rect ((0.5f) * marginx, (0.5f) * marginx, optionsbuttonwidth, optionsbuttonwidth);
            transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
            transform.parent.GetComponent<AiMModule014Controller>().m_play_screen.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
            // Back leaves the module and opens the module chooser for this module's category.
            if (GUI.Button (backbuttonrect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
				// vrati se
				AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule014Controller.GetSingleton().GetCategoryId(), false);
			}
		}
	}

}
