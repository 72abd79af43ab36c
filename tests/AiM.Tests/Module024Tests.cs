/*
 * Plays the functions module's pairing game through the host. Elements from the two list views and
 * the chart view are found on screen and joined by a press, a move and a release. TruePair and the
 * wrong-pair test choose elements by calling IsSameFormula on an element's own formula. The last
 * two tests check the formula generator and a level generator directly. Reads rebuilds a card's
 * value from the fields of its shown text so that it can be compared with the formula's Evaluate.
 */
using System.Collections.Generic;
using System.Linq;
using Module024;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module024Tests : SceneTest
{
	static PlayScreen Play { get { return Host.Find("PlayScreen").GetComponent<PlayScreen>(); } }

	static List<ITouchSelectable> Elements {
		get {
			List<ITouchSelectable> elements = new List<ITouchSelectable>();
			foreach (string view in new[] { "m_firstListView", "m_secondListView", "m_chartView" }) {
				ITouchSelectableElementContainer container = Field<ITouchSelectableElementContainer>(Play, view);
				// Views that are null are skipped, so the list holds only what the current level
				// shows.
				if (container != null) elements.AddRange(container.GetTouchSelectableElements());
			}
			return elements;
		}
	}

	/// <summary>Where an element is drawn, origin top left: a card's centre, or a point of a graph.</summary>
	static Vector2 At(ITouchSelectable element) {
		// A card is located by its bounds. A chart line is taken at its middle vertex,
		// positions[Length / 2], turned into screen space by the module's camera and flipped to a
		// top-left origin.
		if (element is FormulaTextView card) return card.bounds.center;
		Camera cam = Host.Find("Module024").GetComponent<Camera>();
		Vector3 p = cam.WorldToScreenPoint(((FormulaChartView) element).GetComponent<LineRenderer>().positions[((FormulaChartView) element).GetComponent<LineRenderer>().positions.Length / 2]);
		return new Vector2(p.x, Screen.height - p.y);
	}

	static void Pair(ITouchSelectable from, ITouchSelectable to) {
		Vector2 a = At(from), b = At(to);
		Host.Press(a.x, a.y);
		Host.MoveTo(b.x, b.y);
		Host.Release();
		Host.Frames(30);
	}

	/// <summary>
	/// Takes the first two elements, in view order, whose formula passes IsSameFormula against
	/// itself.
	/// </summary>
	static ITouchSelectable[] TruePair { get { return Elements.Where(e => e.GetFormula().IsSameFormula(e.GetFormula())).Take(2).ToArray(); } }

	/// <summary>What a card's text reads as at x.</summary>
	static int Reads(Formula card, int x) {
		object text = Field<object>(card, "m_quadraticRepresentation");
		// Quadratic text reads as a·x² + b·x + c, and any other text as m·(p·x + r)·(q·x + s). For
		// example, m = 1 with (x + 3)(x − 1) reads 4 · 1 = 4 at x = 1.
		if (text is QuadraticFormula) return Field<int>(text, "m_multiplyX2") * x * x + Field<int>(text, "m_multiplyX1") * x + Field<int>(text, "m_addition");
		return Field<int>(text, "m_multiplier") * (Field<int>(text, "m_firstParenthesesX") * x + Field<int>(text, "m_firstParenthesesRoot")) * (Field<int>(text, "m_secondParenthesesX") * x + Field<int>(text, "m_secondParenthesesRoot"));
	}

	static void Open(string button) {
		Start(24);
		Assert.True(Host.Tap(button));
		Host.Frames(2);
	}

	[Fact]
	public void StartScreenBackLeavesForFunctions() {
		Start(24);
		Button("[backIcon]");
		Assert.Equal(2, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void ARightPairScoresByAttemptsLeftAndFiveRoundsShowTheScoreTable() {
		Open("LearnButton");
		// Learn starts on round 1 of 5.
		Assert.Equal("1 / 5", Host.Find("RoundCountText").GetComponent<Text>().text);
		for (int round = 1; round <= 5; round++) {
			ITouchSelectable[] pair = TruePair;
			Pair(pair[0], pair[1]);
			// With no wrong tries each right pair adds 6, so five rounds reach 30.
			Assert.Equal(6 * round, ScoreManager.Instance.currentLevelScore);
			if (round < 5) Assert.True(Host.Tap("NextRoundButton"));
		}
		// GetScore keeps one score per level, with index 0 for the level just played. Next then
		// opens level 1, which has a chart view.
		Assert.Equal(30, ScoreManager.Instance.GetScore()[0]);
		Assert.True(Host.Controls.Any(c => c.text == "30"));
		Assert.True(Host.Tap("NextLevelButton"));
		Host.Frame();
		Assert.NotNull(Field<ChartView>(Play, "m_chartView"));
		Assert.Equal(1, ScoreManager.Instance.currentLevel);
	}

	[Fact]
	public void WrongPairsCostAnAttemptAndWhenNoneIsLeftTheRightPairIsShownForNothing() {
		Open("LearnButton");
		for (int attempt = 0; attempt < 2; attempt++) {
			// Each try pairs an element that passes the check with an element from the second list
			// that fails it. Two such tries end the round with nothing scored and the right pair's
			// state shown.
			ITouchSelectable first = Elements.First(e => e.GetFormula().IsSameFormula(e.GetFormula()));
			ITouchSelectable wrong = Elements.First(e => !e.GetFormula().IsSameFormula(e.GetFormula()) && Field<ListView>(Play, "m_secondListView").GetTouchSelectableElements().Contains(e));
			Pair(first, wrong);
		}
		Assert.True(Active("NextRoundButton"));
		Assert.Equal(0, ScoreManager.Instance.currentLevelScore);
		Assert.All(TruePair, e => Assert.True(Field<bool>(e, "m_isStateShown")));
	}

	[Fact]
	public void TheLastLevelEndsWithoutANextLevel() {
		Open("Level2Button");
		// This level starts with 3 attempts. Its score lands in GetScore()[2], and no Next level
		// button is offered.
		Assert.Equal(3, Field<int>(Play, "m_attempts"));
		for (int round = 1; round <= 5; round++) {
			ITouchSelectable[] pair = TruePair;
			Pair(pair[0], pair[1]);
			if (round < 5) Assert.True(Host.Tap("NextRoundButton"));
		}
		Assert.Equal(30, ScoreManager.Instance.GetScore()[2]);
		Assert.False(Active("NextLevelButton"));
	}

	[Fact]
	public void GeneratedFormulasReadAsTheirFunctionAndAvoidTheExcludedOnes() {
		Start(24);
		// Makes two hundred draws. The second formula is drawn with the first passed in and must
		// read differently.
		for (int i = 0; i < 200; i++) {
			Formula first = FormulaGenerator.Instance.GetRandomFormula();
			Formula second = FormulaGenerator.Instance.GetRandomFormula(first);
			Assert.NotEqual(first.GetRepresentation(), second.GetRepresentation());
			object square = Field<object>(first, "m_quadraticRepresentation");
			int m = Field<int>(square, "m_multiplier"), x1 = Field<int>(square, "m_firstParenthesesX"), r = Field<int>(square, "m_firstParenthesesRoot");
			int x2 = Field<int>(square, "m_secondParenthesesX"), s = Field<int>(square, "m_secondParenthesesRoot");
			// The factored form's multiplier is 1 or −1, both roots lie in −5..5, and the roots
			// are not both zero.
			Assert.True(m * m == 1 && r >= -5 && r <= 5 && s >= -5 && s <= 5 && (r != 0 || s != 0));
			Assert.False(r != 0 && s == 0, first.GetRepresentation()); // "(x+3)-x" misreads; the zero root goes first
			// Evaluate must match the product of the factors at every whole x from −3 to 3, to
			// three decimal places.
			for (int x = -3; x <= 3; x++) Assert.Equal(m * (x1 * x + r) * (x2 * x + s), first.Evaluate(x), 3);
			// At x = −r·x1 the first factor is −r·x1² + r, which is zero when x1 is 1 or −1.
			Assert.Equal(0, first.Evaluate(-r * x1), 3);
		}
	}

	[Fact]
	public void LevelTwoMarksNoTrueFormulaFalse() {
		Start(24);
		// A sign-flipped false copy reads as its curve now and then (about one level in seven); a true formula marked false did in every level.
		int levels = Enumerable.Range(0, 40).Count(i => {
			Level level = new FourthLevelGenerator().GetRandomLevel();
			// Enumerable.Range(-3, 7) gives the seven whole numbers from −3 to 3. A level counts
			// when some card marked false reads as its curve at all seven, and fewer than 20 of
			// the 40 levels may count.
			return level.formulasFirstListView.Concat(level.formulasSecondListView).Any(card => card.IsFalseFormula() && Enumerable.Range(-3, 7).All(x => Reads(card, x) == card.Evaluate(x)));
		});
		Assert.True(levels < 20, levels + " of 40 levels");
	}
}
