/*
 * Controls a module by keeping a static reference to itself and switching between its start and
 * play screens, so only one of them is active at a time. Enabling the controller shows the start
 * screen, and disabling it hides both. The play screen is given its level only when it is opened.
 * The module's id, category, translated name and icon are returned as fixed values or assigned
 * fields.
 */
using UnityEngine;

// Controller for AiM snail rally module
// ~~~~~~~~~~

public class AiMModule010Controller : MonoBehaviour, AiMIModule
{
    public Texture2D m_module_icon;

    public GameObject m_start_screen;
    public GameObject m_play_screen;

    // ~~~~~~~~~~~~~
    // Fields
    // ~~~~~~~~~~~~~
    static AiMModule010Controller m_singleton = null;

    // ~~~~~~~~~~~~~
    // GetSingleton
    // ~~~~~~~~~~~~~
    public static AiMModule010Controller GetSingleton()
    {
        return m_singleton;
    }

    // ~~~~~~~~~~~~~
    // Awake
    // ~~~~~~~~~~~~~
    private void Awake()
    {
        m_singleton = this;
    }

    // ~~~~~~~~~~~~~
    // OnEnable
    // ~~~~~~~~~~~~~
    private void OnEnable()
    {
        ShowStartScreen();
    }

    // ~~~~~~~~~~~~~
    // OnDisable
    // ~~~~~~~~~~~~~
    private void OnDisable()
    {
        HideAllScreens();
    }

    // ~~~~~~~~~~~~~
    // GetModuleId
    // ~~~~~~~~~~~~~
    public int GetModuleId()
    {
        return 10;
    }

    // ~~~~~~~~~~~~~
    // GetModuleName
    // ~~~~~~~~~~~~~
    public string GetModuleName()
    {
        return AiMTranslator.Translate("Snail Rally");
    }

    // ~~~~~~~~~~~~~
    // GetModuleIcon
    // ~~~~~~~~~~~~~
    public Texture2D GetModuleIcon()
    {
        return m_module_icon;
    }

    // ~~~~~~~~~~~~~
    // GetCategoryId
    // ~~~~~~~~~~~~~
    public int GetCategoryId()
    {
        return 4;
    }

    // ~~~~~~~~~~~~~
    // ShowStartScreen
    // ~~~~~~~~~~~~~
    public void ShowStartScreen()
    {
        // Hiding both screens first means that whichever screen is shown next is the only active
        // one.
        HideAllScreens();
        m_start_screen.SetActive(true);
    }

    // ~~~~~~~~~~~~~
    // ShowPlayScreen
    // ~~~~~~~~~~~~~
    public void ShowPlayScreen(int level_id)
    {
        HideAllScreens();
        m_play_screen.SetActive(true);
        // The play screen is activated before it receives the level id it should play.
        m_play_screen.GetComponent<AiMModule010PlayScreen>().SetCurrentLevel(level_id);
    }

    // ~~~~~~~~~~~~~
    // HideAllScreens
    // ~~~~~~~~~~~~~
    private void HideAllScreens()
    {
        m_start_screen.SetActive(false);
        m_play_screen.SetActive(false);
    }

}
