/*
 * Acts as the module controller and exposes itself through a static Instance that is set in Awake,
 * so Instance stays null until Awake runs. It reports module id 24, category 2 and a translated
 * name, and shows the start screen as its initial action. It can also open the play screen and
 * start a given level on its PlayScreen component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module024 {
	public class GameController : Shared021_025.AbstractGameController {
		
		private static GameController m_instance;

		public GameController() {}

		public static GameController Instance {
			get { return m_instance; }
		}

		/// ======= AiMIModule Methods ========
		public override int GetModuleId () {
			return 24;
		}

		public override string GetModuleName () {
			return AiMTranslator.Translate("QUAD_FUN");
		}

		public override UnityEngine.Texture2D GetModuleIcon () {
			return this.moduleIcon;
		}

        public override int GetCategoryId()
        {
            return 2;
        }

        /// ======= AbstractGameController Methods ========
        public void ShowPlayScreen(int levelId) {
			ShowPlayScreen ();
			playScreen.GetComponent<PlayScreen> ().StartNewLevel (levelId, true);
		}

		protected override void PerfomInitialAction () {
			ShowStartScreen ();
		}

		/// ======== MonoBehaviour methodes ==========
		void Awake() {
			m_instance = this;
		}
	}
}
