/*
 * Draws an end-of-game screen with Unity's immediate-mode GUI. It shows a full-screen background
 * colour, a centred square image, a congratulation text with the player's stored scores, a row of
 * five grade buttons, a Continue button, a greyed-out leaderboard button and an options button.
 * The chosen grade is kept in m_current_grade, which is reset to 0 on enable and set by the grade
 * buttons. Continue saves the grade only if one was picked, then returns to the start screen.
 * While the options or leaderboard overlay is visible, nothing is drawn.
 */
using UnityEngine;

public class AiMModule001EndScreen : MonoBehaviour {
	public Texture2D m_image_options;
	public Texture2D m_image_background;
	public Texture2D m_image_number_1;
	public Texture2D m_image_number_2;
	public Texture2D m_image_number_3;
	public Texture2D m_image_number_4;
	public Texture2D m_image_number_5;

	/// <summary>
	/// 0 means no grade chosen; 1 to 5 match the five grade buttons.
	/// </summary>
	private int m_current_grade;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Each showing of the screen starts with no grade selected, so an earlier choice is saved only
	/// if it is picked again.
	/// </summary>
	void OnEnable() {
		m_current_grade = 0;
	}

	// Update is called once per frame
	void Update () {
		// Returns early while an overlay is visible; no other per-frame work is done here.
		if (AiMCore.GetSingleton().IsOptionsScreenVisible()
		    || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			return;
		}
	}

