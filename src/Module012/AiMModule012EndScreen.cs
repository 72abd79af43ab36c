/*
 * Draws the end screen with immediate-mode GUI on each OnGUI pass. It shows a background, a
 * congratulation text with the best total score, Leaderboard and Continue buttons, a row of five
 * grade buttons and an Options button. Nothing is drawn while the core options or leaderboard
 * overlay is visible. A grade picked here is kept in m_current_grade, which resets on each enable.
 * Continue saves that grade, resets the play screen's single-player and multiplayer levels through
 * the module controller, and returns to the start screen.
 */
using UnityEngine;

namespace Module012 {
	public class AiMModule012EndScreen : MonoBehaviour {

		public Texture2D m_image_options;
		public Texture2D m_image_background;

		/// <summary>
		/// The five images are drawn as grade buttons, and clicking image N sets the grade to N.
		/// </summary>
		public Texture2D m_image_number_1;
		public Texture2D m_image_number_2;
		public Texture2D m_image_number_3;
		public Texture2D m_image_number_4;
		public Texture2D m_image_number_5;

		/// <summary>
		/// 0 means no grade has been chosen, and 1 to 5 is the selected grade. It is reset in
		/// OnEnable so that a grade from an earlier visit is not saved again.
		/// </summary>
		private int m_current_grade;

		/// <summary>
		/// Style shared by the congratulation text and the grading prompt.
		/// </summary>
		public GUIStyle myStyle;

		void Start () {
		
		}

		void OnEnable() {
			m_current_grade = 0;
		}


		void Update () {
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
				return;
			}
		}

		void OnGUI() {
			// Skipping the whole draw means none of this screen's buttons can be clicked while an
			// overlay is open.
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
				return;
			}

			// Base spacing of 10 dp in pixels, used for every margin below.
			float fGUISpacingPx = AiMHelpers.ConvertDpToPx (10.0f);

			// Draw background
			Rect panel_background_rect = new Rect(0, 0, Screen.width, Screen.height); 
			GUI.DrawTexture (panel_background_rect, m_image_background, ScaleMode.StretchToFill, true);

			// Label
			AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (32f);
			// This writes into the core object's shared text style, so the size and alignment set
			// here remain for any later user of that style.
			AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;

