/*
 * Module 22's game controller, with a sine/cosine mode flag, exposed through a static instance set
 * in Awake. Play and training both hide the other screens, open the play screen and then configure
 * it, and the module starts on the choose-game-type screen.
 */
using UnityEngine;
using Shared021_025;

namespace Module022
{
    public class GameController : AbstractGameController
    {    	
    	public enum GoniometryMode
    	{
    		SINUS,
			COSINUS
    	}

    	/// <summary>
    	/// Holds the instance from the most recent Awake; it stays null until one has run.
    	/// </summary>
    	static GameController m_instance;

    	public GoniometryMode mode { get; set; }

		public static GameController Instance
		{
			get 
			{
				return m_instance;
			}
		}

		#region implemented abstract members of AbstractGameController

		public override int GetModuleId ()
		{
			return 22;
		}

		public override string GetModuleName ()
		{
			return AiMTranslator.Translate("GONIOMETRY");
		}

		public override UnityEngine.Texture2D GetModuleIcon()
		{
			return moduleIcon;
		}

		public override int GetCategoryId()
		{
			return 2;
		}

		/// <summary>
		/// Training opens the play screen at the first level and only then switches it to training
		/// mode, so the training setup is applied last.
		/// </summary>
		public void ShowTrainingScreen ()
		{
			ShowPlayScreen();
			playScreen.GetComponent<PlayScreen>().SetAsTrainingScreen();
		}

		public override void ShowPlayScreen ()
		{
			ShowPlayScreen(LevelManager.LevelMode.FIRST_LEVEL);
		}

		public void ShowPlayScreen (LevelManager.LevelMode level)
		{
			HideAllScreens();

			playScreen.SetActive(true);
			playScreen.GetComponent<PlayScreen>().SetAsPlayScreen(level);
		}

		protected override void PerfomInitialAction ()
		{
			ShowChooseGameTypeScreen();
		}
		#endregion

		#region Unity methods

		void Awake()
		{
			m_instance = this;
		}

		#endregion
    }

}
