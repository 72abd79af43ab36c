/*
 * Switches module 5 between its start, play and end screen objects, keeping at most one of them
 * active at a time. Enabling the component shows the start screen and disabling it hides all
 * three. ShowPlayScreen activates the play screen and then hands it the chosen level. Awake stores
 * the instance in a static field so other scripts can reach it through GetSingleton.
 */
using UnityEngine;

public class AiMModule005Controller : MonoBehaviour, AiMIModule
{
	// common options
	public Texture2D 	m_module_icon;

	// links to screens
	public GameObject 	m_start_screen;
	public GameObject 	m_play_screen;
	public GameObject 	m_end_screen;

	// singleton object
	private static AiMModule005Controller m_singleton = null;
	/// <summary>
	/// Returns null until an instance's Awake has run; if several instances wake, the last one to
	/// do so wins.
	/// </summary>
	public static AiMModule005Controller GetSingleton() {return m_singleton;}

	// unity lifecycle methods
	void Awake()
	{
		m_singleton = this;
	}

	void OnEnable()
	{
		// common
		ShowStartScreen();
	}

	void OnDisable()
	{
		// common
		HideAllScreens();
	}

	void Update()
	{
	}

	// methods implementing AiMIModule interface
	public int GetModuleId()
	{
		// Fixed identifier reported through the AiMIModule interface.
		return 5;
	}
	
	public string GetModuleName()
	{
		return AiMTranslator.Translate("CombiBus");
	}
	
	public Texture2D GetModuleIcon()
	{
		return m_module_icon;
	}

	public int GetCategoryId()
	{
		return 4;
	}

	// screen activation methods
	public void ShowStartScreen()
	{
		HideAllScreens();
		m_start_screen.SetActive(true);
	}

	public void ShowPlayScreen(int level_id)
	{
		HideAllScreens();
		m_play_screen.SetActive(true);
		// Runs after SetActive(true). The play screen object must carry an AiMModule005PlayScreen
		// component, or GetComponent returns null and this call throws.
		m_play_screen.GetComponent<AiMModule005PlayScreen>().SetCurrentLevel(level_id);
	}

	public void ShowEndScreen()
	{
		HideAllScreens();
		m_end_screen.SetActive(true);
	}

	/// <summary>
	/// Each Show method calls this first, which is what leaves only the requested screen active;
	/// all three screen fields must be assigned in the inspector.
	/// </summary>
	void HideAllScreens()
	{
		m_start_screen.SetActive(false);
		m_play_screen.SetActive(false);
		m_end_screen.SetActive(false);
	}
}
