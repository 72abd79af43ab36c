/*
 * Tests for Module033's start, learn and play screens. Presses and drags go through Host, with
 * screen state read by Field and private methods reached by reflection. Score slot 1 belongs to
 * the learn screen, so button LevelN plays the level whose score goes in slot N+1.
 * OpenLevel(level) seeds the slots below level and taps Level(level-1)Button. Play helpers drag
 * cards by projecting world positions through the play camera. They then tap the clock and wait a
 * fixed number of frames for the result.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module033Tests : SceneTest
{
	static AiMModule033PlayScreen Play { get { return AiMModule033Controller.GetSingleton().m_play_screen.GetComponent<AiMModule033PlayScreen>(); } }

	static object[] Elements { get { return Field<IList>(Play, "elements").Cast<object>().ToArray(); } }

	static Vector2 OnScreen(Vector3 world) {
		Vector3 p = Play.GetComponent<Camera>().WorldToScreenPoint(world);
		// Flips y from the camera's bottom-origin screen space to the form Host takes.
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>Presses on an object, drags it onto another and releases, as a finger would.</summary>
	static void DragOnto(GameObject what, GameObject onto) {
		Vector2 from = OnScreen(what.transform.position), to = OnScreen(onto.transform.position);
		Host.Press(from.x, from.y);
		Host.MoveTo(to.x, to.y);
		Host.Release();
	}

	static string Label(string button) { return Host.Find(button).GetComponentInChildren<Text>().text; }

	static void TapClock() {
		Vector2 p = OnScreen(Play.time_bomb.transform.FindChild("clock").position);
		Host.Click(p.x, p.y);
	}

	static void OpenLevel(int level) {
		Start(33);
		for (int done = 1; done < level; done++) UserData.SetScore(33, done, 1);
		AiMModule033Controller.GetSingleton().ShowStartScreen();
		Host.Frame();
		// Button numbers run one behind score slots: OpenLevel(2) seeds slot 1 and taps
		// Level1Button.
		Assert.True(Host.Tap("Level" + (level - 1) + "Button"));
		Assert.True(Host.Tap("OK"));
		Host.Frames(2);
	}

	/// <summary>After a check, waits out the result and taps to go on.</summary>
	static void TapToContinue() {
		// Waits 310 frames for the result before tapping the centre of a 1280×720 layout.
		Host.Frames(6 * 50 + 10);
		Host.Click(640, 360);
		Host.Frames(15);
	}

	/// <summary>Plays the open level 1's five rounds with the largest log (right) or the smallest (wrong) and returns the score.</summary>
	static int PlayLevelOne(bool right) {
		for (int round = 1; round <= 5; round++) {
			// The right card is the one with the largest value, the wrong one the smallest.
			object card = right ? Elements.OrderByDescending(e => Field<float>(e, "value")).First() : Elements.OrderBy(e => Field<float>(e, "value")).First();
			DragOnto(Field<GameObject>(card, "prefab"), Play.time_bomb.transform.FindChild("log_res_border").gameObject);
			TapClock();
			TapToContinue();
		}
		Assert.True(Active("HandleFinishCanvas"));
		// Score counts right rounds, so five right rounds give 5 and five wrong ones give 0.
		return Field<int>(Play, "score");
	}

	[Fact]
	public void FiveRoundsOfTheLargestLogPassLevelOneAndContinueStoresTheScore() {
		OpenLevel(2);
		Assert.Equal(5, PlayLevelOne(true));
		Assert.Equal("Continue", Label("Continue"));
		Assert.Equal("Again", Label("Again"));
		Assert.True(Host.Find("Continue").GetComponent<Button>().interactable);
		Assert.True(Host.Tap("Continue"));
		// Level1Button's level stores its score in slot 2 and moves on to level 3.
		Assert.Equal(5, UserData.GetScore(33, 2));
		Assert.Equal(3, Play.current_level);
	}

	[Fact]
	public void TheHelpWindowLabelsItsOK() {
		Start(33);
		AiMModule033Controller.GetSingleton().ShowStartScreen();
		Host.Frame();
		Assert.True(Host.Tap("LearnButton"));
		Host.Frame();
		Assert.Equal("OK", Label("OK"));
	}

	[Fact]
	public void AFailedLevelLeavesContinueOffEvenAfterAPassAndAgain() {
		OpenLevel(2);
		Assert.Equal(5, PlayLevelOne(true));
		Assert.True(Host.Tap("Again"));
		// A failing run after Again must keep Continue off, even though an earlier run passed.
		Assert.Equal(0, PlayLevelOne(false));
		Assert.False(Host.Find("Continue").GetComponent<Button>().interactable);
	}

	[Fact]
	public void LevelTwoWantsTheCardsAscendingInTheCables() {
		OpenLevel(3);
		object[] sorted = Elements.OrderByDescending(e => Field<float>(e, "value")).ToArray();
		// Checks the values differ, so the two orders tried below really are different.
		Assert.True(Field<float>(sorted[0], "value") > Field<float>(sorted[3], "value"));
		for (int slot = 0; slot < 4; slot++)
			DragOnto(Field<GameObject>(sorted[slot], "prefab"), Play.time_bomb.transform.FindChild("cables").GetChild(slot).GetChild(0).gameObject);
		TapClock();
		Assert.Equal(0, Field<int>(Play, "score"));
		Assert.Equal(Color.red, Play.time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color);
		TapToContinue();
		sorted = Elements.OrderBy(e => Field<float>(e, "value")).ToArray();
		for (int slot = 0; slot < 4; slot++)
			DragOnto(Field<GameObject>(sorted[slot], "prefab"), Play.time_bomb.transform.FindChild("cables").GetChild(slot).GetChild(0).gameObject);
		TapClock();
		Assert.Equal(2, Field<int>(Play, "score"));
	}

	[Fact]
	public void StartScreenUnlocksEachLevelAfterThePreviousAndGoesBack() {
		Start(33);
		Assert.True(Host.Find("LearnButton").GetComponent<Button>().interactable);
		Assert.False(Host.Find("Level1Button").GetComponent<Button>().interactable);
		UserData.SetScore(33, 2, 3);
		Host.Frame();
		Assert.False(Host.Find("Level1Button").GetComponent<Button>().interactable);
		Assert.True(Host.Find("Level2Button").GetComponent<Button>().interactable);
		Button("[image_back]");
		// Back from this start screen lands on category 2 of the module chooser.
		Assert.Equal(2, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void LearnPairsTheRulesRowByRowAndAWrongRowBouncesBack() {
		Start(33);
		Assert.True(Host.Tap("LearnButton"));
		Assert.True(Host.Tap("OK"));
		Host.Frames(300);
		AiMModule033LearnScreen learn = AiMModule033Controller.GetSingleton().m_learn_screen.GetComponent<AiMModule033LearnScreen>();
		object[] left = Field<IList>(learn, "slots_left").Cast<object>().ToArray(), right = Field<IList>(learn, "slots_right").Cast<object>().ToArray();
		Camera cam = learn.GetComponent<Camera>();
		// Drags rule child number rule onto a slot's game object, projecting both through the
		// learn camera.
		System.Action<int, object> drop = (rule, slot) => {
			Vector3 a = cam.WorldToScreenPoint(learn.rules.transform.GetChild(rule).position), b = cam.WorldToScreenPoint(Field<GameObject>(slot, "game_object").transform.position);
			Host.Press(a.x, Screen.height - a.y);
			Host.MoveTo(b.x, Screen.height - b.y);
			Host.Release();
		};
		// Rows match rule 2k with 2k+1. Row 2 (6,7) and row 3 (0,1) match. Row 0 (2,5) and row 1
		// (4,3) do not, so those slots bounce back to rule_id -1.
		for (int pair = 0; pair < 3; pair++) drop(2 * pair + 2, left[pair]);
		drop(5, right[0]);
		drop(3, right[1]);
		drop(7, right[2]);
		drop(0, left[3]);
		drop(1, right[3]);
		Assert.False(Active("HandleFinishCanvas"));
		Assert.Equal(-1, Field<int>(right[0], "rule_id"));
		Assert.Equal(6, Field<int>(left[2], "rule_id"));
		// Refills the two bounced rows with their matching pairs, which completes the board.
		drop(2, left[0]);
		drop(3, right[0]);
		drop(4, left[1]);
		drop(5, right[1]);
		Host.Frame();
		Assert.True(Active("HandleFinishCanvas"));
		// Passing learn stores 4 in slot 1.
		Assert.Equal(4, UserData.GetScore(33, 1));
		Assert.True(Host.Tap("Continue"));
		Assert.True(Active("StartScreen"));
	}

	[Fact]
	public void EveryStoredSolutionEvaluatesToTheLogOfItsTarget() {
		Start(33);
		// Builds the nested LevelData with argument 4 to reach its stored puzzles and solutions.
		object db = Field<object>(System.Activator.CreateInstance(typeof(AiMModule033PlayScreen).GetNestedType("LevelData", BindingFlags.NonPublic), 4), "db");
		MethodInfo compute = typeof(AiMModule033PlayScreen).GetMethod("ComputeLevel4Log", BindingFlags.Instance | BindingFlags.NonPublic);
		string[] types = { "+", "-", "*", "/" };
		foreach (string level in new[] { "4", "5" }) {
			float[,] levels = Field<float[,]>(db, "levels_" + level);
			int[,] solutions = Field<int[,]>(db, "correct_results_" + level);
			for (int puzzle = 0; puzzle < levels.GetLength(0); puzzle++) {
				// Unused terms stay float.MinValue and unused operators stay empty strings when a
				// solution is short.
				float[] v = { float.MinValue, float.MinValue, float.MinValue, float.MinValue };
				string[] o = { "", "", "" };
				// A solution row alternates card and operator indices over up to five entries, and
				// -1 ends it early. Even k fills term k/2, odd k fills operator k/2.
				for (int k = 0; k < 5 && solutions[puzzle, k] != -1; k++) {
					int card = solutions[puzzle, k];
					// Column 0 of a puzzle holds its target, so card c reads column c+1. Terms are
					// log10 of the card, except in level 5, where cards above index 1 are taken as
					// they stand.
					if (k % 2 == 1) o[k / 2] = types[card];
					else v[k / 2] = level == "5" && card > 1 ? levels[puzzle, card + 1] : Mathf.Log10(levels[puzzle, card + 1]);
				}
				float value = (float) compute.Invoke(Play, new object[] { v[0], v[1], v[2], v[3], o[0], o[1], o[2] });
				// The expression's value must match log10 of the target within 0.001.
				Assert.True(Mathf.Abs(Mathf.Log10(levels[puzzle, 0]) - value) < 0.001f, "level " + level + " puzzle " + puzzle);
			}
		}
	}

	[Fact]
	public void PlusAndMinusAroundOtherTermsJoinLeftToRight() {
		Start(33);
		MethodInfo compute = typeof(AiMModule033PlayScreen).GetMethod("ComputeLevel4Log", BindingFlags.Instance | BindingFlags.NonPublic);
		// 10 + 4 - 3 - 2 = 9 and 10 - 2 × 3 - 4 = 0. Multiplication binds first, and minus runs
		// left to right.
		Assert.Equal(9f, compute.Invoke(Play, new object[] { 10f, 4f, 3f, 2f, "+", "-", "-" }));
		Assert.Equal(0f, compute.Invoke(Play, new object[] { 10f, 2f, 3f, 4f, "-", "*", "-" }));
	}
}
