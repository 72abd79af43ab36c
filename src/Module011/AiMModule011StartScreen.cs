/*
 * Draws the triangle module's start screen with IMGUI: a cover-fit background, the module title,
 * three level buttons, an options button and a back button to the module list. Level 2 and level 3
 * unlock from the user's saved scores for levels 1 and 2 in this module. Nothing is drawn while an
 * options or leaderboard overlay is visible.
 */
using UnityEngine;

namespace Module011
{
	public class AiMModule011StartScreen : MonoBehaviour 
	{
		public Texture2D m_image_options;

        public GUIStyle myStyle;
        public Texture2D m_image_back;
        public Texture2D m_image_background;

       
        //
        // Unity methods
        //
        void Start() 
		{ 
		}

		void Update()
		{ 
			if( AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() )
			{
				return;
			}
		}

		void OnGUI()
		{
			if( AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() )
			{
				return;
			}
			
			float spacer = AiMHelpers.ConvertDpToPx( 10.0f );
			
			// background image
            float picWidth = Screen.height;
            float picHeight = picWidth * m_image_background.width / m_image_background.height;
            if (picHeight < Screen.width)
            {
                picHeight = Screen.width;
                picWidth = picHeight * m_image_background.height / m_image_background.width;
            }
            Rect rect = new Rect(0.5f * Screen.width - 0.5f * picHeight, 0.5f * Screen.height - 0.5f * picWidth, picHeight, picWidth);
            GUI.DrawTexture( rect, m_image_background, ScaleMode.ScaleAndCrop, true );
			
			myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx( 40 );
			Rect pText = new Rect( 0, spacer, Screen.width, AiMHelpers.ConvertDpToPx( 60 ) );
			GUI.Label( pText, AiMModule011Controller.GetSingleton().GetModuleName(), myStyle );

            // GAME Level 1
            float btn_w = Mathf.Min(0.3f * Screen.width, AiMHelpers.ConvertDpToPx( 250 ));
			float btn_h = AiMHelpers.ConvertDpToPx( 60 );
			Rect gamebuttonRect = new Rect( 0.5f*Screen.width - 1.5f*btn_w - spacer, 0.5f*Screen.height - spacer, btn_w, btn_h );
			if( GUI.Button( gamebuttonRect, AiMTranslator.Translate( "Play Level " ) + 1, AiMCore.GetSingleton().m_basic_button_style ) )
			{
                    AiMModule011Controller.GetSingleton().ShowPlayScreen(1);
			}

            // GAME Level 2
            if ( AiMCore.GetSingleton().GetUserData().GetScore(AiMModule011Controller.GetSingleton().GetModuleId(), 1) < 1 )
            {
                GUI.enabled = false;
            }
            Rect gamebuttonRect2 = new Rect(0.5f * Screen.width - 0.5f*btn_w, 0.5f * Screen.height - spacer, btn_w, btn_h);
            
            if (GUI.Button(gamebuttonRect2, AiMTranslator.Translate("Play Level ") + 2, AiMCore.GetSingleton().m_basic_button_style))
            {
                    AiMModule011Controller.GetSingleton().ShowPlayScreen(2);
            }

            // Re-enabling here keeps the level 3 check independent of the level 2 one.
            GUI.enabled = true;

            // GAME Level 3
            if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule011Controller.GetSingleton().GetModuleId(), 2) < 1)
            {
                GUI.enabled = false;
            }
            Rect gamebuttonRect3 = new Rect(0.5f*Screen.width + 0.5f * btn_w + spacer, 0.5f*Screen.height - spacer, btn_w, btn_h);
            if (GUI.Button(gamebuttonRect3, AiMTranslator.Translate("Play Level ") + 3, AiMCore.GetSingleton().m_basic_button_style))
            {
                
                    AiMModule011Controller.GetSingleton().ShowPlayScreen(3);
            }
            // Without this reset the options and back buttons would stay disabled whenever level 3
            // is locked.
            GUI.enabled = true;
            // OPTIONS
            float options_btn_w = AiMHelpers.ConvertDpToPx( 50 );
			Rect optionsbuttonRect = new Rect( Screen.width - 0.5f * spacer - options_btn_w, 0.5f * spacer, options_btn_w, options_btn_w );
			if( GUI.Button( optionsbuttonRect, m_image_options, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
			}
			
			float back_btn_w = AiMHelpers.ConvertDpToPx( 50 );
			Rect backbuttonRect = new Rect( 0.5f * spacer, 0.5f * spacer, back_btn_w, back_btn_w );
			if( GUI.Button( backbuttonRect, m_image_back, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				// The back button opens the module list for this module's category.
				AiMCore.GetSingleton().ShowChooseModuleScreen( AiMModule011Controller.GetSingleton().GetCategoryId(), false );
			}
		}
	}
}
