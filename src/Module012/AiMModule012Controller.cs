using UnityEngine;

namespace Module012 {
	/// <summary>
	/// Car Race module: switches between the start, play and end screens so that only one is active
	/// at a time.
	/// </summary>
	public class AiMModule012Controller : MonoBehaviour, AiMIModule {

		public Texture2D m_module_icon;

		public GameObject m_start_screen;
		public GameObject m_play_screen;
		public GameObject m_end_screen;

		// --- Singleton
		// Here we store instance of this class
		private static AiMModule012Controller m_singleton = null;

		// Static method for obtaining instance of this class
		public static AiMModule012Controller GetSingleton() {
			return m_singleton;
		}
		// --- End of singleton


		/**** CUSTOM METHODS *****/

		/*
		 *	Method called when gameObject is being created
		 */
		private void Awake() {
			// Last one to wake wins; GetSingleton returns null until some instance has run Awake.
			m_singleton = this;
		}


		/*
		 *	Method called when GameObject becomes active
		 */
		private void OnEnable() {
			// Enabling the module always opens on the start screen.
			ShowStartScreen();
		}


		/*
		 *	Method called when GameObject disables
		 */
		private void OnDisable() {
			HideAllScreens();
		}


		/*
		 *	Method called every frame
		 */
		private void Update() {
			
		}


		/*
		 *	Gets ID of the module
		 *	Returns int
		 */
		public int GetModuleId() {
			// The leading zero does not make this octal in C#; the value is 12, the ID used for
			// all score and leaderboard lookups.
			return 012;
		}


		/*
		 *	Gets name of the module
		 *	Returns string
		 */
		public string GetModuleName() {
			return AiMTranslator.Translate ("Car Race");
		}


		/*
		 *	Gets module icon as Texture2D
		 *	Returns texture
		 */
		public Texture2D GetModuleIcon() {
			return m_module_icon;
		}


		/*
		 *	Gets module category ID as int
		 *	Returns int
		 */
		public int GetCategoryId() {
			return 5;
		}


		/*
		 *	Shows start screen
		 */
		public void ShowStartScreen() {
			HideAllScreens ();
			m_start_screen.SetActive(true);
		}


		/*
		 *	Show play screen
		 *	Param: level_id - int
		 */
		public void ShowPlayScreen(int level_id) {
			HideAllScreens ();
			// The play screen is activated before SetCurrentLevel, so the level is set on an
			// active object.
			m_play_screen.SetActive(true);

			// Initialize play screen with level ID
			m_play_screen.GetComponent<AiMModule012PlayScreen>().SetCurrentLevel(level_id);
		}


		/*
		 *	Shows end screen
		 */
		public void ShowEndScreen() {
			HideAllScreens ();
			m_end_screen.SetActive (true);
		}


		/*
		 *	Hide all screens
		 */
		private void HideAllScreens() {
			m_start_screen.SetActive (false);
			m_play_screen.SetActive (false);
			m_end_screen.SetActive (false);
		}

	}

}
