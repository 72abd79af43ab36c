/*
 * Draws the module's start menu with immediate-mode GUI: a background scaled to cover the screen,
 * the module title, four buttons that open the play screen at fixed level ids, and the options and
 * back icons. While toggled is true, the title and the four buttons are skipped but both icons
 * stay. Nothing is drawn while the core reports the options or leaderboard screen as visible.
 */
using UnityEngine;

namespace Module013
{
    public class AiMModule013StartScreen : MonoBehaviour {


        public Texture2D m_image_options;
        public Texture2D m_image_back;
        public Texture2D m_image_background;
        public GUIStyle myStyle;
        public GUIStyle myButtonStyle;
        /// <summary>
        /// AiMModule014InfoController.toggleEverything keeps this flag equal to its own toggled
        /// flag. True hides the title and the level buttons.
        /// </summary>
        public bool toggled;
        // Use this for initialization
            
        void Start () {
	
        }
	
	    // Update is called once per frame
        void Update() {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                return;
            }
        }

        void OnGUI() {

            // Skips every control, including the background, while an overlay screen is open.
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                return;
            }

            float m_margin = AiMHelpers.ConvertDpToPx(10.0f);

            //Start Background    
            float m_image_height = Screen.height;
            // Cover scaling first fits the image to the screen height, keeping the texture's
            // aspect ratio. If that leaves the width short, it fits to the width instead. For
            // example, a 1000×500 texture gives 1200×600 on an 800×600 screen, but 1600×800 on a
            // 1600×600 screen.
            float m_image_width = m_image_height * m_image_background.width / m_image_background.height;

            if (m_image_width < Screen.width)
            {
                m_image_width = Screen.width;
                m_image_height = m_image_width * m_image_background.height / m_image_background.width;
            }

            // Centering the rect makes x or y negative when the image overflows, so the overflow
            // is cropped equally on both sides.
            Rect rect_background = new Rect(0.5f * Screen.width - 0.5f * m_image_width, 0.5f * Screen.height - 0.5f * m_image_height, m_image_width, m_image_height);
            GUI.DrawTexture(rect_background, m_image_background, ScaleMode.ScaleAndCrop, true);
            //End Background


            myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(40.0f);
            // The title row is a full-width strip 60 dp tall, one margin below the top.
            Rect m_rect = new Rect(0.0f, m_margin, Screen.width, AiMHelpers.ConvertDpToPx(60.0f));
            
            if (!toggled)
            {
                GUI.Label(m_rect, AiMModule013Controller.GetSingleton().GetModuleName(), myStyle);

                //real UI + click
                float m_button_width = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx(500.0f));
                float m_button_height = AiMHelpers.ConvertDpToPx(50.0f);

                // Copying the core's basic style lets the font size and alignment change without
                // altering the shared style.
                GUIStyle myButtonStyle123 = new GUIStyle(AiMCore.GetSingleton().m_basic_button_style);
                myButtonStyle123.fontSize = (int)AiMHelpers.ConvertDpToPx(30.0f);
                myButtonStyle123.alignment = TextAnchor.MiddleCenter;

                // The four buttons have their tops at center − 2h, center − h + m, center + 2m and
                // center + h + 3m. With h = 50, m = 10 and a 600 px screen, that gives 200, 260,
                // 320 and 380, leaving a 10 px gap between buttons.
                Rect m_button_1_rect = new Rect(0.5f * Screen.width - m_button_width * 0.5f, 0.5f * Screen.height - 2.0f * m_button_height, m_button_width, m_button_height);
                if (GUI.Button(m_button_1_rect, AiMTranslator.Translate("Návod"), myButtonStyle123))
                {
                    // Play screen id 0 is the tutorial.
                    AiMModule013Controller.GetSingleton().ShowPlayScreen(0);
                }

                Rect m_button_2_rect = new Rect(0.5f * Screen.width - m_button_width * 0.5f, 0.5f * Screen.height - m_button_height + m_margin, m_button_width, m_button_height);
                if (GUI.Button(m_button_2_rect, AiMTranslator.Translate("Level 1"), myButtonStyle123))
                {
                    // With integer arguments Random.Range excludes the maximum, so this picks
                    // level 4, 5 or 6.
                    AiMModule013Controller.GetSingleton().ShowPlayScreen(Random.Range(4, 7));
                }

                Rect m_button_3_rect = new Rect(0.5f * Screen.width - m_button_width * 0.5f, 0.5f * Screen.height + 2 * m_margin, m_button_width, m_button_height);
                if (GUI.Button(m_button_3_rect, AiMTranslator.Translate("Level 2"), myButtonStyle123))
                {
                    // The button labelled "Level 2" opens level id 7.
                    AiMModule013Controller.GetSingleton().ShowPlayScreen(7);
                }
                Rect m_button_4_rect = new Rect(0.5f * Screen.width - m_button_width * 0.5f, 0.5f * Screen.height + m_button_height + 3 * m_margin, m_button_width, m_button_height);
                if (GUI.Button(m_button_4_rect, AiMTranslator.Translate("Level 3"), myButtonStyle123))
                {
                    // The button labelled "Level 3" opens level id 1.
                    AiMModule013Controller.GetSingleton().ShowPlayScreen(1);
                }

                // Nothing in this method sets GUI.enabled to false, so this only ensures the icons
                // below stay interactive.
                GUI.enabled = true;
            }

            float m_button_size = AiMHelpers.ConvertDpToPx(50.0f);
            Rect m_button_rect = new Rect(Screen.width - m_margin * 0.5f - m_button_size, m_margin * 0.5f, m_button_size, m_button_size);
            // The options and back icons are drawn even while toggled hides the menu.
            if (GUI.Button(m_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
            }

            // Back button
            Rect m_button_back_rect = new Rect(0.5f * m_margin, 0.5f * m_margin, m_button_size, m_button_size);
            if (GUI.Button(m_button_back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
            {
                // Leaves the module for the core's module chooser, passing this module's category
                // id.
                AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule013Controller.GetSingleton().GetCategoryId(), false);
            }
        }
    }
}
