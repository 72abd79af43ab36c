// The start: Module 032 "Piece of mind" as its scene held it, with the listeners of its uGUI buttons.
using Module032;
using Shared021_025;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the module. Most fields are set by name through SetField, so each string must match a
	/// field name in its component type. A few public fields, such as playScreen and width, are set
	/// directly.
	/// </summary>
	static GameObject BuildModule032(GameObject root) {
		GameObject module = Make("Module032", root);
		// The camera sits on the module root itself, not on a screen.
		module.AddComponent<Camera>();
		GameController controller = module.AddComponent<GameController>();

		GameObject start = Make("StartScreen", module);
		StartScreen start_screen = start.AddComponent<StartScreen>();
		GameObject start_canvas = MakeScreenCanvas(start_screen);
		for (int level = 1; level <= 3; level++) {
			// A fresh copy is made on each pass, so each lambda keeps its own number. In the
			// second pass the button is named "Level2Button", its first child's Text reads "2",
			// and a click calls OnLevelButtonClicked(2).
			int level_id = level;
			MakeButton("Level" + level + "Button", start_canvas, () => start_screen.OnLevelButtonClicked(level_id)).transform.GetChild(0).GetComponent<Text>().text = level.ToString();
		}
		SetField(controller, "startScreen", start);

		GameObject play = Make("PlayScreen", module);
		PlayScreen play_screen = play.AddComponent<PlayScreen>();
		GameObject canvas = MakeScreenCanvas(play_screen);
		GameObject string_cell = MakePrefab("StringCell");
		string_cell.AddComponent<StringCell>();
		// The score table is built from the StringCell prefab, with ScoreTableController as its
		// type.
		SetField(play_screen, "scoreTableGameObject", MakeTable<ScoreTableController>("ScoreTable", string_cell));

		GameObject network = Make("TriangleNetwork", play, true);
		TriangleNetworkView network_view = network.AddComponent<TriangleNetworkView>();
		// The network view gets three triangle colours: red, green and blue.
		SetField(network_view, "triangleColors", new[] { Color.red, Color.green, Color.blue });
		GameObject triangle = MakePrefab("Triangle");
		TriangleController triangle_controller = triangle.AddComponent<TriangleController>();
		GameObject thin_line = MakePrefab("ThinLine");
		thin_line.AddComponent<LineRenderer>();
		thin_line.AddComponent<SingleLineController>();
		SetField(triangle_controller, "thinLineGameObject", thin_line);
		GameObject wide_line = MakePrefab("WideLine");
		wide_line.AddComponent<LineRenderer>();
		// Only the wide line sets a width; the thin line keeps the component's default.
		wide_line.AddComponent<SingleLineController>().width = 0.15f;
		SetField(triangle_controller, "wideLineGameObject", wide_line);
		GameObject mesh = MakePrefab("TriangleMesh");
		mesh.AddComponent<MeshFilter>();
		mesh.AddComponent<MeshRenderer>();
		SetField(mesh.AddComponent<TriangleMeshController>(), "normalColor", Color.white);
		SetField(triangle_controller, "triangleMeshGameObject", mesh);
		SetField(network_view, "triangleGameObject", triangle);
		SetField(play_screen, "triangleNetwork", network);

		// The UI controller lives under the play canvas, and the play screen gets it through its
		// uiController field.
		UIController ui = MakeUI("UIController", canvas).AddComponent<UIController>();
		SetField(ui, "incorrectTopPanel", MakeTranslatedText("IncorrectTopPanel", ui.gameObject, "INCORRECT"));
		SetField(ui, "correctTopPanel", MakeTranslatedText("CorrectTopPanel", ui.gameObject, "CORRECT"));
		SetField(ui, "resultTablePanel", MakeUI("ResultTablePanel", ui.gameObject));
		SetField(ui, "nextLevelButton", MakeTranslatedButton("NextLevelButton", ui.gameObject, "Next level", play_screen.OnNextLevelButtonClicked));
		SetField(ui, "sameLevelButton", MakeTranslatedButton("SameLevelButton", ui.gameObject, "Play again", play_screen.OnPlayAgainButtonClicked));
		// The bottom panel holds the OK, Next and Show-solution buttons and both fractions, with
		// the DRAW text made between the two fractions.
		GameObject bottom = MakeUI("BottomPanel", ui.gameObject);
		SetField(ui, "bottomPanel", bottom);
		SetField(ui, "okButton", MakeTranslatedButton("OkButton", bottom, "OK_BUTTON", play_screen.OnCompleteButtonClicked));
		SetField(ui, "nextButton", MakeTranslatedButton("NextButton", bottom, "Next", play_screen.OnNextButtonClicked));
		SetField(ui, "showSolutionButton", MakeTranslatedButton("ShowSolutionButton", bottom, "SHOW_SOLUTION", play_screen.OnShowSolutionButtonClicked));
		SetField(ui, "correspondingFraction", MakeFractionHolder("CorrespondingFraction", bottom));
		MakeTranslatedText("DrawText", bottom, "DRAW");
		SetField(ui, "drawFraction", MakeFractionHolder("DrawFraction", bottom));
		SetField(play_screen, "uiController", ui);
		controller.playScreen = play;
		return module;
	}

	/// <summary>
	/// Builds a fraction display: its controller gets three texts and a separator. It returns the
	/// holder's GameObject, which the callers store through SetField.
	/// </summary>
	static GameObject MakeFractionHolder(string name, GameObject parent) {
		FractionHolderController holder = MakeUI(name, parent).AddComponent<FractionHolderController>();
		holder.enumerator = MakeUIText("Enumerator", holder.gameObject);
		holder.denominator = MakeUIText("Denominator", holder.gameObject);
		holder.wholeNumber = MakeUIText("WholeNumber", holder.gameObject);
		holder.separator = MakeUI("Separator", holder.gameObject);
		return holder.gameObject;
	}
}
