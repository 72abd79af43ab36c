/*
 * Switches the triangle module among its start, play and end screen objects and reports the
 * module's id, name, icon and category. Awake publishes the instance as the singleton the screens
 * call. Every Show method first hides all three screens, so at most the requested one stays
 * active. The play screen is told its level only after it has been activated.
 */
using UnityEngine;

namespace Module011
{
	public class AiMModule011Controller : MonoBehaviour, AiMIModule
	{
		// singleton references
		private static AiMModule011Controller m_singleton = null;
		public static AiMModule011Controller GetSingleton()
		{
			return m_singleton;
		}

		// Public references
		public Texture2D m_module_icon;

		public GameObject m_start_screen;
		public GameObject m_play_screen;
		public GameObject m_end_screen;


		//
		// Unity methods
		//
		void Awake()
		{
			// Awake runs before OnEnable on the same object, so the singleton exists by the time
			// OnEnable activates the start screen, whose drawing calls GetSingleton.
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

		//
		// AiMIModule interface methods
		//
		public int GetModuleId()
		{
			// The screens use this id as the key for saved scores and for the leaderboard.
			return 11; // The unique module id
		}

		public string GetModuleName()
		{
			return AiMTranslator.Translate("Triangle Similarity");
		}

		public Texture2D GetModuleIcon()
		{
			return m_module_icon;
		}

		public int GetCategoryId()
		{
			return 3;	// geometry
		}

		public void ShowStartScreen()
		{
			HideAllScreens();
			m_start_screen.SetActive(true);
		}
		
		public void ShowPlayScreen(int level_id)
		{
			HideAllScreens();
			m_play_screen.SetActive(true);
			m_play_screen.GetComponent<AiMModule011PlayScreen>().SetCurrentLevel(level_id);
		}
		
		public void ShowEndScreen()
		{
			HideAllScreens();
			m_end_screen.SetActive(true);
		}
		
		//
		// Local methods
		//
		private void HideAllScreens()
		{
			m_start_screen.SetActive(false);
			m_play_screen.SetActive(false);
			m_end_screen.SetActive(false);
		}


	}
}
