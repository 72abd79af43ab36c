/*
 * Hooks the Statistics module into the host through AiMIModule and switches among its start, play
 * and end screen objects. Each Show method hides all three and then activates one, so at most one
 * is active. Awake stores the instance in a static field for GetSingleton. Enabling the component
 * opens the start screen, and disabling it hides all three.
 */
using UnityEngine;

public class AimModule030Controller : MonoBehaviour, AiMIModule
{
	public Texture2D m_module_icon;
	public GameObject m_start_screen;
	public GameObject m_play_screen;
	public GameObject m_end_screen;
	
	private static AimModule030Controller m_singleton = null;
	
	public static AimModule030Controller GetSingleton()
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
		return 30;
	}
	
	public string GetModuleName()
	{
		return AiMTranslator.Translate("Statistics");		
	}
	
	public Texture2D GetModuleIcon()
	{
		return m_module_icon;
	}
	
	public int GetCategoryId()
	{
		return 4;
	}
	
	public void ShowStartScreen()
	{
		HideAllScreens();
		m_start_screen.SetActive(true);
	}
	
	/// <summary>
	/// level_id is not read, so every call shows the same play screen.
	/// </summary>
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
