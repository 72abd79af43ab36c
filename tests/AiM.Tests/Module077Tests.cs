/*
 * Tests for the hub module 77, which leads to two games driven by the Module008 (Arithmetricks)
 * and Module009 (Geometricks) screens. Helpers open a game from the hub and seed passed levels as
 * scores under id 8 or 9. They answer learn tasks with Up, Down and Check, pick first-level cards,
 * and flip the second level's deck by clicking fixed fractions of the screen. Every wait is a
 * fixed frame count, so the tests assume the screens' animations finish within those frames. Score
 * slot N enables LevelN, and a level's result is stored one slot higher.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module077Tests : SceneTest
{
	static AiMModule008Controller Arithmetricks { get { return AiMModule008Controller.GetSingleton(); } }

	static AiMModule008LearnScreen Learn { get { return Arithmetricks.m_learn_screen.GetComponent<AiMModule008LearnScreen>(); } }

	static AiMModule008FirstLevel First { get { return Arithmetricks.m_first_level.GetComponent<AiMModule008FirstLevel>(); } }

	static AiMModule008SecondLevel Second { get { return Arithmetricks.m_second_level.GetComponent<AiMModule008SecondLevel>(); } }

	static Component SecondOf(string game) {
		// Chooses the second-level screen of whichever game the name picks.
		return game == "Arithmetricks" ? (Component) Second : AiMModule009Controller.GetSingleton().m_second_level.GetComponent<AiMModule009SecondLevel>();
	}

	static object[] Cards(Component screen, string list) { return Field<IList>(screen, list).Cast<object>().ToArray(); }

	/// <summary>The hub's game, its start screen's button with the levels before it passed, and the help closed.</summary>
	static void Open(string game, string button, int passed = 0) {
		Start(77);
		Assert.True(Host.Tap(game + "Button"));
		// passed = 2 seeds slots 1 and 2, which enables Level1Button and Level2Button.
		for (int level = 1; level <= passed; level++) UserData.SetScore(game == "Arithmetricks" ? 8 : 9, level, 1);
		Host.Frame();
		Assert.True(Host.Tap(button));
		Assert.True(Host.Tap("OK"));
		Host.Frame();
	}

	static void Click(GameObject go) {
		Vector2 p = Host.ScreenPoint(go);
		// Flips y from Host.ScreenPoint's bottom-origin value, as the other click helpers do.
		Host.Click(p.x, Screen.height - p.y);
	}

	/// <summary>Sets the learn screen's step (its field named chosen) with ↑/↓ and checks it; waits out the mark.</summary>
	static void Answer(Component learn, string chosen, int step) {
		while (Field<int>(learn, chosen) < step) Assert.True(Host.Tap("Up"));
		while (Field<int>(learn, chosen) > step) Assert.True(Host.Tap("Down"));
		// Check is tapped only once the chosen field equals step. The 160 frames let the mark pass
		// before the next task.
		Assert.True(Host.Tap("Check"));
		Host.Frames(160);
	}

	static void AnswerRight() { Answer(Learn, "choosen_difference", Field<int>(Learn, "difference")); }

	/// <summary>
	/// Any answer other than the difference is wrong: a difference of 1 gets 10, and 10 or -10 gets
	/// 1.
	/// </summary>
	static void AnswerWrong() { Answer(Learn, "choosen_difference", Mathf.Abs(Field<int>(Learn, "difference")) == 10 ? 1 : 10); }

	/// <summary>Picks the first-level card of that value, or a wrong one; waits out the mark and, after a task, the result.</summary>
	static void Pick(bool right) {
		// The next term is first + shown × difference: first 3, two cards shown, difference 4
		// gives 11.
		int next = Field<int>(First, "first_element") + Cards(First, "m_cards_in_sequence").Length * Field<int>(First, "difference");
		// Takes the first play card whose match with next equals right, so it picks either the
		// right card or some other card.
		Click(Field<GameObject>(Cards(First, "m_play_cards").First(c => (Field<int>(c, "value") == next) == right), "sprite"));
		Host.Frames(260);
	}

	/// <summary>Turns deck cards up until the asked one shows, picks it and waits out the result.</summary>
	static void PickFromDeck(Component second) {
		int answer = Field<int>(Cards(second, "m_cards_in_sequence")[Field<int>(second, "correct_card")], "value");
		// Flips at most 15 times, checking after each flip the card one past
		// current_play_card_index.
		for (int flip = 0; flip < 15; flip++) {
			Host.Click(0.775f * Screen.width, 0.765f * Screen.height);
			Host.Frames(20);
			object up = Cards(second, "m_play_cards")[Field<int>(second, "current_play_card_index") + 1];
			if (Field<int>(up, "value") != answer) continue;
			Host.Click(0.775f * Screen.width, 0.465f * Screen.height);
			Host.Frames(200);
			return;
		}
		// Fails when 15 flips never show the asked value.
		Assert.Fail("the asked card is not in the deck");
	}

	[Fact]
	public void TheHubOpensFromFunctionsAndItsBackLeavesNoGameOnForTheNextEntry() {
		Start(77);
		Assert.True(Active("HouseOfCardsMenu"));
		Assert.True(Host.Tap("ArithmetricksButton"));
		Button("[image_back]");
		Assert.True(Active("HouseOfCardsMenu"));
		Button("[image_back]");
		Assert.Equal(2, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
		// Entering the hub again shows its menu and not the start screen left open before.
		Core.ShowModule(77);
		Host.Frame();
		Assert.True(Active("HouseOfCardsMenu"));
		Assert.False(Active("Module008StartScreen"));
	}

	[Fact]
	public void ArithmetricksTeachesFirstAndUnlocksEachLevelAfterThePrevious() {
		Start(77);
		Assert.True(Host.Tap("ArithmetricksButton"));
		Host.Frame();
		Assert.True(Host.Find("LearnButton").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level1Button").GetComponent<Button>().interactable);
		// Seeding slots 1 and 3 enables Level1 and Level3 but not Level2: each button follows its
		// own slot.
		UserData.SetScore(8, 1, 18);
		UserData.SetScore(8, 3, 18);
		Host.Frame();
		Assert.True(Host.Find("Level1Button").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		Assert.True(Host.Find("Level3Button").GetComponent<Button>().interactable);
	}

	[Fact]
	public void FiveRightDifferencesPassLearnAndContinueSavesTheScore() {
		Open("Arithmetricks", "LearnButton");
		for (int task = 1; task <= 5; task++) AnswerRight();
		Assert.True(Active("HandleFinishCanvas"));
		Assert.True(Host.Tap("Continue"));
		// Five right first tries at 9 each give 45.
		Assert.Equal(45, UserData.GetScore(8, 1));
		Assert.True(Active("Module008StartScreen"));
	}

	[Fact]
	public void AFailedLearnLeavesContinueOffEvenAfterAPassAndAgain() {
		Open("Arithmetricks", "LearnButton");
		for (int task = 1; task <= 5; task++) AnswerRight();
		Assert.True(Host.Tap("Again"));
		// Three misses end a task, so 15 misses run out all five tasks and the level fails.
		for (int miss = 0; miss < 15; miss++) AnswerWrong();
		Assert.True(Active("HandleFinishCanvas"));
		Assert.False(Host.Find("Continue").GetComponent<Button>().interactable);
	}

	[Theory]
	[InlineData("Arithmetricks")]
	[InlineData("Geometricks")]
	public void AgainAfterTheTimeRunsOutStartsLearnAtTheFirstTask(string game) {
		Open(game, "LearnButton");
		Component learn = game == "Arithmetricks" ? (Component) Learn : AiMModule009Controller.GetSingleton().m_learn_screen.GetComponent<AiMModule009LearnScreen>();
		// With time at 1 the clock runs out within the 100 frames, which brings up Again.
		SetField(learn, "time", 1);
		Host.Frames(100);
		Assert.True(Host.Tap("Again"));
		Host.Frames(2);
		Assert.Equal(1, Field<int>(learn, "current_level_game"));
	}

	[Fact]
	public void LearnScoresNineSixThreeByTriesPassesAtEighteenAndKeepsAHigherBest() {
		Open("Arithmetricks", "LearnButton");
		UserData.SetScore(8, 1, 40);
		// Tasks answered after 0, 1 and 2 misses score 9 + 6 + 3 = 18. The task with 3 misses
		// scores nothing.
		for (int misses = 0; misses <= 3; misses++) {
			for (int miss = 0; miss < misses; miss++) AnswerWrong();
			if (misses < 3) AnswerRight();
		}
		Assert.Equal(18, Field<int>(Learn, "current_score"));
		// The fifth task's three misses end the level at 18, which still passes.
		for (int miss = 0; miss < 3; miss++) AnswerWrong();
		Assert.True(Host.Find("Continue").GetComponent<Button>().interactable);
		Assert.True(Host.Tap("Continue"));
		// The stored best of 40 stays because 18 is lower.
		Assert.Equal(40, UserData.GetScore(8, 1));
	}

	[Fact]
	public void ArithmeticTermsStayWithinMinusFiftyToFortyNine() {
		Open("Arithmetricks", "LearnButton");
		for (int task = 0; task < 300; task++) {
			SetField(Learn, "check_level", true);
			// check_level set to true makes SetCurrentLevel draw a fresh task each pass.
			Learn.SetCurrentLevel();
			int first = Field<int>(Learn, "first_element"), d = Field<int>(Learn, "difference");
			Assert.NotEqual(0, d);
			Assert.InRange(first, -50, 49);
			// Terms are linear in the index, so bounding the first and fifth bounds every term
			// between them.
			Assert.InRange(first + 4 * d, -50, 49);
		}
	}

	[Fact]
	public void RightCardsPassLevelOneAndContinueGoesOnToLevelTwo() {
		Open("Arithmetricks", "Level1Button", 1);
		for (int pick = 0; pick < 10; pick++) Pick(true);
		// Ten right picks at 9 each give 90, stored in slot 2 when Level1Button's level ends.
		Assert.Equal(90, Field<int>(First, "current_score"));
		Assert.True(Host.Tap("Continue"));
		Assert.Equal(90, UserData.GetScore(8, 2));
		Assert.True(Active("SecondLevel"));
		Assert.Equal(2, Field<int>(Second, "current_level"));
	}

	[Fact]
	public void ALevelOnePickScoresByMissesAndThreeMissesPlaceTheCardForNothing() {
		Open("Arithmetricks", "Level1Button", 1);
		Pick(false);
		Pick(false);
		Pick(true);
		// Two misses before the right card leave 3 points for that pick.
		Assert.Equal(3, Field<int>(First, "current_score"));
		for (int miss = 0; miss < 3; miss++) Pick(false);
		Host.Frames(300);
		// The third miss places the card without points, so the score stays 3 and the task counter
		// moves to 2.
		Assert.Equal(3, Field<int>(First, "current_score"));
		Assert.Equal(2, Field<int>(First, "current_level_game"));
	}

	[Fact]
	public void LevelTwoDealsUniqueDecoysAndTheAskedFirstTermFromTheDeck() {
		Open("Arithmetricks", "Level2Button", 2);
		int answer = Field<int>(Cards(Second, "m_cards_in_sequence")[0], "value");
		var decoys = Cards(Second, "m_play_cards").Select(c => Field<int>(c, "value")).ToList();
		Assert.True(decoys.Remove(answer));
		// With the answer 0 its negation is itself, so the uniqueness checks only run otherwise.
		if (answer != 0) {
			// The 15-card deck less the answer leaves 14 decoys, all different and none the
			// answer's negation.
			Assert.Equal(14, decoys.Distinct().Count());
			Assert.DoesNotContain(-answer, decoys);
		}
		// Setting the task counter to 5 and the score to 9 makes one right pick finish the level
		// at 18.
		SetField(Second, "current_level_game_2", 5);
		SetField(Second, "current_score", 9);
		PickFromDeck(Second);
		Assert.Equal(18, Field<int>(Second, "current_score"));
		Assert.True(Host.Tap("Continue"));
		Assert.Equal(18, UserData.GetScore(8, 3));
		Assert.Equal(3, Field<int>(Second, "current_level"));
	}

	[Theory]
	[InlineData("Arithmetricks", 8)]
	[InlineData("Geometricks", 9)]
	public void LevelThreeCountsItsOwnTasksAndItsPassOpensTheEndScreen(string game, int id) {
		Open(game, "Level2Button", 2);
		Component second = SecondOf(game);
		SetField(second, "current_level_game_2", 5);
		// Escape leaves level two. Seeding slot 3 then enables Level3Button.
		Host.Key("Escape");
		UserData.SetScore(id, 3, 1);
		Host.Frame();
		Assert.True(Host.Tap("Level3Button"));
		PickFromDeck(second);
		Assert.False(Active("HandleFinishCanvas"));
		// Level three has its own counter, current_level_game_3, so one pick moves it to 2 without
		// finishing.
		Assert.Equal(2, Field<int>(second, "current_level_game_3"));
		SetField(second, "current_level_game_3", 5);
		SetField(second, "current_score", 9);
		PickFromDeck(second);
		Assert.True(Host.Tap("Continue"));
		Assert.Equal(18, UserData.GetScore(id, 4));
		Assert.True(Active("EndScreen"));
	}

	[Fact]
	public void TheEndScreenCountsTheBestsOutOf225AndSavesTheGrade() {
		Start(77);
		Assert.True(Host.Tap("ArithmetricksButton"));
		UserData.SetScore(8, 1, 45);
		UserData.SetScore(8, 2, 45);
		Arithmetricks.ShowEndScreen();
		Host.Frames(600);
		// Bests 45 + 45 = 90 out of 225 give 40%.
		Assert.Equal("40%", Host.Find("Score").GetComponent<Text>().text);
		Assert.True(Host.Tap("Grade4Button"));
		Assert.True(Host.Tap("ContinueButton"));
		// The chosen grade is stored in slot 1001.
		Assert.Equal(4, UserData.GetScore(8, 1001));
		Assert.True(Active("Module008StartScreen"));
		Arithmetricks.ShowEndScreen();
		Host.Frame();
		Assert.True(Host.Tap("LeaderboardButton"));
		Host.Frame();
		Assert.True(Core.IsLeaderboardScreenVisible());
		// The leaderboard screen shows only the options and close controls.
		Assert.Equal(new[] { "[image_options]", "[m_image_close]" }, Host.Controls.Select(c => c.text));
	}

	[Fact]
	public void GeometricksAsksTheRatioOfAGeometricSequenceAndSavesUnderNine() {
		Open("Geometricks", "LearnButton");
		AiMModule009LearnScreen learn = AiMModule009Controller.GetSingleton().m_learn_screen.GetComponent<AiMModule009LearnScreen>();
		int q = Field<int>(learn, "quotient");
		int[] terms = Cards(learn, "m_cards_in_sequence").Select(c => Field<int>(c, "value")).ToArray();
		// Each shown term is the one before times the quotient.
		Assert.Equal(terms[0] * q, terms[1]);
		Assert.Equal(terms[1] * q, terms[2]);
		SetField(learn, "current_level_game", 5);
		SetField(learn, "current_score", 9);
		Answer(learn, "choosen_quotient", q);
		Assert.True(Host.Tap("Continue"));
		Assert.Equal(18, UserData.GetScore(9, 1));
	}
}
