// The start: Module 010 "Snail Rally" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Snail Rally module under root. It makes a controller, a start screen with four
	/// level buttons, and a play screen. The play screen holds track sprites, prefabs, a granny, a
	/// sound, and help, granny and finish canvases. The controller gets both screens only at the
	/// end.
	/// </summary>
	static GameObject BuildModule010(GameObject root) {
		GameObject module = Make("Module010", root);
		AiMModule010Controller controller = module.AddComponent<AiMModule010Controller>();

		GameObject start = Make("StartScreen", module);
		start.AddComponent<AiMModule010StartScreen>();
		MakeUI("background", start);
		MakeUIText("TitleLabel", start);
		for (int level = 1; level <= 3; level++) {
			// The copy gives each lambda its own value. A C# for loop shares one variable, so
			// capturing level directly would make every button call ShowPlayScreen(4), the value
			// level has once the loop ends.
			int level_id = level;
			MakeButton("Level" + level + "Button", start, () => controller.ShowPlayScreen(level_id));
		}
		// The simulator goes through the same ShowPlayScreen entry as the levels, with 4, one past
		// the three level ids.
		MakeButton("SimulatorButton", start, () => controller.ShowPlayScreen(4));
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule010PlayScreen play_screen = play.AddComponent<AiMModule010PlayScreen>();
		play_screen.m_track_sprite = MakeSprite("Track", play);
		play_screen.athleticstrack_6_bg = MakeSprite("Track6", play);
		play_screen.athleticstrack_12_bg = MakeSprite("Track12", play);
		play_screen.athleticstrack_18_bg = MakeSprite("Track18", play);
		play_screen.green_simulator_rectangle = MakePrefab("GreenSimulatorRectangle");
		play_screen.green_simulator_rectangle.AddComponent<SpriteRenderer>();
		play_screen.granny_head = MakePrefab("GrannyHead");
		play_screen.granny_head.AddComponent<SpriteRenderer>();
		play_screen.dice = MakePrefab("Dice");
		// Six face sprites, Face1 to Face6 in that order, become children of the dice prefab.
		for (int face = 1; face <= 6; face++) MakeSprite("Face" + face, play_screen.dice);
		GameObject granny = MakePrefab("Granny");
		granny.AddComponent<SpriteRenderer>();
		granny.AddComponent<Animator>();
		granny.AddComponent<BoxCollider2D>();
		// The granny controller's granny field points back at the very object it sits on.
		granny.AddComponent<AiMModule010GrannyController>().granny = granny;
		play_screen.granny = granny;
		play_screen.fanfare_sound = MakeSound("FanfareSound", play);

		GameObject help = MakeUI("HelpCanvas", play);
		GameObject help_background = MakeUI("background", help);
		MakeUIText("Text", help_background);
		MakeUIText("Text", MakeUI("DiceThrow", help_background));
		// The OK button's listener is a method group bound to this play_screen instance.
		MakeButton("OK", help_background, play_screen.OKButton);
		MakeUIText("ScoreText", help);
		// MakeUIText returns a component, so .gameObject is needed to hang the Number text under
		// the Counter text.
		MakeUIText("Number", MakeUIText("Counter", help).gameObject);
		for (int level = 1; level <= 3; level++) {
			int level_id = level;
			// This is the same per-iteration copy as above, so the help buttons start simulations
			// 1, 2 and 3 and not 4 each.
			MakeButton("Level" + level, help, () => play_screen.StartSimulation(level_id));
		}
		play_screen.help_canvas = help;

		GameObject granny_canvas = Make("GrannyCanvas", play);
		GameObject granny_background = MakeUI("background", granny_canvas);
		MakeUIText("Text", granny_background);
		MakeButton("Yes", granny_background, play_screen.GrannyYes);
		MakeButton("No", granny_background, play_screen.GrannyNo);
		play_screen.granny_canvas = granny_canvas;

		// The finish canvas receives the Continue and Again listeners, and what it returns is kept
		// as handle_finish_canvas.
		play_screen.handle_finish_canvas = MakeFinishCanvas(play, play_screen.FinishButtonContinue, play_screen.FinishButtonAgain);
		controller.m_play_screen = play;
		return module;
	}
}
