// The start: Module 021 "Lumberjack" as its scene held it, with the listeners of its uGUI buttons.
using AiMOfflineSDK;
using Module021;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Lumberjack module: a camera and GameController on the module root, with
	/// choose-type, start, play, learning and end screens. Most references are set on the
	/// controller and screens by field name, not by public fields.
	/// </summary>
	static GameObject BuildModule021(GameObject root) {
		GameObject module = Make("Module021", root);
		module.AddComponent<Camera>();
		GameController controller = module.AddComponent<GameController>();

		GameObject choose = Make("ChooseGameTypeScreen", module);
		ChooseGameTypeScreen choose_screen = choose.AddComponent<ChooseGameTypeScreen>();
		// The canvas is stored on the screen as its guiCanvas, and the two fraction buttons go on
		// it.
		GameObject choose_canvas = MakeGuiCanvas(choose_screen);
		MakeTranslatedButton("SmallerFractionButton", choose_canvas, "LUMBERJACK_WITH_SMALLER_FRACTION", choose_screen.OnSmallerFractionButtonClicked);
		MakeTranslatedButton("BiggerFractionButton", choose_canvas, "LUMBERJACK_WITH_BIGGER_FRACTION", choose_screen.OnBiggerFractionButtonClicked);
		// The controller's field receives the screen's GameObject, not the component.
		SetField(controller, "chooseGameTypeScreen", choose);

		GameObject start = Make("StartScreen", module);
		// The start screen uses the plain BaseScreen, and its buttons call the controller
		// directly.
		GameObject start_canvas = MakeGuiCanvas(start.AddComponent<BaseScreen>());
		MakeTranslatedButton("LearnButton", start_canvas, "Learn", controller.ShowLearningScreen);
		MakeTranslatedButton("PlayButton", start_canvas, "Play", controller.ShowPlayScreen);
		SetField(controller, "startScreen", start);

		GameObject play = Make("PlayScreen", module);
		// The canvas MakeCuttingScreen returns is not needed for the play screen.
		MakeCuttingScreen(play.AddComponent<PlayScreen>());
		controller.playScreen = play;

		GameObject learn = Make("LearningScreen", module);
		LearningScreen learning_screen = learn.AddComponent<LearningScreen>();
		// LearningScreen is passed where a PlayScreen is expected, so it derives from PlayScreen.
		// It reuses the whole cutting setup.
		GameObject learn_canvas = MakeCuttingScreen(learning_screen);
		GameObject show_case = MakePrefab("ShowCase");
		show_case.AddComponent<RectTransform>();
		show_case.AddComponent<ShowCaseView>();
		MakeUIText("Text", show_case);
		SetField(learning_screen, "showCaseGameObject", show_case);
		GameObject finger = MakePrefab("Finger");
		finger.AddComponent<SpriteRenderer>();
		finger.AddComponent<FingerAnimation>();
		SetField(learning_screen, "fingerAnimationGameObject", finger);
		// FindChild finds MessageText, FractionText and ScoreText only because MakeCuttingScreen
		// created them on this canvas.
		SetField(learning_screen, "infoBoxGameObject", learn_canvas.transform.FindChild("MessageText").gameObject);
		SetField(learning_screen, "fractionGameObject", learn_canvas.transform.FindChild("FractionText").gameObject);
		SetField(learning_screen, "learnButton", MakeButton("AgainButton", learn_canvas, learning_screen.OnStartAgainButtonClicked).gameObject);
		SetField(learning_screen, "playButton", MakeButton("PlayButton", learn_canvas, learning_screen.OnStartGameButtonClicked).gameObject);
		SetField(learning_screen, "scorePanel", learn_canvas.transform.FindChild("ScoreText").gameObject);
		SetField(controller, "learningScreen", learn);

		GameObject end = Make("EndScreen", module);
		EndScreen end_screen = end.AddComponent<EndScreen>();
		GameObject end_canvas = MakeGuiCanvas(end_screen);
		SetField(end_screen, "titleText", MakeUIText("TitleText", end_canvas));
		SetField(end_screen, "scoreText", MakeUIText("ScoreText", end_canvas));
		// The play-again button's first child is taken as its label Text and stored for the end
		// screen.
		Button play_again = MakeButton("PlayAgainButton", end_canvas, end_screen.OnPlayAgainButtonClicked);
		SetField(end_screen, "playAgainButtonText", play_again.transform.GetChild(0).GetComponent<Text>());
		SetField(controller, "endScreen", end);
		return module;
	}

	/// <summary>
	/// ChooseGameTypeScreen, BaseScreen, PlayScreen and EndScreen instances all come through here,
	/// so each is a BaseScreen. The new Canvas goes into the screen's guiCanvas field.
	/// </summary>
	static GameObject MakeGuiCanvas(BaseScreen screen) {
		GameObject canvas = MakeUI("GuiCanvas", screen.gameObject);
		SetField(screen, "guiCanvas", canvas.AddComponent<Canvas>());
		return canvas;
	}

	/// <summary>A play or learning screen: the shape, its two pieces, the cutting line, the saw and the texts.</summary>
	static GameObject MakeCuttingScreen(PlayScreen screen) {
		// The main polygon gets the point and helper-line prefabs. It and the screen both
		// reference the good and cut-off parts.
		GameObject main = MakePolygon<MainPolygon>("MainPolygon", screen.gameObject);
		MainPolygon main_polygon = main.GetComponent<MainPolygon>();
		main_polygon.pointObject = MakePrefab("Point");
		main_polygon.pointObject.AddComponent<SpriteRenderer>();
		main_polygon.pointObject.AddComponent<PointController>();
		GameObject helper_line = MakePrefab("HelperLine");
		helper_line.AddComponent<LineRenderer>();
		SetField(main_polygon, "helperLineObject", helper_line);
		GameObject good = MakePolygon<GoodPolygon>("GoodPartPolygon", screen.gameObject);
		GameObject cut_off = MakePolygon<CutOffPolygon>("CutOffPartPolygon", screen.gameObject);
		// Only the cut-off part gets an Animator.
		cut_off.AddComponent<Animator>();
		main_polygon.goodPolygon = good;
		main_polygon.cutOffPolygon = cut_off;
		SetField(screen, "mainPolygon", main);
		SetField(screen, "goodPartPolygon", good);
		SetField(screen, "cutOffPartPolygon", cut_off);
		GameObject line = Make("Line", screen.gameObject, true);
		line.AddComponent<LineRenderer>();
		line.AddComponent<LineController>();
		SetField(screen, "line", line);
		GameObject saw = MakeSprite("Saw", screen.gameObject);
		saw.AddComponent<SawController>();
		SetField(screen, "saw", saw);
		// The canvas comes last and carries the three texts. Returning it lets the learning screen
		// find them by name.
		GameObject canvas = MakeGuiCanvas(screen);
		SetField(screen, "fractionText", MakeUIText("FractionText", canvas));
		SetField(screen, "messageText", MakeUIText("MessageText", canvas));
		SetField(screen, "scoreText", MakeUIText("ScoreText", canvas));
		return canvas;
	}

	/// <summary>
	/// MeshFilter and MeshRenderer are added before T.
	/// </summary>
	static GameObject MakePolygon<T>(string name, GameObject parent) where T : Component {
		GameObject polygon = Make(name, parent, true);
		polygon.AddComponent<MeshFilter>();
		polygon.AddComponent<MeshRenderer>();
		polygon.AddComponent<T>();
		return polygon;
	}
}
