// The start: Module 006 "Measuring Water" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;

public static partial class AiMStart
{
	static GameObject BuildModule006(GameObject root) {
		GameObject module = Make("Module006", root);
		AiMModule006Controller controller = module.AddComponent<AiMModule006Controller>();

		GameObject start = Make("StartScreen", module);
		start.AddComponent<AiMModule006StartScreen>();
		MakeUI("background", start);
		MakeUIText("TitleLabel", start);
		// The level_id copy gives each of the six level lambdas its own value.
		for (int level = 1; level <= 6; level++) {
			int level_id = level;
			MakeButton("Level" + level + "Button", start, () => controller.ShowPlayScreen(level_id));
		}
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule006PlayScreen play_screen = play.AddComponent<AiMModule006PlayScreen>();
		play_screen.m_sky_sprite = MakeSprite("Sky", play);
		play_screen.m_ground_sprite = MakeSprite("Ground", play);
		// The Line prefab stays out of the scene as a template with a LineRenderer.
		play_screen.line_prefab = MakePrefab("Line");
		play_screen.line_prefab.AddComponent<LineRenderer>();
		// All three cups come from MakeCup, so they share the "Cup" tag and the same child layout.
		play_screen.m_cup_1 = MakeCup("cup_1", play);
		play_screen.m_cup_2 = MakeCup("cup_2", play);
		play_screen.m_cup_middle = MakeCup("middle_cup", play);
		play_screen.m_water_sound = MakeSound("WaterSound", play);

		GameObject help = MakeUI("HelpCanvas", play);
		GameObject help_background = MakeUI("background", help);
		MakeUIText("Text", help_background);
		// The help background's own Text is created first, so it is child 0; Fill, Release and
		// FillAnotherCup follow, each holding a Text.
		foreach (string name in new[] { "Fill", "Release", "FillAnotherCup" }) MakeUIText("Text", MakeUI(name, help_background));
		MakeButton("OK", help_background, play_screen.OKButtonHelp);
		// ScoreText and AimText sit on the help canvas itself, beside its background rather than
		// inside it.
		MakeUIText("ScoreText", help);
		MakeUIText("AimText", help);
		play_screen.help_canvas = help;

		// The finish canvas is passed both listeners, so it gets an Again button after Continue.
		GameObject finish = MakeFinishCanvas(play, play_screen.FinishButtonContinue, play_screen.FinishButtonAgain);
		play_screen.handle_finish_canvas = finish;
		// The fanfare is added after the background, so the background stays child 0 of the finish
		// canvas.
		play_screen.fanfare_sound = MakeSound("FanfareSound", finish);
		controller.m_play_screen = play;

		GameObject end = Make("EndScreen", module);
		AiMModule006EndScreen end_screen = end.AddComponent<AiMModule006EndScreen>();
		// The end screen's methods convert to the Action<int> and UnityAction parameters, which
		// wires the five grade buttons, Continue and the leaderboard.
		MakeGradedEndScreen(end, end_screen.OnGradeClicked, end_screen.OnContinueClicked, end_screen.ShowLeaderboardScreen);
		end_screen.hit_button_sound = MakeSound("HitButton", end);
		controller.m_end_screen = end;
		return module;
	}

	/// <summary>A cup: tagged "Cup", its water and its state label; its sprite is the cup itself.</summary>
	static CupController MakeCup(string name, GameObject parent) {
		// The cup object is also its own cup_sprite; the controller reads its collider and
		// animator from the same object.
		GameObject cup = MakeSprite(name, parent);
		cup.tag = "Cup";
		cup.AddComponent<BoxCollider2D>();
		cup.AddComponent<Animator>();
		CupController controller = cup.AddComponent<CupController>();
		controller.cup_sprite = cup;
		// The water is an active sprite child of the cup.
		controller.cup_water = MakeSprite("water", cup);
		// The state label is nested two levels deep, as cup/state_display/cup_state, both active;
		// it is not assigned to any field here.
		GameObject state = Make("cup_state", Make("state_display", cup, true), true);
		state.AddComponent<TextMesh>();
		state.AddComponent<MeshRenderer>();
		return controller;
	}
}
