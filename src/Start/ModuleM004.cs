// The start: Module M004 "Algeban" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the module under root and fills the controller's three screen fields with the start,
	/// play and end screen objects, so the controller can switch between them. Returns the module
	/// object.
	/// </summary>
	static GameObject BuildModuleM004(GameObject root) {
		GameObject module = Make("ModuleM004", root);
		M004Controller controller = module.AddComponent<M004Controller>();

		GameObject start = Make("StartScreen", module);
		M004StartScreen start_screen = start.AddComponent<M004StartScreen>();
		// Restart calls the controller with 1 directly, while Continue is left to the start
		// screen's own handler.
		MakeButton("RestartButton", start, () => controller.ShowPlayScreen(1));
		MakeButton("ContinueButton", start, start_screen.OnContinueClicked);
		MakeUIText("DescriptionText", start);
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		M004PlayScreen play_screen = play.AddComponent<M004PlayScreen>();
		play_screen.m_background_object = MakeSprite("Background", play);
		play_screen.m_map_object = Make("Map", play, true);
		play_screen.m_player_object = MakeSprite("Player", play);
		play_screen.m_expression_object = MakeUIText("ExpressionText", play).gameObject;
		GameObject crate = MakePrefab("Crate");
		crate.AddComponent<SpriteRenderer>();
		MakeTextMesh(crate);
		play_screen.m_prefab_crate = crate;
		controller.m_play_screen = play;

		GameObject end = Make("EndScreen", module);
		M004EndScreen end_screen = end.AddComponent<M004EndScreen>();
		MakeUIText("DescriptionText", end);
		for (int star = 1; star <= 5; star++) {
			// Each listener needs its own copy. The lambda captures a variable, and star is one
			// variable shared by every pass of the loop. Capturing star would make all five
			// buttons call OnGradeClicked(6), its value once the loop ends.
			int grade = star;
			MakeButton("Star" + star + "Button", end, () => end_screen.OnGradeClicked(grade));
		}
		MakeButton("LeaderboardButton", end, end_screen.ShowLeaderboardScreen);
		MakeButton("ContinueButton", end, end_screen.OnContinueClicked);
		controller.m_end_screen = end;
		return module;
	}
}
