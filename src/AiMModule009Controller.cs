/*
 * Controller for module 9 that owns five screen objects and switches between them by hiding all of
 * them and activating one. Awake publishes the instance through a static singleton. Each enable
 * resets the learn timer to 180, both level timers to 300 and the second level's game 2 and 3
 * counters to 1, then shows the start screen.
 */
using UnityEngine;

public class AiMModule009Controller : MonoBehaviour, AiMIModule
{
	public Texture2D m_module_icon;

	public GameObject m_start_screen;
	public GameObject m_learn_screen;
	public GameObject m_first_level;
	public GameObject m_second_level;
	public GameObject m_end_screen;
	
	void Awake()
	{
		m_singleton = this;
	}
	
	private static AiMModule009Controller m_singleton = null;
	public static AiMModule009Controller GetSingleton()
	{
		return m_singleton;
	}
	
	void OnEnable()
	{
		m_learn_screen.GetComponent<AiMModule009LearnScreen>().time = 180;
		m_first_level.GetComponent<AiMModule009FirstLevel>().time = 300;
		m_second_level.GetComponent<AiMModule009SecondLevel>().time = 300;
		m_second_level.GetComponent<AiMModule009SecondLevel>().current_level_game_2 = 1;
		m_second_level.GetComponent<AiMModule009SecondLevel>().current_level_game_3 = 1;
		ShowStartScreen ();
	}

	void OnDisable()
	{
		// Disabling the module hides every screen so that none stays active.
		HideAllScreens();
	}

	#region AiMIModule implementation

	public int GetModuleId ()
	{
		return 9;
	}
	
	public string GetModuleName ()
	{
		return "Geometricks";
	}
	
	public Texture2D GetModuleIcon ()
	{
		return m_module_icon;
	}


	public int GetCategoryId()
	{
		return 2;
	}

	#endregion

	#region Screen manipulation

	public void ShowStartScreen ()
	{
		HideAllScreens ();
		m_start_screen.SetActive (true);
	}

	//0 for learn mode, 1-3 for games
	public void ShowPlayScreen (int level_id)
	{
		HideAllScreens();
		if(level_id == 0)
		{
			m_learn_screen.SetActive(true);
		}
		if(level_id == 1)
		{
			m_first_level.SetActive(true);
		}
		// Any level_id above 1 uses the second-level screen, which receives the id through
		// StartGame after activation; a negative id leaves every screen hidden.
		if(level_id > 1)
		{
			m_second_level.SetActive(true);
			m_second_level.GetComponent<AiMModule009SecondLevel>().StartGame(level_id);
		}
	}
	
	public void ShowEndScreen ()
	{
		HideAllScreens ();
		m_end_screen.SetActive (true);
	}

	private void HideAllScreens ()
	{
		m_start_screen.SetActive (false);
		m_learn_screen.SetActive (false);
		m_first_level.SetActive (false);
		m_second_level.SetActive (false);
		m_end_screen.SetActive (false);
	}

	#endregion
}