			// The text block starts 20 dp below the top and spans the full screen width.
			Rect rect_value = new Rect (0, AiMHelpers.ConvertDpToPx (20), Screen.width, Screen.height - AiMHelpers.ConvertDpToPx (30f));
			string my_str = AiMTranslator.Translate ("CONGRATULATIONS") + " ";
			my_str += AiMCore.GetSingleton().GetUserData().GetUsername() + "\n";
			my_str += AiMTranslator.Translate ("You just finished game ");
			my_str += AiMModule012Controller.GetSingleton ().GetModuleName() + "\n";
			my_str += AiMTranslator.Translate ("Your best total score is\n");
			// The best total is the sum of this module's stored scores under keys 1 and 2, using
			// the controller's module id.
			my_str += (AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule012Controller.GetSingleton ().GetModuleId (), 1) + AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule012Controller.GetSingleton ().GetModuleId (), 2)).ToString();
			GUI.Label (rect_value, my_str, myStyle);

			// LEADERBOARDS
			float buttonWidth = Mathf.Min (0.4f * Screen.width, AiMHelpers.ConvertDpToPx (300));

			// Button width is the smaller of 40% of the screen width and 300 dp. On a 1000 px wide
			// screen at a scale of 1 dp to 1 px, that is min(400, 300) = 300.
			float buttonHeight = AiMHelpers.ConvertDpToPx (60);

			// The two buttons sit side by side with a 2×spacing gap around the centre line, one
			// spacing above the bottom. With a width of 1000, a height of 800, spacing 10, button
			// 300×60, the Leaderboard button is at x 190, y 730 and Continue at x 510, y 730.
			Rect rect_button_leaderboard = new Rect (0.5f * Screen.width - buttonWidth - fGUISpacingPx, Screen.height - fGUISpacingPx - buttonHeight, buttonWidth, buttonHeight);
			if (GUI.Button (rect_button_leaderboard, AiMTranslator.Translate ("View Leaderboard"), AiMCore.GetSingleton ().m_basic_button_style)) {
				// Opens the core leaderboard for this module's id. The early return above then
				// hides this screen until the leaderboard closes.
				AiMCore.GetSingleton().ShowLeaderboardScreen (AiMModule012Controller.GetSingleton ().GetModuleId ());
			}

			// CLOSE BUTTON
			Rect rect_button_continue = new Rect(0.5f * Screen.width + fGUISpacingPx, Screen.height - fGUISpacingPx - buttonHeight, buttonWidth, buttonHeight);
			if (GUI.Button (rect_button_continue, AiMTranslator.Translate ("Continue"), AiMCore.GetSingleton ().m_basic_button_style)) {
				// A grade is stored under key 1001 only when one of the five buttons was chosen,
				// so 0 writes nothing.
				if (m_current_grade > 0) {
					AiMCore.GetSingleton().GetUserData().SetScore(AiMModule012Controller.GetSingleton ().GetModuleId (), 1001, m_current_grade);
				}

				// Switching to the start screen first leaves the play screen inactive while its
				// levels are reset below.
				AiMModule012Controller.GetSingleton().ShowStartScreen();

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1.SetActive(false);
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2.SetActive(false);

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1.GetComponent<Module012_Level1_Controller> ().startTile.GetComponent<Module011_RoadTile_Button> ().Restart ();
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2.GetComponent<Module012_Level2_Controller> ().startTile.GetComponent<Module011_RoadTile_Button_2>().Restart();

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1M.GetComponent<Module012_Level1_Controller_Multiplayer> ().startTile.GetComponent<Module011_RoadTile_Button_Multiplayer> ().Restart ();
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2M.GetComponent<Module012_Level2_Controller_Multiplayer> ().startTile.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().Restart();

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1M.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1 = true;
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2M.GetComponent<Module012_Level2_Controller_Multiplayer> ().hrac1 = true;

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().SetCurrentLevel(1);

				// Both colours are black, one at 0.29 alpha and one opaque. In the multiplayer
				// levels the player text gets the opaque colour and the computer text the faded
				// one.
				Color red_cc = new Color(0, 0, 0, 0.29f);
				Color red_cc2 = new Color(0, 0, 0, 1);

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1M.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh>().color = red_cc2;
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level1M.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh>().color = red_cc;

				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2M.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh>().color = red_cc2;
				((AiMModule012Controller)transform.parent.GetComponent<AiMModule012Controller>()).m_play_screen.GetComponent<AiMModule012PlayScreen>().Level2M.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh>().color = red_cc;


				// After the level reset and SetCurrentLevel(1), the start screen is shown again as
				// the final state.
				AiMModule012Controller.GetSingleton().ShowStartScreen();
			}

			// STARS
			float stampSize = AiMHelpers.ConvertDpToPx (60);
			// The row holds five squares, stampSize each, separated by spacing and centred. With
			// width 1000, stamp 60 and spacing 10, x is 330, 400, 470, 540 and 610, and y is the
			// Continue top minus 80, which is 650.
			Rect rect_button_number_1 = new Rect(0.5f * Screen.width - 2.5f * stampSize - 2 * fGUISpacingPx, rect_button_continue.y - 2 * fGUISpacingPx - stampSize, stampSize, stampSize);
			// The box is drawn before the button so the highlight sits behind the selected grade's
			// image.
			if (m_current_grade == 1) {
				GUI.Box(rect_button_number_1, string.Empty);
			}
			// Clicking changes the selection, and the highlight moves on the next OnGUI pass
			// because the boxes for this pass were already laid out.
			if (GUI.Button (rect_button_number_1, m_image_number_1, AiMCore.GetSingleton ().m_empty_button_style)) {
				m_current_grade = 1;
			}
			Rect rect_button_number_2 = new Rect(0.5f * Screen.width - 1.5f * stampSize - fGUISpacingPx, rect_button_number_1.y, stampSize, stampSize);
			if (m_current_grade == 2) {
				GUI.Box(rect_button_number_2, string.Empty);
			}
			if (GUI.Button (rect_button_number_2, m_image_number_2, AiMCore.GetSingleton ().m_empty_button_style)) {
				m_current_grade = 2;
			}
			Rect rect_button_number_3 = new Rect(0.5f * Screen.width - 0.5f * stampSize, rect_button_number_1.y, stampSize, stampSize);
			if (m_current_grade == 3) {
				GUI.Box(rect_button_number_3, string.Empty);
			}
			if (GUI.Button (rect_button_number_3, m_image_number_3, AiMCore.GetSingleton ().m_empty_button_style)) {
				m_current_grade = 3;
			}
			Rect rect_button_number_4 = new Rect(0.5f * Screen.width + 0.5f * stampSize + fGUISpacingPx, rect_button_number_1.y, stampSize, stampSize);
			if (m_current_grade == 4) {
				GUI.Box(rect_button_number_4, string.Empty);
			}
			if (GUI.Button (rect_button_number_4, m_image_number_4, AiMCore.GetSingleton ().m_empty_button_style)) {
				m_current_grade = 4;
			}
			Rect rect_button_number_5 = new Rect(0.5f * Screen.width + 1.5f * stampSize + 2 * fGUISpacingPx, rect_button_number_1.y, stampSize, stampSize);
			if (m_current_grade == 5) {
				GUI.Box(rect_button_number_5, string.Empty);
			}
			if (GUI.Button (rect_button_number_5, m_image_number_5, AiMCore.GetSingleton ().m_empty_button_style)) {
				m_current_grade = 5;
			}
			string please_grade = AiMTranslator.Translate ("Please grade the game");
			// The prompt is a 34 dp tall full-width strip directly above the grade row.
			Rect please_grade_rect = new Rect(0, rect_button_number_1.y - AiMHelpers.ConvertDpToPx(34), Screen.width, AiMHelpers.ConvertDpToPx(34));
			GUI.Label (please_grade_rect, please_grade, myStyle);

			// "OPTIONS" BUTTON
			float optionsSize = AiMHelpers.ConvertDpToPx (50);
			// The Options button is a 50 dp square inset half a spacing from the top-right corner.
			Rect rect_button_options = new Rect(Screen.width - 0.5f * fGUISpacingPx - optionsSize, 0.5f * fGUISpacingPx, optionsSize, optionsSize);
			if (GUI.Button (rect_button_options, m_image_options, AiMCore.GetSingleton ().m_empty_button_style)) {
				// Opening the options overlay makes OnGUI return early until it is closed.
				AiMCore.GetSingleton().ShowOptionsScreen();
			}

		}

	}

}
