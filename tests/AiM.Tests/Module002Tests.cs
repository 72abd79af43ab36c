/*
 * Drives the second module, a hockey game in which the player sets a shot line by slope (x) and
 * offset (y) and shoots a puck. The tests cover learn mode, play levels, coins, the arrow
 * controls, bouncing and the end screen. ShootAt turns a target point into a slope, presses Shoot!
 * and steps frames until the puck's velocity is zero, so each shot is finished before the next
 * assertion. The tests read and write the play screen's fields by name and check the stored
 * scores: the level number holds the best score, 100 plus the level holds the number of starts,
 * and 1001 holds the grade.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class Module002Tests : SceneTest
{
	static AiMModule002PlayScreen Play { get { return AiMModule002Controller.GetSingleton().m_play_screen.GetComponent<AiMModule002PlayScreen>(); } }

	static Vector2 Line { get { return Field<Vector2>(Play, "m_current_shot_line"); } }

	static int Score { get { return Field<int>(Play, "m_current_score"); } }

	static Vector2[] Coins {
		// Reads each coin's public position field, so this works for whatever coin type the list
		// holds.
		get { return Field<IList>(Play, "m_coins").Cast<object>().Select(c => (Vector2) c.GetType().GetField("position").GetValue(c)).ToArray(); }
	}

	static void StartLevel(int level) {
		Start(2);
		UserData.SetScore(2, level - 1, 1);
		Host.Frame();
		// Level 0 stands for learn mode, so its unlock write goes to index -1.
		Button(level == 0 ? "Learn Mode" : "Play Level " + level);
		Host.Frames(2);
	}

	/// <summary>Sets the slope so that the puck, leaving the player, passes through target; shoots and waits for the puck to stop.</summary>
	static void ShootAt(Vector2 target) {
		Rect ring = Field<Rect>(Play, "m_hockey_ring_rect");
		// The player stands at the ring's centre x, shifted in y by a quarter of the ring height
		// per unit of offset. Screen y grows downward, so a positive offset moves the player up.
		Vector2 player = new Vector2(ring.center.x, ring.center.y - 0.25f * Line.y * ring.height);
		// Example: a player at (640, 360) and a target at (840, 260) give a slope of (360 - 260) /
		// (840 - 640) = 0.5, and the offset is kept.
		SetField(Play, "m_current_shot_line", new Vector2((player.y - target.y) / (target.x - player.x), Line.y));
		Button("Shoot!");
		while (Field<Vector2>(Play, "m_current_puck_velocity").magnitude > 0) Host.Frame();
		Host.Frames(2);
	}

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(2);
		Assert.True(Shows("Lucky Hockey"));
		Assert.False(Enabled("Play Level 2"));
		UserData.SetScore(2, 1, 3);
		Host.Frame();
		Assert.True(Enabled("Play Level 2"));
		Assert.False(Enabled("Play Level 3"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
		Assert.True(Shows("Lucky Hockey"));
	}

	[Fact]
	public void LearnModePassesAfterMoreThanThreeGoalieHits() {
		StartLevel(0);
		Assert.True(Shows("Hit the goalie with the puck"));
		for (int shot = 0; shot < 7; shot++) {
			// Before the fourth shot, the offset must be -0.5 when the goalie is above the ring
			// centre and 0.5 otherwise.
			if (shot == 3) {
				Rect ring = Field<Rect>(Play, "m_hockey_ring_rect");
				bool goalie_above = Field<Vector2>(Play, "m_goalie_position").y < ring.center.y;
				Assert.Equal(goalie_above ? -0.5f : 0.5f, Line.y);
			}
			ShootAt(Field<Vector2>(Play, "m_goalie_position"));
		}
		// Seven goalie hits give a score of 7 and pass learn mode. Continue records one learn-mode
		// start under key 100 and none for level 1, and it writes no score for level 0.
		Assert.Equal(7, Score);
		Assert.True(Shows("CONGRATULATIONS\nLearn mode finished"));
		Button("Continue");
		Assert.True(Shows("Learn Mode"));
		Assert.Equal(1, UserData.GetScore(2, 100));
		Assert.Equal(0, UserData.GetScore(2, 101));
		Assert.False(Field<System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, int>>>(UserData, "m_scores")[2].ContainsKey(0));
	}

	[Fact]
	public void FailedLearnModeReplaysOnceAndStoresNothing() {
		StartLevel(0);
		// With only one shot left, a single miss 150 px above or below the goalie ends learn mode
		// as failed.
		SetField(Play, "m_current_shots", 1);
		Vector2 goalie = Field<Vector2>(Play, "m_goalie_position");
		ShootAt(goalie + new Vector2(0, goalie.y < 360 ? 150 : -150));
		Assert.True(Shows("Try again!"));
		Button("Continue");
		// Continue replays learn mode with its seven shots and counts a second start under key
		// 100.
		Assert.Equal(2, UserData.GetScore(2, 100));
		Assert.Equal(0, UserData.GetScore(2, 101));
		Assert.True(Shows("Shots: 7"));
	}

	[Fact]
	public void PlayLevelCollectsCoinsStoresScoreAndOpensNextLevel() {
		StartLevel(1);
		Assert.Equal(2, Coins.Length);
		Assert.True(Shows("Shots: 5"));
		// Each shot aims at the first coin still in the list, and five shots must score between 5
		// and 10.
		for (int shot = 0; shot < 5; shot++) ShootAt(Coins[0]);
		int score = Score;
		Assert.InRange(score, 5, 10);
		// Continue stores the score for level 1 and opens level 2 with three coins.
		Button("Continue");
		Assert.Equal(score, UserData.GetScore(2, 1));
		Assert.Equal(1, UserData.GetScore(2, 101));
		Assert.Equal(3, Coins.Length);
	}

	[Fact]
	public void ACoinCountsOnceAndOnlyWithin23Dp() {
		StartLevel(2);
		Rect ring = Field<Rect>(Play, "m_hockey_ring_rect");
		IList coins = Field<IList>(Play, "m_coins");
		// Replaces the level's coins with two built coins 200 px right of the centre, one 20 px
		// below it and one 26 px above it. Each gets a sprite GameObject, like the level's own
		// coins.
		coins.Clear();
		foreach (float dy in new[] { 20f, -26f }) {
			object coin = System.Activator.CreateInstance(coins.GetType().GetGenericArguments()[0]);
			coin.GetType().GetField("position").SetValue(coin, new Vector2(ring.center.x + 200, ring.center.y + dy));
			coin.GetType().GetField("sprite").SetValue(coin, new GameObject("TestCoin"));
			coins.Add(coin);
		}
		// The shot toward the right edge at centre height scores 1: the coin 20 px off counts
		// once, and the one 26 px off does not count at all.
		ShootAt(new Vector2(ring.xMax, ring.center.y));
		Assert.Equal(1, Score);
	}

	[Fact]
	public void ArrowsStepByATenthWithinTheirLimits() {
		StartLevel(1);
		// Holding this arrow for three frames lowers the offset by one tenth, from a line shown as
		// y=+0.0x-0.1.
		Host.Hold(480, 440, 3);
		Host.Frame();
		Assert.True(Shows("y=+0.0x-0.1"));
		// The slope stops at about 3 and the offset at about -2: float steps may take one more.
		Host.Hold(385, 320, 200);
		Host.Hold(480, 440, 200);
		Assert.InRange(Line.x, 2.95f, 3.15f);
		Assert.InRange(Line.y, -2.15f, -1.95f);
	}

	[Fact]
	public void PuckBouncesOffTheRingTopAndBottom() {
		StartLevel(1);
		Rect ring = Field<Rect>(Play, "m_hockey_ring_rect");
		// A slope of 3 with offset 0 sends the puck steeply into the walls. The lowest and highest
		// y it reaches must lie near the ring's top and bottom edges.
		SetField(Play, "m_current_shot_line", new Vector2(3, 0));
		Button("Shoot!");
		float top = float.MaxValue, bottom = float.MinValue;
		while (Field<Vector2>(Play, "m_current_puck_velocity").magnitude > 0) {
			Vector2 puck = Field<Vector2>(Play, "m_current_puck_position");
			top = Mathf.Min(top, puck.y);
			bottom = Mathf.Max(bottom, puck.y);
			Host.Frame();
		}
		Assert.InRange(top, ring.yMin - 15, ring.yMin + 25);
		Assert.InRange(bottom, ring.yMax - 25, ring.yMax + 15);
	}

	[Fact]
	public void ALevelWithoutCoinsReplaysAndAWorseScoreIsNotKept() {
		StartLevel(1);
		UserData.SetScore(2, 1, 8);
		SetField(Play, "m_current_shots", 1);
		// Continue keeps the stored 8, so this one-shot result does not replace it.
		ShootAt(Coins[0]);
		Button("Continue");
		Assert.Equal(8, UserData.GetScore(2, 1));
		SetField(Play, "m_current_shots", 1);
		// An empty list of the same type leaves level 2 without coins, so its only shot fails the
		// level.
		SetField(Play, "m_coins", System.Activator.CreateInstance(Field<IList>(Play, "m_coins").GetType()));
		ShootAt(new Vector2(900, 400));
		Assert.True(Shows("You failed to finish\nLevel 2\n"));
		Button("Continue");
		// Continue replays level 2 with five shots, counts its second start under key 102 and
		// stores no score for it.
		Assert.True(Shows("Shots: 5"));
		Assert.Equal(2, UserData.GetScore(2, 102));
		Assert.Equal(0, UserData.GetScore(2, 2));
	}

	[Fact]
	public void EndScreenShowsBestScoresAndStoresTheGrade() {
		Start(2);
		UserData.SetScore(2, 1, 4);
		UserData.SetScore(2, 5, 9);
		AiMModule002Controller.GetSingleton().ShowEndScreen();
		Host.Frames(2);
		// The total sums the five best level scores in order: 4 + 0 + 0 + 0 + 9 = 13.
		Assert.Contains(Host.Controls, c => c.text.Contains("4 + 0 + 0 + 0 + 9 = 13"));
		Button("[m_image_number_3]");
		Button("Continue");
		// Grade 3 is stored under key 1001, and Continue returns to the start screen.
		Assert.Equal(3, UserData.GetScore(2, 1001));
		Assert.True(Shows("Learn Mode"));
	}
}
