/*
 * Drives the first module through a scene host: unlocking levels on the start screen, learn mode,
 * pair matching in play levels, the countdown, stored best scores, the end-screen grade and Roman
 * numeral conversion. Each test starts the module, steers it with taps, drags and frame steps, and
 * checks the play screen's fields and the scores in UserData. The score keys used here are the
 * level number for a best score, 100 plus the level for how many times that level was started, and
 * 1001 for the grade.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Module001Tests : SceneTest
{
	static AiMModule001Controller Controller { get { return AiMModule001Controller.GetSingleton(); } }

	static AiMModule001PlayScreen Play { get { return Controller.m_play_screen.GetComponent<AiMModule001PlayScreen>(); } }

	static List<AiMModule001CardSprite> Cards { get { return Field<List<AiMModule001CardSprite>>(Play, "m_cards"); } }

	static int Score { get { return Field<int>(Play, "m_current_score"); } }

	/// <summary>
	/// Clicks at the position the card keeps in its m_pos field.
	/// </summary>
	static void TapCard(AiMModule001CardSprite card) {
		Vector2 pos = Field<Vector2>(card, "m_pos");
		Host.Click(pos.x, pos.y);
	}

	/// <summary>Taps both cards of a value and waits until they are binned.</summary>
	static void MatchPair(int value) {
		// Takes the first two cards that show the value. The 25 frames let the first card turn
		// before the second tap, and the 80 frames let the pair move to the bin.
		AiMModule001CardSprite[] pair = Cards.Where(c => c.GetValue() == value).ToArray();
		TapCard(pair[0]);
		Host.Frames(25);
		TapCard(pair[1]);
		Host.Frames(80);
	}

	static void StartLevel(int level) {
		Start(1);
		// A level opens once the level before it has a stored score, so writing 1 for level 2
		// unlocks level 3. Level 1 writes to index 0.
		UserData.SetScore(1, level - 1, 1);
		Host.Frame();
		Button("Play Level " + level);
		Host.Frames(2);
	}

	static void DropDecimalCards(bool on_own_frame) {
		List<AiMModule001DoubleCard> cards = Field<List<AiMModule001DoubleCard>>(Controller.m_learn_screen.GetComponent<AiMModule001LearnScreen>(), "m_double_cards");
		for (int i = 0; i < cards.Count; i++) {
			Vector2 from = Field<Vector2>(cards[i], "m_decimal_sprite_pos");
			// When on_own_frame is false, each decimal goes to the next card's frame and the last
			// one wraps round: with three cards, card 2 drops on card 0's frame.
			Vector2 to = Field<Vector2>(cards[on_own_frame ? i : (i + 1) % cards.Count], "m_frame_sprite_pos");
			Host.Press(from.x, from.y);
			Host.MoveTo(to.x, to.y);
			Host.Release();
		}
		Host.Frame();
	}

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(1);
		Assert.True(Shows("Caesars Mind"));
		Assert.True(Enabled("Play Level 1"));
		Assert.False(Enabled("Play Level 2"));
		// With levels 1 and 3 scored, levels 2 and 4 open and level 3 stays locked, because each
		// button depends on the level before it.
		UserData.SetScore(1, 1, 1);
		UserData.SetScore(1, 3, 1);
		Host.Frame();
		Assert.True(Enabled("Play Level 2"));
		Assert.False(Enabled("Play Level 3"));
		Assert.True(Enabled("Play Level 4"));
		Button("[m_image_back]");
		Assert.True(Active("ChooseModuleScreen"));
		Assert.True(Shows("Caesars Mind"));
		// This click on the choose-module screen brings back this module's start screen, which is
		// recognised by its Learn Mode button.
		Host.Click(640, 340);
		Host.Frame();
		Assert.True(Shows("Learn Mode"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
	}

	[Fact]
	public void LearnModePlacesCardsOnTheirFramesThroughBothLevels() {
		Start(1);
		Button("Learn Mode");
		// Waits 300 frames before dragging. The Next button must stay hidden until every decimal
		// sits on its own frame.
		Host.Frames(300);
		DropDecimalCards(false);
		Assert.False(Shows("Next"));
		DropDecimalCards(true);
		Button("Next");
		Host.Frames(300);
		DropDecimalCards(true);
		Button("Finish");
		Assert.True(Shows("Learn Mode"));
	}

	[Fact]
	public void PlayLevelBinsPairsStoresScoreAndOpensNextLevel() {
		StartLevel(1);
		Assert.Equal(12, Cards.Count);
		// Level 1 deals 12 cards, six pairs, and its score starts at 110.
		Assert.True(Shows("Level 1 - Score: 110"));
		List<int> values = Cards.Select(c => c.GetValue()).Distinct().ToList();
		MatchPair(values[0]);
		Button("[m_image_basket]");
		Assert.True(Shows(Controller.ConvertToRomanNumber(values[0]) + " = " + values[0]));
		Button("Close");
		foreach (int value in values.Skip(1)) MatchPair(value);
		Assert.All(Cards, c => Assert.Equal(CardState.InBin, c.GetState()));
		int score = Score;
		Assert.True(Shows("CONGRATULATIONS\nYou finished Level 1\n"));
		Button("Continue");
		// Continue stores the final score for level 1 and records one start each for levels 1 and
		// 2 under keys 101 and 102. It then deals level 2's 14 cards.
		Assert.Equal(score, UserData.GetScore(1, 1));
		Assert.Equal(1, UserData.GetScore(1, 101));
		Assert.Equal(1, UserData.GetScore(1, 102));
		Assert.Equal(14, Cards.Count);
	}

	[Fact]
	public void MismatchCostsTwoAndTurnsBack() {
		StartLevel(2);
		AiMModule001CardSprite a = Cards[0];
		AiMModule001CardSprite b = Cards.First(c => c.GetValue() != a.GetValue());
		TapCard(a);
		Host.Frames(25);
		TapCard(b);
		while (b.GetState() != CardState.FaceUp) Host.Frame();
		int before = Score;
		Host.Frame();
		// The penalty is applied on the frame after the second card turns face up: a score of 100
		// would become 98.
		Assert.Equal(before - 2, Score);
		Host.Frames(80);
		Assert.Equal(CardState.FaceDown, a.GetState());
		Assert.Equal(CardState.FaceDown, b.GetState());
	}

	[Fact]
	public void CountdownToZeroFailsAndContinueReplaysWithoutStoring() {
		StartLevel(1);
		UserData.SetScore(1, 1, 40);
		// Lowering the score to 3 lets the running countdown reach 0 within 160 frames, which
		// fails the level.
		SetField(Play, "m_current_score", 3);
		Host.Frames(160);
		Assert.Equal(0, Score);
		Assert.True(Shows("You failed to finish\nLevel 1\n"));
		Button("Continue");
		Assert.Equal(40, UserData.GetScore(1, 1));
		// After a failed level, Continue keeps the stored 40, restarts level 1 at 110 and counts a
		// second start under key 101.
		Assert.Equal(110, Score);
		Assert.Equal(2, UserData.GetScore(1, 101));
	}

	[Fact]
	public void OnlyABetterScoreIsKept() {
		StartLevel(5);
		// Level 5 is the last level. The stored 1000 stays in place of the finishing score, and
		// Continue leads to the end screen.
		UserData.SetScore(1, 5, 1000);
		foreach (int value in Cards.Select(c => c.GetValue()).Distinct().ToList()) MatchPair(value);
		Button("Continue");
		Assert.Equal(1000, UserData.GetScore(1, 5));
		Assert.True(Active("EndScreen"));
	}

	[Fact]
	public void EndScreenShowsTotalAndStoresTheGrade() {
		Start(1);
		UserData.SetScore(1, 1, 100);
		UserData.SetScore(1, 2, 20);
		Controller.ShowEndScreen();
		Host.Frames(2);
		// The total adds the five level scores in order, with unplayed levels counting 0: 100 + 20
		// + 0 + 0 + 0 = 120.
		Assert.Contains(Host.Controls, c => c.text.Contains("100 + 20 + 0 + 0 + 0 = 120"));
		Button("[m_image_number_2]");
		// Choosing grade 2 brings up a Box control. Continue then stores the grade under key 1001
		// and returns to the start screen.
		Assert.Contains(Host.Controls, c => c.kind == "Box");
		Button("Continue");
		Assert.Equal(2, UserData.GetScore(1, 1001));
		Assert.True(Shows("Learn Mode"));
	}

	[Theory]
	[InlineData(4, "IV")]
	[InlineData(9, "IX")]
	[InlineData(400, "CD")]
	[InlineData(1999, "MCMXCIX")]
	public void ConvertsToRomanNumbers(int value, string roman) {
		Start(1);
		Assert.Equal(roman, Controller.ConvertToRomanNumber(value));
	}
}
