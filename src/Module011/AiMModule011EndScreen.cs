/*
 * Shows the end-of-game screen with IMGUI: a congratulation text with the user's best total score,
 * a leaderboard button, a row of five grade buttons and a Continue button. The chosen grade lives
 * in m_current_grade across OnGUI calls and is reset each time the screen is enabled. It is saved
 * only when Continue is pressed, after which the controller returns to the start screen. Nothing
 * is drawn while the core's options or leaderboard screen is visible.
 */
using UnityEngine;

namespace Module011
{
	public class AiMModule011EndScreen : MonoBehaviour 
	{
		public Texture2D m_image_options;
		public Texture2D m_image_background;

		public Texture2D m_image_number_1;
		public Texture2D m_image_number_2;
		public Texture2D m_image_number_3;
		public Texture2D m_image_number_4;
		public Texture2D m_image_number_5;

		/// <summary>
		/// 0 means no grade chosen yet; 1 to 5 is the picked grade.
		/// </summary>
		private int m_current_grade;


		//
		// Unity methods
		//
		void Start() 
		{ 
		}

		void OnEnable() 
		{ 
			m_current_grade = 0;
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
			// Returning here keeps this screen's buttons from drawing over, and reacting beneath,
			// the core's overlay screens.
			if( AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() )
			{
				return;
			}
			
			float spacer = AiMHelpers.ConvertDpToPx( 10.0f );
			
			// background image
			Rect rect = new Rect( 0, 0, Screen.width, Screen.height );
			GUI.DrawTexture( rect, m_image_background, ScaleMode.ScaleAndCrop, true );
						
			// These settings are written onto the core's shared text style and stay on it after
			// this call.
			AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx( 32.0f );
			AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
			Rect praiseRect = new Rect( 0, AiMHelpers.ConvertDpToPx( 20.0f ), Screen.width, Screen.height - AiMHelpers.ConvertDpToPx( 30.0f ) );
			string praiseString = AiMTranslator.Translate( "CONGRATULATIONS" ) + " ";
			praiseString += AiMCore.GetSingleton().GetUserData().GetUsername() + "\n";
			praiseString += AiMTranslator.Translate( "You just finished game " );
			praiseString += AiMModule011Controller.GetSingleton().GetModuleName() + "\n";
			praiseString += AiMTranslator.Translate( "Your best total score is\n" );
			// Score slot 3 is read here as the total result.
			praiseString += AiMCore.GetSingleton().GetUserData().GetScore( AiMModule011Controller.GetSingleton().GetModuleId(), 3 ); // 3 = total result
			GUI.Label( praiseRect, praiseString, AiMCore.GetSingleton().m_basic_text_style );
			
			// LEADERBOARD
			float btn_w = Mathf.Min(0.4f * Screen.width, AiMHelpers.ConvertDpToPx( 300.0f ));
			float btn_h = AiMHelpers.ConvertDpToPx( 60.0f );
			// Both bottom buttons are btn_w wide, which is at most 40% of the screen width so the
			// pair fits. The leaderboard button ends one spacer left of centre and Continue starts
			// one spacer right of it.
			Rect leaderboardRect = new Rect( 0.5f*Screen.width - btn_w - spacer, Screen.height - spacer - btn_h, btn_w, btn_h );
			if( GUI.Button( leaderboardRect, AiMTranslator.Translate( "View Leaderboard" ), AiMCore.GetSingleton().m_basic_button_style ) )
			{
				AiMCore.GetSingleton().ShowLeaderboardScreen( AiMModule011Controller.GetSingleton().GetModuleId() );
			}
			
			// BACK
			Rect backRect = new Rect( 0.5f*Screen.width + spacer, Screen.height - spacer - btn_h, btn_w, btn_h );
			if( GUI.Button( backRect, AiMTranslator.Translate( "Continue" ), AiMCore.GetSingleton().m_basic_button_style ) )
			{
				// Slot 1001 gets the grade only when one was chosen, so pressing Continue without
				// grading leaves any stored grade untouched.
				if( m_current_grade > 0 )
				{
					AiMCore.GetSingleton().GetUserData().SetScore( AiMModule011Controller.GetSingleton().GetModuleId(), 1001, m_current_grade );
				}

				AiMModule011Controller.GetSingleton().ShowStartScreen();
			}
			
			// OPTIONS
			float options_btn_w = AiMHelpers.ConvertDpToPx( 60.0f );
			// The five grade buttons are options_btn_w squares with one spacer between them,
			// centred on the screen. With a 60-pixel square, a 10-pixel spacer and a 400-pixel
			// centre, their left edges are 230, 300, 370, 440 and 510. The row sits two spacers
			// above the Continue button.
			Rect optionsbuttonRect = new Rect( 0.5f*Screen.width - 2.5f * options_btn_w - 2.0f*spacer , backRect.y - 2.0f*spacer - options_btn_w, options_btn_w, options_btn_w );
			// The box is drawn before the button so it sits behind the selected grade as a
			// highlight.
			if( m_current_grade == 1 )
			{
				GUI.Box( optionsbuttonRect, "" );
			}
			if( GUI.Button( optionsbuttonRect, m_image_number_1, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				m_current_grade = 1;
			}

			Rect optionsbuttonRect2 = new Rect( 0.5f*Screen.width - 1.5f * options_btn_w - spacer , optionsbuttonRect.y , options_btn_w, options_btn_w );
			if( m_current_grade == 2 )
			{
				GUI.Box( optionsbuttonRect2, "" );
			}
			if( GUI.Button( optionsbuttonRect2, m_image_number_2, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				m_current_grade = 2;
			}

			Rect optionsbuttonRect3 = new Rect( 0.5f*Screen.width - 0.5f * options_btn_w, optionsbuttonRect.y, options_btn_w, options_btn_w );
			if( m_current_grade == 3 )
			{
				GUI.Box( optionsbuttonRect3, "" );
			}
			if( GUI.Button( optionsbuttonRect3, m_image_number_3, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				m_current_grade = 3;
			}
			
			Rect optionsbuttonRect4 = new Rect( 0.5f*Screen.width + 0.5f * options_btn_w + spacer, optionsbuttonRect.y, options_btn_w, options_btn_w );
			if( m_current_grade == 4 )
			{
				GUI.Box( optionsbuttonRect4, "" );
			}
			if( GUI.Button( optionsbuttonRect4, m_image_number_4, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				m_current_grade = 4;
			}
			
			Rect optionsbuttonRect5 = new Rect( 0.5f*Screen.width + 1.5f * options_btn_w + 2.0f*spacer, optionsbuttonRect.y, options_btn_w, options_btn_w );
			if( m_current_grade == 5 )
			{
				GUI.Box( optionsbuttonRect5, "" );
			}
			if( GUI.Button( optionsbuttonRect5, m_image_number_5, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				m_current_grade = 5;
			}
			
			string gradeString = AiMTranslator.Translate( "Please grade the game" );
			// The prompt sits in a 34 dp strip directly above the grade row.
			Rect gradeLabelRect = new Rect( 0, optionsbuttonRect.y - AiMHelpers.ConvertDpToPx( 34.0f ), Screen.width, AiMHelpers.ConvertDpToPx( 34.0f ) );
			
			GUI.Label( gradeLabelRect, gradeString, AiMCore.GetSingleton().m_basic_text_style );

			float options_btn_w2 = AiMHelpers.ConvertDpToPx( 50.0f );
			Rect optionsbuttonRect2fff = new Rect( Screen.width - 0.5f * spacer - options_btn_w2, 0.5f * spacer, options_btn_w2, options_btn_w2 );
			if( GUI.Button( optionsbuttonRect2fff, m_image_options, AiMCore.GetSingleton().m_empty_button_style ) )
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
			}
		}
	}
}
