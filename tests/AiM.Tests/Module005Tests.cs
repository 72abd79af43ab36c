/*
 * Drives the fifth module, in which figures coded R, G, B and Y are dragged onto seats to find
 * every allowed arrangement before the time runs out. The time is held in m_current_score. Seat
 * drags an unplaced figure onto a seat with press, move and release, and Fill seats one letter per
 * seat in order. The tests then check the collected arrangements, the stored time and the start
 * counts under 100 plus the level.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Module005Tests : SceneTest
{
	static AiMModule005PlayScreen Play { get { return AiMModule005Controller.GetSingleton().m_play_screen.GetComponent<AiMModule005PlayScreen>(); } }

	static List<Vector2> Seats { get { return Field<List<Vector2>>(Play, "m_drag_targets"); } }

	static List<string> Found { get { return Field<List<string>>(Play, "m_collected_combinations"); } }

	static int Time { get { return Field<int>(Play, "m_current_score"); } }

	/// <summary>Drags the first free figure of a colour onto a seat, as a finger would.</summary>
	static void Seat(string code, int seat) {
		// A figure whose snapped_target is below 0 is not on any seat yet.
		object item = Field<IList>(Play, "m_items").Cast<object>().First(i => Field<string>(i, "code") == code && Field<int>(i, "snapped_target") < 0);
		Vector2 from = Field<Vector2>(item, "current_position");
		Host.Press(from.x, from.y);
		Host.MoveTo(Seats[seat].x, Seats[seat].y);
		Host.Release();
	}

	static void Fill(string codes) {
		for (int i = 0; i < codes.Length; i++) Seat(codes[i].ToString(), i);
	}

	static void StartLevel(int level) {
		Start(5);
		UserData.SetScore(5, level - 1, 1);
		Host.Frame();
		// Level 6's button is labelled ??? instead of its number.
		Button("Play Level " + (level == 6 ? "???" : level.ToString()));
		Host.Frame();
	}

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(5);
		Assert.True(Enabled("Play Level 1"));
		Assert.False(Enabled("Play Level 2"));
		// A score for level 2 unlocks level 3 only. Level 2 stays locked because level 1 has no
		// score.
		UserData.SetScore(5, 2, 1);
		Host.Frame();
		Assert.True(Enabled("Play Level 3"));
		Assert.False(Enabled("Play Level 2"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(4, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void FindingAllArrangementsFinishesTheLevelAndStoresTheTime() {
		StartLevel(1);
		Assert.Equal(1, UserData.GetScore(5, 101));
		string[] all = { "RGB", "RBG", "GRB", "GBR", "BRG", "BGR" };
		Fill(all[0]);
		// Repeating an arrangement adds nothing, so six different fills give six entries, which
		// are compared after trimming.
		Fill(all[0]);
		Assert.Single(Found);
		foreach (string codes in all.Skip(1)) Fill(codes);
		Assert.Equal(all, Found.Select(f => f.Trim()));
		Host.Frame();
		Assert.Contains(Host.Controls, c => c.text.Contains("You found all the 6 combinations."));
		int time = Time;
		// Once all six are found the time stops: 60 frames later it has not changed, and Continue
		// stores it as the level 1 score.
		Host.Frames(60);
		Assert.Equal(time, Time);
		Button("Continue");
		Assert.Equal(time, UserData.GetScore(5, 1));
		Assert.True(Shows("Level 2 - Time: 60\n"));
	}

	[Fact]
	public void LevelTwoRefusesOtherSeatsForRedAndOthersOnRedsSeat() {
		StartLevel(2);
		// On level 2, red must sit on seat index 3 and no other colour may take that seat, so both
		// drops are refused and every figure stays unseated.
		Seat("R", 0);
		Seat("G", 3);
		IList items = Field<IList>(Play, "m_items");
		Assert.All(items.Cast<object>(), i => Assert.Equal(-1, Field<int>(i, "snapped_target")));
		Fill("GBYR");
		Assert.Equal(new[] { "GBYR" }, Found);
	}

	[Fact]
	public void LevelFourWantsBlueBesideRed() {
		StartLevel(4);
		// Neither arrangement has blue next to red (seats 0 and 2, then 1 and 3), so neither is
		// kept.
		Fill("RGBY");
		Fill("GRYB");
		Assert.Empty(Found);
		Fill("GBRY");
		Fill("GYRB");
		Fill("YGBR");
		Assert.Equal(new[] { "GBRY", "GYRB", "YGBR" }, Found);
	}

	[Fact]
	public void TimeOutFailsAndAgainReplaysWithoutStoring() {
		StartLevel(3);
		// With the time set to 2, 120 frames run it out. Again restarts level 3 at 260, stores
		// nothing and counts a second start.
		SetField(Play, "m_current_score", 2);
		Host.Frames(120);
		Assert.Contains(Host.Controls, c => c.text.Contains("in time."));
		Button("Again");
		Assert.Equal(0, UserData.GetScore(5, 3));
		Assert.Equal(260, Time);
		Assert.Equal(2, UserData.GetScore(5, 103));
	}

	[Fact]
	public void EndScreenStoresTheGrade() {
		Start(5);
		UserData.SetScore(5, 1, 30);
		AiMModule005Controller.GetSingleton().ShowEndScreen();
		Host.Frame();
		// Only level 1 has a score, so the sum is 30. Grade 4 is stored under key 1001.
		Assert.Contains(Host.Controls, c => c.text.Contains("30 + 0 + 0 + 0 + 0 = 30"));
		Button("[m_image_number_4]");
		Button("Continue");
		Assert.Equal(4, UserData.GetScore(5, 1001));
		Assert.True(Active("StartScreen"));
	}
}
