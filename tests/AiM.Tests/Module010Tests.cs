/*
 * Tests drive module 10's snail race through the scene host. Each test starts a level from the
 * start screen, picks a snail by clicking its sprite and runs frames until the finish canvas
 * shows, or runs the simulator until its flag clears. It then checks texts, scores and stored
 * scores. The helpers read the play screen's private fields by name ("grannies", "current_score",
 * "finish_line"), so assertions compare against the game's own state rather than against what is
 * drawn.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module010Tests : SceneTest
{
	static AiMModule010PlayScreen Play { get { return AiMModule010Controller.GetSingleton().m_play_screen.GetComponent<AiMModule010PlayScreen>(); } }

	/// <summary>
	/// Index 0 of the returned array is snail number 1, which is why Choose subtracts one and
	/// Steps[2] is snail 3.
	/// </summary>
	static GameObject[] Snails { get { return Field<IList>(Play, "grannies").Cast<object>().Select(g => Field<GameObject>(g, "sprite")).ToArray(); } }

	static int Score { get { return Field<int>(Play, "current_score"); } }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	static void StartLevel(int level) {
		Start(10);
		// A stored score in slot level - 1 is what enables a level's button, as the start screen
		// test shows with slot 2 enabling Level3. For level 1 this writes slot 0.
		UserData.SetScore(10, level - 1, 1);
		AiMModule010Controller.GetSingleton().ShowStartScreen();
		// One frame lets the re-shown start screen pick up the score just stored before its button
		// is tapped.
		Host.Frame();
		Assert.True(Host.Tap("Level" + level + "Button"));
		Assert.True(Host.Tap("OK"));
	}

	static void Choose(int snail) {
		Vector2 p = Host.ScreenPoint(Snails[snail - 1]);
		// The screen point's y is flipped against Screen.height before clicking, as every click
		// and drag in these tests does.
		Host.Click(p.x, Screen.height - p.y);
	}

	/// <summary>The steps each snail has taken.</summary>
	static int[] Steps { get { return Snails.Select(s => s.GetComponent<AiMModule010GrannyController>().steps).ToArray(); } }

	[Fact]
	public void StartScreenUnlocksLevelsWithTheSimulatorAlwaysOn() {
		Start(10);
		Assert.True(Host.Find("Level1Button").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		Assert.True(Host.Find("SimulatorButton").GetComponent<Button>().interactable);
		// Slot 2 holding 5 enables Level3 but not Level2, so each level follows the slot one below
		// it.
		UserData.SetScore(10, 2, 5);
		Host.Frame();
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		Assert.True(Host.Find("Level3Button").GetComponent<Button>().interactable);
		Button("[image_back]");
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(4, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void ARaceScoresTheHitsOnTheChosenSnailUntilOneCrossesTheLine() {
		StartLevel(1);
		Assert.Equal(6, Snails.Length);
		Choose(2);
		Assert.Equal("You have chosen snail with number 2. Are you sure?\n", Text("Text"));
		Assert.True(Host.Tap("No"));
		Choose(3);
		Assert.True(Host.Tap("Yes"));
		// The loop is capped at 3000 frames so a race that never finishes fails the assertions
		// instead of hanging.
		for (int frame = 0; frame < 3000 && !Active("HandleFinishCanvas"); frame++) Host.Frame();
		Host.Frames(20);
		// This is the 1-based number of the snail whose finish flag is set. If no snail has
		// finished, FindIndex gives -1 and the winner becomes 0.
		int winner = Snails.ToList().FindIndex(s => s.GetComponent<AiMModule010GrannyController>().finish) + 1;
		// The score is the step count of the chosen snail 3, so hits on the other snails count for
		// nothing.
		Assert.Equal(Steps[2], Score);
		Assert.Equal("The winner is snail with number " + winner + "!\n", Text("Text"));
		// Continue is enabled only when the score is above 10; a score of exactly 10 leaves it
		// disabled.
		Assert.Equal(Score > 10, Host.Find("Continue").GetComponent<Button>().interactable);
		Assert.True(Host.Tap("Again"));
		Assert.Equal(0, Score);
	}

	[Fact]
	public void AgainRightAtTheFinishLeavesTheNewBoardStill() {
		StartLevel(1);
		Choose(3);
		Assert.True(Host.Tap("Yes"));
		for (int frame = 0; frame < 3000 && !Active("HandleFinishCanvas"); frame++) Host.Frame();
		Assert.True(Host.Tap("Again"));
		// After 100 frames the new board still has zero steps in total, so nothing carries over
		// from the race that had just ended.
		Host.Frames(100);
		Assert.Equal(0, Steps.Sum());
	}

	[Fact]
	public void ContinueStoresOnlyAHigherScoreAndOpensTheNextLevel() {
		StartLevel(2);
		// Slot 2 holds 12, and continuing with 11 must leave it at 12 while still opening level 3
		// with its 18 snails.
		UserData.SetScore(10, 2, 12);
		Play.FinishButtonAgain();
		SetField(Play, "current_score", 11);
		Play.FinishButtonContinue();
		Assert.Equal(12, UserData.GetScore(10, 2));
		Assert.Equal(18, Snails.Length);
		SetField(Play, "current_score", 14);
		Play.FinishButtonContinue();
		Assert.Equal(14, UserData.GetScore(10, 3));
		Assert.True(Active("StartScreen"));
	}

	/// <summary>
	/// The dice always sum to at least 2, so a throw never picks snail 1.
	/// </summary>
	[Fact]
	public void ManualModeThrowsOncePerUpwardSwipeAndTwoDiceNeverMoveTheFirstSnail() {
		StartLevel(2);
		Button("[auto_throw_image]");
		Assert.True(Shows("[throw_image]"));
		Choose(1);
		Assert.True(Host.Tap("Yes"));
		// Thirty swipes give thirty steps in total: one throw per swipe, each moving a single
		// snail one step.
		for (int swipe = 0; swipe < 30; swipe++) Host.Swipe("up");
		Host.Frames(20);
		Assert.Equal(30, Steps.Sum());
		Assert.Equal(0, Steps[0]);
		// The chosen snail 1 never moves, so the score stays 0.
		Assert.Equal(0, Score);
		Button("[throw_image]");
		Assert.True(Shows("[auto_throw_image]"));
	}

	[Fact]
	public void TheSimulatorRacesUntilOneHeadCrossesAndCountsTheThrows() {
		Start(10);
		Assert.True(Host.Tap("SimulatorButton"));
		Assert.True(Host.Tap("Level3"));
		// The simulator runs until its private running_simulation flag clears, capped at 3000
		// frames.
		for (int frame = 0; frame < 3000 && Field<bool>(Play, "running_simulation"); frame++) Host.Frame();
		float start = Snails[0].transform.position.y, line = Field<float>(Play, "finish_line");
		Assert.Equal(18, Snails.Length);
		Assert.Equal(start, Snails[1].transform.position.y);
		// All snails share one start y and race downward, so exactly one being below finish_line
		// means the race stopped at the first head across.
		Assert.Single(Snails, s => s.transform.position.y < line);
		Assert.Equal("Number of throws", Text("Counter"));
		Assert.True(int.Parse(Text("Number")) > 0);
		// A simulator race stores nothing in level 3's slot.
		Assert.Equal(0, UserData.GetScore(10, 3));
		Button("[m_image_back]");
		// Going back resets the help canvas's throw counter to "0".
		Assert.Equal("0", Play.help_canvas.transform.FindChild("Counter").FindChild("Number").GetComponent<Text>().text);
	}
}
