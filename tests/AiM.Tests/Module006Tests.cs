/*
 * Drives the sixth module, a cup-measuring puzzle in which cups are filled, emptied and poured
 * into each other to reach an aim volume within a number of moves. Each action is a drag on a
 * named cup. Releasing on the same cup a little higher fills it, releasing a little lower empties
 * it, and releasing on another cup pours into it; each action then waits 150 frames. The tests
 * check cup volumes, the finish message, the Continue and Again buttons, stored scores and the end
 * screen's percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module006Tests : SceneTest
{
	static AiMModule006PlayScreen Play { get { return AiMModule006Controller.GetSingleton().m_play_screen.GetComponent<AiMModule006PlayScreen>(); } }

	static CupController Cup(string name) { return Field<CupController>(Play, name == "cup_1" ? "m_cup_1" : "m_cup_2"); }

	static Vector2 At(string name) {
		Vector2 p = Host.ScreenPoint(Host.Find(name));
		// Flips y against Screen.height, so y grows downward and a negative offset lands higher on
		// the cup.
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>Presses on a cup and releases a little higher (fill) or lower (empty) on it.</summary>
	static void Release(string cup, float dy) {
		Host.Drag(cup, At(cup).x, At(cup).y + dy);
		Host.Frames(150);
	}

	static void Fill(string cup) { Release(cup, -16); }

	static void Pour(string from, string to) {
		Host.Drag(from, At(to).x, At(to).y);
		Host.Frames(150);
	}

	/// <summary>
	/// Reads the text under the finish canvas's background.
	/// </summary>
	static string Message { get { return Host.Find("HandleFinishCanvas").transform.FindChild("background").FindChild("Text").GetComponent<Text>().text; } }

	/// <summary>Opens level 1 with the first series: cups of 3 and 4 litres, aim 1 litre in 2 moves.</summary>
	static void StartLevel1() {
		Start(6);
		Assert.True(Host.Tap("Level1Button"));
		// Setting the series field alone does not change the cups. SetCurrentLevel rebuilds level
		// 1 with that series, and OK is tapped once it shows.
		SetField(Play, "m_current_level_serie", 0);
		Play.SetCurrentLevel(1, true);
		Host.Frame();
		Assert.True(Host.Tap("OK"));
	}

	[Fact]
	public void StartScreenUnlocksLevelsAndGoesBack() {
		Start(6);
		Assert.True(Host.Find("Level1Button").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		UserData.SetScore(6, 2, 5);
		Host.Frame();
		// A score for level 2 opens level 3 while level 2 stays locked. The back image returns to
		// the choose-module screen with category 5.
		Assert.False(Host.Find("Level2Button").GetComponent<Button>().interactable);
		Assert.True(Host.Find("Level3Button").GetComponent<Button>().interactable);
		Button("[image_back]");
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(5, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void FillingAndPouringReachesTheAimAndContinueStoresTheScore() {
		StartLevel1();
		Assert.Equal("Aim : 1 L", Host.Find("AimText").GetComponent<Text>().text);
		Fill("cup_2");
		Assert.Equal(4, Cup("cup_2").GetState());
		// Pouring the full 4 L cup into the 3 L cup leaves 1 L, the aim, in two moves. Continue
		// stores 18 for level 1 and moves on to level 2.
		Pour("cup_2", "cup_1");
		Assert.Equal(3, Cup("cup_1").GetState());
		Assert.Equal(1, Cup("cup_2").GetState());
		Assert.StartsWith("Congratulations!\n You finished Level 1 !\n", Message);
		Assert.True(Host.Tap("Continue"));
		Assert.Equal(18, UserData.GetScore(6, 1));
		Assert.Equal(2, Field<int>(Play, "m_current_level"));
	}

	[Fact]
	public void ReleasingLowerEmptiesAndTooManyMovesFailWithContinueOffAndNoScore() {
		StartLevel1();
		Fill("cup_1");
		// Fill, empty and fill again make three moves with no finish yet. The pour is the fourth
		// move and fails the level, leaving 3 L in cup_2 with Continue disabled.
		Release("cup_1", 16);
		Assert.Equal(0, Cup("cup_1").GetState());
		Fill("cup_1");
		Assert.False(Active("HandleFinishCanvas"));
		Pour("cup_1", "cup_2");
		Assert.Equal(3, Cup("cup_2").GetState());
		Assert.False(Host.Find("Continue").GetComponent<Button>().interactable);
		Assert.StartsWith("You have done too many moves.", Message);
		Assert.True(Host.Tap("Again"));
		// Again resets the move count and leaves level 1 without a score.
		Assert.Equal(0, Field<int>(Play, "m_current_moves"));
		Assert.Equal(0, UserData.GetScore(6, 1));
	}

	[Fact]
	public void Level4ThirdSeriesInFiveMovesIsTheShortestWay() {
		StartLevel1();
		SetField(Play, "m_current_level_serie", 2);
		Play.SetCurrentLevel(4, true);
		Host.Frame();
		// Three pours from the middle cup, with cup_2 emptied between them, make five moves, the
		// series' shortest solution.
		for (int i = 0; i < 2; i++) {
			Pour("middle_cup", "cup_2");
			Release("cup_2", 16);
		}
		Pour("middle_cup", "cup_2");
		Assert.EndsWith("You have found the shortest way! Perfect!", Message);
	}

	[Fact]
	public void EndScreenShowsTheTotalAgainstTheBestAndStoresTheGrade() {
		Start(6);
		UserData.SetScore(6, 1, 18);
		UserData.SetScore(6, 2, 23);
		AiMModule006Controller.GetSingleton().ShowEndScreen();
		Host.Frames(400);
		// 18 + 23 = 41 out of a best of 164 shows as 25%, and grade 5 goes to key 1001.
		Assert.Contains("41/164", Host.Find("TitleLabel").GetComponent<Text>().text);
		Assert.Equal("25%", Host.Find("Score").GetComponent<Text>().text);
		Assert.True(Host.Tap("Grade5Button"));
		Assert.True(Host.Tap("ContinueButton"));
		Assert.Equal(5, UserData.GetScore(6, 1001));
		Assert.True(Active("StartScreen"));
	}
}
