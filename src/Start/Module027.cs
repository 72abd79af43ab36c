// The start: Module 027 "Coordinate system" as its scene held it, with its levels file.
using Module027;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the coordinate system game: the controller and end screen, then a play screen whose
	/// canvas, panels and containers are shared by three mode objects. The start screen comes last
	/// and points to those modes.
	/// </summary>
	static GameObject BuildModule027(GameObject root) {
		GameObject module = Make("Module027 - Coordinate System", root);
		module.AddComponent<Camera>();
		AiMModule027Controller controller = module.AddComponent<AiMModule027Controller>();
		controller.m_end_screen = Make("EndScreen", module);

		// The play screen is built before the start screen because the start screen's fields need
		// the mode objects.
		GameObject play = Make("PlayScreen", module);
		PlayScreenController play_screen = play.AddComponent<PlayScreenController>();
		GameObject canvas = MakeUI("PlayScreenCanvas", play);
		play_screen.PlayScreenCanvas = canvas;
		// MakeCoordinateMode finds every object on this canvas and under Components again by name.
		// These names must match its lookups, and all of them must exist before the first mode is
		// made.
		GameObject score_panel = MakeUI("ScorePanel", canvas);
		MakeUIText("ScoreLabelText", score_panel);
		MakeUIText("ScoreText", score_panel);
		GameObject coordinates_panel = MakeUI("CoordinatesPanel", canvas);
		MakeUIText("CoordinatesLabelText", coordinates_panel);
		MakeUIText("CurrentCoordinateText", coordinates_panel);
		// One NextLevelButton serves every mode. Its label child is renamed NextLevelText, and its
		// listener is empty here.
		Button level_button = MakeButton("NextLevelButton", canvas, () => {});
		level_button.transform.GetChild(0).name = "NextLevelText";
		GameObject result_panel = MakeUI("ResultPanel", canvas);
		// Only GamePlayController receives the resource text.
		Text resource_text = MakeUIText("ResourceText", result_panel);
		GameObject learn_panel = MakeUI("LearnPanel", canvas);
		MakeTranslatedText("LearnText", learn_panel, "coorSysLearnText");
		learn_panel.SetActive(false); // Learn turns it on
		GameObject components = Make("Components", play, true);
		Make("PointsGO", components, true);
		Make("LinesGO", components, true);

		// The same set of prefabs is passed to all three modes.
		GameObject coordinate_system = MakePrefab("CoordinateSystemGO");
		CoordinateSystemController coordinate_system_controller = coordinate_system.AddComponent<CoordinateSystemController>();
		coordinate_system_controller.HorizontalLineGO = MakePrefab("HorizontalLineGO");
		coordinate_system_controller.HorizontalLineGO.AddComponent<SpriteRenderer>();
		coordinate_system_controller.HorizontalLineGO.AddComponent<HorizontalLineController>();
		coordinate_system_controller.VerticalLineGO = MakePrefab("VerticalLineGO");
		coordinate_system_controller.VerticalLineGO.AddComponent<SpriteRenderer>();
		coordinate_system_controller.VerticalLineGO.AddComponent<VerticalLineController>();
		GameObject point = MakePrefab("PointGO");
		CoordinatePointController point_controller = point.AddComponent<CoordinatePointController>();
		point_controller.BluePointGO = MakeGridMarker("BluePointGO");
		point_controller.RedPointGO = MakeGridMarker("RedPointGO");
		GameObject line = MakePrefab("LineRenderGO");
		line.AddComponent<LineRenderer>();

		GamePlayController game_play = MakeCoordinateMode<GamePlayController>("GamePlayGO", play, canvas, components, coordinate_system, point, line);
		game_play.ResourceText = resource_text;
		game_play.NextLevelButton = level_button;
		// Play and training each get their own LevelsController, and both read the same levels
		// file.
		game_play.gameObject.AddComponent<LevelsController>().LevelsText = Data("Module027/Levels.txt");
		GameTrainingController game_training = MakeCoordinateMode<GameTrainingController>("GameTrainingGO", play, canvas, components, coordinate_system, point, line);
		game_training.ScorePanel = score_panel;
		game_training.NextLevelButton = level_button;
		game_training.gameObject.AddComponent<LevelsController>().LevelsText = Data("Module027/Levels.txt");
		GameLearnController game_learn = MakeCoordinateMode<GameLearnController>("GameLearnGO", play, canvas, components, coordinate_system, point, line);
		game_learn.LearnPanel = learn_panel;
		// The learn mode holds the play mode's object.
		game_learn.GamePlay = game_play.gameObject;
		game_learn.ScorePanel = score_panel;
		play_screen.GamePlayGO = game_play.gameObject;
		play_screen.GameTrainingGO = game_training.gameObject;
		play_screen.GameLearnGO = game_learn.gameObject;
		controller.m_play_screen = play;

		GameObject start = Make("StartScreen", module);
		StartScreenController start_screen = start.AddComponent<StartScreenController>();
		// All three start buttons get empty listeners; only their labels are set here.
		start_screen.PlayButton = MakeButton("PlayButton", start, () => {});
		start_screen.LearnButton = MakeButton("LearnButton", start, () => {});
		start_screen.TrainingButton = MakeButton("TrainingButton", start, () => {});
		start_screen.PlayButton.transform.GetChild(0).gameObject.AddComponent<TextController>().TranslateID = "Play";
		start_screen.LearnButton.transform.GetChild(0).gameObject.AddComponent<TextController>().TranslateID = "Teach";
		GameObject training_text = start_screen.TrainingButton.transform.GetChild(0).gameObject;
		// Only the training label is renamed, to TrainingText.
		training_text.name = "TrainingText";
		training_text.AddComponent<TextController>().TranslateID = "Training";
		start_screen.GamePlay = game_play.gameObject;
		start_screen.GameLearn = game_learn.gameObject;
		start_screen.GameTraining = game_training.gameObject;
		controller.m_start_screen = start;
		return module;
	}

	/// <summary>A mode of the coordinate game (inactive until chosen) with the fields all modes share.</summary>
	static T MakeCoordinateMode<T>(string name, GameObject play, GameObject canvas, GameObject components, GameObject coordinate_system, GameObject point, GameObject line) where T : GameController {
		// The mode object is made without the extra true argument. The constraint to
		// GameController makes the shared fields below assignable for every mode type.
		T mode = Make(name, play).AddComponent<T>();
		mode.PointGO = point;
		mode.CoordinateSystemGO = coordinate_system;
		mode.LineRenderGO = line;
		// FindChild searches only the direct children by name. A missing name returns null, and
		// the chained call then throws a NullReferenceException, so the canvas built above must
		// already contain these objects.
		mode.LevelButton = canvas.transform.FindChild("NextLevelButton").GetComponent<Button>();
		// The button's child 0 is the label renamed NextLevelText.
		mode.NextLevelText = mode.LevelButton.transform.GetChild(0).GetComponent<Text>();
		// This lookup runs in two steps: first CoordinatesPanel, then the text inside it.
		mode.CurrentCoordinateText = canvas.transform.FindChild("CoordinatesPanel").FindChild("CurrentCoordinateText").GetComponent<Text>();
		mode.CoordinatesLabelText = canvas.transform.FindChild("CoordinatesPanel").FindChild("CoordinatesLabelText").GetComponent<Text>();
		mode.ScoreText = canvas.transform.FindChild("ScorePanel").FindChild("ScoreText").GetComponent<Text>();
		mode.ScoreLabelText = canvas.transform.FindChild("ScorePanel").FindChild("ScoreLabelText").GetComponent<Text>();
		mode.ResultPanel = canvas.transform.FindChild("ResultPanel").gameObject;
		mode.Components = components;
		mode.Points = components.transform.FindChild("PointsGO").gameObject;
		mode.Lines = components.transform.FindChild("LinesGO").gameObject;
		return mode;
	}
}
