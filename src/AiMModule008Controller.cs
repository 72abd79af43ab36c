/*
 * Switches module 8 between its start, learn, two level and end screens, keeping only the chosen
 * one active. Awake stores a static reference so other screens can reach it through GetSingleton.
 * Each OnEnable resets the screen timers and the second level's game counters, then shows the
 * start screen; disabling hides all five.
 */
using UnityEngine;

public class AiMModule008Controller : MonoBehaviour {

	private static AiMModule008Controller m_singleton = null;

	public GameObject m_start_screen = null;
	public GameObject m_learn_screen = null;
	public GameObject m_first_level = null;
	public GameObject m_second_level = null;
	public GameObject m_end_screen = null;

	public static AiMModule008Controller GetSingleton() {
		return m_singleton;
	}
	
	void Awake() {
		m_singleton = this;
	}
	
	/// <summary>
	/// Resetting on every enable means returning to the module restarts the timers: 180 for
	/// learning, per the 3 minutes noted below, and 300 for each level.
	/// </summary>
	void OnEnable() {
		//learning: 3 min
		m_learn_screen.GetComponent<AiMModule008LearnScreen>().time = 180;

		m_first_level.GetComponent<AiMModule008FirstLevel>().time = 300; 

		//second level of the game - second and third mini-games
		m_second_level.GetComponent<AiMModule008SecondLevel>().time = 300;
		m_second_level.GetComponent<AiMModule008SecondLevel>().current_level_game_2 = 1;
		m_second_level.GetComponent<AiMModule008SecondLevel>().current_level_game_3 = 1;

		ShowStartScreen();
	}
	
	void OnDisable() {
		HideAllScreens ();
	}
	
	public void ShowStartScreen() {
		HideAllScreens ();
		m_start_screen.SetActive(true);
	}
	
	public int GetModuleId() {
		return 8;
	}

	public string GetModuleName() {
		return "Arithmetricks";
	}

	public int GetCategoryId() {
		return 2;
	}

	/// <summary>
	/// Level 0 opens the learn screen, 1 the first level, and anything above 1 the second level,
	/// which receives the id through StartGame; a negative id leaves every screen hidden.
	/// </summary>
	public void ShowPlayScreen(int level_id){
		HideAllScreens();
		if(level_id == 0) {
			m_learn_screen.SetActive(true);
		}
		if(level_id == 1) {
			m_first_level.SetActive(true);
		}
		if(level_id > 1) {
			m_second_level.SetActive(true);
			m_second_level.GetComponent<AiMModule008SecondLevel>().StartGame(level_id);
		}
	}
	
	public void ShowEndScreen(){
		HideAllScreens();
		m_end_screen.SetActive(true);
	}
	
	/// <summary>
	/// All five fields must be assigned in the scene or this throws; every Show method calls it
	/// first so only one screen stays visible.
	/// </summary>
	private void HideAllScreens() {
		m_start_screen.SetActive(false);
		m_learn_screen.SetActive(false);
		m_first_level.SetActive(false);
		m_second_level.SetActive(false);
		m_end_screen.SetActive(false);
	}
	
}
