/*
 * Shows a splash screen with logos, a web address and a blinking prompt, drawn with immediate-mode
 * GUI every frame. Releasing the primary mouse button moves on to the categories screen. It
 * changes the core's shared text style while drawing and restores that style's opacity before
 * leaving.
 */
using UnityEngine;

public class AiMWelcomeScreen : MonoBehaviour {
  public Texture2D m_logo_aim;
  public Texture2D m_logo_eea;
  public Texture2D m_logo_slovakia;
  public Texture2D m_logo_symetix;
  public Texture2D m_logo_hist;

 	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    // OnGUI leaves the shared text style blinking, so its alpha is reset to 1 before other screens
    // use it.
    if (Input.GetMouseButtonUp(0)) {
      Color tmp_color = AiMCore.GetSingleton().m_basic_text_style.normal.textColor;
      tmp_color.a = 1;
      AiMCore.GetSingleton().m_basic_text_style.normal.textColor = tmp_color;      
      AiMCore.GetSingleton().ShowCategoriesScreen();            
    }
	}

  void OnGUI() {
    float outer_margin = AiMHelpers.ConvertDpToPx(20);
    // Logo project aim    
    float logo_aim_width = 0.5f*Screen.width;
    // The logo is half the screen wide, with its height kept to the image's aspect ratio, and is
    // centred one margin below the top.
    float logo_aim_height = m_logo_aim.height*logo_aim_width/m_logo_aim.width;
    Rect rect_logo_aim = new Rect(0.5f*Screen.width - 0.5f*logo_aim_width, outer_margin, logo_aim_width, logo_aim_height);        
    GUI.DrawTexture(rect_logo_aim, m_logo_aim, ScaleMode.ScaleToFit);

    // Logo EEA Grants
    float logo_conf_height = AiMHelpers.ConvertDpToPx(60);
    // The bottom-row logos share a 60 dp height, and each width follows its image's aspect ratio.
    float logo_eea_width = m_logo_eea.width*logo_conf_height/m_logo_eea.height;
    Rect rect_logo_eea = new Rect(outer_margin, Screen.height - outer_margin - logo_conf_height, logo_eea_width, logo_conf_height);
    GUI.DrawTexture(rect_logo_eea, m_logo_eea, ScaleMode.ScaleToFit);
    
    // Logo Slovakia
    float logo_slovakia_height = logo_conf_height;
    float logo_slovakia_width = m_logo_slovakia.width*logo_slovakia_height/m_logo_slovakia.height;
    Rect rect_logo_slovakia = new Rect(outer_margin + logo_eea_width + outer_margin, Screen.height - outer_margin -
        logo_slovakia_height, logo_slovakia_width, logo_slovakia_height);
    GUI.DrawTexture(rect_logo_slovakia, m_logo_slovakia, ScaleMode.ScaleToFit);
    
    // Logo SYMETIX
    float logo_symetix_height = logo_conf_height;
    float logo_symetix_width = m_logo_symetix.width*logo_symetix_height/m_logo_symetix.height;
    // Each logo starts at the sum of the widths before it plus one margin per gap, measured from
    // the left edge.
    Rect rect_logo_symetix = new Rect(outer_margin + logo_eea_width + outer_margin + logo_slovakia_width +
        outer_margin, Screen.height - outer_margin - logo_symetix_height, logo_symetix_width, logo_symetix_height);
    GUI.DrawTexture(rect_logo_symetix, m_logo_symetix, ScaleMode.ScaleToFit);
    
    // Logo HIST
    float logo_hist_height = logo_conf_height;
    float logo_hist_width = m_logo_hist.width*logo_hist_height/m_logo_hist.height;
    Rect rect_logo_hist = new Rect(outer_margin + logo_eea_width + outer_margin + logo_slovakia_width +
        outer_margin + logo_symetix_width + outer_margin, Screen.height - outer_margin - logo_hist_height,
        logo_hist_width, logo_hist_height);
    GUI.DrawTexture(rect_logo_hist, m_logo_hist, ScaleMode.ScaleToFit);
    
    // Web link
    AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(25);    
    AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
    AiMCore.GetSingleton().m_basic_text_style.normal.textColor = new Color(0, 0, 1);
    // The web text sits in a 220 dp box at the bottom right, level with the logo row, drawn in
    // blue.
    Rect rect_web_text = new Rect(Screen.width - outer_margin - AiMHelpers.ConvertDpToPx(220),
        Screen.height - outer_margin - logo_hist_height, AiMHelpers.ConvertDpToPx(220), logo_hist_height);
    GUI.Label(rect_web_text, "www.math-apps.example", AiMCore.GetSingleton().m_basic_text_style);    
    
    // Blink text label
    AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(60);
    AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
    Color tmp_color = Color.black;
    // Alpha is a sawtooth with a 0.7 s period that maps the fractional part of time/0.7 onto
    // 0.2..1.0; e.g. t = 1.05 s gives 1.5, a fraction of 0.5 and an alpha of 0.6.
    tmp_color.a = 0.2f + 0.8f*(Time.time/0.7f - Mathf.Floor(Time.time/0.7f));
    AiMCore.GetSingleton().m_basic_text_style.normal.textColor = tmp_color;
    // The prompt band is 70 dp tall and starts 20 dp above screen centre.
    Rect rect = new Rect(0, 0.5f*Screen.height - AiMHelpers.ConvertDpToPx(20), Screen.width,
        AiMHelpers.ConvertDpToPx(70));
    GUI.Label(rect, AiMTranslator.Translate("Click to Continue"), AiMCore.GetSingleton().m_basic_text_style);
  }
}
