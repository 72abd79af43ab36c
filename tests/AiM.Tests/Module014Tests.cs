/*
 * Tests drive module 14's arithmetic problems, shown as "expression = …" on a TextMesh. Result
 * recomputes the answer by passing the text before " =" to the picker's calculateString. Levels
 * open after storing the score in the slot that unlocks them. Answers are given by dragging the
 * flamingo onto a numbered tick (level 1) or by typing (levels 3 and 4). AwaitWalk then runs
 * frames until the play screen's bezi flag clears and the control panel shows, and the tests check
 * scores and UserData slots.
 */
using Module014;
using UnityEngine;
using Xunit;

public class Module014Tests : SceneTest
{
	static AiMModule014PlayScreen Play { get { return AiMModule014PlayScreen.GetSingleton(); } }

	static AiMModule014EquationPicker Picker { get { return Play.GetComponent<AiMModule014EquationPicker>(); } }

	static string Problem { get { return Play.transform.Find("PrikladText").GetComponent<TextMesh>().text; } }

	/// <summary>The current problem's result.</summary>
	static int Result { get { return Picker.calculateString(Problem.Substring(0, Problem.IndexOf(" ="))); } }

	/// <summary>Runs frames until the walk is over and the level's control panel (Znova, Ďalší) shows.</summary>
	static void AwaitWalk(string level) {
		Transform panel = Host.Find(level).transform.Find("ControlPanel");
		// The loop keeps stepping while the walk runs or the panel is still hidden, capped at 4000
		// frames.
		for (int i = 0; i < 4000 && (Play.bezi || !panel.gameObject.activeSelf); i++) Host.Frame();
	}

	/// <summary>Opens the level with the slot that unlocks it set, and closes its instructions.</summary>
	static void Open(string button, int slot, int score) {
		Start(14);
		UserData.SetScore(14, slot, score);
		Host.Frame();
		Button(button);
		Host.Frame();
		Assert.True(Host.Tap("CloseButton"));
	}

	static void Type(int answer) {
		Assert.True(Host.Tap("InputField"));
		// Eight backspaces clear what the field held before the answer is typed.
		Host.Type(new string('\b', 8) + answer);
		Assert.True(Host.Tap("Skontroluj"));
		Host.Frame();
	}

