// The start: Module 030 "Statistics" as its scene held it, with its level files.
using Module030;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the statistics module. The one GameController object is handed to learn mode, play
	/// mode and the start screen, so all three act on the same game state.
	/// </summary>
	static GameObject BuildModule030(GameObject root) {
		GameObject module = Make("Module030 - Statistics", root);
		AimModule030Controller controller = module.AddComponent<AimModule030Controller>();
		controller.m_end_screen = Make("EndScreen", module);

		GameObject play = Make("PlayScreen", module);
		PlayScreenController play_screen = play.AddComponent<PlayScreenController>();
		play_screen.Camera = Make("Camera", play, true);
		play_screen.Camera.AddComponent<Camera>();
		GameObject canvas = MakeUI("Canvas", play);
		play_screen.Canvas = canvas;
		GameObject game_object = MakeUI("GameController", canvas);
		play_screen.GameController = game_object;
		GameController game = game_object.AddComponent<GameController>();
		// Learn mode and play mode are separate children of the canvas, and the game controller
		// keeps both objects.
		LearnController learn = MakeUI("LearnMode", canvas).AddComponent<LearnController>();
		PlayController play_mode = MakeUI("PlayMode", canvas).AddComponent<PlayController>();
		game.LearnMode = learn.gameObject;
		game.PlayMode = play_mode.gameObject;

		game.SidePanel = MakeUI("SidePanel", canvas);
		game.SidePanel.AddComponent<Image>();
		// The description text is made with an empty key and kept on the game controller.
		game.DescriptionText = MakeTranslatedText("DescriptionText", game.SidePanel, "");
		MakeTranslatedText("PriemerText", game.SidePanel, "Average");
		MakeTranslatedText("MedianText", game.SidePanel, "Median");
		MakeTranslatedText("ModusText", game.SidePanel, "Modus");
		// The three question-mark buttons sit in the side panel but open learn mode's description
		// panels, so their listeners go to the learn controller, not the game controller.
		game.AverageQM = MakeButton("AverageQM", game.SidePanel, learn.ShowAverageDescriptionPanel).gameObject;
		game.MedianQM = MakeButton("MedianQM", game.SidePanel, learn.ShowMedianDescriptionPanel).gameObject;
		game.ModusQM = MakeButton("ModusQM", game.SidePanel, learn.ShowModusDescriptionPanel).gameObject;
		MakeUI("PlaceForGraph", canvas);
		game.EndScreenPanel = MakeUI("EndScreenPanel", canvas);
		MakeTranslatedText("EndText", game.EndScreenPanel, "End screen 30");
		// The end, next-level and info panels each start hidden once their children are in place.
		game.EndScreenPanel.SetActive(false);
		game.NextLevelPanel = MakeUI("NextLevelPanel", canvas);
		game.ScoreText = MakeTranslatedText("ScoreText", game.NextLevelPanel, "Score");
		// The prefix is cleared on the score text, while its key stays "Score".
		game.ScoreText.GetComponent<TextController>().PreFix = "";
		MakeButton("NextLevel", game.NextLevelPanel, game.NextLevel);
		game.NextLevelPanel.SetActive(false);
		MakeButton("InfoButton", canvas, game.ShowInfo);
		game.Info = MakeUI("Info", canvas);
		game.InfoText = MakeTranslatedText("InfoText", game.Info, "");
		MakeButton("InfoClose", game.Info, game.HideInfo);
		game.Info.SetActive(false);

		// One Check and one Next for both modes, each hiding the one the other shows; both off until a mode turns one on.
		GameObject check = MakeButton("CheckButton", canvas, play_mode.CheckIt).gameObject, next = MakeButton("NextButton", canvas, game.NextLevel).gameObject;
		check.SetActive(false);
		next.SetActive(false);
		learn.GameController = game_object;
		learn.CheckButton = check;
		learn.NextButton = next;
		learn.AverageDescriptionPanel = MakeUI("AverageDescriptionPanel", learn.gameObject);
		learn.AverageDescriptionUpText = MakeTranslatedText("AverageDescriptionUpText", learn.AverageDescriptionPanel, "");
		learn.AverageDescriptionDownText = MakeTranslatedText("AverageDescriptionDownText", learn.AverageDescriptionPanel, "");
		learn.AverageDescriptionResult = MakeTranslatedText("AverageDescriptionResult", learn.AverageDescriptionPanel, "");
		MakeButton("AverageClose", learn.AverageDescriptionPanel, learn.HideAverageDescriptionPanel);
		learn.MedianDescriptionPanel = MakeUI("MedianDescriptionPanel", learn.gameObject);
		learn.MedianDescriptionText = MakeTranslatedText("MedianDescriptionText", learn.MedianDescriptionPanel, "");
		MakeButton("MedianClose", learn.MedianDescriptionPanel, learn.HideMedianDescriptionPanel);
		learn.ModusDescriptionPanel = MakeUI("ModusDescriptionPanel", learn.gameObject);
		learn.ModusDescriptionText = MakeTranslatedText("ModusDescriptionText", learn.ModusDescriptionPanel, "Modus description");
		MakeButton("ModusClose", learn.ModusDescriptionPanel, learn.HideModusDescriptionPanel);
		// The three description panels start hidden; each one is switched by its own Show and Hide
		// pair.
		foreach (GameObject panel in new[] { learn.AverageDescriptionPanel, learn.MedianDescriptionPanel, learn.ModusDescriptionPanel }) panel.SetActive(false);

		play_mode.GameController = game_object;
		play_mode.NextButton = next;
		play_mode.CheckButton = check;
		// The level selector sits on the play mode object and takes three level files from Data,
		// one for each PlayLevel button on the start screen.
		LevelSelectorController levels = play_mode.gameObject.AddComponent<LevelSelectorController>();
		levels.Level1 = Data("Module030/Level1.txt");
		levels.Level2 = Data("Module030/Level2.txt");
		levels.Level3 = Data("Module030/Level3.txt");

		// The Graph, RowLinePanel and ColumnPanel objects come from MakePrefab, not from the scene
		// tree, and reach the game through the graph controller.
		GameObject graph = MakePrefab("Graph");
		graph.AddComponent<RectTransform>();
		GrafController graph_controller = graph.AddComponent<GrafController>();
		graph_controller.RowLinePanel = MakePrefab("RowLinePanel");
		graph_controller.RowLinePanel.AddComponent<RectTransform>();
		graph_controller.RowLinePanel.AddComponent<RowLineController>();
		GameObject column = MakePrefab("ColumnPanel");
		column.AddComponent<RectTransform>();
		column.AddComponent<Image>();
		ColumnPanelController column_controller = column.AddComponent<ColumnPanelController>();
		column_controller.ValueText = MakeUIText("ValueText", column).gameObject;
		column_controller.ColumnIndexText = MakeUIText("ColumnIndexText", column).gameObject;
		// Each column has four colours: a basic one and one for each of the median, modus and
		// average.
		column_controller.BasicColor = new Color32(80, 130, 220, 255);
		column_controller.MedianColor = new Color32(240, 180, 40, 255);
		column_controller.ModusColor = new Color32(220, 60, 60, 255);
		column_controller.AverageColor = new Color32(60, 180, 80, 255);
		// The drag button's own click listener does nothing. Dragging is hooked to pointer-down
		// through an EventTrigger, so it starts on the press and not on the release that a click
		// needs.
		column_controller.DragButton = MakeButton("DragButton", column, () => {});
		column_controller.DragButton.gameObject.AddComponent<EventTrigger>().onPointerDown.AddListener(column_controller, c => c.DragColumn());
		graph_controller.ColumnPanel = column;
		game.GraphController = graph;
		controller.m_play_screen = play;

		GameObject start = Make("StartScreen", module);
		StartScreenController start_screen = start.AddComponent<StartScreenController>();
		// The start screen also holds the game object. Its two learn buttons and three level
		// buttons reach the game only through the start screen controller.
		start_screen.GameController = game_object;
		start_screen.Camera = Make("Camera", start, true);
		start_screen.Canvas = MakeUI("Canvas", start);
		MakeButton("Learn1Button", start_screen.Canvas, start_screen.LearnGame1);
		MakeButton("Learn2Button", start_screen.Canvas, start_screen.LearnGame2);
		MakeButton("Level1Button", start_screen.Canvas, start_screen.PlayLevel1);
		MakeButton("Level2Button", start_screen.Canvas, start_screen.PlayLevel2);
		MakeButton("Level3Button", start_screen.Canvas, start_screen.PlayLevel3);
		controller.m_start_screen = start;
		return module;
	}
}
