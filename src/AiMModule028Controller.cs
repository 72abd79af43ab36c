/*
 * Describes the house-building module to the host app with a fixed id, a category, a translated
 * name and an icon, and switches among three screen objects assigned in the editor. Awake stores
 * the instance in a static field, so the latest instance to wake is the one GetSingleton returns.
 * Enabling the component shows the start screen, and disabling it hides all three.
 */
using UnityEngine;

public class AiMModule028Controller : MonoBehaviour, AiMIModule {

	// set in Unity
	public Texture2D m_module_icon = null;

	// set in Unity
	public GameObject m_start_screen = null;
	public GameObject m_play_screen = null;
	public GameObject m_end_screen = null;

    // singleton
    private static AiMModule028Controller m_singleton = null;
    public static AiMModule028Controller GetSingleton() { return m_singleton; }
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

    // Update is called once per frame
    void Update () {
		
	}

	public int GetModuleId () {
		return 28;
	}

	public string GetModuleName () {
		return AiMTranslator.Translate ("Building houses");
	}

	public Texture2D GetModuleIcon () {
		return m_module_icon;
	}

	public int GetCategoryId () {
		return 3;
	}

	/// <summary>
	/// Each Show method hides every screen first, so exactly one of the three is active afterwards.
	/// </summary>
	public void ShowStartScreen () {
		HideAllScreens ();
		m_start_screen.SetActive (true);
	}

	public void ShowPlayScreen (int level_id) {
		HideAllScreens ();
		m_play_screen.SetActive (true);
	}

	public void ShowEndScreen () {
		HideAllScreens ();
		m_end_screen.SetActive (true);
	}


	private void HideAllScreens () {
		m_start_screen.SetActive (false);
		m_play_screen.SetActive (false);
		m_end_screen.SetActive (false);
	}
}
