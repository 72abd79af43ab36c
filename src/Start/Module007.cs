// The start: Module 007 "Fraction Action" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// Same layout as 006, but with three levels, flags on a number line and a helper prefab.
	/// </summary>
	static GameObject BuildModule007(GameObject root) {
		GameObject module = Make("Module007", root);
		AiMModule007Controller controller = module.AddComponent<AiMModule007Controller>();

		GameObject start = Make("StartScreen", module);
		start.AddComponent<AiMModule007StartScreen>();
		MakeUI("background", start);
		MakeUIText("TitleLabel", start);
		for (int level = 1; level <= 3; level++) {
			int level_id = level;
			MakeButton("Level" + level + "Button", start, () => controller.ShowPlayScreen(level_id));
		}
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule007PlayScreen play_screen = play.AddComponent<AiMModule007PlayScreen>();
		play_screen.fraction_sky = MakeSprite("Sky", play);
		play_screen.fraction_ground = MakeSprite("Ground", play);
		play_screen.m_number_line = MakeSprite("NumberLine", play);
		// The start flag has one text line; the max and fraction flags have two.
		play_screen.m_flag_start = MakeFlag("FlagStart", play, 1);
		play_screen.m_flag_max = MakeFlag("FlagMax", play, 2);
		// Only the fraction flag gets a collider and a FractionTableController, whose game_object
		// points back to the flag.
		GameObject fraction = MakeFlag("FlagFraction", play, 2);
		fraction.AddComponent<BoxCollider2D>();
		play_screen.m_flag_fraction = fraction.AddComponent<FractionTableController>();
		play_screen.m_flag_fraction.game_object = fraction;
		play_screen.line_prefab = MakePrefab("Line");
		play_screen.line_prefab.AddComponent<LineRenderer>();
		// The Helper prefab stays out of the scene and carries a sprite, GUIText, a collider and
		// HelperController.
		play_screen.helper = MakePrefab("Helper");
		play_screen.helper.AddComponent<SpriteRenderer>();
		play_screen.helper.AddComponent<GUIText>();
		play_screen.helper.AddComponent<BoxCollider2D>();
		play_screen.helper.AddComponent<HelperController>();

		GameObject help = MakeUI("HelpCanvas", play);
		GameObject help_background = MakeUI("background", help);
		MakeUIText("Text", help_background);
		foreach (string name in new[] { "FlagImage", "OKImage", "BasketImage" }) MakeUIText("Text", MakeUI(name, help_background));
		MakeButton("OK", help_background, play_screen.OKButtonHelp);
		// MakeUI creates active objects, so this confirmation panel is turned off explicitly; it
		// holds YES, NO and the Info and Question labels.
		GameObject are_you_sure = MakeUI("are_you_sure", help);
		are_you_sure.SetActive(false);
		MakeButton("YES", are_you_sure, play_screen.BackButtonYes);
		MakeButton("NO", are_you_sure, play_screen.BackButtonNo);
		MakeUIText("Info", are_you_sure);
		MakeUIText("Question", are_you_sure);
		MakeUIText("ScoreText", help);
		// Two more buttons sit directly on the help canvas: OKButton calls HandleFinishWindow, and
		// HelperBasketButton calls AddHelper(false).
		MakeButton("OKButton", help, play_screen.HandleFinishWindow);
		MakeButton("HelperBasketButton", help, () => play_screen.AddHelper(false));
		play_screen.help_canvas = help;

		GameObject finish = MakeFinishCanvas(play, play_screen.FinishButtonContinue, play_screen.FinishButtonAgain);
		// GetChild(0) is the finish background, because MakeFinishCanvas creates it first; Next is
		// then placed after Continue and Again.
		MakeButton("Next", finish.transform.GetChild(0).gameObject, play_screen.FinishButtonNext);
		play_screen.handle_finish_canvas = finish;
		play_screen.fanfare_sound = MakeSound("FanfareSound", finish);
		controller.m_play_screen = play;

		GameObject end = Make("EndScreen", module);
		AiMMoudel007EndScreen end_screen = end.AddComponent<AiMMoudel007EndScreen>();
		// This end screen gets the same graded layout and hit sound as 006.
		MakeGradedEndScreen(end, end_screen.OnGradeClicked, end_screen.OnContinueClicked, end_screen.ShowLeaderboardScreen);
		end_screen.hit_button_sound = MakeSound("HitButton", end);
		controller.m_end_screen = end;
		return module;
	}

	/// <summary>A sign on the number line: child 0 its board, then its text lines.</summary>
	static GameObject MakeFlag(string name, GameObject parent, int text_lines) {
		// The flag is created active, and its Board is made first so that it is child 0, with the
		// text lines as children 1 to n.
		GameObject flag = Make(name, parent, true);
		MakeSprite("Board", flag);
		for (int line = 0; line < text_lines; line++) MakeTextMesh(flag);
		return flag;
	}
}
