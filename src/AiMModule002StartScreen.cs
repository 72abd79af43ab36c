/*
 * Draws the start menu for module 002 with immediate-mode GUI: a centered square background, the
 * translated module name, a Learn Mode button and five level buttons, which pass 0 and 1 to 5 to
 * ShowPlayScreen, plus options and back image buttons. Levels 2 to 5 stay greyed out until the
 * user data holds a score of at least 1 for the level before. Update and OnGUI both do nothing
 * while the options or leaderboard overlay is showing, so neither the menu nor Escape reacts
 * underneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule002StartScreen : MonoBehaviour
{
    public Texture2D m_image_options;
    public Texture2D m_image_back;

    public Texture2D m_image_background;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            return;

        // Escape goes back to the module chooser for this module's category, the same call the
        // back button makes.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule002Controller.GetSingleton().GetCategoryId(), false);
        }
    }

    void OnGUI()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            return;

        float margin = AiMHelpers.ConvertDpToPx(10);

        // draw background image
        Rect background_rect = new Rect(0.5f * Screen.width - 0.5f * (Screen.height - 2 * margin), margin, Screen.height - 2 * margin, Screen.height - 2 * margin);
        // The rectangle is a square of side Screen.height minus two margins, centered
        // horizontally; on 1920x1080 with a 10 px margin it spans x 430 to 1490.
        GUI.DrawTexture(background_rect, m_image_background, ScaleMode.ScaleToFit);

        // title
        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(50);
        // Font size and alignment are written into the style field held by AiMCore, so they
        // persist there for later drawing.
        AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;

        Rect title_rect = new Rect(0, margin, Screen.width, AiMHelpers.ConvertDpToPx(60));
        GUI.Label(title_rect, AiMModule002Controller.GetSingleton().GetModuleName(), AiMCore.GetSingleton().m_basic_text_style);

        // play learn button
        float play_button_width = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx(250));
        // Buttons are 30% of screen width capped at 250 dp, and 60 dp tall.
        float play_button_height = AiMHelpers.ConvertDpToPx(60);

        // Learn Mode sits just above the vertical center, leaving two margins before the level
        // rows below it.
        Rect play_button_rect = new Rect(0.5f * Screen.width - 0.5f * play_button_width, 0.5f * Screen.height - 2 * margin - play_button_height, play_button_width, play_button_height);
        if (GUI.Button(play_button_rect, AiMTranslator.Translate("Learn Mode"), AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(0);
		}

        // play level 1 button
        Rect play_button_1_rect = new Rect(0.5f * Screen.width - 1.5f * play_button_width - margin, 0.5f * Screen.height + margin, play_button_width, play_button_height);
        // Level 1 is always enabled; levels 1 to 3 form one row just below center, with one margin
        // between neighbouring buttons.
        if (GUI.Button(play_button_1_rect, AiMTranslator.Translate("Play Level ") + "1", AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(1);
		}

        // play level 2 button
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 1) < 1)
        {
            // Level 2 unlocks only once level 1's stored score is at least 1; each later level
            // follows the same rule with the level before it.
            GUI.enabled = false;
        }
        Rect play_button_2_rect = new Rect(0.5f * Screen.width - 0.5f * play_button_width, 0.5f * Screen.height + margin, play_button_width, play_button_height);
        if (GUI.Button(play_button_2_rect, AiMTranslator.Translate("Play Level ") + "2", AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(2);
		}
        // Restores GUI.enabled, which otherwise would also grey out every control drawn after this
        // one.
        GUI.enabled = true;

        // play level 3 button
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 2) < 1)
        {
            GUI.enabled = false;
        }
        Rect play_button_3_rect = new Rect(0.5f * Screen.width + 0.5f * play_button_width + margin, 0.5f * Screen.height + margin, play_button_width, play_button_height);
        if (GUI.Button(play_button_3_rect, AiMTranslator.Translate("Play Level ") + "3", AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(3);
		}
        GUI.enabled = true;

        // play level 4 button
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 3) < 1)
        {
            GUI.enabled = false;
        }
        // Levels 4 and 5 form a second row below, each half a margin from the center so the pair
        // is centered.
        Rect play_button_4_rect = new Rect(0.5f * Screen.width - 1f * play_button_width - 0.5f * margin, 0.5f * Screen.height + 2 * margin + play_button_height, play_button_width, play_button_height);
        if (GUI.Button(play_button_4_rect, AiMTranslator.Translate("Play Level ") + "4", AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(4);
		}
        GUI.enabled = true;

        // play level 5 button
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 4) < 1)
        {
            GUI.enabled = false;
        }
        Rect play_button_5_rect = new Rect(0.5f * Screen.width + 0.5f * margin, 0.5f * Screen.height + 2 * margin + play_button_height, play_button_width, play_button_height);
        if (GUI.Button(play_button_5_rect, AiMTranslator.Translate("Play Level ") + "5", AiMCore.GetSingleton().m_basic_button_style))
        {
			AiMModule002Controller.GetSingleton().ShowPlayScreen(5);
		}
        GUI.enabled = true;

        // option and back button
        float image_button_size = AiMHelpers.ConvertDpToPx(50);
        // Options sits in the top-right corner and back in the top-left, each 50 dp square and
        // inset by half a margin.
        Rect options_button_rect = new Rect(Screen.width - 0.5f * margin - image_button_size, 0.5f * margin, image_button_size, image_button_size);
        if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        Rect back_button_rect = new Rect(0.5f * margin, 0.5f * margin, image_button_size, image_button_size);
        if (GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule002Controller.GetSingleton().GetCategoryId(), false);
        }
    }
}
