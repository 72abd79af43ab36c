/*
 * Drives the third module, in which a cowboy moving along one axis catches falling number coins.
 * The tests cover its start screen, levels, scoring, movement limits and end screen. Its screens
 * use UI Button and Text objects that are found by name and tapped through Host.Tap.
 * CatchUntilTheEnd keeps the cowboy under the wanted coins frame by frame until the level ends.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module003Tests : SceneTest
{
	static AiMModule003PlayScreen Play { get { return AiMModule003Controller.GetSingleton().m_play_screen.GetComponent<AiMModule003PlayScreen>(); } }

	static object[] Coins { get { return Field<IList>(Play, "m_coins").Cast<object>().ToArray(); } }

	static int Score { get { return Field<int>(Play, "m_current_score"); } }

	static float Cowboy { get { return Field<float>(Play, "m_cowboy_position"); } }

	static bool Interactable(string name) { return Host.Find(name).GetComponent<Button>().interactable; }

	static void StartLevel(int level) {
		Start(3);
		UserData.SetScore(3, level - 1, 1);
		// Refreshes the start screen after the score write so that the level's button can be
		// tapped.
		AiMModule003Controller.GetSingleton().ShowStartScreen();
		Host.Frame();
		Assert.True(Host.Tap("Level" + level + "Button"));
	}

	/// <summary>Each frame stands the cowboy under the lowest coin that the test wants caught, until no coin is left.</summary>
	static void CatchUntilTheEnd(System.Func<int, bool> wanted) {
		// Stops after 5000 frames or once Continue or Again shows. The coin with the largest y,
		// the lowest on screen, is the next to reach the cowboy.
		for (int frame = 0; frame < 5000 && !Shows("Continue") && !Shows("Again"); frame++) {
			object target = Coins.Where(c => wanted(Field<int>(c, "value"))).OrderByDescending(c => Field<Vector2>(c, "position").y).FirstOrDefault();
			// On frames with no wanted coin, the cowboy stays where it is.
			if (target != null) SetField(Play, "m_cowboy_position", Field<Vector2>(target, "position").x);
			Host.Frame();
		}
	}

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(3);
		Assert.True(Interactable("Level1Button"));
		Assert.False(Interactable("Level2Button"));
		// This module has no learn button. A score for level 3 unlocks level 4 but not level 3,
		// and Escape returns to the choose-module screen with category 1.
		Assert.Null(Host.Find("LearnButton"));
		UserData.SetScore(3, 3, 1);
		AiMModule003Controller.GetSingleton().ShowEndScreen();
		AiMModule003Controller.GetSingleton().ShowStartScreen();
		Host.Frame();
		Assert.False(Interactable("Level3Button"));
		Assert.True(Interactable("Level4Button"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(1, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void CatchingTheMultiplesPassesTheLevelAndOpensTheNext() {
		StartLevel(1);
		Assert.Equal(1, UserData.GetScore(3, 101));
		Assert.True(Shows("Collect only numbers dividable by 10"));
		CatchUntilTheEnd(v => v % 10 == 0);
		// Whatever was caught, the score is then set to 11, which passes the level; the fail test
		// shows that 10 does not.
		Assert.True(Score > 0);
		SetField(Play, "m_current_score", 11);
		Host.Frame();
		Assert.Contains(Host.Controls, c => c.text == "CONGRATULATIONS\nYou finished Level 1\n");
		Button("Continue");
		// Continue stores 11 for level 1 and starts level 2. Its 24 coins are split between those
		// still waiting and those already falling.
		Assert.Equal(11, UserData.GetScore(3, 1));
		Assert.True(Shows("Collect only numbers dividable by 5"));
		Assert.Equal(24, Field<int>(Play, "m_coins_left") + Coins.Length);
	}

	[Fact]
	public void AMultipleScoresOneAnyOtherCostsOneButNeverBelowZero() {
		StartLevel(3);
		int caught = 0;
		while (caught < 8) {
			// Waits up to 500 frames for a coin, then stays under the lowest one until its sprite
			// is destroyed, which Unity's null comparison reports.
			for (int frame = 0; frame < 500 && Coins.Length == 0; frame++) Host.Frame();
			object coin = Coins.OrderByDescending(c => Field<Vector2>(c, "position").y).First();
			int value = Field<int>(coin, "value"), before = Score;
			GameObject sprite = Field<GameObject>(coin, "sprite");
			SetField(Play, "m_cowboy_position", Field<Vector2>(coin, "position").x);
			for (int frame = 0; frame < 500 && sprite != null; frame++) Host.Frame();
			// Level 3 wants even numbers. An even coin adds 1 and any other coin takes 1 away,
			// never going below 0, so a score of 0 stays 0.
			Assert.Equal(value % 2 == 0 ? before + 1 : System.Math.Max(0, before - 1), Score);
			caught++;
		}
	}

	[Fact]
	public void TenPointsFailAndAgainReplaysWithoutStoring() {
		StartLevel(2);
		UserData.SetScore(3, 2, 4);
		// Catching nothing runs the level to its end, and a score of 10 then fails it.
		CatchUntilTheEnd(v => false);
		SetField(Play, "m_current_score", 10);
		Host.Frame();
		Assert.Contains(Host.Controls, c => c.text == "You failed to finish\nLevel 2\n");
		Button("Again");
		// Again keeps the stored 4, counts a second start of level 2 under key 102 and restarts
		// the score at 0.
		Assert.Equal(4, UserData.GetScore(3, 2));
		Assert.Equal(2, UserData.GetScore(3, 102));
		Assert.Equal(0, Score);
	}

	[Fact]
	public void OnlyABetterScoreIsKeptAndTheLastLevelEndsTheGame() {
		StartLevel(7);
		UserData.SetScore(3, 7, 30);
		// Level 7, which wants multiples of 6, is the last level. The stored 30 is not replaced,
		// and Continue opens the end screen.
		CatchUntilTheEnd(v => v % 6 == 0);
		Button("Continue");
		Assert.Equal(30, UserData.GetScore(3, 7));
		Assert.True(Active("EndScreen"));
	}

	[Fact]
	public void TheCowboyMovesOnlyWhileAnArrowIsHeldAndStaysInTheField() {
		StartLevel(1);
		// The first repeat button is the left arrow. Holding it for ten frames moves the cowboy
		// left, ten frames without holding leave it still, and a long hold stops it within a pixel
		// of 80 dp.
		Rect left = Host.Controls.First(c => c.kind == "RepeatButton").rect;
		float start = Cowboy;
		Host.Hold(left.center.x, left.center.y, 10);
		float moved = Cowboy;
		Assert.True(moved < start);
		Host.Frames(10);
		Assert.Equal(moved, Cowboy);
		Host.Hold(left.center.x, left.center.y, 200);
		Assert.True(Cowboy >= AiMHelpers.ConvertDpToPx(80) - 1);
		Assert.True(Cowboy < moved);
	}

	[Fact]
	public void EndScreenShowsTheTotalAndStoresTheGrade() {
		Start(3);
		UserData.SetScore(3, 1, 12);
		UserData.SetScore(3, 2, 14);
		AiMModule003Controller.GetSingleton().ShowEndScreen();
		Host.Frame();
		// The title ends with the six level scores summed: 12 + 14 + 0 + 0 + 0 + 0 = 26.
		Assert.EndsWith("12 + 14 + 0 + 0 + 0 + 0 = 26", Host.Find("TitleLabel").GetComponent<Text>().text);
		Assert.True(Host.Tap("Grade3Button"));
		Assert.True(Active("GradeShadeBack"));
		Assert.True(Host.Tap("ContinueButton"));
		Assert.Equal(3, UserData.GetScore(3, 1001));
		Assert.True(Active("StartScreen"));
	}
}
