/*
 * Switches the module between its start, learn, play and end screens by hiding all four and then
 * activating one. It also reports the module's id, translated name, icon and category. Awake
 * stores the instance in a static field that other scripts read through GetSingleton, so the
 * instance that awoke last is the one returned. Enabling the object always opens the start screen,
 * and disabling it hides every screen.
 */
using UnityEngine;

public class AiMModule033Controller : MonoBehaviour, AiMIModule {

    public Texture2D m_module_icon;

    public GameObject m_start_screen;
    public GameObject m_learn_screen;
    public GameObject m_play_screen;
    public GameObject m_end_screen;

    /// <summary>
    /// Stays null until some instance's Awake has run, so GetSingleton returns null before that.
    /// </summary>
    private static AiMModule033Controller m_singleton = null;
    
    public static AiMModule033Controller GetSingleton()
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
    
    public int GetModuleId()
    {
        return 33;
    }

    public string GetModuleName()
    {
        return AiMTranslator.Translate("Logibum");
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
        HideAllScreens();
        m_start_screen.SetActive(true);
    }

    /// <summary>
    /// Level 1 opens the learn screen, which takes no level argument. Every other id opens the play
    /// screen and passes the id through, so level 3, for example, reaches the play screen as
    /// SetCurrentLevel(3).
    /// </summary>
    public void ShowPlayScreen(int level_id)
    {
        HideAllScreens();
        if (level_id == 1)
        {
            m_learn_screen.SetActive(true);
            m_learn_screen.GetComponent<AiMModule033LearnScreen>().SetCurrentLevel();
        }
        else
        {
            m_play_screen.SetActive(true);
            m_play_screen.GetComponent<AiMModule033PlayScreen>().SetCurrentLevel(level_id);
        }
    }
    
    public void ShowEndScreen()
    {
        HideAllScreens();
        m_end_screen.SetActive(true);
    }

    /// <summary>
    /// Requires all four screen references to be assigned. A missing one throws here and stops
    /// every Show method.
    /// </summary>
    private void HideAllScreens()
    {
        m_start_screen.SetActive(false);
        m_learn_screen.SetActive(false);
        m_play_screen.SetActive(false);
        m_end_screen.SetActive(false);
    }
}
