using UnityEngine;



/// <summary>
/// Module 50 controller: owns the start and play screens and switches between them.
/// </summary>
public class M050Controller : MonoBehaviour, AiMIModule
{
    //------ INSPECTOR SETTINGS ------
    public Texture2D        m_module_icon;

    public GameObject       m_start_screen;                  // Module start screen
    public GameObject       m_play_screen;                   // Module play screen


    
    //------ PRIVATE ATTRIBUTES ------
    static private M050Controller m_singleton = null;
    
    
    //------ STATIC FUNCTIONS ------
    static public M050Controller GetSingleton()
    {
        return m_singleton;
    }
    
    
    //------ UNITY MONOBEHAVIOUR CALLBACKS ------
    void Awake()
    {
        // The most recently awakened instance becomes the singleton; other scripts read it through
        // GetSingleton and skip work while it is null.
        m_singleton = this;
    }
    // Calls when module object is enabled.
    void OnEnable()
    {
        // Enabling the module always opens on the start screen.
        ShowStartScreen();
    }
    
    // Calls when module object is disabled.
    void OnDisable()
    {
        HideAllScreens();
    }
    
    
    //------ PUBLIC FUNCTIONS ------
    public int GetModuleId()
    {
        return 50;
    }

    public string GetModuleName()
    {
        return AiMTranslator.Translate("Finding Angle");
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
        // Both screens are hidden first so that only one is ever active.
        HideAllScreens();

        m_start_screen.SetActive(true);
    }

    public void ShowPlayScreen()
    {
        HideAllScreens();

        m_play_screen.SetActive(true);
    }
    
    private void HideAllScreens()
    {
        m_start_screen.SetActive(false);
        m_play_screen.SetActive(false);
    }
}
