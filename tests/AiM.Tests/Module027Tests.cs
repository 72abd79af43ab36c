/*
 * Drives the coordinate-system module through its Play, Training and Learn modes, each run by a
 * GameController on its own object. Taps are aimed at grid crossings by projecting the mode's
 * current line objects through the module's camera, so they still land right after the grid is
 * panned or zoomed. The prompt text, in the form "x , y", tells TapPrompt where to tap, and "- ;
 * -" marks a finished picture.
 */
using System.Linq;
using Module027;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module027Tests : SceneTest
{
	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	static bool Interactable { get { return Host.Find("NextLevelButton").GetComponent<Button>().interactable; } }

	/// <summary>Taps the crossing (x, y) where the mode's grid shows it now.</summary>
	static void TapCrossing(GameController mode, int x, int y) {
		Camera cam = Host.Find("Module027 - Coordinate System").GetComponent<Camera>();
		GameObject[] horizontal = Field<GameObject[]>(mode, "HorizontalLines"), vertical = Field<GameObject[]>(mode, "VerticalLines");
		// The middle line of each array is the axis, so coordinate x picks vertical[Length / 2 +
		// x] and y picks horizontal[Length / 2 + y]. The screen y is flipped for Click's top-left
		// origin.
		float sx = cam.WorldToScreenPoint(vertical[vertical.Length / 2 + x].transform.position).x;
		float sy = cam.WorldToScreenPoint(horizontal[horizontal.Length / 2 + y].transform.position).y;
		Host.Click(sx, Screen.height - sy);
	}

	/// <summary>Taps the crossing the prompt asks for.</summary>
	static void TapPrompt(GameController mode) {
		// For example, "2 , -3" splits at the comma and trims to 2 and -3.
		int[] xy = Text("CurrentCoordinateText").Split(',').Select(s => int.Parse(s.Trim())).ToArray();
		TapCrossing(mode, xy[0], xy[1]);
	}

	static GameController Open(string button, string mode) {
		Start(27);
		Assert.True(Host.Tap(button));
		Host.Frames(2);
		return Host.Find(mode).GetComponent<GameController>();
	}

	[Fact]
	public void PlayScoresTheTapsOverThreePicturesAndEndsOnTheResult() {
		GameController play = Open("PlayButton", "GamePlayGO");
		// One tap off the prompt, at (5, 5), leaves the score at 0% and records a bad move.
		TapCrossing(play, 5, 5);
		Assert.Equal("0%", Text("ScoreText"));
		Assert.NotNull(Field<GameObject>(play, "badMove"));
		for (int picture = 1; picture <= 3; picture++) {
			// A picture is done when the prompt shows "- ; -", and until then Next stays disabled.
			while (Text("CurrentCoordinateText") != "- ; -") {
				Assert.False(Interactable);
				TapPrompt(play);
			}
			Assert.True(Interactable);
			Assert.Contains(Host.Find("LinesGO").GetComponentsInChildren<LineRenderer>(), l => l.positions[0] != l.positions[1]);
			Assert.True(Host.Tap("NextLevelButton"));
		}
		int taps = Field<int>(play, "moves");
		// Only the first tap was wrong, so the score is 100·(taps − 1) / taps in integer division.
		// For example, 20 taps give 95%.
		Assert.Equal(100 * (taps - 1) / taps + "%", Text("ScoreText"));
		Assert.Equal("Your score is " + 100 * (taps - 1) / taps + "%", Text("ResourceText"));
		Assert.Equal("Menu", Text("NextLevelText"));
		Assert.False(Interactable);
	}

	[Fact]
	public void TrainingMovesToAnotherPictureAtAnyTime() {
		GameController training = Open("TrainingButton", "GameTrainingGO");
		Assert.False(Active("ScorePanel"));
		Assert.False(Active("LearnPanel"));
		for (int skip = 0; skip < 6; skip++) {
			Assert.True(Interactable);
			// In training Next is enabled at once, and moving on leaves no points behind.
			TapPrompt(training);
			Assert.True(Host.Tap("NextLevelButton"));
			Assert.Empty(Host.Find("PointsGO").GetComponentsInChildren<CoordinatePointController>());
		}
		Assert.Equal("Next point", Text("NextLevelText"));
	}

	[Fact]
	public void LearnMovesOnePointAndStillWorksAfterOptionsThenPlayStarts() {
		GameController learn = Open("LearnButton", "GameLearnGO");
		TapCrossing(learn, 2, -3);
		Assert.Equal("2 , -3", Text("CurrentCoordinateText"));
		Button("[m_image_options]");
		// Options hides the points. After closing, two frames run before the grid is tapped again.
		Assert.False(Active("PointsGO"));
		Button("[m_image_close]");
		Host.Frames(2);
		TapCrossing(learn, -4, 1);
		Assert.Equal("-4 , 1", Text("CurrentCoordinateText"));
		// The second tap moves the single point instead of adding another, and two lines are
		// drawn.
		Assert.Single(Host.Find("PointsGO").GetComponentsInChildren<CoordinatePointController>());
		Assert.Equal(2, Host.Find("LinesGO").GetComponentsInChildren<LineRenderer>().Length);
		Assert.True(Host.Tap("NextLevelButton"));
		Host.Frames(2);
		Assert.True(Active("GamePlayGO"));
		Assert.False(Active("GameLearnGO"));
	}

	[Fact]
	public void DragPansUpZoomsAndBackLeaves() {
		GameController play = Open("PlayButton", "GamePlayGO");
		// Index 25 is taken as the origin's vertical line.
		GameObject origin = Field<GameObject[]>(play, "VerticalLines")[25];
		float x = origin.transform.position.x;
		// A drag of 100 px to the right must move the grid right, and UpArrow must widen the
		// static line spacing.
		Host.Press(600, 300);
		Host.MoveTo(700, 300);
		Host.Release();
		Assert.True(origin.transform.position.x > x);
		float space = CoordinateSystemController.SpaceBetweenLines;
		Host.Key("UpArrow");
		Assert.True(CoordinateSystemController.SpaceBetweenLines > space);
		// The first back returns to the start screen, and the second goes to category 3.
		Button("[m_image_back]");
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}
}
