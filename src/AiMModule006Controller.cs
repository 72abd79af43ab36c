/*
 * Controls the module with id 6 in category 5 by switching among three screen GameObjects: start,
 * play and end. Each Show method first hides all three and then activates one, so at most one is
 * active. Enabling the component shows the start screen and disabling it hides all three.
 */
using UnityEngine;

public class AiMModule006Controller : MonoBehaviour, AiMIModule {

    // Reference to all screens
    public GameObject m_start_screen;           // game instructions screen
    public GameObject m_play_screen;            // game screen
    public GameObject m_end_screen;             // game effectiveness grade screen

    void Awake() {
        // GetSingleton returns null until this Awake has run, and a later Awake replaces the
        // stored instance.
        m_singleton = this;
    }

    void OnEnable() {
        ShowStartScreen();
    }

    void OnDisable() {
        HideAllScreens();
    }

    public int GetModuleId() {
        return 6;
    }

    public string GetModuleName() {
        return AiMTranslator.Translate("Measuring Water");
    }

    public Texture2D GetModuleIcon() {
        return m_module_icon;
    }

    public int GetCategoryId() {
        return 5;
    }

    public void ShowStartScreen() {
        HideAllScreens();
        m_start_screen.SetActive(true);
    }

    /// <summary>
    /// Shows the play screen.
    /// Also, sets the current game level to level_id
    /// </summary>
    /// <param name="level_id">Level_id.</param>
    public void ShowPlayScreen(int level_id) {
        HideAllScreens();
        m_play_screen.SetActive(true);
        // The play screen is activated first and then told which level to run, with false as the
        // second argument.
        m_play_screen.GetComponent<AiMModule006PlayScreen>().SetCurrentLevel(level_id, false);
    }

    public void ShowEndScreen() {
        HideAllScreens();
        m_end_screen.SetActive(true);
    }
    
    private void HideAllScreens() {
        m_start_screen.SetActive(false);
        m_play_screen.SetActive(false);
        m_end_screen.SetActive(false);
    }

    /************************************/
    /* Singleton Implementation         */
    /************************************/
    private static AiMModule006Controller m_singleton = null;
    public static AiMModule006Controller GetSingleton() {
        return m_singleton;
    }

    /************************************/
    /* Module specific                  */
    /************************************/
    public Texture2D m_module_icon;
   
}
