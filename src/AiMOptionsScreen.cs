/*
 * Draws the options overlay with immediate-mode GUI every frame: language flags, a sound toggle,
 * and close, logout and exit buttons. Settings go straight to the core singleton, whose shared
 * text style is resized and realigned here before use. The overlay closes by deactivating its own
 * object, from the close button or the Escape key.
 */
using UnityEngine;

public class AiMOptionsScreen : MonoBehaviour {
  public Texture2D m_image_close;
  public Texture2D m_image_flag_en;
  public Texture2D m_image_flag_sk;
  public Texture2D m_image_flag_no;
  public Texture2D m_image_dark_flag_en;
  public Texture2D m_image_dark_flag_sk;
  public Texture2D m_image_dark_flag_no;
  public Texture2D m_image_sound_on;
  public Texture2D m_image_sound_off;
  public GUIStyle m_background_style;

 	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    // Escape closes the overlay the same way the close button does.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      gameObject.SetActive(false);
    }	
	}

  void OnGUI() {
    float outer_margin = AiMHelpers.ConvertDpToPx(10);
  
    // Draw background
    GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, m_background_style);

    // Draw title
    AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(40);    
    // The style is shared with other screens, so its size and alignment are set every frame before
    // drawing.
    AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
    Rect rect;
    rect = new Rect(0, outer_margin, Screen.width, AiMHelpers.ConvertDpToPx(50));
    GUI.Label(rect, AiMTranslator.Translate("Choose your language"),
        AiMCore.GetSingleton().m_basic_text_style);    
        
    // Draw flags
    float texture_size = AiMHelpers.ConvertDpToPx(150);
    // Three flags are centred as a row with one margin between neighbours. The left one starts at
    // centre minus a margin minus 1.5 sizes, the middle at centre minus half a size, and the right
    // at centre plus a margin plus half a size. Their tops sit one margin below the title height.
    rect = new Rect(0.5f*Screen.width - outer_margin - 1.5f*texture_size, rect.height + outer_margin,
        texture_size, texture_size);
    // A dark image marks a language that is not selected; the selected one shows in full colour.
    Texture2D image = m_image_dark_flag_en;
    if (AiMCore.GetSingleton().GetCurrentLanguage().Equals("en")) {
      image = m_image_flag_en;
    }
    if (GUI.Button(rect, image, AiMCore.GetSingleton().m_empty_button_style)) {
      AiMCore.GetSingleton().SetCurrentLanguage("en");
    }
    rect = new Rect(0.5f*Screen.width - 0.5f*texture_size, rect.y,
        texture_size, texture_size);
    image = m_image_dark_flag_sk;
    if (AiMCore.GetSingleton().GetCurrentLanguage().Equals("sk")) {
      image = m_image_flag_sk;
    }
    if (GUI.Button(rect, image, AiMCore.GetSingleton().m_empty_button_style)) {
      AiMCore.GetSingleton().SetCurrentLanguage("sk");
    }           
    rect = new Rect(0.5f*Screen.width + outer_margin + 0.5f*texture_size, rect.y,
        texture_size, texture_size);
    image = m_image_dark_flag_no;
    if (AiMCore.GetSingleton().GetCurrentLanguage().Equals("no")) {
      image = m_image_flag_no;
    }
    if (GUI.Button(rect, image, AiMCore.GetSingleton().m_empty_button_style)) {
      AiMCore.GetSingleton().SetCurrentLanguage("no");
    }                

    // Draw sound on/off button
    Texture2D image_sound = AiMCore.GetSingleton().IsSoundEnabled() ? m_image_sound_on : m_image_sound_off;
    float sound_button_height = AiMHelpers.ConvertDpToPx(80);
    // The width follows the sound-on image's aspect ratio, so both images share one box.
    float sound_button_width = sound_button_height*m_image_sound_on.width/m_image_sound_on.height;
    rect = new Rect(Screen.width - outer_margin - sound_button_width,
        Screen.height - 3*outer_margin - sound_button_height,
        sound_button_width, sound_button_height);
    if (GUI.Button(rect, image_sound, AiMCore.GetSingleton().m_empty_button_style)) {
      AiMCore.GetSingleton().SetSoundEnabled(!AiMCore.GetSingleton().IsSoundEnabled());
    }
    
    // Draw close button
    float close_size = AiMHelpers.ConvertDpToPx(50);
    // The close button sits in the top-right corner, half a margin in from the edges.
    rect = new Rect(Screen.width - 0.5f*outer_margin - close_size, 0.5f*outer_margin, close_size, close_size);
    if (GUI.Button(rect, m_image_close, AiMCore.GetSingleton().m_empty_button_style)) {
      gameObject.SetActive(false);
    }
    
    // Both buttons share a width capped at 28% of the screen, so they fit side by side with one
    // margin on each side of centre.
    float button_width = Mathf.Min(0.28f*Screen.width, AiMHelpers.ConvertDpToPx(250));
    float button_height = AiMHelpers.ConvertDpToPx(60);        
    rect = new Rect(0.5f*Screen.width - button_width - outer_margin,
        Screen.height - 2*outer_margin - button_height, button_width, button_height);        
    if (GUI.Button(rect, AiMTranslator.Translate("Logout"), AiMCore.GetSingleton().m_basic_button_style)) {
      AiMCore.GetSingleton().GetUserData().Logout();
      // Reloads the scene named "scene" after the user data has been logged out.
      Application.LoadLevel("scene");
    }
    
    rect = new Rect(0.5f*Screen.width + outer_margin,
        Screen.height - 2*outer_margin - button_height, button_width, button_height);        
    if (GUI.Button(rect, AiMTranslator.Translate("Exit AiM"), AiMCore.GetSingleton().m_basic_button_style)) {
      Application.Quit();
    }        
  } 
}