	[Fact]
	public void LearnWalksTheProblemUnlocksLevelOneAndGoesOnPastItsLastProblem() {
		Start(14);
		Assert.False(Enabled("Level 1"));
		Button("Learn");
		Assert.True(Host.Tap("Račie kroky"));
		AwaitWalk("Level0");
		// After the walk, the problem text ends with its own correct result.
		Assert.EndsWith(" = " + Result, Problem);
		Assert.True(Active("ControlPanel"));
		// Its list holds three distinct problems: the fourth comes round again.
		for (int i = 0; i < 3; i++) {
			Assert.True(Host.Tap("Ďalší"));
			AwaitWalk("Level0");
		}
		Assert.EndsWith(" = " + Result, Problem);
		Button("[m_image_back]");
		// Finishing Learn enables Level 1.
		Assert.True(Enabled("Level 1"));
		Button("[m_image_back]");
		Assert.Equal(1, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void LevelOneScoresTheFlamingosPlaceAndKeepsTheBest() {
		Open("Level 1", 5000, 5);
		int expected = 0;
		for (int round = 0; round < 5; round++) {
			// Round 0 answers -Result, which is wrong unless the result is 0, and the other rounds
			// answer right. A right answer adds 4 and a wrong one 2, so the total is 2 + 4 × 4 =
			// 18, or 20 when round 0's result is 0.
			int answer = round == 0 && Result != 0 ? -Result : Result;
			expected += answer == Result ? 4 : 2;
			// Ticks are named by their value under "Lines Wrapper".
			GameObject tick = Host.Find("Level1").transform.Find("Lines Wrapper/" + answer).gameObject;
			Vector2 p = Host.ScreenPoint(tick);
			Assert.True(Host.Drag("Flammingo", p.x, Screen.height - p.y));
			Assert.True(Host.Tap("Skontroluj"));
			AwaitWalk("Level1");
			Assert.Equal(expected, Play.getScore());
			Assert.True(Host.Tap("Ďalší"));
			Host.Frame();
		}
		Assert.Equal(expected, UserData.GetScore(14, 1));
		Assert.True(Active("StartScreen"));
		// A total of 18 or 20 is at least 14, so Level 2 ends up enabled.
		Assert.Equal(expected >= 14, Enabled("Level 2"));
	}

	[Fact]
	public void AFlamingoDroppedFarAwayAnswersTheTickItWasDroppedOn() {
		Open("Level 1", 5000, 5);
		AiMModule014GridDrawer grid = Host.Find("Level1").GetComponent<AiMModule014GridDrawer>();
		int start = Host.Find("Flammingo").GetComponent<AiMModule014CharacterDrag>().over(), low = grid.startAxisP, high = low + grid.numAxisP;
		// This picks the end of the axis farther from the flamingo's starting tick, one tick
		// inward if that end is the right answer, so the drop is far away and wrong. For example,
		// with low -10, high 10 and a start at 3, 13 > 7 selects -10.
		int tick = start - low > high - start ? (Result == low ? low + 1 : low) : (Result == high ? high - 1 : high);
		Vector2 p = Host.ScreenPoint(Host.Find("Level1").transform.Find("Lines Wrapper/" + tick).gameObject);
		Assert.True(Host.Drag("Flammingo", p.x, Screen.height - p.y));
		Assert.True(Host.Tap("Skontroluj"));
		AwaitWalk("Level1");
		// The feedback names both the right result and the tick actually dropped on.
		Assert.Contains(Host.Find("Flammingo").GetComponentsInChildren<TextMesh>(), t => t.text == "The result is " + Result + ", not " + tick);
	}

	[Fact]
	public void LevelThreeTakesTypedAnswersThenKeepsTheBestInItsSlot() {
		Open("Level 3", 2, 14);
		for (int round = 0; round < 5; round++) Type(Result);
		Host.Frames(250);
		// Five right typed answers store 20 in slot 3, which is 4 per round.
		Assert.Equal(20, UserData.GetScore(14, 3));
		Assert.True(Active("StartScreen"));
	}

	[Fact]
	public void LevelThreeInfoPanelLeavesAMissedAnswerHidden() {
		Open("Level 3", 2, 14);
		Type(Result + 1);
		AwaitWalk("Level3");
		Button("[infoImage]");
		Assert.True(Host.Tap("CloseButton"));
		// After a missed answer, closing the info panel keeps the input hidden and the control
		// panel showing.
		Assert.False(Active("InputField"));
		Assert.True(Active("ControlPanel"));
	}

	[Fact]
	public void LevelFourGivesEachRoundASecondAttemptAndKeepsItsBestInSlotFour() {
		Open("Level 4", 3, 14);
		Assert.False(Active("ZleText"));
		for (int round = 0; round < 2; round++) {
			string problem = Problem;
			// A first wrong answer shows the one-more-attempt message and keeps the same problem.
			Type(Result + 1);
			Host.Frames(5);
			Assert.Equal("Wrong! You have 1 more attempt", Host.Find("ZleText").GetComponent<TextMesh>().text);
			Assert.Equal(problem, Problem);
			Type(Result);
			Assert.False(Active("ZleText"));
		}
		for (int round = 2; round < 5; round++) {
			Host.Frames(5);
			Type(Result);
		}
		Host.Frames(250);
		// Right answers given on the second attempt in two rounds still total 20 in slot 4, and
		// slot 3 keeps its 14.
		Assert.Equal(20, UserData.GetScore(14, 4));
		Assert.Equal(14, UserData.GetScore(14, 3));
	}

	[Fact]
	public void InfoPanelHidesTheLevelUntilClosed() {
		Open("Level 1", 5000, 5);
		Button("[infoImage]");
		Assert.True(Active("InstructionsPanel"));
		Assert.False(Active("Flammingo"));
		Assert.True(Host.Tap("CloseButton"));
		Assert.True(Active("Flammingo"));
	}

	[Fact]
	public void LevelFourInfoPanelHidesTheTypedAnswerUntilClosed() {
		Open("Level 4", 3, 14);
		Assert.True(Active("InputField"));
		Button("[infoImage]");
		Assert.True(Active("InstructionsPanel"));
		Assert.False(Active("InputField"));
		Assert.True(Host.Tap("CloseButton"));
		Assert.True(Active("InputField"));
	}

	[Fact]
	public void ProblemsInTheirListFormsCalculate() {
		Start(14);
		Button("Learn");
		// For example, 3 - (-2) = 5 and -5 - (-14) + (-18) = -9.
		Assert.Equal(5, Picker.calculateString("3-(-2)"));
		Assert.Equal(-9, Picker.calculateString("-5-(-14)+(-18)"));
		Assert.Equal(-4, Picker.calculateString("6-(+10)"));
	}
}
