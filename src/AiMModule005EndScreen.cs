/*
 * Draws an end-of-game screen with Unity's immediate-mode GUI: a centred square background, a
 * congratulations label with the user's per-part scores and total, a row of five grade buttons, a
 * leaderboard button, a continue button and an options button. The chosen grade is held in
 * m_current_grade, which is reset to zero whenever the component is enabled and set by the grade
 * buttons. It is saved, as score slot 1001, only when Continue is pressed with a grade above zero.
 * While the core reports the options or leaderboard screen as visible, OnGUI returns early and
 * nothing here is drawn or clickable.
 */
using UnityEngine;

public class AiMModule005EndScreen : MonoBehaviour {

	public Texture2D m_image_options = null;
	public Texture2D m_image_background = null;
	public Texture2D m_image_number_1 = null;
	public Texture2D m_image_number_2 = null;
	public Texture2D m_image_number_3 = null;
	public Texture2D m_image_number_4 = null;
	public Texture2D m_image_number_5 = null;

	/// <summary>
	/// Zero means no grade picked yet; 1 to 5 match the five number buttons.
	/// </summary>
	private int m_current_grade = 0;

	void Start () {
	}
	
	/// <summary>
	/// Each time the screen is shown again, it starts ungraded, so an earlier pick is not carried
	/// over.
	/// </summary>
	void OnEnable () {
		m_current_grade = 0;
	}	

