// The start: Module 026 "Skipping" as its scene held it, with the listeners of its uGUI buttons.
using Module026;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds Symmetry: the controller, an empty end screen, and a start screen with a manual
	/// canvas. It also builds a play screen whose gameplay manager holds the score texts, the end
	/// panel and the board grid prefab.
	/// </summary>
	static GameObject BuildModule026(GameObject root) {
		GameObject module = Make("Module026 - Symetry", root);
		module.AddComponent<Camera>();
		AiMModule026Controller controller = module.AddComponent<AiMModule026Controller>();
		// The end screen is an empty object; the controller only receives the reference.
		controller.m_end_screen = Make("EndScreen", module);

		GameObject start = Make("StartScreen", module);
		Module026StartScreenController start_screen = start.AddComponent<Module026StartScreenController>();
		Modul026ButtonController buttons = start.AddComponent<Modul026ButtonController>();
		start_screen.StartScreenCanvas = MakeUI("StartScreenCanvas", start);
		// Play gets an empty listener here, while Teach opens the manual through SetManualActive.
		buttons.PlayButton = MakeButton("PlayButton", start_screen.StartScreenCanvas, () => {});
		buttons.PlayText = buttons.PlayButton.transform.GetChild(0).GetComponent<Text>();
		buttons.TeachButton = MakeButton("TeachButton", start_screen.StartScreenCanvas, start_screen.SetManualActive);
		buttons.TeachText = buttons.TeachButton.transform.GetChild(0).GetComponent<Text>();
		start_screen.ManualScreenCanvas = MakeUI("ManualScreenCanvas", start);
		// Each key serves as both the object's name and its translation key, giving eight texts.
		foreach (string key in new[] { "multiplayerQuestion", "multiplayerDescription", "winnerQuestion", "winnerDescription",
			"earnPointsQuestion", "earnPointsDescription", "gameOverQuestion", "gameOverDescription" })
			MakeTranslatedText(key, start_screen.ManualScreenCanvas, key);
		// The manual starts hidden, leaving the start canvas in view.
		start_screen.ManualScreenCanvas.SetActive(false);
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreenGO", module);
		PlayScreenController play_screen = play.AddComponent<PlayScreenController>();
		GameObject canvas = MakeUI("PlayScreenCanvasGO", play);
		play_screen.PlayScreenCanvas = canvas;
		canvas.AddComponent<PlayersScoreController>();
		// Builds Player1Panel and Player2Panel, each with a name text, a plane image and a
		// description. No field holds these objects; only their names identify them.
		for (int player = 1; player <= 2; player++) {
			GameObject panel = MakeUI("Player" + player + "Panel", canvas);
			panel.AddComponent<Image>();
			GameObject player_go = MakeUI("Player" + player + "GO", panel);
			MakeUIText("Player" + player + "Text", player_go);
			MakeUI("Plane" + player + "Image", player_go).AddComponent<Image>();
			MakeUIText("DescriptionText" + player, MakeUI("DescriptionPanel" + player, panel));
		}

		GameObject game = Make("GamePlayGO", play, true);
		play_screen.GameManagerController = game;
		GamePlayManagerController manager = game.AddComponent<GamePlayManagerController>();
		// The manager gets 9 lines, and the grid prefab below also gets 9 lines each way.
		manager.numberOfLines = 9;
		manager.ScorePlayer1GO = MakeUIText("ScorePlayer1GO", canvas).gameObject;
		// Both scores show 0 on screen at the start.
		manager.ScorePlayer1GO.GetComponent<Text>().text = "0";
		manager.ScorePlayer2GO = MakeUIText("ScorePlayer2GO", canvas).gameObject;
		manager.ScorePlayer2GO.GetComponent<Text>().text = "0";
		manager.FirstShadowImage = MakeUI("FirstShadowImage", canvas);
		manager.FirstShadowImage.AddComponent<Image>();
		manager.EndPanel = MakeUI("EndPanel", canvas);
		WinnerController winner = manager.EndPanel.AddComponent<WinnerController>();
		winner.WinnerText = MakeUIText("WinnerText", manager.EndPanel);
		winner.Score = MakeUIText("Score", manager.EndPanel);
		winner.WinnerImage = MakeUI("WinnerImage", manager.EndPanel);
		winner.WinnerImage.AddComponent<Image>();
		winner.Menu = MakeTranslatedButton("Menu", manager.EndPanel, "Menu", winner.MenuEvent);
		winner.Retry = MakeButton("Retry", manager.EndPanel, winner.RetryEvent);
		winner.RetryText = winner.Retry.transform.GetChild(0).GetComponent<Text>();
		// The end panel starts hidden.
		manager.EndPanel.SetActive(false);

		GameObject grid = MakePrefab("GridGO");
		GridController grid_controller = grid.AddComponent<GridController>();
		// This chained assignment sets both counts to 9.
		grid_controller.NumberOfVerticalLines = grid_controller.NumberOfHorizontalLines = 9;
		grid_controller.WoodGO = MakePrefab("WoodGO");
		grid_controller.WoodGO.AddComponent<SpriteRenderer>();
		grid_controller.VerticalLineGO = MakeGridLine("VerticalLineGO");
		// Unity accepts only tags defined in the project's tag list; an undefined tag makes this
		// assignment throw.
		grid_controller.VerticalLineGO.tag = "VerticalLineTag";
		grid_controller.VerticalLineGO.AddComponent<VerticalController>();
		grid_controller.HorizontalLineGO = MakeGridLine("HorizontalLineGO");
		GameObject point = MakePrefab("PointGO");
		point.AddComponent<SpriteRenderer>();
		point.AddComponent<BoxCollider2D>();
		Module026.PointController point_controller = point.AddComponent<Module026.PointController>();
		point_controller.BluePointGO = MakeGridMarker("BluePointGO");
		point_controller.RedPointGO = MakeGridMarker("RedPointGO");
		point_controller.GreenPointGO = MakeGridMarker("GreenPointGO");
		point_controller.YellowPointGO = MakeGridMarker("YellowPointGO");
		point_controller.OrangePointGO = MakeGridMarker("OrangePointGO");
		grid_controller.HorizontalLineGO.AddComponent<HorizontalLayerController>().PointGO = point;
		manager.GridGO = grid;
		controller.m_play_screen = play;
		return module;
	}

	/// <summary>A board line: a sprite with a trigger collider.</summary>
	static GameObject MakeGridLine(string name) {
		GameObject line = MakePrefab(name);
		line.AddComponent<SpriteRenderer>();
		// As a trigger, the collider reports overlaps without blocking other bodies.
		line.AddComponent<BoxCollider2D>().isTrigger = true;
		return line;
	}

	/// <summary>
	/// A sprite-only prefab for a coloured point marker. Module027 uses it for its blue and red
	/// points as well.
	/// </summary>
	static GameObject MakeGridMarker(string name) {
		GameObject marker = MakePrefab(name);
		marker.AddComponent<SpriteRenderer>();
		return marker;
	}
}
