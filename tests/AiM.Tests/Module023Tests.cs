/*
 * Drives the logic module's scenes through the SceneTest host and checks its rounds, scoring and
 * truth-table screens. Helpers read the play screen's equation and the first row of its table by
 * field name, and the tests change cells by clicking where they are drawn rather than by setting
 * values. Solutions tries every combination of the row's open cells against the live equation.
 * Afterwards the equation's variables hold the last combination it tried.
 */
using System.Collections.Generic;
using System.Linq;
using Module023;
using Shared021_025;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module023Tests : SceneTest
{
	static PlayScreen Play { get { return Host.Find("PlayScreen").GetComponent<PlayScreen>(); } }

	static EquationValues Equation { get { return Field<EquationValues>(Play, "m_equationValues"); } }

	/// <summary>
	/// Solutions and the round tests treat the last column of this row as the result and the
	/// columns before it as the equation's variables.
	/// </summary>
	static ValueCell[] FirstRow { get { return Field<ValueCell[][]>(Field<GameObject>(Play, "m_equationTableView").GetComponent<EquationTableView>(), "m_valueCells")[0]; } }

	/// <summary>
	/// The table counts levels from zero while the level buttons count from one, so OpenLevel(1)
	/// pairs with Score(0) and OpenLevel(4) pairs with Score(3).
	/// </summary>
	static LevelScore Score(int level) { return LevelManager.Instance.scoreTable[level]; }

	static bool Labelled(string text) { return Host.Controls.Any(c => c.text == text && c.kind == "Label"); }

	/// <summary>Taps a variable cell where it is drawn until it holds the value.</summary>
	static void Set(ValueCell cell, bool value) {
		// Clicks at most once, at the centre of the cell's m_bounds. One click must flip the
		// value, or the assert fails the test.
		Rect bounds = Field<Rect>(cell, "m_bounds");
		if (cell.value != value) Host.Click(bounds.center.x, bounds.center.y);
		Assert.Equal(value, cell.value);
	}

	/// <summary>The first row's variable values that make it true, each assignment a list over the columns.</summary>
	static List<bool[]> Solutions() {
		ValueCell[] row = FirstRow;
		// Only columns holding a VariableCell are open. Each bit of mask sets one of them: with
		// two open columns the masks run 0 to 3, and mask 2 sets open[0] false and open[1] true.
		// Fixed columns keep the value the row shows.
		int[] open = Enumerable.Range(0, row.Length).Where(i => row[i] is VariableCell).ToArray();
		List<bool[]> solutions = new List<bool[]>();
		for (int mask = 0; mask < 1 << open.Length; mask++) {
			bool[] values = row.Select(c => c.value).ToArray();
			for (int k = 0; k < open.Length; k++) values[open[k]] = (mask >> k & 1) == 1;
			// Copies the first variables.Length columns into the equation, evaluates it and
			// compares the answer with the last column. The variables stay set to the last mask
			// tried.
			for (int i = 0; i < Equation.variables.Length; i++) Equation.variables[i].value = values[i];
			if (Equation.equation.Evaluate() == values[values.Length - 1]) solutions.Add(values);
		}
		return solutions;
	}

	/// <summary>
	/// Sets only the open columns. values needs one entry per column, in the shape Solutions
	/// returns.
	/// </summary>
	static void Fill(bool[] values) {
		ValueCell[] row = FirstRow;
		for (int i = 0; i < row.Length; i++) if (row[i] is VariableCell) Set(row[i], values[i]);
	}

	static void OpenLevel(int button) {
		Start(23);
		Assert.True(Host.Tap("Level" + button + "Button"));
		Host.Frame();
	}

	[Fact]
	public void StartScreenBackLeavesForLogic() {
		Start(23);
		Assert.True(Labelled("True or False"));
		Button("[backIcon]");
		Assert.Equal(5, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void LearnShowsEachOperatorsTableAndTheNegationsWithTranslatedHeaders() {
		Start(23);
		Assert.True(Host.Tap("LearnButton"));
		Host.Frame();
		Assert.True(Labelled("A ∧ B"));
		Assert.True(Host.Tap("ImplicationButton"));
		Host.Frame();
		Assert.True(Labelled("A => B"));
		Assert.False(Labelled("A ∧ B"));
		Assert.True(Host.Tap("NegationButton"));
		Host.Frame();
		Assert.True(Labelled("Original statement"));
		Assert.True(Labelled("(A <=> B)'"));
		Button("[backIcon]");
		Assert.True(Active("StartScreen"));
	}

	[Fact]
	public void AFillInRoundScoresOnlyARightRowAndFiveRoundsShowTheSummary() {
		OpenLevel(1);
		for (int round = 1; round <= 5; round++) {
			ValueCell result = FirstRow.Last();
			// When Solutions finds nothing, the test takes the opposite of the result the row
			// shows.
			bool right = Solutions().Count > 0 ? Solutions()[0].Last() : !result.value;
			// Round three gets the opposite value, so the score runs 1, 2, 2, 3, 4. Four right
			// rounds out of five then show as 80%.
			Set(result, round == 3 ? !right : right);
			Assert.True(Host.Tap("ConfirmResultButton"));
			Assert.Equal(round < 3 ? round : round - 1, Score(0).levelScore);
			Assert.True(Host.Tap("NextLevelButton"));
		}
		Assert.True(Labelled("80%"));
		Assert.True(Host.Tap("NextLevelButton"));
		// The summary's Next opens level index 1, which starts at zero and shows its countdown.
		Assert.Equal(0, Score(1).levelScore);
		Assert.True(Active("CountdownPanel"));
	}

	[Fact]
	public void ACountdownLevelSubmitsTheRowWhenTimeRunsOut() {
		OpenLevel(2);
		Assert.Equal("25", Host.Find("CountdownText").GetComponent<Text>().text);
		// No Confirm tap is made. After the wait the round must have ended by itself, with Next
		// shown and one attempt recorded for level index 1.
		Host.Frames(26 * 50 + 10);
		Assert.True(Active("NextLevelButton"));
		Assert.False(Active("ConfirmResultButton"));
		Assert.Equal(1, Score(1).attempts);
	}

	[Fact]
	public void ASolutionLevelScoresItsRoundWhenTimeRunsOut() {
		OpenLevel(4);
		// The wait is taken from the countdown's own text, so it follows whatever start time this
		// level shows.
		int seconds = int.Parse(Host.Find("CountdownText").GetComponent<Text>().text);
		Host.Frames((seconds + 1) * 52);
		Assert.Equal(1, Score(3).attempts);
		Assert.True(Active("NextLevelButton"));
		Assert.False(Active("ConfirmResultButton"));
	}

	[Fact]
	public void AFixedColumnCountsWithItsOwnValue() {
		Variable a = new Variable("A"), b = new Variable("B"), c = new Variable("C");
		// GetAllSolutions must count zero solutions for (¬(A ∨ B)) ⇒ C with the values "1", "V",
		// "V", "0".
		EquationValues eq = new EquationValues(new Implication(new Not(new Or(a, b)), c), a, b, c).AddValueAssignments("1", "V", "V", "0");
		Assert.Equal(0, eq.GetAllSolutions());
	}

	[Fact]
	public void SolutionsJoinTheirTableWrongTriesCostAndTheRoundScoresWhatWasFound() {
		OpenLevel(4);
		Assert.True(Active("CountdownPanel"));
		List<bool[]> solutions = Solutions();
		ValueCell[] row = FirstRow;
		int[] open = Enumerable.Range(0, row.Length).Where(i => row[i] is VariableCell).ToArray();
		bool[] wrong = null;
		// Looks through the open combinations in mask order for the first one Solutions did not
		// list. wrong stays null when every combination solves the row, and then the wrong-try
		// step is skipped.
		for (int mask = 0; mask < 1 << open.Length && wrong == null; mask++) {
			bool[] values = row.Select(c => c.value).ToArray();
			for (int k = 0; k < open.Length; k++) values[open[k]] = (mask >> k & 1) == 1;
			if (!solutions.Any(s => s.SequenceEqual(values))) wrong = values;
		}
		// The add button's area as fractions of the screen, with the origin at the top left: it
		// starts at 87.5% of the width and 15% of the height and is 10% wide and 30% tall. Clicks
		// land at its centre.
		Rect add = new Rect(0.875f * Screen.width, 0.15f * Screen.height, 0.1f * Screen.width, 0.3f * Screen.height);
		if (wrong != null) {
			Fill(wrong);
			Host.Click(add.center.x, add.center.y);
			Assert.Equal(1, LevelManager.Instance.wrongAttempts);
			Host.Frames(60);
		}
		// solutions[0] needs at least one solution. Adding it puts exactly one assignment into the
		// found table, whose rows must be 7% of the screen high, checked to two decimal places.
		Fill(solutions[0]);
		Host.Click(add.center.x, add.center.y);
		EquationValues found = Field<EquationValues>(Play, "m_solutionEquationValues");
		Assert.Single(found.valueAssignments);
		TableCell[] table_row = Field<ValueCell[][]>(Field<GameObject>(Play, "m_solutionsTableView").GetComponent<EquationTableView>(), "m_valueCells")[0];
		Assert.Equal(0.07f * Screen.height, Field<Rect>(table_row[0], "m_bounds").height, 2);
		Assert.True(Host.Tap("ConfirmResultButton"));
		int all = Equation.GetAllSolutions();
		// The score depends on the equation's total: one solution gives 4, two give 2, more give
		// 1. A wrong try takes one off, and the score never drops below zero. For example, two
		// solutions with a wrong try score 2 − 1 = 1.
		int expected = all == 1 ? 4 : all == 2 ? 2 : all == 3 ? 1 : 1;
		Assert.Equal(System.Math.Max(0, expected - (wrong != null ? 1 : 0)), Score(3).levelScore);
		string message = Host.Find("SolutionRoundTextPanel").GetComponentInChildren<Text>().text;
		// The message counts the solutions not added and uses the singular for one, so three
		// solutions read "You missed 2 solutions".
		Assert.Equal(all == 1 ? "You have found all solutions" : string.Format(all == 2 ? "You missed {0} solution" : "You missed {0} solutions", all - 1), message);
	}
}
