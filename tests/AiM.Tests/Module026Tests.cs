/*
 * Plays the two-player mirror game through the host, tapping board cells where they are drawn and
 * reading point states and score texts. Each test plays one continuous match, so what a tap does
 * depends on every tap before it in the same test. The scores after a mirror are what the tests
 * check most: a first-try mirror, one after a wrong tap, and one after two wrong taps.
 */
using Module026;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module026Tests : SceneTest
{
	static GamePlayManagerController Manager { get { return Host.Find("GamePlayGO").GetComponent<GamePlayManagerController>(); } }

	/// <summary>
	/// The board is indexed [y, x]: the first index picks the column and the second the row from
	/// the bottom.
	/// </summary>
	static GameObject Cell(int y, int x) { return Field<GameObject[,]>(Manager, "PointsGO")[y, x]; }

	/// <summary>Taps the board cell (column y, row x from the bottom) at its place on the screen.</summary>
	static void Tap(int y, int x) {
		// ScreenPoint's y counts from the bottom while Click's counts from the top, so y is
		// flipped.
		Vector2 p = Host.ScreenPoint(Cell(y, x));
		Host.Click(p.x, Screen.height - p.y);
	}

	static Module026.PointController.States State(int y, int x) { return Cell(y, x).GetComponent<Module026.PointController>().PointState; }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	static void StartMatch() {
		Start(26);
		Assert.True(Host.Tap("PlayButton"));
		Host.Frame();
	}

	[Fact]
	public void RulesReplaceTheStartCanvasAndBackLeavesForGeometry() {
		Start(26);
		Assert.True(Host.Tap("TeachButton"));
		Assert.Equal("The game is for two players.", Text("multiplayerDescription"));
		Assert.False(Active("StartScreenCanvas"));
		Host.Key("Escape");
		Assert.True(Active("StartScreenCanvas"));
		Button("[m_image_back]");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void AMirrorScoresFiveAfterOneWrongTapThreeAndAfterTwoNothing() {
		StartMatch();
		Tap(0, 0);
		Assert.True(Active("FirstShadowImage"));
		Tap(4, 4);
		Tap(4, 7);
		Assert.Equal(Module026.PointController.States.Point, State(4, 7));
		Tap(4, 5);
		// A tap out of turn only shows a message.
		Assert.Equal("It is not your turn", Text("DescriptionText1"));
		Tap(4, 5);
		Tap(2, 2);
		Assert.Equal(Module026.PointController.States.Red, State(2, 2));
		Assert.Equal("This point is not reflection point. Try it again.", Text("DescriptionText2"));
		Tap(4, 6);
		// After one wrong tap the mirror is worth 3. The red mark goes back to a plain point, and
		// the first point turns blue.
		Assert.Equal("3", Text("ScorePlayer2GO"));
		Assert.Equal(Module026.PointController.States.Point, State(2, 2));
		Assert.Equal(Module026.PointController.States.Blue, State(4, 4));
		Tap(4, 7);
		Tap(4, 7);
		Tap(1, 1);
		Tap(1, 2);
		Assert.Equal(Module026.PointController.States.Yellow, State(4, 8));
		// After two wrong taps player 1 is still on 0.
		Assert.Equal("0", Text("ScorePlayer1GO"));
		Tap(5, 8);
		Tap(5, 8);
		Assert.Equal(Module026.PointController.States.Green, State(5, 8));
		Tap(6, 8);
		// A first-try mirror adds 5, so 3 + 5 = 8.
		Assert.Equal("8", Text("ScorePlayer2GO"));
	}

	[Fact]
	public void AMirrorOffTheBoardEndsTheMatchEvenFromTheCornerAndTheOtherPlayerWins() {
		StartMatch();
		Tap(4, 4);
		Tap(2, 2);
		Tap(2, 2);
		Tap(0, 0);
		Assert.Equal("5", Text("ScorePlayer2GO"));
		Tap(0, 1);
		Tap(0, 0);
		Assert.True(Active("EndPanel"));
		// The end panel's Score shows the winner's total, the same 20 as player 2's counter. Retry
		// then clears the counter and starts a new match.
		Assert.Equal("20", Text("ScorePlayer2GO"));
		Assert.Equal("20", Text("Score"));
		Assert.True(Host.Tap("Retry"));
		Host.Frame();
		Assert.Equal("0", Text("ScorePlayer2GO"));
		Assert.True(Active("FirstShadowImage"));
		Tap(4, 4);
		Assert.Equal(Module026.PointController.States.Yellow, State(4, 4));
	}

	[Fact]
	public void AMirrorOnATakenCellEndsTheMatchAndMenuLeaves() {
		StartMatch();
		Tap(4, 4);
		Tap(4, 5);
		Tap(4, 5);
		Tap(4, 6);
		Tap(4, 7);
		Tap(4, 6);
		Assert.True(Active("EndPanel"));
		Assert.Equal("20", Text("ScorePlayer2GO"));
		// The winner is checked by the sprite's name.
		Assert.Equal("ImagePlayer2", Host.Find("WinnerImage").GetComponent<Image>().sprite.name);
		Assert.True(Host.Tap("Menu"));
		Assert.True(Active("StartScreen"));
	}
}
