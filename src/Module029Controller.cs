/*
 * Hooks module 29, category 3, into the host through AiMIModule and switches among its start, play
 * and end screen objects, activating one after hiding all three. Awake stores the instance for
 * GetSingleton, which the screen controllers use to get the category when going back.
 */
using UnityEngine;

public class Module029Controller : MonoBehaviour, AiMIModule
{
	public Texture2D m_module_icon;
	public GameObject m_start_screen;
	public GameObject m_play_screen;
	public GameObject m_end_screen;
	
	private static Module029Controller m_singleton = null;
	
	public static Module029Controller GetSingleton()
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
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	#region Module API
	
	public int GetModuleId()
	{
		return 29;
	}
	
	public string GetModuleName()
	{
		return AiMTranslator.Translate("Buliding houses 2");		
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
		HideAllScreens();
		m_start_screen.SetActive(true);
		// StartScreenController.PlayGame calls ShowPlayScreen, so activating the start screen
		// moves straight on to the play screen and starts the game.
		m_start_screen.GetComponent<Module029.StartScreenController>().PlayGame ();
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
	
	#endregion
}
