/*
 * Tests drive module 22's sine and cosine graph game, where the player's equation values a, b, c
 * and d are adjusted to match a target wave. MatchTarget steps each value toward the target's and
 * stops where a step no longer brings it closer. PlayRound reads the score from
 * GetPercentageOfEquation before confirming with OK. PlayLevel plays the seven rounds of a level
 * and checks the integer average against the summary text. Other tests cover learn-mode drags and
 * pinches, overlays, and which end-of-level buttons show.
 */
using Module022;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module022Tests : SceneTest
{
	static SinusViewController View { get { return Host.Find("SinusView").GetComponent<SinusViewController>(); } }

	static SinusEquation Player { get { return View.playSinusWaveController.sinusEquation; } }

	static SinusEquation Target { get { return View.resultSinusWaveController.sinusEquation; } }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	static void Open(string screen_button) {
		Start(22);
		Assert.True(Host.Tap("SinusButton"));
		Assert.True(Host.Tap(screen_button));
		Host.Frame();
		// The info panel is closed only when it is showing, so modes without one are not affected.
		if (Active("InfoCloseButton")) Assert.True(Host.Tap("InfoCloseButton"));
	}

	/// <summary>Steps each of the player's values as near the target's as its steps allow.</summary>
	static void MatchTarget() {
		ChangableValue[] mine = { Player.a, Player.b, Player.c, Player.d }, goal = { Target.a, Target.b, Target.c, Target.d };
		for (int i = 0; i < 4; i++)
			while (mine[i].value != goal[i].value) {
				float before = Mathf.Abs(mine[i].value - goal[i].value);
				bool up = mine[i].value < goal[i].value;
				if (up) mine[i].StepUp(); else mine[i].StepDown();
				// The loop goes on while a step narrows the gap. For example, with value 1.0, goal
				// 1.3 and a step of 0.5, the step up to 1.5 cuts the gap from 0.3 to 0.2 and is
				// kept. The next step back down to 1.0 widens it again, so that step is undone and
				// the value stays at 1.5.
				if (Mathf.Abs(mine[i].value - goal[i].value) < before) continue;
				if (up) mine[i].StepDown(); else mine[i].StepUp();
				break;
			}
	}

	/// <summary>Confirms a round (near the target, or as the wave starts) and returns its score.</summary>
	static int PlayRound(bool match) {
		if (match) MatchTarget();
		// The score is read before OK is tapped, while the round's equation is still the one being
		// judged.
		int score = Player.GetPercentageOfEquation(Target);
		Assert.True(Host.Tap("OKButton"));
		return score;
	}

	/// <summary>Plays the seven rounds of a level and returns the integer average of their scores.</summary>
	static int PlayLevel(System.Func<int, bool> match) {
		int sum = 0;
		for (int round = 1; round <= 7; round++) {
			int score = PlayRound(match(round));
			sum += score;
			// Rounds 1 to 6 show their own score and a Next button; after round 7 the level
			// summary appears instead.
			if (round < 7) {
				Assert.Equal("Your score is " + score + "%", Text("ScoreText"));
				Assert.True(Host.Tap("NextButton"));
			}
		}
		// Integer division truncates; for example, a sum of 500 gives 71.
		Assert.Equal("Your score is " + sum / 7 + "%", Text("ScoreSummaryText"));
		return sum / 7;
	}

	[Fact]
	public void ChoosingSinusOrCosinusTitlesTheStartScreenAndBackLeadsOut() {
		Start(22);
		Assert.True(Host.Tap("CosinusButton"));
		Host.Frame();
		Assert.Equal("Cosinus", Text("Title"));
		Button("[backIcon]");
		Assert.True(Active("ChooseGameTypeScreen"));
		Button("[backIcon]");
		Assert.Equal(2, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void LearnDragsStepTheWaveAndAPinchZoomsOrStepsItsFactors() {
		Open("LearnButton");
		Assert.False(Active("OKButton"));
		float c = Player.c.value, d = Player.d.value;
		Host.Press(640, 400);
		// A 240-pixel drag to the left raises c, and a 100-pixel drag upward raises d.
		Host.MoveTo(400, 400);
		Host.Release();
		Assert.True(Player.c.value > c);
		Host.Press(640, 400);
		Host.MoveTo(640, 300);
		Host.Release();
		Assert.True(Player.d.value > d);
		// The equation is shown in one of two text objects, depending on its form.
		Assert.Contains("sin", (Host.Find("SimpleEquationText") ?? Host.Find("TextBeforeFraction")).GetComponent<Text>().text);
		float scale = View.currentScale;
		// Spreading the fingers from 80 to 280 pixels apart zooms the graph in.
		Host.Pinch(new Vector2(600, 400), new Vector2(680, 400), new Vector2(500, 400), new Vector2(780, 400));
		Assert.True(View.currentScale > scale);
		Assert.True(Host.Tap("GraphZoomButton"));
		float a = Player.a.value;
		// With the graph zoom button toggled, a vertical pinch changes a.
		Host.Pinch(new Vector2(640, 380), new Vector2(640, 420), new Vector2(640, 300), new Vector2(640, 500));
		Assert.NotEqual(a, Player.a.value);
		float b = Player.b.value;
		Host.Frame();
		// Both fingers move 60 pixels right and stay 280 pixels apart, so this pinch leaves b
		// unchanged.
		Host.Pinch(new Vector2(500, 400), new Vector2(780, 400), new Vector2(560, 400), new Vector2(840, 400));
		Assert.Equal(b, Player.b.value);
	}

	[Fact]
	public void SevenRoundsEndALevelPassedAtSixtyFiveAndNextLevelOpensTheNext() {
		Open("Level1Button");
		Assert.False(View.resultSinusWaveController.gameObject.activeSelf);
		PlayRound(true);
		// The target wave stays hidden until the first OK, and the settings overlay does not hide
		// it again.
		Assert.True(View.resultSinusWaveController.gameObject.activeSelf);
		Assert.True(Player.a.isLocked);
		Assert.True(Host.Tap("SettingsButton"));
		Host.Frames(2);
		Button("[m_image_close]");
		Host.Frames(2);
		Assert.True(View.resultSinusWaveController.gameObject.activeSelf);
		Assert.True(Host.Tap("NextButton"));
		// Next hides the target until the following round is confirmed.
		Assert.False(View.resultSinusWaveController.gameObject.activeSelf);
		Open("Level1Button");
		int average = PlayLevel(round => true);
		// The next-level button shows only when the average is at least 65.
		Assert.Equal(average >= 65, Active("PlayNextLevelButton"));
		if (average >= 65) {
			Assert.True(Host.Tap("PlayNextLevelButton"));
			Assert.Equal(LevelManager.LevelMode.SECOND_LEVEL, Field<LevelManager.LevelMode>(Host.Find("PlayScreen").GetComponent<PlayScreen>(), "m_level"));
			Assert.False(Active("LevelDonePanel"));
		}
	}

	[Fact]
	public void AFailedLevelOffersOnlyPlayAgainAndTheLastLevelNoNextLevel() {
		Open("Level3Button");
		// Leaving every round at the start values keeps the level-3 average below 65.
		Assert.True(PlayLevel(round => false) < 65);
		Assert.Equal("Level not completed successfuly", Text("LevelDoneTitle"));
		Assert.False(Active("PlayNextLevelButton"));
		Assert.True(Host.Tap("PlayAgainButton"));
		Assert.True(PlayLevel(round => true) >= 65);
		Assert.Equal("Level completed successfuly", Text("LevelDoneTitle"));
		// Level 3 offers no next level even when passed.
		Assert.False(Active("PlayNextLevelButton"));
		Assert.True(Host.Tap("BackButton"));
		Assert.True(Active("StartScreen"));
	}

	[Fact]
	public void ALevelOpenedAfterLearnTellsItsOwnTask() {
		Open("LearnButton");
		Assert.True(Host.Tap("BackButton"));
		Assert.True(Host.Tap("Level1Button"));
		Host.Frame();
		Assert.Equal("Edit graph of the function to match prescribed function.", Text("InfoText"));
	}

	[Fact]
	public void AnOverlayHidesTheWavesAndCanvasAndPausesTheScreenUntilItCloses() {
		Open("LearnButton");
		Assert.True(Host.Tap("SettingsButton"));
		Host.Frames(2);
		Assert.False(View.playSinusWaveController.gameObject.activeSelf);
		Assert.False(Active("MainCanvas"));
		// No shown control has the text "Trigono" while the overlay is open.
		Assert.DoesNotContain(Host.Controls, c => c.text == "Trigono");
		Button("[m_image_close]");
		Host.Frames(2);
		Assert.True(View.playSinusWaveController.gameObject.activeSelf);
		Assert.True(Active("MainCanvas"));
		Assert.True(Active("PlayScreen"));
	}
}
