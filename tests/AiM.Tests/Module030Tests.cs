/*
 * Tests the statistics module, where bars are dragged to values and their average, median and mode
 * are shown or checked against a task. SetBar aims each drag by value. Task reads the current task
 * from the play controller's level table by its status index. Solve searches for a change to one
 * bar that meets the task's targets. Check taps the button and then runs 110 frames before the
 * test goes on.
 */
using System.Linq;
using Module030;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module030Tests : SceneTest
{
	static GameController Game { get { return Host.Find("GameController").GetComponent<GameController>(); } }

	/// <summary>
	/// Only active columns are counted, so the length is the number of bars the level shows.
	/// </summary>
	static ColumnPanelController[] Columns { get { return Game.GetGraph().GetComponent<GrafController>().GetColumns().Where(c => c.activeSelf).Select(c => c.GetComponent<ColumnPanelController>()).ToArray(); } }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	/// <summary>Drags bar n (from 1) to the height of value v: the pointer's height picks the row.</summary>
	static void SetBar(int n, int v) {
		// Rows are 64 px tall from 108 px above the bottom, and the pointer goes to a row's
		// middle. So v = 1 lands 140 px above the bottom and v = 8 lands 588 px above it.
		Assert.True(Host.Drag("DragButton#" + n, 600, Screen.height - (108 + 64 * (v - 1) + 32)));
	}

	/// <summary>The task's bars as the level file gives them, and the targets it names.</summary>
	static string[] Task { get { return Field<string[,]>(Host.Find("PlayMode").GetComponent<PlayController>(), "levels")[Field<int>(Host.Find("PlayMode").GetComponent<PlayController>(), "levelStatus"), 0].Split('/'); } }

	/// <summary>Sets the bars to a solution: the first bar that, changed alone, meets the targets.</summary>
	static void Solve() {
		int[] bars = Task[0].Split(',').Select(int.Parse).ToArray();
		string[] target = Task[1].Split(',');
		for (int i = 0; i < bars.Length; i++)
			for (int v = 1; v <= 8; v++) {
				int[] b = (int[]) bars.Clone();
				b[i] = v;
				// The average and an even count's median are rounded to two places. For example,
				// the bars 1, 2, 3, 4 have the median (2 + 3) / 2 = 2.5.
				float average = Mathf.Round(b.Sum() / (float) b.Length * 100) / 100;
				int[] s = b.OrderBy(x => x).ToArray();
				float median = s.Length % 2 == 1 ? s[s.Length / 2] : Mathf.Round((s[s.Length / 2] + s[s.Length / 2 - 1]) / 2f * 100) / 100;
				// The mode is the most frequent value, or the smallest of those on a tie.
				int mode = b.GroupBy(x => x).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).First().Key;
				if (average == float.Parse(target[0]) && median == float.Parse(target[1]) && mode == int.Parse(target[2])) {
					SetBar(i + 1, v);
					return;
				}
			}
		// Fails the test when no single bar set to any value from 1 to 8 meets all three targets.
		Assert.Fail("no one-bar solution for " + string.Join("/", Task));
	}

	static void Check() {
		Assert.True(Host.Tap("CheckButton"));
		Host.Frames(110);
	}

	[Fact]
	public void LearnShowsTheLiveStatisticsAndItsExplanationsThenNextGoesOn() {
		Start(30);
		Assert.True(Host.Tap("Learn1Button"));
		Assert.Equal(9, Columns.Length);
		SetBar(1, 8);
		SetBar(2, 1);
		// The bars now sum to 37, and 37 / 9 shows as 4.11.
		Assert.Equal("Average = 4.11", Text("PriemerText"));
		Assert.Equal("Median = 4", Text("MedianText"));
		Assert.Equal("Mode = 4", Text("ModusText"));
		for (int bar = 3; bar <= 5; bar++) SetBar(bar, 1);
		// Four 1s and four 4s tie, and both modes are listed.
		Assert.Equal("Mode = 1; 4", Text("ModusText"));
		Assert.True(Host.Tap("MedianQM"));
		// The median explanation shows the bars sorted, and closing it puts them back.
		Assert.Equal(new[] { 1, 1, 1, 1, 4, 4, 4, 4, 8 }, Columns.Select(c => c.GetValue()).ToArray());
		Assert.StartsWith("If the size of dataset is odd", Text("MedianDescriptionText"));
		Assert.True(Host.Tap("MedianClose"));
		Assert.Equal(8, Columns[0].GetValue());
		Assert.True(Host.Tap("NextButton"));
		Assert.Equal(10, Columns.Length);
		Assert.Equal("Median = 4", Text("MedianText"));
		for (int bar = 7; bar <= 10; bar++) SetBar(bar, 5);
		Assert.Equal("Median = 4", Text("MedianText"));
		SetBar(6, 5);
		// With ten bars the median is the mean of the two middle values, so it moves only once bar
		// six is raised as well.
		Assert.Equal("Median = 4.5", Text("MedianText"));
		Assert.True(Host.Tap("NextButton"));
		Assert.Equal(GameController.Level.Level1, Field<GameController.Level>(Game, "level"));
		Assert.True(Active("CheckButton"));
		Assert.False(Active("NextButton"));
	}

	[Fact]
	public void RightAnswersScoreByTryAndFourTasksOpenTheNextLevel() {
		Start(30);
		Assert.True(Host.Tap("Level2Button"));
		Assert.Equal(9, Columns.Length);
		Check();
		Check();
		Solve();
		Host.Frame();
		Check();
		// The expected scores are 2 after two misses, 6 for a first try, and nothing after three
		// misses. Over four tasks that gives 2 + 6 + 0 + 6 = 14.
		Assert.Equal(2, Field<int>(Game, "score"));
		Solve();
		Assert.True(Host.Tap("CheckButton"));
		Host.Frame();
		// The feedback is read one frame after the tap, before the 110 frames that a Check waits.
		Assert.EndsWith("Your answer is correct", Text("DescriptionText"));
		Host.Frames(110);
		Assert.Equal(8, Field<int>(Game, "score"));
		Check();
		Check();
		Check();
		Assert.Equal(8, Field<int>(Game, "score"));
		Solve();
		Check();
		Assert.True(Active("NextLevelPanel"));
		Assert.Equal("Score14", Text("ScoreText"));
		Assert.True(Host.Tap("NextLevel"));
		Assert.Equal(GameController.Level.Level3, Field<GameController.Level>(Game, "level"));
		Assert.Equal(10, Columns.Length);
	}

	[Fact]
	public void OneBarLocksTheOthersAndAWrongCheckResetsTheBars() {
		Start(30);
		Assert.True(Host.Tap("Level1Button"));
		Assert.Null(Host.Find("NextButton"));
		int[] bars = Columns.Select(c => c.GetValue()).ToArray();
		// Moving bar one to any other value hides the other bars' drag handles. A wrong check then
		// resets every bar and brings the handles back.
		SetBar(1, bars[0] == 8 ? 1 : 8);
		Assert.Null(Host.Find("DragButton#2"));
		Assert.True(Host.Tap("CheckButton"));
		Host.Frame();
		Assert.EndsWith("Your answer is incorrect", Text("DescriptionText"));
		Host.Frames(110);
		Assert.Equal(bars, Columns.Select(c => c.GetValue()).ToArray());
		Assert.NotNull(Host.Find("DragButton#10"));
	}

	[Fact]
	public void InfoOpensAndClosesAndBackLeavesForChanceAndLearnAfterALevelHasNoCheck() {
		Start(30);
		Assert.True(Host.Tap("Level3Button"));
		Assert.True(Host.Tap("InfoButton"));
		Assert.StartsWith("In the the playing mode", Text("InfoText"));
		Assert.True(Host.Tap("InfoClose"));
		Assert.False(Active("Info"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Host.Tap("Learn2Button"));
		Assert.False(Active("CheckButton"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		// Back from the start screen goes to category 4.
		Assert.Equal(4, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}
}
