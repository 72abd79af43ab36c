/*
 * Switches module 7 between its start, play and end screens and exposes its id, translated name,
 * icon and category through AiMIModule. Its static instance is set by Awake to the most recently
 * awakened controller.
 */
using UnityEngine;

public class AiMModule007Controller : MonoBehaviour, AiMIModule {

	// Connection to the scene objects
	public Texture2D m_module_icon;
	public GameObject m_start_screen;
	public GameObject m_play_screen;
	public GameObject m_end_screen;

	// Singleton instance of AiMModule007Controller
	private static AiMModule007Controller m_singleton = null;

	// Generating methods for singleton
	public static AiMModule007Controller GetSingleton(){ return m_singleton; }

	// Setup of singleton
	void Awake(){ m_singleton = this; }
	/// <summary>
	/// Enabling the module always starts on the start screen, and disabling it hides every screen.
	/// </summary>
	void OnEnable(){ ShowStartScreen(); }
	void OnDisable(){ HideAllScreens(); }

	/* AiMIModule implementations */
	public int GetModuleId(){ return 7; }
	public string GetModuleName(){ return AiMTranslator.Translate("Fraction Action"); }
	public Texture2D GetModuleIcon(){ return m_module_icon; }
	public int GetCategoryId(){ return 1; }

	/* Screens visibility */
	public void ShowStartScreen(){ HideAllScreens(); m_start_screen.SetActive(true); }
	/// <summary>
	/// The level is handed to the play screen only after the other screens are hidden and the play
	/// screen is activated.
	/// </summary>
	public void ShowPlayScreen(int level_id){ HideAllScreens(); m_play_screen.SetActive(true); 
											  m_play_screen.GetComponent<AiMModule007PlayScreen>().SetCurrentLevel(level_id); }
	public void ShowEndScreen(){ HideAllScreens(); m_end_screen.SetActive(true); }
	private void HideAllScreens()
	{
		m_start_screen.SetActive(false);
		m_play_screen.SetActive(false);
		m_end_screen.SetActive(false);
	}

}
