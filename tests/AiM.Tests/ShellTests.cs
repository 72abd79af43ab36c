/*
 * Drives the shell's screens through the simulated host. Each test builds the scene with Start,
 * feeds clicks, swipes, keys and button presses, and advances frames. It then checks which screens
 * are active, which texts show, and what the core reports. OpenCategories is the shared route past
 * the welcome screen.
 */
using UnityEngine;
using Xunit;

public class ShellTests : SceneTest
{
	void OpenCategories() {
		Start();
		Host.Click(600, 300);
		Host.Frame();
	}

	[Fact]
	public void WelcomeClickOpensCategories() {
		Start();
		Assert.True(Shows("Click to continue"));
		Host.Click(600, 300);
		Host.Frame();
		Assert.True(Active("CategoriesScreen"));
		Assert.False(Active("WelcomeScreen"));
		Assert.True(Shows("Numbers"));
	}

	[Fact]
	public void SwipeMovesCategoryAndTapOpensItsModules() {
		OpenCategories();
		Host.Swipe("left");
		Host.Swipe("left");
		Host.Swipe("right");
		// Forty frames let the slide finish so the tap below lands on a settled category; two
		// swipes left and one right end on category id 2.
		Host.Frames(40);
		Host.Click(640, 400);
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(2, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void TapDuringTheSlideIsIgnored() {
		OpenCategories();
		Host.Swipe("left");
		// No frame runs after the swipe, so the click arrives while the slide is still moving.
		Host.Click(640, 400);
		Assert.True(Active("CategoriesScreen"));
	}

	[Fact]
	public void BackButtonAndEscapeReturnToCategories() {
		OpenCategories();
		Host.Click(640, 400);
		Host.Frame();
		Assert.True(Shows("Choose your game"));
		Button("[m_image_back]");
		Assert.True(Active("CategoriesScreen"));
		Host.Click(640, 400);
		Host.Frame();
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("CategoriesScreen"));
		Assert.False(Active("ChooseModuleScreen"));
	}

	[Fact]
	public void DisabledLeaderboardButtonNeverFires() {
		OpenCategories();
		Host.Click(640, 400);
		Host.Frame();
		Assert.False(Enabled("View Leaderboard"));
		// Button still presses the disabled control; the check below shows it had no effect.
		Button("View Leaderboard");
		Assert.False(Core.IsLeaderboardScreenVisible());
	}

	[Fact]
	public void OptionsChangeLanguageSoundAndClose() {
		OpenCategories();
		Button("[m_image_options]");
		Assert.True(Core.IsOptionsScreenVisible());
		Button("[m_image_dark_flag_no]");
		Assert.Equal("no", Core.GetCurrentLanguage());
		Assert.True(Shows("Logg ut"));
		Button("[m_image_dark_flag_sk]");
		Assert.True(Shows("Ukonči AiM"));
		Button("[m_image_sound_on]");
		Assert.False(Core.IsSoundEnabled());
		Button("[m_image_close]");
		Assert.False(Core.IsOptionsScreenVisible());
		Assert.True(Shows("Čísla"));
	}

	[Fact]
	public void LogoutRebuildsTheSceneAndExitQuits() {
		OpenCategories();
		AiMCore before = Core;
		Button("[m_image_options]");
		Button("Logout");
		Assert.NotSame(before, Core);
		// Unity's overloaded == reports a destroyed object as null, so the old core was destroyed,
		// not merely replaced.
		Assert.True(before == null);
		Assert.True(Active("WelcomeScreen"));
		Host.Click(600, 300);
		Host.Frame();
		Button("[m_image_options]");
		Button("Ukonči AiM");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void UserDataIsWrittenOnQuitAndReadBack() {
		Start();
		Core.SetCurrentLanguage("no");
		Core.SetSoundEnabled(false);
		UserData.SetScore(1, 2, 70);
		UserData.SetScore(1, 3, 5);
		// Quitting writes the user data, and the scene is reloaded without Start so the stored
		// language is not reset to English.
		Application.Quit();
		Host.Load(() => AiMStart.BuildScene(0));
		Host.Frames(2);
		Assert.Equal("no", Core.GetCurrentLanguage());
		Assert.False(Core.IsSoundEnabled());
		Assert.Equal(70, UserData.GetScore(1, 2));
		// Index 0 reads back 75, the 70 and 5 set for indices 2 and 3 added together.
		Assert.Equal(75, UserData.GetScore(1, 0));
	}

	[Fact]
	public void OneClickActsOnce() {
		Start();
		Host.Click(640, 400);
		// Extra frames must not replay the single click onto the module screen.
		Host.Frames(3);
		Assert.True(Active("CategoriesScreen"));
		Assert.False(Active("ChooseModuleScreen"));
	}
}
