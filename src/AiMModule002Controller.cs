/*
 * Switches the second module between its start, play and end screens, keeping at most one active.
 * It reports fixed id 2, category 2 and a translated name, and exposes itself as a singleton set
 * in Awake. ShowPlayScreen activates the play screen before passing it the level. Enabling this
 * object shows the start screen, and disabling it hides all three.
 */
using UnityEngine;

public class AiMModule002Controller : MonoBehaviour, AiMIModule
{
	public Texture2D m_module_icon;
	public GameObject m_start_screen;
	public GameObject m_play_screen;
	public GameObject m_end_screen;

	private static AiMModule002Controller m_singleton = null;
	public static AiMModule002Controller GetSingleton()
	{
		return m_singleton;
	}

	private void Awake()
	{
		// The last instance to wake becomes the singleton.
		m_singleton = this;
	}

	void OnEnable()
	{
		ShowStartScreen();
	}

	void OnDisable()
	{
		HideAllScreens ();
	}

	void Update()
	{
	}

	public int GetModuleId()
	{
		return 2;
	}

	public string GetModuleName()
	{
		return AiMTranslator.Translate("Lucky Hockey");
	}

	public Texture2D GetModuleIcon()
	{
		return m_module_icon;
	}

	public int GetCategoryId()
	{
		return 2;
	}

	public void ShowStartScreen()
	{
		HideAllScreens ();
		m_start_screen.SetActive (true);
	}

	public void ShowPlayScreen(int level_id)
	{
		HideAllScreens ();
		m_play_screen.SetActive (true);
		m_play_screen.GetComponent<AiMModule002PlayScreen> ().SetCurrentLevel (level_id);
	}

	public void ShowEndScreen()
	{
		HideAllScreens ();
		m_end_screen.SetActive (true);
	}

	private void HideAllScreens()
	{
		m_start_screen.SetActive (false);
		m_play_screen.SetActive (false);
		m_end_screen.SetActive (false);
	}
}
