/*
 * Draws the start menu for the AiMModule005Controller module with immediate-mode GUI: a centred
 * background image, the module name, six level buttons, and options and back buttons. Update and
 * OnGUI both do nothing while the options or leaderboard overlay is visible, so that overlay alone
 * gets input and drawing. Each level button after the first stays greyed out until the previous
 * level has a stored score of at least 1. A click passes the level number to the controller's
 * ShowPlayScreen, while Escape and the back button both return to the module chooser for the
 * module's category.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule005StartScreen : MonoBehaviour {

    // Reference to the images
    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public Texture2D m_image_background;


    void Start() {
    }

    void Update() {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
            return;
        }
        // Check for Android back button
        if (Input.GetKeyUp(KeyCode.Escape)) {
            // Goes to the same place as the back button drawn at the end of OnGUI: the chooser for
            // this module's category, with false as the second argument.
            AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule005Controller.GetSingleton().GetCategoryId(), false);
        }
    }
    
    void OnGUI() {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
            return;
        }
        float padding = AiMHelpers.ConvertDpToPx(10);

        // A square of side Screen.height - 2*padding, inset by padding from the top and centred
        // horizontally; e.g. on a 1000x600 screen with padding 10 it spans x 210 to 790 and y 10
        // to 590, and ScaleToFit keeps the texture's aspect inside it.
        Rect image_rect = new Rect(0.5f * Screen.width - 0.5f * (Screen.height - 2 * padding), padding, Screen.height - 2 * padding, Screen.height - 2 * padding);
        GUI.DrawTexture(image_rect, m_image_background, ScaleMode.ScaleToFit);

        // Draw the title
        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(50);
        // The style object is shared through AiMCore, so this font size and centred alignment stay
        // set on it for any later use of m_basic_text_style until something changes them.
        AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
        Rect title_rect = new Rect(0, padding, Screen.width, AiMHelpers.ConvertDpToPx(60));
        GUI.Label(title_rect, AiMModule005Controller.GetSingleton().GetModuleName(), AiMCore.GetSingleton().m_basic_text_style);

        // Buttons take 30% of the screen width, capped at 250 dp, so three buttons plus two
        // padding gaps fit in the top row.
        float button_width = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx(250));
        // Levels 1 to 3 form a row ending padding/2 above the vertical centre, 4 and 5 a row
        // starting padding/2 below it, and the sixth button sits alone in a third row; e.g. with
        // button_width 250 and padding 10 on a 1000 px wide screen, the top row's left edges are
        // 115, 375 and 635, leaving 10 px gaps.
        float button_height = AiMHelpers.ConvertDpToPx(60);

        // Draw the button for level 1
        Rect button_rect = new Rect(0.5f * Screen.width - 1.5f * button_width - padding, 0.5f * Screen.height - 0.5f * padding - button_height, button_width, button_height);

        // Play Level 1
        if(GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "1", AiMCore.GetSingleton().m_basic_button_style)) {
            // Level 1 has no score check, so it is always clickable.
            AiMModule005Controller.GetSingleton().ShowPlayScreen(1);
        }

        // Play Level 2
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 1) < 1) {
            // Level 2 unlocks only when this module's stored score for level 1 is at least 1;
            // GUI.enabled = false draws the next button greyed and makes it ignore clicks.
            GUI.enabled = false;
        }
        button_rect = new Rect(0.5f * Screen.width - 0.5f * button_width, 0.5f * Screen.height - 0.5f * padding - button_height, button_width, button_height);
        if(GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "2", AiMCore.GetSingleton().m_basic_button_style)) {
            AiMModule005Controller.GetSingleton().ShowPlayScreen(2);
        }
        // Restoring GUI.enabled right after each button keeps a locked level from disabling the
        // buttons that follow, including options and back.
        GUI.enabled = true;

        // Play Level 3
        if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 2) < 1) {
            // Same pattern as level 2: each level n checks the score stored for level n-1.
            GUI.enabled = false;
        }
        button_rect = new Rect(0.5f * Screen.width + 0.5f * button_width + padding, 0.5f * Screen.height - 0.5f * padding - button_height, button_width, button_height);
        if (GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "3", AiMCore.GetSingleton().m_basic_button_style)) {
            AiMModule005Controller.GetSingleton().ShowPlayScreen(3);
        }
        GUI.enabled = true;

        // Play Level 4
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 3) < 1) {
            GUI.enabled = false;
        }
        // The second row has two buttons either side of the centre, one padding apart: the left
        // one's edge is at centre - button_width - padding/2 and the right one starts at centre +
        // padding/2.
        button_rect = new Rect(0.5f * Screen.width - button_width - 0.5f * padding, 0.5f * Screen.height + 0.5f * padding, button_width, button_height);
        if (GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "4", AiMCore.GetSingleton().m_basic_button_style)) {
            AiMModule005Controller.GetSingleton().ShowPlayScreen(4);
        }
        GUI.enabled = true;

        // Play Level 5
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 4) < 1) {
            GUI.enabled = false;
        }
        button_rect = new Rect(0.5f * Screen.width + 0.5f * padding, 0.5f * Screen.height + 0.5f * padding, button_width, button_height);
        if (GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "5", AiMCore.GetSingleton().m_basic_button_style)) {
            AiMModule005Controller.GetSingleton().ShowPlayScreen(5);
        }
        GUI.enabled = true;
        
        // Play Level 6
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 5) < 1) {
            GUI.enabled = false;
        }
        // Centred horizontally, one padding below the second row.
        button_rect = new Rect(0.5f * Screen.width - 0.5f * button_width, 0.5f * Screen.height + padding + button_height, button_width, button_height);
        // The label shows ??? instead of a number, though a click still asks for level 6.
        if (GUI.Button(button_rect, AiMTranslator.Translate("Play Level ") + "???", AiMCore.GetSingleton().m_basic_button_style)) {
            AiMModule005Controller.GetSingleton().ShowPlayScreen(6);
        }
        GUI.enabled = true;



        // Render options button
        float size = AiMHelpers.ConvertDpToPx(50);
        // Top-right corner, padding/2 from the edges, 50 dp square; the back button mirrors it in
        // the top-left corner.
        Rect options_rect = new Rect(Screen.width - 0.5f * padding - size, 0.5f * padding, size, size);
        if(GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
            // Once the options overlay is visible, both Update and OnGUI here return early on
            // their next call.
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        // Render back button
        Rect back_rect = new Rect(0.5f * padding, 0.5f * padding, size, size);
        if (GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule005Controller.GetSingleton().GetCategoryId(), false);
        }
    }
}
