// The start: Module 023 "True or False" as its scene held it, with the listeners of its uGUI buttons.
using Module023;
using Shared021_025;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds True or False: the controller, the start, learn and play screens, and the table
	/// prefabs they use. One StringCell prefab is shared by every table that takes a string cell.
	/// </summary>
	static GameObject BuildModule023(GameObject root) {
		GameObject module = Make("Module023", root);
		module.AddComponent<Camera>();
		GameController controller = module.AddComponent<GameController>();
		GameObject string_cell = MakePrefab("StringCell");
		string_cell.AddComponent<StringCell>();

		GameObject start = Make("StartScreen", module);
		StartScreen start_screen = start.AddComponent<StartScreen>();
		GameObject start_canvas = MakeScreenCanvas(start_screen);
		MakeTranslatedButton("LearnButton", start_canvas, "Learn", start_screen.OnLearnModeButtonClicked);
		// Levels count from 0 in code and from 1 on screen. For level 2 this gives Level3Button,
		// labelled 3, which calls OnStarButtonClicked(2).
		for (int level = 0; level < 5; level++) {
			// The value is copied each iteration so every listener keeps its own index instead of
			// the loop's final value.
			int level_id = level;
			MakeButton("Level" + (level + 1) + "Button", start_canvas, () => start_screen.OnStarButtonClicked(level_id)).transform.GetChild(0).GetComponent<Text>().text = (level + 1).ToString();
		}
		SetField(controller, "startScreen", start);

		GameObject learn = Make("LearnScreen", module);
		LearnScreen learn_screen = learn.AddComponent<LearnScreen>();
		GameObject learn_canvas = MakeScreenCanvas(learn_screen);
		MakeButton("AndButton", learn_canvas, learn_screen.OnAndButtonClicked);
		MakeButton("OrButton", learn_canvas, learn_screen.OnOrButtonClicked);
		MakeButton("ImplicationButton", learn_canvas, learn_screen.OnImplicationButtonClicked);
		MakeButton("EquationButton", learn_canvas, learn_screen.OnEquationButtonClicked);
		MakeButton("NegationButton", learn_canvas, learn_screen.OnNegationButtonClicked);
		// The learn screen gets two table prefabs, and MakeTable hands each view string_cell.
		SetField(learn_screen, "expressionsTableViewGameObject", MakeTable<ExpressionTableView>("ExpressionTableView", string_cell));
		SetField(learn_screen, "negationsTableViewGameObject", MakeTable<NegationTable>("NegationTable", string_cell));
		SetField(controller, "learnScreen", learn);

		GameObject play = Make("PlayScreen", module);
		PlayScreen play_screen = play.AddComponent<PlayScreen>();
		GameObject canvas = MakeScreenCanvas(play_screen);
		SetField(play_screen, "resultTableViewGameObject", MakeTable<ScoreTableView>("ScoreTableView", string_cell));
		// MakeTable gives EquationTableView no string cell; its constant and variable cell prefabs
		// are set on its view just below.
		GameObject equation_table = MakeTable<EquationTableView>("EquationTableView", string_cell);
		GameObject constant_cell = MakePrefab("ConstantCell");
		constant_cell.AddComponent<ValueCell>();
		SetField(equation_table.GetComponent<EquationTableView>(), "constantCellGameObject", constant_cell);
		GameObject variable_cell = MakePrefab("VariableCell");
		variable_cell.AddComponent<VariableCell>();
		SetField(equation_table.GetComponent<EquationTableView>(), "variableCellGameObject", variable_cell);
		SetField(play_screen, "tableViewGameObject", equation_table);
		GameObject countdown = MakeUI("CountdownPanel", canvas);
		SetField(play_screen, "countdownText", MakeUIText("CountdownText", countdown));
		SetField(play_screen, "countdownPanel", countdown);
		SetField(play_screen, "confirmResultButton", MakeTranslatedButton("ConfirmResultButton", canvas, "", play_screen.OnCofirmResult));
		SetField(play_screen, "nextLevelButton", MakeTranslatedButton("NextLevelButton", canvas, "Next", play_screen.OnNextLevelButtonClicked));
		GameObject solution_text = MakeUI("SolutionRoundTextPanel", canvas);
		// This Text is kept in no field.
		MakeUIText("Text", solution_text);
		SetField(play_screen, "solutionRoundTextPanel", solution_text);
		// The info canvas hangs from the play screen object, not from its MainCanvas, and it is
		// hidden only after its Canvas has been added.
		GameObject info = MakeUI("InfoScreenCanvas", play);
		MakeTranslatedText("InfoText", info, "LEVEL_5_6_HELP_TEXT");
		MakeButton("InfoCloseButton", info, play_screen.HideInfoScreen);
		SetField(play_screen, "infoScreenCanvas", info.AddComponent<Canvas>());
		info.SetActive(false);
		controller.playScreen = play;
		return module;
	}

	/// <summary>The screen's uGUI canvas, which its base screen shows and hides.</summary>
	static GameObject MakeScreenCanvas(Component screen) {
		// The canvas becomes a child of the screen, and its Canvas goes into mainCanvas, which
		// SetField may find on a base class of the screen.
		GameObject canvas = MakeUI("MainCanvas", screen.gameObject);
		SetField(screen, "mainCanvas", canvas.AddComponent<Canvas>());
		return canvas;
	}

	/// <summary>A table prefab: its view, the string cell it fills and the header cell of the shared table.</summary>
	static GameObject MakeTable<T>(string name, GameObject string_cell) where T : Component {
		// Each call makes its own HeaderCell prefab, so no two tables share a header prefab.
		GameObject table = MakePrefab(name);
		T view = table.AddComponent<T>();
		GameObject header = MakePrefab("HeaderCell");
		header.AddComponent<HeaderCell>();
		SetField(view, "headerCellGameObject", header);
		// The type is compared by full name so the check also holds when another module calls
		// this. Any other view type must declare stringCell somewhere in its class chain, or
		// SetField throws.
		if (typeof(T) != typeof(Module023.EquationTableView)) SetField(view, "stringCell", string_cell);
		return table;
	}
}
