// The start: Module 024 "QuadFun" as its scene held it, with the listeners of its uGUI buttons.
using Module024;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds QuadFun: a start screen with a learn button and two level buttons, and a play screen
	/// holding a score table, chart, list and drag line prefabs.
	/// </summary>
	static GameObject BuildModule024(GameObject root) {
		GameObject module = Make("Module024", root);
		module.AddComponent<Camera>();
		GameController controller = module.AddComponent<GameController>();

		GameObject start = Make("StartScreen", module);
		StartScreen start_screen = start.AddComponent<StartScreen>();
		GameObject start_canvas = MakeScreenCanvas(start_screen);
		// Learn and the level buttons share one handler. Learn passes 0, Level1Button passes 1 and
		// Level2Button passes 2.
		MakeTranslatedButton("LearnButton", start_canvas, "Learn", () => start_screen.OnStartGameButtonClicked(0));
		for (int level = 1; level <= 2; level++) {
			int level_id = level;
			MakeButton("Level" + level + "Button", start_canvas, () => start_screen.OnStartGameButtonClicked(level_id)).transform.GetChild(0).GetComponent<Text>().text = level.ToString();
		}
		SetField(controller, "startScreen", start);

		GameObject play = Make("PlayScreen", module);
		PlayScreen play_screen = play.AddComponent<PlayScreen>();
		GameObject canvas = MakeScreenCanvas(play_screen);
		// This module makes its own StringCell prefab instead of reusing Module023's, and
		// MakeTable passes it to the score table.
		GameObject string_cell = MakePrefab("StringCell");
		string_cell.AddComponent<Shared021_025.StringCell>();
		SetField(play_screen, "scoreTableGameObject", MakeTable<ScoreTableView>("ScoreTableView", string_cell));
		// The chart view holds two prefabs, a single line and a formula chart, each with its own
		// LineRenderer.
		GameObject chart = MakePrefab("ChartView");
		ChartView chart_view = chart.AddComponent<ChartView>();
		GameObject single_line = MakePrefab("SingleLine");
		single_line.AddComponent<LineRenderer>();
		single_line.AddComponent<Shared021_025.SingleLineController>();
		SetField(chart_view, "singleLineGameObject", single_line);
		GameObject formula_chart = MakePrefab("FormulaChartView");
		formula_chart.AddComponent<LineRenderer>();
		formula_chart.AddComponent<FormulaChartView>();
		SetField(chart_view, "formulaChartViewGameObject", formula_chart);
		SetField(play_screen, "formulaViewGameObject", chart);
		GameObject list = MakePrefab("ListView");
		ListView list_view = list.AddComponent<ListView>();
		GameObject formula_text = MakePrefab("FormulaTextView");
		FormulaTextView text_view = formula_text.AddComponent<FormulaTextView>();
		// The five colours are public fields of FormulaTextView and are set on the prefab itself.
		text_view.borderColor = Color.black;
		text_view.borderSelectedColor = Color.blue;
		text_view.fillColor = Color.white;
		text_view.fillGoodColor = Color.green;
		text_view.fillBadColor = Color.red;
		SetField(list_view, "formulaTextViewGameObject", formula_text);
		SetField(play_screen, "listViewGameObject", list);
		GameObject drag_line = MakePrefab("DragLine");
		drag_line.AddComponent<LineRenderer>();
		drag_line.AddComponent<DragLine>();
		SetField(play_screen, "dragLineGameObject", drag_line);
		// The round count Text and its panel go into separate fields.
		GameObject round_count = MakeUI("RoundCountPanel", canvas);
		SetField(play_screen, "roundCountText", MakeUIText("RoundCountText", round_count));
		SetField(play_screen, "roundCountPanel", round_count);
		SetField(play_screen, "hintText", MakeUIText("HintText", canvas));
		SetField(play_screen, "nextLevelButton", MakeTranslatedButton("NextLevelButton", canvas, "Next level", play_screen.OnNextLevelButtonClicked));
		SetField(play_screen, "nextRoundButton", MakeTranslatedButton("NextRoundButton", canvas, "NEXT_ROUND", play_screen.OnNextRoundButtonClicked));
		controller.playScreen = play;
		return module;
	}
}
