/*
 * Drives module 7's fraction game through its screens. A level is opened from the start screen,
 * and the fraction sign is dragged to a screen x worked out from the play screen's own a, b, n and
 * d fields. The finish canvas text is then read back. Each test builds the scene with Start(7)
 * and, where a level must be open, seeds a UserData score for the level before it to unlock that
 * level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module007Tests : SceneTest
{
	static AiMModule007PlayScreen Play { get { return AiMModule007Controller.GetSingleton().m_play_screen.GetComponent<AiMModule007PlayScreen>(); } }

	static int Level { get { return Field<int>(Play, "m_current_level"); } }

	static float ScreenX(string name) { return Host.ScreenPoint(Host.Find(name)).x; }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	/// <summary>Where n/d lies on the screen between the start and max signs (the start shows 1 on level 3).</summary>
	static float Spot {
		get {
			// width is the screen span between the start and max signs; Abs keeps it positive
			// whichever way the line runs.
			float start = ScreenX("FlagStart"), width = Mathf.Abs(ScreenX("FlagMax") - start);
			float max = (float) Field<int>(Play, "a") / Field<int>(Play, "b"), value = (float) Field<int>(Play, "n") / Field<int>(Play, "d");
			// Level 3's line starts at 1, so width covers max - 1 units: x = start + (value - 1) ·
			// width / (max - 1), which for max 3, value 2 and width 200 is start + 100. Other
			// levels start at 0: max 2, value 0.5 and width 200 give start + 50.
			return Level == 3 ? start - width / (max - 1) + value * width / (max - 1) : start + value * width / max;
		}
	}

	/// <summary>Waits for the signs to land, drags the fraction sign off the spot by the share of the span (to the left where the screen ends), and checks.</summary>
	static void PlaceAndCheck(float miss = 0) {
		// Two hundred frames let the signs land before their positions are read.
		Host.Frames(200);
		float width = Mathf.Abs(ScreenX("FlagMax") - ScreenX("FlagStart"));
		Vector2 sign = Host.ScreenPoint(Host.Find("FlagFraction"));
		// miss is a share of the span: 0.1 on a 200 px span moves the drop 20 px right, or 20 px
		// left when the right-hand point would reach the screen's last pixel column.
		float x = Spot + miss * width < Screen.width - 1 ? Spot + miss * width : Spot - miss * width;
		// The sign keeps its own height; y is passed as Screen.height minus its screen y, as every
		// drag in these tests does.
		Assert.True(Host.Drag("FlagFraction", x, Screen.height - sign.y));
		Assert.True(Host.Tap("OKButton"));
	}

	static void StartLevel(int level) {
		Start(7);
		// A score of 1 on the previous level unlocks this one (level 1 writes index 0); the frame
		// lets the start screen refresh its buttons before the tap.
		UserData.SetScore(7, level - 1, 1);
		Host.Frame();
		Assert.True(Host.Tap("Level" + level + "Button"));
		Assert.True(Host.Tap("OK"));
	}

	static string Message { get { return Play.handle_finish_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text; } }

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(7);
		Assert.True(Host.Find("Level1Button").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		UserData.SetScore(7, 2, 60);
		Host.Frame();
		// A score of 60 on level 2 makes the level 3 button interactable.
		Assert.True(Host.Find("Level3Button").GetComponent<Button>().interactable);
		Button("[image_back]");
		// Back leads to the module chooser with category 1 selected.
		Assert.Equal(1, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void PlacingEveryRoundOfLevelThreeOnTheSpotPassesAndEndsTheGame() {
		StartLevel(3);
		// Level 3 reports two tasks, and six exact rounds reach the end of the level.
		Assert.Equal("Task 1 / 2        Score: 0 %", Text("ScoreText"));
		for (int round = 1; round <= 6; round++) {
			PlaceAndCheck();
			Assert.StartsWith("The fraction was placed with accuracy 100 %.", Message);
			if (round < 6) Assert.True(Host.Tap("Next"));
		}
		Assert.Contains("You finished Level 3", Message);
		Assert.True(Host.Tap("Continue"));
		// A fully accurate level may store 99 rather than 100, so both are accepted.
		Assert.InRange(UserData.GetScore(7, 3), 99, 100);
		Assert.True(Active("EndScreen"));
	}

	[Fact]
	public void ARoundOffByAQuarterScoresNothingAndAFailedLevelStartsAgainWithFreshRounds() {
		StartLevel(2);
		// Off by a tenth of the span scores 90 %; every later round is off by 0.26 and scores 0 %.
		PlaceAndCheck(0.1f);
		Assert.StartsWith("The fraction was placed with accuracy 90 %.", Message);
		Assert.True(Host.Tap("Next"));
		for (int round = 2; round <= 9; round++) {
			PlaceAndCheck(0.26f);
			Assert.StartsWith("The fraction was placed with accuracy 0 %.", Message);
			if (round < 9) Assert.True(Host.Tap("Next"));
		}
		Assert.Contains("You failed to finish\nLevel 2", Message);
		// After nine rounds with eight at 0 % the level fails, and Continue stays disabled.
		Assert.False(Host.Find("Continue").GetComponent<Button>().interactable);
		Assert.True(Host.Tap("Again"));
		// Again clears the stored score and restarts at task 1 of 3.
		Assert.Equal(0, UserData.GetScore(7, 2));
		Assert.Equal("Task 1 / 3        Score: 0 %", Text("ScoreText"));
		PlaceAndCheck();
		Assert.True(Host.Tap("Next"));
		Assert.Matches("Task 1 / 3        Score: (99|100) %", Text("ScoreText"));
		PlaceAndCheck();
		Assert.True(Host.Tap("Next"));
		PlaceAndCheck();
		Assert.Contains("You have finished all excersises of task 1", Message);
	}

	[Fact]
	public void AgainAfterAPassedLevelKeepsItsScore() {
		StartLevel(1);
		// Setting the series and calling SetCurrentLevel rebuilds level 1 on series 1, which here
		// ends after three rounds.
		SetField(Play, "m_current_level_serie", 1);
		Play.SetCurrentLevel(1);
		for (int round = 1; round <= 3; round++) {
			PlaceAndCheck();
			if (round < 3) Assert.True(Host.Tap("Next"));
		}
		Assert.Contains("You finished Level 1", Message);
		Assert.True(Host.Tap("Again"));
		// Again after a passed level leaves its stored score in place.
		Assert.InRange(UserData.GetScore(7, 1), 99, 100);
	}

	[Fact]
	public void BackAsksAndYesStartsTheNextPlayWithFreshRounds() {
		StartLevel(1);
		PlaceAndCheck(0.3f);
		Assert.True(Host.Tap("Next"));
		Button("[m_image_back]");
		Assert.True(Host.Tap("NO"));
		Assert.True(Active("PlayScreen"));
		Button("[m_image_back]");
		Assert.True(Host.Tap("YES"));
		Assert.True(Active("StartScreen"));
		Assert.True(Host.Tap("Level1Button"));
		Assert.Equal(3, Field<int>(Play, "games"));
		PlaceAndCheck();
		Assert.True(Host.Tap("Next"));
		Assert.Matches("Task 1 / 5        Score: (99|100) %", Text("ScoreText"));
	}

	[Fact]
	public void TheFifthTaskOfLevelOneHasTenthMarksAndTheBasketAddsOneThatFollowsThePointer() {
		StartLevel(1);
		SetField(Play, "m_current_level_serie", 1);
		Play.SetCurrentLevel(1);
		Host.Frame();
		// Series 1 builds no helper marks, while series 5 builds nine.
		Assert.Empty(Field<System.Collections.IList>(Play, "helpers"));
		SetField(Play, "m_current_level_serie", 5);
		Play.SetCurrentLevel(1);
		Host.Frame();
		Assert.Equal(9, Field<System.Collections.IList>(Play, "helpers").Count);
		// A press and release come before the basket tap, which adds a tenth mark.
		Host.Press(300, 500);
		Host.Release();
		Assert.True(Host.Tap("HelperBasketButton"));
		Assert.Equal(10, Field<System.Collections.IList>(Play, "helpers").Count);
		GameObject mark = Host.Find("Helper(Clone)");
		Vector2 from = Host.ScreenPoint(mark);
		Assert.True(Host.Drag("Helper(Clone)", from.x + 100, Screen.height - from.y));
		// The new mark follows the pointer exactly in x and is coloured green.
		Assert.Equal(from.x + 100, Host.ScreenPoint(mark).x, 0);
		Assert.Equal(Color.green, mark.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void EndScreenShowsTheShareOfThreeHundredAndStoresTheGrade() {
		Start(7);
		UserData.SetScore(7, 1, 80);
		UserData.SetScore(7, 2, 70);
		AiMModule007Controller.GetSingleton().ShowEndScreen();
		// Six hundred frames let the end screen settle before its text is read.
		Host.Frames(600);
		// 80 + 70 = 150 of a possible 300 shows as 50%.
		Assert.Equal("50%", Text("Score"));
		Assert.True(Host.Tap("Grade2Button"));
		Assert.True(Host.Tap("ContinueButton"));
		// The chosen grade is stored under index 1001.
		Assert.Equal(2, UserData.GetScore(7, 1001));
		Assert.True(Active("StartScreen"));
	}
}