	void Update () {
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible () == true ||
			AiMCore.GetSingleton ().IsLeaderboardScreenVisible() == true) {
			return;
		}
	}

	void OnGUI () {
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible () == true ||
			AiMCore.GetSingleton ().IsLeaderboardScreenVisible() == true) {
			return;
		}

		// A 10dp margin, reused for the spacing between every element below.
		float offset = AiMHelpers.ConvertDpToPx (10f);

		// The background is a square with side Screen.height - 2*offset, centred horizontally and
		// inset by offset from the top. For example, 1920x1080 with offset 10 gives a 1060 square
		// at x=430, y=10.
		Rect image_background_rect = new Rect (0.5f * Screen.width - 0.5f * (Screen.height - 2f * offset), offset,
			                             Screen.height - 2f * offset, Screen.height - 2f * offset);
		GUI.DrawTexture (image_background_rect, m_image_background, ScaleMode.ScaleToFit);

		// These changes to the shared style stay in place for the rest of this pass, so the grade
		// prompt label below is also drawn at 32dp and anchored upper-centre.
		AiMCore.GetSingleton ().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx (32f);
		AiMCore.GetSingleton ().m_basic_text_style.alignment = TextAnchor.UpperCenter;

		Rect main_label_rect = new Rect (0f, AiMHelpers.ConvertDpToPx (20f), Screen.width, Screen.height - AiMHelpers.ConvertDpToPx (30f));
		string main_label_string = AiMTranslator.Translate ("CONGRATULATIONS") + " ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetUsername () + "\n";
		main_label_string += AiMTranslator.Translate ("You just finished game ");
		main_label_string += AiMModule005Controller.GetSingleton ().GetModuleName () + "\n";
		main_label_string += AiMTranslator.Translate ("Your best total score is\n");

		// Slots 1 to 5 are shown as the addends and slot 0 after the equals sign. No sum is
		// computed here, so the total shown is whatever slot 0 holds.
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),1).ToString () + " + ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),2).ToString () + " + ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),3).ToString () + " + ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),4).ToString () + " + ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),5).ToString () + " = ";
		main_label_string += AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule005Controller.GetSingleton ().GetModuleId (),0).ToString ();
		GUI.Label (main_label_rect, main_label_string, AiMCore.GetSingleton ().m_basic_text_style);

		// Each button is 40% of the screen width, capped at 300dp. The two buttons sit on either
		// side of the centre with a gap of 2*offset.
		float button_width = Mathf.Min (0.4f * Screen.width, AiMHelpers.ConvertDpToPx (300f));
		float button_height = AiMHelpers.ConvertDpToPx (60f);

		Rect view_leaderboard_rect = new Rect (0.5f * Screen.width - button_width - offset, Screen.height - offset - button_height, button_width, button_height);
		// With GUI.enabled false, the button is drawn greyed and cannot report a click.
		// GUI.enabled must be set back to true afterwards so that the later controls respond.
		GUI.enabled = false;
		if (GUI.Button (view_leaderboard_rect, AiMTranslator.Translate ("View Leaderboard"), AiMCore.GetSingleton ().m_basic_button_style) == true) {
			AiMCore.GetSingleton ().ShowLeaderboardScreen (AiMModule005Controller.GetSingleton ().GetModuleId ());
		}
		GUI.enabled = true;

		Rect continue_rect = new Rect (0.5f * Screen.width + offset, Screen.height - offset - button_height, button_width, button_height);
		if (GUI.Button (continue_rect, AiMTranslator.Translate ("Continue"), AiMCore.GetSingleton ().m_basic_button_style) == true) {
			// The grade is stored only if one was picked. The start screen is shown in either
			// case.
			if (m_current_grade > 0) {
				AiMCore.GetSingleton ().GetUserData ().SetScore (AiMModule005Controller.GetSingleton ().GetModuleId (), 1001, m_current_grade);
			}
			AiMModule005Controller.GetSingleton().ShowStartScreen();
		}

		float grade_size = AiMHelpers.ConvertDpToPx (60f);

		// The row is five squares of grade_size with offset gaps, 5*grade_size + 4*offset wide in
		// total and centred. Grade 1's left edge is therefore centre - 2.5*grade_size - 2*offset.
		// The row sits 2*offset above the bottom buttons.
		Rect grade_1_rect = new Rect (0.5f * Screen.width - 2.5f * grade_size - 2f * offset, view_leaderboard_rect.y - 2f * offset - grade_size,
			                      grade_size, grade_size);
		// The box is drawn before the button, so the highlight sits behind the selected number
		// image.
		if (m_current_grade == 1) {
			GUI.Box (grade_1_rect, string.Empty);
		}
		if (GUI.Button (grade_1_rect, m_image_number_1, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			m_current_grade = 1;
		}

		Rect grade_2_rect = new Rect (0.5f * Screen.width - 1.5f * grade_size - offset, grade_1_rect.y,
			                      grade_size, grade_size);
		if (m_current_grade == 2) {
			GUI.Box (grade_2_rect, string.Empty);
		}
		if (GUI.Button (grade_2_rect, m_image_number_2, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			m_current_grade = 2;
		}

		Rect grade_3_rect = new Rect (0.5f * Screen.width - 0.5f * grade_size, grade_1_rect.y,
			                      grade_size, grade_size);
		if (m_current_grade == 3) {
			GUI.Box (grade_3_rect, string.Empty);
		}
		if (GUI.Button (grade_3_rect, m_image_number_3, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			m_current_grade = 3;
		}

		Rect grade_4_rect = new Rect (0.5f * Screen.width + 0.5f * grade_size + offset, grade_1_rect.y,
			                      grade_size, grade_size);
		if (m_current_grade == 4) {
			GUI.Box (grade_4_rect, string.Empty);
		}
		if (GUI.Button (grade_4_rect, m_image_number_4, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			m_current_grade = 4;
		}

		Rect grade_5_rect = new Rect (0.5f * Screen.width + 1.5f * grade_size + 2f * offset, grade_1_rect.y,
			                      grade_size, grade_size);
		if (m_current_grade == 5) {
			GUI.Box (grade_5_rect, string.Empty);
		}
		if (GUI.Button (grade_5_rect, m_image_number_5, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			m_current_grade = 5;
		}

		string grade_string = AiMTranslator.Translate ("Please grade the game");
		// The prompt is a 34dp strip placed directly above the grade row.
		Rect grade_label_rect = new Rect (0f, grade_1_rect.y - AiMHelpers.ConvertDpToPx (34f), Screen.width, AiMHelpers.ConvertDpToPx (34f));
		GUI.Label (grade_label_rect, grade_string, AiMCore.GetSingleton ().m_basic_text_style);

		float options_button_size = AiMHelpers.ConvertDpToPx (50f);
		// A square button in the top-right corner, with a margin of half the offset.
		Rect options_button_rect = new Rect (Screen.width - 0.5f * offset - options_button_size, 0.5f * offset, options_button_size, options_button_size);
		if (GUI.Button (options_button_rect, m_image_options, AiMCore.GetSingleton ().m_empty_button_style) == true) {
			AiMCore.GetSingleton ().ShowOptionsScreen ();
		}
	}
}
