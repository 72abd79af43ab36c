/*
 * Registers this component as a static singleton when it wakes, reports fixed module identity
 * values and holds two integer scores. It also switches among three UI screen objects so that at
 * most one is active. Enabling the component shows the start screen and disabling it hides all
 * three. Each Show method hides every screen first and then activates only its own.
 */
using UnityEngine;

public class AiMModule026Controller : MonoBehaviour, AiMIModule 
{
    /// <summary>
    /// Assigned in Awake to the instance that woke most recently, so GetSingleton returns null
    /// until an Awake has run.
    /// </summary>
    private static AiMModule026Controller m_singleton = null;
    public static AiMModule026Controller GetSingleton() { return m_singleton; }

    public Texture2D m_module_icon = null;

    // Declaration des branches de l'UI
    public GameObject m_start_screen;
    public GameObject m_play_screen;
    public GameObject m_end_screen;

    private int score1;
    private int score2;
    public int Score1
    {
        get
        {
            return score1;
        }
        set
        {
            score1 = value;
        }
    }
    public int Score2
    {
        get
        {
            return score2;
        }
        set
        {
            score2 = value;
        }
    }
    
    /// <summary>
    /// Unity runs Awake before OnEnable, so the singleton is set before the start screen is first
    /// shown.
    /// </summary>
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

    void Update() 
    {
    }

    public int GetModuleId()
    {
        return 26;
    }

    public string GetModuleName()
    {
        return AiMTranslator.Translate("Skipping");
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
        // Hiding all three first means the start screen ends up as the only active screen,
        // whichever one was showing before.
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

    /// <summary>
    /// All three screen references must be assigned in the inspector, or the SetActive calls here
    /// and in every Show method fail.
    /// </summary>
    private void HideAllScreens()
    {
        m_start_screen.SetActive(false);
        m_play_screen.SetActive(false);
        m_end_screen.SetActive(false);
    }
}
