/*
 * Draws this module's start menu with immediate-mode GUI: a background that covers the screen, the
 * module title, two mode buttons, and options and back buttons in the corners. The mode buttons
 * pass play-screen ids 5 and 6, which the play screen maps to its single and multi select views.
 */
using UnityEngine;


namespace Module012
{
  public class AiMModule012StartScreen : MonoBehaviour
  {
    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public Texture2D m_image_background;
    public GUIStyle myStyle;
    public GUIStyle myButtonStyle;
    public Texture2D controller_icon;
    public Texture2D multiplayer_icon;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
      if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;
    }

    //First screen with main menu
    void OnGUI()
    {
      if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;

      float edge_size = AiMHelpers.ConvertDpToPx(10.0f);

      //draw background
      float img_height = Screen.height;
      // Fits the image to screen height first and switches to full width if that leaves side gaps;
      // a 1024x768 image on 1920x1080 first gets 1440 wide, so it becomes 1920 by 1440 and is
      // centred with 180 px cut above and below.
      float img_width = img_height * m_image_background.width / m_image_background.height;
      if (img_width < Screen.width)
      {
        img_width = Screen.width;
        img_height = img_width * m_image_background.height / m_image_background.width;
      }
      Rect background_pos = new Rect(0.5f * Screen.width - 0.5f * img_width, 0.5f * Screen.height - 0.5f * img_height, img_width, img_height);
      GUI.DrawTexture(background_pos, m_image_background, ScaleMode.ScaleToFit);

      //Draw text - module name
      myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(40.0f);
      Rect text_pos = new Rect(0, edge_size, Screen.width, AiMHelpers.ConvertDpToPx(60.0f));
      GUI.Label(text_pos, AiMModule012Controller.GetSingleton().GetModuleName(), myStyle);

      // Button width is 30% of the screen but no more than 500 dp.
      float width = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx(500.0f));
      float height = AiMHelpers.ConvertDpToPx(120.0f);
      // The first button ends exactly at the vertical centre and the second starts one edge below
      // it, both inset four edges from the right.
      Rect lvl_pos = new Rect(Screen.width - width - 4 * edge_size, 0.5f * Screen.height - height, width, height);

      //style for buttons "Hra pre jedneho" and "Hra pre dvoch"
      var level_style = new GUIStyle(AiMCore.GetSingleton().m_basic_button_style);
      level_style.fontSize = (int)AiMHelpers.ConvertDpToPx(25f);
      level_style.alignment = TextAnchor.MiddleCenter;

      //button "Hra pre jedného"
      if (GUI.Button(lvl_pos, AiMTranslator.Translate("Hra pre jedného"), level_style))
      {
        // Id 5 opens the single-player select view on the play screen.
        AiMModule012Controller.GetSingleton().ShowPlayScreen(5);
      }
      Rect bonus_pos = new Rect(Screen.width - width - 4 * edge_size, 0.5f * Screen.height + edge_size, width, height);
      //button "Hra pre dvoch"
      if (GUI.Button(bonus_pos, AiMTranslator.Translate("Hra pre dvoch"), level_style))
      {
        // Id 6 opens the multiplayer select view.
        AiMModule012Controller.GetSingleton().ShowPlayScreen(6);
      }
      GUI.enabled = true;
      float options_button_size = AiMHelpers.ConvertDpToPx(50.0f);


      Rect options_pos = new Rect(Screen.width - 0.5f * edge_size - options_button_size, 0.5f * edge_size, options_button_size, options_button_size);
      if (GUI.Button(options_pos, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
      {
        AiMCore.GetSingleton().ShowOptionsScreen();
      }

      Rect back_pos = new Rect(0.5f * edge_size, 0.5f * edge_size, options_button_size, options_button_size);
      if (GUI.Button(back_pos, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
      {
        // Returns to module selection for this module's category.
        AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule012Controller.GetSingleton().GetCategoryId(), false);
      }
    }
  }
}
