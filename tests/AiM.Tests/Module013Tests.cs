/*
 * Tests drive module 13's grid map, where a knight walks to a target cell set with the x and y
 * stepper buttons. Walk taps the steppers until the shown values match, taps Go, waits 60 frames
 * and reports whether the knight's position changed. Expected positions come from At, which maps a
 * cell to world units 60 apart. The start screen's labels do not match the map indices: "Level 1"
 * opens map 4, 5 or 6, "Level 2" opens map 7, and "Level 3" opens map 1.
 */
using System.Linq;
using Module013;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module013Tests : SceneTest
{
	static AiMModule013PlayScreen Play { get { return AiMModule013PlayScreen.GetSingleton(); } }

	static GameObject Level { get { return Host.Find("Level" + Play.m_current_level); } }

	/// <summary>
	/// The TextMesh text is parsed as an integer, so a value display showing anything else throws.
	/// </summary>
	static int Value(string name) { return int.Parse(Host.Find(name).GetComponent<TextMesh>().text); }

	static Vector3 Knight { get { return Level.transform.Find("Knight").position; } }

	/// <summary>
	/// For example, cell (-1, 0) maps to (-60, 0, 0).
	/// </summary>
	static Vector3 At(int x, int y) { return new Vector3(x * 60, y * 60, 0); }

	/// <summary>Sets the target with the x/y buttons and taps Go; false when the knight did not move there.</summary>
	static bool Walk(int x, int y) {
		while (Value("XValue") != x) Assert.True(Host.Tap(Value("XValue") < x ? "XPlus" : "XMinus"));
		while (Value("YValue") != y) Assert.True(Host.Tap(Value("YValue") < y ? "YPlus" : "YMinus"));
		Vector3 before = Knight;
		Assert.True(Host.Tap("Go"));
		Host.Frames(60);
		return Knight != before;
	}

	static string Reason { get { return Level.transform.Find("TryAgainPanel/ReasonText").GetComponent<Text>().text; } }

	static void Open(string button) {
		Start(13);
		Button(button);
		Host.Frame();
	}

	[Fact]
	public void StartScreenTutorialAndBack() {
		Open("Tutorial");
		Assert.True(Active("Tutorial"));
		Button("[m_image_back]");
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void LevelOneWalksToTheTreasureAndRetryStartsAgain() {
		Open("Level 1");
		int level = Play.m_current_level;
		Assert.InRange(level, 4, 6);
		// The route depends on which of the three maps opened. Each route ends on a cell from
		// which a step to x = 2 reaches the treasure.
		int[][] path = level == 4 ? new[] { new[] { -1, -1 }, new[] { -1, 0 }, new[] { 1, 0 } }
			: level == 5 ? new[] { new[] { -1, 0 }, new[] { -1, -1 }, new[] { 1, -1 } } : new[] { new[] { -1, 0 }, new[] { -1, 1 }, new[] { 1, 1 } };
		foreach (int[] p in path) Assert.True(Walk(p[0], p[1]));
		Assert.Equal(At(path[2][0], path[2][1]), Knight);
		// The return value is not checked; only the win text that follows matters.
		Walk(2, path[2][1]);
		Assert.Equal("You won!", Reason);
		GameObject won = Level;
		Assert.True(Host.Tap("RetryButton"));
		Assert.False(won.transform.Find("TryAgainPanel").gameObject.activeSelf);
		Assert.Equal(won.transform.Find("Start").position, won.transform.Find("Knight").position);
	}

	[Fact]
	public void LevelTwoRefusesWallsGapsDiagonalsAndAWrongApproach() {
		Open("Level 2");
		Assert.Equal(7, Play.m_current_level);
		// Each refused target leaves the knight where it stood, which Walk reports as false.
		Assert.False(Walk(-2, 1));
		Assert.False(Walk(-3, 1));
		Assert.True(Walk(-2, 2));
		Assert.False(Walk(0, 2));
		Assert.False(Walk(1, 2));
		Assert.False(Walk(4, 1));
		Assert.Equal(At(-2, 2), Knight);
		Assert.True(Walk(-2, 1));
		// The finish shows only once the knight has reached (-2, 1).
		Assert.True(Level.transform.Find("Finish").gameObject.activeSelf);
		Assert.True(Walk(3, 1));
		Walk(4, 1);
		Assert.Equal("You won!", Reason);
		for (int i = 0; i < 10; i++) Host.Tap("XPlus");
		for (int i = 0; i < 10; i++) Host.Tap("YMinus");
		// Ten taps each way leave the steppers at 4 and -4, so they are clamped there.
		Assert.Equal(4, Value("XValue"));
		Assert.Equal(-4, Value("YValue"));
	}

	[Fact]
	public void LevelThreeTimesOutOnceAndRetryRestoresTheClock() {
		Open("Level 3");
		Assert.Equal(1, Play.m_current_level);
		AiMModule013Level1Controller level = Level.GetComponent<AiMModule013Level1Controller>();
		// With half a second left, 40 frames are enough for the clock to run out.
		SetField(level, "time_left", 0.5f);
		Host.Frames(40);
		// Level 3's map writes its panel untranslated.
		Assert.Equal("Vypršal čas!", Reason);
		Level.transform.Find("TryAgainPanel/ReasonText").GetComponent<Text>().text = "";
		Host.Frames(10);
		// The cleared text stays empty, so the timeout message is written once, not on every
		// frame.
		Assert.Equal("", Reason);
		Assert.True(Host.Tap("RetryButton"));
		// Retry puts the clock back to 135 seconds.
		Assert.Equal(135f, Field<float>(level, "time_left"), 0);
		Assert.False(Active("TryAgainPanel"));
	}

	[Fact]
	public void ZoomStepsAndDragPans() {
		Open("Level 1");
		Transform wrapper = Host.Find("LevelWrapper").transform;
		Assert.True(Host.Tap("ZoomIn"));
		// One zoom-in step takes the scale from 1.0 to 1.075.
		Assert.Equal(1.075f, wrapper.localScale.x, 3);
		for (int i = 0; i < 5; i++) Host.Tap("ZoomOut");
		// At steps of 0.075, three zoom-outs already reach 0.85, so the last two taps leave the
		// scale there.
		Assert.Equal(0.85f, wrapper.localScale.x, 3);
		Vector2 knight = Host.ScreenPoint(Level.transform.Find("Knight").gameObject);
		Host.Press(300, 600);
		Host.MoveTo(310, 600);
		Host.Release();
		Assert.True(wrapper.position.x > 0);
		// A 10-pixel drag to the right must move the knight right on screen by between 1 and 10
		// pixels.
		Assert.InRange(Host.ScreenPoint(Level.transform.Find("Knight").gameObject).x - knight.x, 1, 10); // follows the finger, on screen
	}

	[Fact]
	public void InfoPanelHidesTheMenuUntilClosed() {
		Start(13);
		Button("[infoImage]");
		Assert.True(Active("InstructionsPanel"));
		Assert.False(Shows("Level 1"));
		Assert.True(Host.Tap("CloseButton"));
		Host.Frame();
		Assert.True(Shows("Level 1"));
	}
}
