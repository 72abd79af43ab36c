/*
 * Implements the module interface for module 27. It reports a fixed id, a translated name, an icon
 * and a category. It switches between three screen objects so that only one is active at a time.
 * Awake stores the instance as the static singleton. Enabling the component shows the start
 * screen, and disabling it hides all three.
 */
using UnityEngine;

public class AiMModule027Controller : MonoBehaviour, AiMIModule
{
    // id modulu 027
    private static AiMModule027Controller m_singleton = null;
    public static AiMModule027Controller GetSingleton()
    {
        return m_singleton;
    }

    private void Awake()
    {
        // Each Awake overwrites the static reference, so GetSingleton returns the most recently
        // awakened instance, or null before any has awoken.
        m_singleton = this;
    }

	private void OnEnable()
    {
        ShowStartScreen();
    }
	
    private void OnDisable()
    {
        HideAllScreens();
    }

    private void Update()
    {
    }

    /* Metody z rozhrania */
	public Texture2D m_module_icon;
    public GameObject m_start_screen;
    public GameObject m_play_screen;
    public GameObject m_end_screen;

    public int GetModuleId()
    {
        return 27;
    }

    public string GetModuleName()
    {
        return AiMTranslator.Translate("Coordinate system");
    }

    public Texture2D GetModuleIcon()
    {
        return m_module_icon;
    }

    public int GetCategoryId()
    {
        return 3;
    }

    public void ShowStartScreen()
    {
        // Hiding first leaves only the requested screen active; every Show method needs all three
        // screen fields assigned in the inspector.
        HideAllScreens();
        m_start_screen.SetActive(true);
    }

    public void ShowPlayScreen(int level_id)
    {
        HideAllScreens();
        m_play_screen.SetActive(true);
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
