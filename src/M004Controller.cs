/*
 * Acts as the module 4 controller behind AiMIModule, keeping a static singleton set in Awake. Each
 * screen switch deactivates all three screens before activating one. Enabling the module shows the
 * start screen and disabling it hides all screens. ShowPlayScreen activates the play screen before
 * passing it the chosen level.
 */
using UnityEngine;
using UnityEngine.UI;

public class M004Controller : MonoBehaviour, AiMIModule
{
	public Texture2D	m_module_icon;
	public GameObject 	m_start_screen;
	public GameObject	m_play_screen;
	public GameObject	m_end_screen;


	/// <summary>
	/// Stays null until Awake runs; the last instance to wake replaces any earlier one.
	/// </summary>
	private static M004Controller m_singleton = null;
	public static M004Controller GetSingleton()
	{
		return m_singleton;
	}


	void Awake()
	{
		m_singleton = this;
	}


	void OnEnable()
	{
		ShowStartScreen();
	}


	void OnDisable()
	{
		HideAllScreens();
	}


	// implementation of AiMIModule
	public int GetModuleId()
	{
		return 4;
	}
	public string GetModuleName()
	{
		return AiMTranslator.Translate("Algeban");
	}
	public Texture2D GetModuleIcon()
	{
		return m_module_icon;
	}
	public int GetCategoryId()
	{
		return 2;
	}


	// called when start screen should be shown
	public void ShowStartScreen()
	{
		HideAllScreens();
		m_start_screen.SetActive(true);
	}


	public void ShowPlayScreen(int level_id)
	{
		HideAllScreens();
		m_play_screen.SetActive(true);
		m_play_screen.GetComponent<M004PlayScreen>().SetCurrentLevel(level_id, true);
	}


	public void ShowEndScreen()
	{
		HideAllScreens();
		m_end_screen.SetActive(true);
	}


	private void HideAllScreens()
	{
		m_start_screen.SetActive(false);
		m_play_screen.SetActive(false);
		m_end_screen.SetActive(false);
	}
}
