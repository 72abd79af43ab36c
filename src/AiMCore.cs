/*
 * Holds app-wide state and switches between screens, which are separate GameObjects toggled with
 * SetActive. Each Show method for a full screen or module first hides every screen and module,
 * then activates one, so at most one is active. The options and leaderboard screens are overlays
 * that are activated without hiding anything, and the other screens poll their visibility to
 * pause. Awake publishes this instance as the singleton that other scripts reach, and OnGUI builds
 * the shared text field and button styles on its first pass.
 */
using UnityEngine;

public class AiMCore : MonoBehaviour {
	
	private static AiMCore m_singleton = null;
	
	/// <summary>
	/// Returns null until an AiMCore has run Awake; each Awake overwrites it with the latest
	/// instance.
	/// </summary>
	public static AiMCore GetSingleton () { return m_singleton; }

	// ---- ---- ---- ----
	
	public GameObject m_welcome_screen;
	
	public GameObject m_login_screen;
	
	public GameObject m_options_screen;
	
	public GameObject m_leaderboard_screen;

	public GameObject m_categories_screen;

	public GameObject m_choose_module_screen;

	public GameObject[] m_modules;

	public int m_testing_starting_module = 0;

	public Font m_app_font;

	public GUIStyle m_basic_text_style;
	
	public GUIStyle m_basic_button_style;
	
	public GUIStyle m_empty_button_style;
	
	public GUIStyle m_toggle_style;

	public GUIStyle m_item_text_style;

	public GUIStyle m_textfield_style;

	// ---- ---- ---- ---- 

	private string m_current_language = "sk";

	private bool m_sound_enabled = true;

	// ---- ---- ---- ----

	void Awake() {
		
		m_singleton = this;
		
		// ---- ----

		Screen.orientation = ScreenOrientation.Landscape;

		Application.targetFrameRate = 50;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// ---- ----
		
		m_textfield_style = null;
		
		// Both styles are cleared so that OnGUI rebuilds them from GUI.skin, which is read there
		// inside the GUI pass.
		m_basic_button_style = null;
		
		// ---- ----
		
		AiMTranslator.AddTexts ();
	}
	
	void Start() {
		
		// A nonzero m_testing_starting_module skips the welcome screen and opens that module
		// directly.
		if (m_testing_starting_module == 0) {
			ShowWelcomeScreen ();
		} else {
			ShowModule (m_testing_starting_module);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
		}
	
	}

	void OnGUI () {
		
		if (m_textfield_style == null) {
			
			m_textfield_style = new GUIStyle (GUI.skin.textField);
			
			m_textfield_style.font = m_app_font;
	
			m_textfield_style.fontSize = (int) AiMHelpers.ConvertDpToPx (32);
		
			m_textfield_style.alignment = TextAnchor.LowerLeft;
		}
		
		if (m_basic_button_style == null) {
			
			m_basic_button_style = new GUIStyle (GUI.skin.button);
			
			m_basic_button_style.font = GetSingleton ().m_app_font;
			
			m_basic_button_style.fontSize = (int) AiMHelpers.ConvertDpToPx (32);
		
			m_basic_button_style.alignment = TextAnchor.LowerCenter;
		}

	}
	
	// ---- ---- ---- ----
	
	public void ShowWelcomeScreen () {
		
		HideAllScreens ();

		m_welcome_screen.SetActive (true);
	}

	public void ShowLoginScreen () {
		
		HideAllScreens ();

		m_login_screen.SetActive (true);
	}
	
	public void ShowCategoriesScreen () {
		
		HideAllScreens ();
		
		m_categories_screen.SetActive(true);
	}
	
	public void ShowChooseModuleScreen (int category_id, bool reset_focus = false) {
		
		HideAllScreens ();

		m_choose_module_screen.GetComponent<AiMChooseModuleScreen> ().SetCategoryId (category_id, reset_focus);

		m_choose_module_screen.SetActive(true);
	}
	
	public void ShowModule (int module_id) {
		
		HideAllScreens ();
		
		// Stops at the first module with a matching id. If none matches, every screen stays
		// hidden.
		foreach (GameObject module_go in m_modules) {
			AiMIModule module = module_go.GetComponent<AiMIModule> ();

			if (module != null && module.GetModuleId () == module_id) {
				module_go.SetActive (true);
				return;
			}
		}
		
		return;
	}
	
	public void ShowOptionsScreen () {
		m_options_screen.SetActive (true);
	}
	
	public bool IsOptionsScreenVisible () {
		return m_options_screen.activeSelf;
	}
	
	public void ShowLeaderboardScreen (int module_id) {
		// Ids below 1 are ignored, so the 0 that the module list passes when nothing is selected
		// opens nothing.
		if (module_id < 1) {
			return;
		}
		
		m_leaderboard_screen.GetComponent<AiMLeaderboardScreen> ().SetModule (module_id);

		m_leaderboard_screen.SetActive (true);
	}
	
	public bool IsLeaderboardScreenVisible () {
		return m_leaderboard_screen.activeSelf;
	}

	// ---- ---- ---- ----

	public string GetCurrentLanguage ()
	{
		return m_current_language;
	}
	
	public void SetSoundEnabled (bool enable)
	{
		m_sound_enabled = enable;
	}
	
	public bool IsSoundEnabled ()
	{
		return m_sound_enabled;
	}
	
	public void SetCurrentLanguage (string lang_code)
	{
		m_current_language = lang_code;
	}
	
	// ---- ---- ---- ----	
	
	public AiMIModule[] GetAllModules () {

		// This array is parallel to m_modules: an entry is null where the GameObject has no
		// AiMIModule component, so callers must skip nulls.
		AiMIModule[] result = new AiMIModule[m_modules.Length];
		
		for (var i = 0; i < m_modules.Length; i++) {
			AiMIModule module = m_modules[i].GetComponent<AiMIModule>();
			result[i] = module;
		}
		
		return result;
	}

	// ---- ---- ---- ----

	public AiMUserData GetUserData () {
		
		// AiMUserData is looked up on this same GameObject on every call.
		return gameObject.GetComponent<AiMUserData>();
	}
	
	// ---- ---- ---- ----
	
	private void HideAllScreens () {

		m_welcome_screen.SetActive(false);
		
		m_login_screen.SetActive(false);
		
		m_options_screen.SetActive(false);
		
		m_categories_screen.SetActive(false);

		m_choose_module_screen.SetActive (false);

		m_leaderboard_screen.SetActive(false);

		foreach (GameObject module in m_modules) {
			module.SetActive (false);
		}

	}
	

}