	void OnGUI() {
		
		// With nothing drawn, none of these buttons exist this frame, so they cannot take clicks
		// while an overlay is up.
		if (AiMCore.GetSingleton().IsOptionsScreenVisible()
		    || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			return;
		}

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), AiMModule001Controller.GetSingleton().GetBackgroundColorTetxure(), ScaleMode.StretchToFill);

		float default_border = AiMHelpers.ConvertDpToPx (10);
		// The image is a square as tall as the screen minus a border at top and bottom, centred
		// horizontally; e.g. at 800 px high with a 10 px border it is 780 px square and starts at
		// y 10.
		Rect img_all_earth_rect = new Rect(0.5f * Screen.width - 0.5f * (Screen.height - 2 * default_border), 
		                                   default_border, 
		                                   Screen.height - 2 * default_border, 
		                                   Screen.height - 2 * default_border);
		GUI.DrawTexture(img_all_earth_rect, m_image_background, ScaleMode.ScaleToFit, true);

		// The shared text style is changed here before use, so other screens that use it set their
		// own size and alignment.
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(32);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
		Rect totalRect = new Rect (0.0f, 
		                           AiMHelpers.ConvertDpToPx (20), 
		                           Screen.width, 
		                           Screen.height - AiMHelpers.ConvertDpToPx (30));
		// Scores for slots 1 to 5 are joined with " + ", and slot 0 is shown after " = " as the
		// total; every number is read from the stored user data, not added up here.
		string congrat = AiMTranslator.Translate("CONGRATULATIONS") + " ";
		congrat += AiMCore.GetSingleton().GetUserData().GetUsername() + "\n";
		congrat += AiMTranslator.Translate("You just finished game ");
		congrat += AiMModule001Controller.GetSingleton().GetModuleName() + "\n";
		congrat += AiMTranslator.Translate("Your best total score is\n");
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 1).ToString() + " + ";
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 2).ToString() + " + ";
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 3).ToString() + " + ";
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 4).ToString() + " + ";
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 5).ToString() + " = ";
		congrat += AiMCore.GetSingleton().GetUserData().GetScore (AiMModule001Controller.GetSingleton().GetModuleId(), 0).ToString();
		GUI.Label(totalRect, congrat, AiMCore.GetSingleton().m_basic_text_style);

		// Each bottom button is at most 40% of the width or 300 dp; e.g. on a 1000 px screen at 1
		// px per dp, 0.4 × 1000 = 400, so 300 is used.
		float pref_drag_width = Mathf.Min(0.4f * Screen.width, AiMHelpers.ConvertDpToPx(300));
		float pref_drag_height = AiMHelpers.ConvertDpToPx(60);
		// Leaderboard sits left of centre and Continue right of it, each one border from the
		// middle and one border above the bottom edge.
		Rect leaderboard_button_rect = new Rect(0.5f * Screen.width - pref_drag_width - default_border, 
		                                       Screen.height - default_border - pref_drag_height, 
		                                       pref_drag_width, 
		                                       pref_drag_height);
		// With GUI disabled, the button is drawn greyed out and GUI.Button returns false, so
		// ShowLeaderboardScreen is not reached from this call.
		GUI.enabled = false;
		if (GUI.Button(leaderboard_button_rect, AiMTranslator.Translate("View Leaderboard"), AiMCore.GetSingleton().m_basic_button_style)) {
			AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule001Controller.GetSingleton().GetModuleId());
		}
		GUI.enabled = true;


		Rect continue_button_rect = new Rect(0.5f * Screen.width + default_border, 
		                                        Screen.height - default_border - pref_drag_height, 
		                                        pref_drag_width, 
		                                        pref_drag_height);
		if (GUI.Button(continue_button_rect, AiMTranslator.Translate("Continue"), AiMCore.GetSingleton().m_basic_button_style)) {
			// Slot 1001 is written only when a grade was chosen, so leaving without grading stores
			// nothing.
			if (m_current_grade > 0) {
				AiMCore.GetSingleton().GetUserData().SetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 1001, m_current_grade);
			}

			AiMModule001Controller.GetSingleton().ShowStartScreen();
		}


		// Five 60 dp squares with a border between them are centred: the total width is 5 sizes +
		// 4 borders, so the first square starts 2.5 sizes + 2 borders left of centre. The row sits
		// two borders above the bottom buttons.
		float pref_number_size = AiMHelpers.ConvertDpToPx(60);
		Rect number1_rect = new Rect(0.5f * Screen.width - 2.5f * pref_number_size - 2 * default_border,
		                             leaderboard_button_rect.y - 2 * default_border - pref_number_size, 
		                             pref_number_size,
		                             pref_number_size);
		// The box is drawn before the button, so the selected grade shows a frame behind its
		// image.
		if (m_current_grade == 1) {
			GUI.Box (number1_rect, string.Empty);
		}
		if (GUI.Button(number1_rect, m_image_number_1, AiMCore.GetSingleton().m_empty_button_style)) {
			m_current_grade = 1;
		}
		Rect number2_rect = new Rect(0.5f * Screen.width - 1.5f * pref_number_size - default_border,
		                             number1_rect.y, 
		                             pref_number_size,
		                             pref_number_size);
		if (m_current_grade == 2) {
			GUI.Box (number2_rect, string.Empty);
		}
		if (GUI.Button(number2_rect, m_image_number_2, AiMCore.GetSingleton().m_empty_button_style)) {
			m_current_grade = 2;
		}
		Rect number3_rect = new Rect(0.5f * Screen.width - 0.5f * pref_number_size,
		                             number1_rect.y, 
		                             pref_number_size,
		                             pref_number_size);
		if (m_current_grade == 3) {
			GUI.Box (number3_rect, string.Empty);
		}
		if (GUI.Button(number3_rect, m_image_number_3, AiMCore.GetSingleton().m_empty_button_style)) {
			m_current_grade = 3;
		}
		Rect number4_rect = new Rect(0.5f * Screen.width + 0.5f * pref_number_size + default_border,
		                             number1_rect.y, 
		                             pref_number_size,
		                             pref_number_size);
		if (m_current_grade == 4) {
			GUI.Box (number4_rect, string.Empty);
		}
		if (GUI.Button(number4_rect, m_image_number_4, AiMCore.GetSingleton().m_empty_button_style)) {
			m_current_grade = 4;
		}
		Rect number5_rect = new Rect(0.5f * Screen.width + 1.5f * pref_number_size + 2 * default_border,
		                             number1_rect.y, 
		                             pref_number_size,
		                             pref_number_size);
		if (m_current_grade == 5) {
			GUI.Box (number5_rect, string.Empty);
		}
		if (GUI.Button(number5_rect, m_image_number_5, AiMCore.GetSingleton().m_empty_button_style)) {
			m_current_grade = 5;
		}


		string text_label = AiMTranslator.Translate("Please grade the game");
		// The prompt sits directly above the grade row, in a 34 dp band.
		Rect additional_label_rect = new Rect (0.0f, 
		                           number1_rect.y - AiMHelpers.ConvertDpToPx (34), 
		                           Screen.width, 
		                           AiMHelpers.ConvertDpToPx (34));
		GUI.Label(additional_label_rect, text_label, AiMCore.GetSingleton().m_basic_text_style);

		float pref_button_size = AiMHelpers.ConvertDpToPx(50);
		// The options button is pinned to the top-right corner, half a border in from each edge.
		Rect options_button_rect = new Rect(Screen.width - 0.5f * default_border - pref_button_size, 
		                                    0.5f * default_border, 
		                                    pref_button_size, 
		                                    pref_button_size);
		if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
    }
}
