/*
 * Runs the play screen for the triangle module: it keeps the selected level and a score that
 * starts at 50, shows the matching level object on each GUI pass, and offers options and back
 * buttons. Other scripts reach it through the singleton set in Awake to read, lower or reset the
 * score. Back resets the active level before returning to the start screen.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Module011
{
	public class AiMModule011PlayScreen : MonoBehaviour 
	{
		public Texture2D m_image_options;
		public Texture2D m_image_back;
		public Texture2D m_image_background;


        public UnityEngine.GameObject Level1;
        public UnityEngine.GameObject Level2;
        public UnityEngine.GameObject Level3;

        public UnityEngine.UI.Text warningText;
        public UnityEngine.UI.Image warningBackground;

        // Singleton
        private static AiMModule011PlayScreen m_singleton = null;
        public static AiMModule011PlayScreen GetSingleton()
        {
            return m_singleton;
        }

        // Level pointer
        private int m_current_level = 1;

        /// <summary>
        /// Starts at 50; decreaseScore lowers it by 1 per call with no floor, and resetScore
        /// restores 50.
        /// </summary>
        private int m_current_score = 50;
        //
        // Unity methods
        //
        void Start()
		{
            // All levels start hidden; OnGUI then activates the one matching m_current_level, and
            // an id outside 1 to 3 activates none.
            Level1.SetActive(false);
            Level2.SetActive(false);
            Level3.SetActive(false);
        }

        void Update()
		{
			if( AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() )
			{
				return;
			}
			
			// Escape returns to the start screen directly, without the ResetLevel calls the back
			// button makes.
			if( Input.GetKeyUp( KeyCode.Escape ) )
			{
				AiMModule011Controller.GetSingleton().ShowStartScreen();
			}
		}

        void Awake()
        {
            // Singleton
            m_singleton = this;
        }

        public int getScore()
        {
            return m_current_score;
        }

        public void decreaseScore()
        {
            m_current_score = m_current_score - 1;
        }
        public void resetScore()
        {
            m_current_score = 50;
        }

        //
        // Public methods
        //
        public void SetCurrentLevel( int level_id )
		{
			// Only stored here; the level objects are switched on the next OnGUI pass.
			m_current_level = level_id;
		}


		void OnGUI()
		{
			if( AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() )
			{
				return;
			}

            // The warning is re-shown on every GUI pass while no overlay is open. It is hidden in
            // the same pass that opens the options screen, so it does not show over it.
            warningText.gameObject.SetActive(true);
            warningBackground.gameObject.SetActive(true);

            float spacer = AiMHelpers.ConvertDpToPx( 10.0f );

            if (m_current_level == 1)
            {
                Level1.SetActive(true);
                Level2.SetActive(false);
                Level3.SetActive(false);
            }
            if (m_current_level == 2)
            {
                Level1.SetActive(false);
                Level2.SetActive(true);
                Level3.SetActive(false);
            }
            if (m_current_level == 3)
            {
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive(true);
            }

            // OPTIONS
            float options_btn_w2 = AiMHelpers.ConvertDpToPx( 50.0f );
			Rect optionsbuttonRect = new Rect( Screen.width - 0.5f * spacer - options_btn_w2, 0.5f * spacer, options_btn_w2, options_btn_w2 );
			if( GUI.Button( optionsbuttonRect, m_image_options, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
                warningText.gameObject.SetActive(false);
                warningBackground.gameObject.SetActive(false);
            }

            float back_btn_w = AiMHelpers.ConvertDpToPx( 50.0f );
			Rect backbuttonRect = new Rect( 0.5f * spacer, 0.5f * spacer, back_btn_w, back_btn_w );
			if( GUI.Button( backbuttonRect, m_image_back, AiMCore.GetSingleton().m_empty_button_style ) )
			{
                // activeSelf picks the level currently shown, and ResetLevel(true) runs on its
                // component before the screen is hidden.
                if (Level1.activeSelf)
                {
                    Level1.GetComponentInChildren<AiMModule011_Level1_alt>().ResetLevel(true);
                }

                if (Level2.activeSelf)
                {
                    Level2.GetComponentInChildren<AiMModule011_Level2_alt>().ResetLevel(true);
                }

                if (Level3.activeSelf)
                {
                    Level3.GetComponentInChildren<AiMModule011_Level3_alt>().ResetLevel(true);
                }
                AiMModule011Controller.GetSingleton().ShowStartScreen();
			}

		}
	}
}
