/*
 * Controller for module 32 that gives the shared AbstractGameController its id, translated name,
 * icon and category, plus a static Instance set in Awake and null before then.
 * ShowPlayScreen(level) shows the play screen and starts that level with a cleared score table;
 * the initial action opens the start screen.
 */
using UnityEngine;
using Shared021_025;

namespace Module032
{
    public class GameController : AbstractGameController
    {
        private static GameController m_instance;

	    public static GameController Instance
	    {
            get { return m_instance; }
	    }
        
		public override int GetModuleId ()
		{
			return 32;
		}

	    public override string GetModuleName()
	    {
	        return AiMTranslator.Translate("PIECE_OF_MIND");
        }

        public override Texture2D GetModuleIcon() {
            return moduleIcon;
        }

	    public override int GetCategoryId ()
		{
			return 1;
		}
		
		public void ShowPlayScreen (LevelGenerator.Level level)
	    {
			this.ShowPlayScreen ();
			this.playScreen.GetComponent<PlayScreen>().StartNewLevel (level, true);
	    }

		protected override void PerfomInitialAction ()
		{
			this.ShowStartScreen ();
		}

		private void Awake () {
            m_instance = this;
		}
	}
}
