/*
 * Runs module 3 as four screen objects, of which each Show method leaves exactly one active. The
 * instance is exposed through a static field set in Awake, so GetSingleton returns null before
 * then. Enabling the module opens the start screen, and disabling it hides every screen.
 */
using UnityEngine;

public class AiMModule003Controller : MonoBehaviour, AiMIModule
{
    public Texture2D m_module_icon;

    public GameObject m_start_screen;
    public GameObject m_learn_screen;
    public GameObject m_play_screen;
    public GameObject m_end_screen;

    private static AiMModule003Controller m_singleton = null;

    public static AiMModule003Controller GetSingleton()
    {
        return m_singleton;
    }

    // AiMIModule methods
    private void Awake()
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
    
    public int GetModuleId()
    {
		// Returns 3, the module id used as the score key by the end screen.
		return 3;
	}

    public string GetModuleName()
    {
        return AiMTranslator.Translate("Falling Numbers");
    }

    public Texture2D GetModuleIcon()
    {
        return m_module_icon;
    }

    public int GetCategoryId()
    {
        return 1;
    }

    public void ShowStartScreen()
    {
        HideAllScreens();

        m_start_screen.SetActive(true);
    }

    public void ShowLearnScreen()
    {
        HideAllScreens();

        m_learn_screen.SetActive(true);
        // The learn screen always starts at level 0, while the play screen receives the caller's
        // level.
        m_learn_screen.GetComponent<AiMModule003LearnScreen>().SetCurrentLevel(0);
    }

    public void ShowPlayScreen(int level_id)
    {
        HideAllScreens();

        m_play_screen.SetActive(true);
        m_play_screen.GetComponent<AiMModule003PlayScreen>().SetCurrentLevel(level_id);
    }

    public void ShowEndScreen()
    {
        HideAllScreens();

        m_end_screen.SetActive(true);
    }

    // internal helpers
    void HideAllScreens()
    {
        m_start_screen.SetActive(false);
        m_learn_screen.SetActive(false);
        m_play_screen.SetActive(false);
        m_end_screen.SetActive(false);
    }
}
