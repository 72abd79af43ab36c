/*
 * Runs one module of the app. It registers itself as the static instance, builds a one-pixel
 * background texture, and switches among four screen objects so that at most one is active.
 * Enabling the object shows the start screen and disabling it hides all of them; the learn and
 * play screens receive their level as they are shown. It also turns integers into Roman numerals
 * for the cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class AiMModule001Controller : MonoBehaviour, AiMIModule {
  
  public Texture2D m_module_icon;
  public GameObject m_start_screen;
  public GameObject m_learn_screen;
  public GameObject m_play_screen;
  public GameObject m_end_screen;
  public Color m_background_color;
  private Texture2D m_background_color_texture;

  /// <summary>
  /// Set in Awake, so GetSingleton returns null before that runs.
  /// </summary>
  private static AiMModule001Controller m_singleton = null;
  
  /// <summary>
  /// Values are listed in descending order with subtractive pairs such as 900 and 4, which the
  /// greedy conversion below depends on.
  /// </summary>
  private Dictionary<int, string> NumberRomanDictionary = new Dictionary<int, string>() {
    {1000, "M"},
    {900, "CM"},
    {500, "D"},
    {400, "CD"},
    {100, "C"},
    {90, "XC"},
    {50, "L"},
    {40, "XL"},
    {10, "X"},
    {9, "IX"},
    {5, "V"},
    {4, "IV"},
    {1, "I"},
  };

  // Getter
  public static AiMModule001Controller GetSingleton() {
    return m_singleton;
  }

 	// Use this for early initialization
	void Awake () {
    m_singleton = this;
    // A 1x1 texture with Repeat wrap fills any area with the single background colour; Apply
    // uploads the pixel.
    m_background_color_texture = new Texture2D(1, 1);
    m_background_color_texture.SetPixel(0, 0, m_background_color);
    m_background_color_texture.wrapMode = TextureWrapMode.Repeat;
    m_background_color_texture.Apply();
	}

  // Called when this game object is activated
  void OnEnable() {
    ShowStartScreen();
  }
  
  // Called when this game object is disabled
  void OnDisable() {
    HideAllScreens();
  }

  //
  // Public functions
  //

  // Getter
  public int GetModuleId() {
    return 1;
  }

  // Getter
  public string GetModuleName() {
    return AiMTranslator.Translate("Roman Memo Game");
  }
  
  // Getter
  public Texture2D GetModuleIcon() {
    return m_module_icon;
  }

  // Getter
  public int GetCategoryId() {
    return 1;
  }

  // Getter
  public Texture2D GetBackgroundColorTetxure() {
    return m_background_color_texture;
  }
  
  public void ShowStartScreen() {
    HideAllScreens();
    m_start_screen.SetActive(true);
  }

  public void ShowLearnScreen() {
    HideAllScreens();
    m_learn_screen.SetActive(true);
    // Learning always restarts at level 1.
    m_learn_screen.GetComponent<AiMModule001LearnScreen>().SetCurrentLevel(1);
  }

  public void ShowPlayScreen(int level_id) {
    HideAllScreens();
    m_play_screen.SetActive(true);
    m_play_screen.GetComponent<AiMModule001PlayScreen>().SetCurrentLevel(level_id);
  }
  
  public void ShowEndScreen() {
    HideAllScreens();
    m_end_screen.SetActive(true);
  }

  //
  // Public functions for internal usage
  //

  public string ConvertToRomanNumber(int value) {
    // Greedy: each listed value is appended as long as it still fits. For 1994 this gives M (994
    // left), CM (94), XC (4), IV, so MCMXCIV. Zero or negative input yields an empty string.
    StringBuilder sb = new StringBuilder();
    foreach (KeyValuePair<int, string> pair in NumberRomanDictionary) {
      while (value >= pair.Key) {
        sb.Append(pair.Value);
        value -= pair.Key;
      }
    }
    return sb.ToString();
  }

  //
  // Private functions
  //

  private void HideAllScreens() {
    m_start_screen.SetActive(false);
    m_learn_screen.SetActive(false);
    m_play_screen.SetActive(false);
    m_end_screen.SetActive(false);
  }
}
