/*
 * Plays module 11's similar-triangle pizza levels by dragging slice objects onto the PizzaMan,
 * then checks scores, unlocking and screen changes. A slice counts as right by its own spravne
 * field. Value reads the numbers printed on a slice's box. This lets the last test compare spravne
 * with a similarity rule worked out separately from the level's m_sides and m_angles.
 */
using System.Linq;
using Module011;
using UnityEngine;
using Xunit;

public class Module011Tests : SceneTest
{
	static AiMModule011PlayScreen Play { get { return AiMModule011PlayScreen.GetSingleton(); } }

	static MonoBehaviour[] Slices(int level) {
		// Only components whose type name is AiMModule011PizzaLevel plus the level number count as
		// slices; other behaviours under the level object are left out.
		return Host.Find("Level" + level).GetComponentsInChildren<MonoBehaviour>().Where(c => c.GetType().Name == "AiMModule011PizzaLevel" + level).ToArray();
	}

	static bool Right(MonoBehaviour slice) { return Field<bool>(slice, "spravne"); }

	/// <summary>Drags the slice onto the PizzaMan, or back onto its own place.</summary>
	static void Feed(MonoBehaviour slice, bool pizzaman = true) {
		// The PizzaMan is looked up as a child of the slice's great-grandparent.
		Vector2 p = Host.ScreenPoint(pizzaman ? slice.transform.parent.parent.parent.Find("PizzaMan").gameObject : slice.gameObject);
		string name = slice.name;
		// Drag finds its object by name, so the slice is renamed Fed for the drag and given its
		// name back afterwards.
		slice.name = "Fed";
		Assert.True(Host.Drag("Fed", p.x, Screen.height - p.y));
		slice.name = name;
		Host.Frame();
	}

	static void OpenLevel(int level) {
		Start(11);
		Button("Play Level " + level);
		Host.Frame();
	}

	/// <summary>The numbers on a box's labels by their names: a, b, c, α, β (ß on level 3), γ.</summary>
	static int Value(MonoBehaviour slice, string label) {
		string text = slice.transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().GetComponentsInChildren<TextMesh>().Select(t => t.text).FirstOrDefault(t => t.StartsWith(label + ": "));
		// A label that is not shown gives 0, which the similarity test takes as not given; "α:
		// 40°" gives 40.
		return text == null ? 0 : int.Parse(text.Substring(label.Length + 2).TrimEnd('°'));
	}

	[Fact]
	public void RightSlicesWinTheLevelAndUnlockTheNext() {
		Start(11);
		Assert.False(Enabled("Play Level 2"));
		Button("Play Level 1");
		Host.Frame();
		MonoBehaviour wrong = Slices(1).FirstOrDefault(s => !Right(s));
		if (wrong != null) {
			// A wrong slice stays on the board and costs one point, taking 50 to 49.
			Feed(wrong);
			Assert.True(wrong.gameObject.activeSelf);
			Assert.Equal(49, Play.getScore());
		}
		Feed(Slices(1).First(Right), false);
		foreach (MonoBehaviour slice in Slices(1).Where(Right).ToArray()) Feed(slice);
		// The stored level score is 49 if a wrong slice was fed first and 50 otherwise; back on
		// the start screen the play score reads 50 again.
		Assert.Equal(wrong == null ? 50 : 49, UserData.GetScore(11, 1));
		Assert.True(Active("StartScreen"));
		Assert.True(Enabled("Play Level 2"));
		Assert.Equal(50, Play.getScore());
	}

	[Fact]
	public void LevelThreeEndsOnTheEndScreenWhereAGradeIsKept() {
		Start(11);
		UserData.SetScore(11, 2, 1);
		Host.Frame();
		Button("Play Level 3");
		Host.Frame();
		foreach (MonoBehaviour slice in Slices(3).Where(Right).ToArray()) Feed(slice);
		Assert.True(Active("EndScreen"));
		Assert.Equal(50, UserData.GetScore(11, 3));
		Button("[m_image_number_4]");
		Button("Continue");
		Assert.Equal(4, UserData.GetScore(11, 1001));
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void BackRestoresTheLevelAndScore() {
		OpenLevel(1);
		MonoBehaviour[] slices = Slices(1), right = slices.Where(Right).ToArray();
		// One of several right slices is fed, or a wrong one when there is only one right slice,
		// so the level stays open.
		Feed(right.Length > 1 ? right[0] : slices.First(s => !Right(s)));
		Button("[m_image_back]");
		Assert.True(Active("StartScreen"));
		// Back resets the score to 50 and puts every slice back on the board.
		Assert.Equal(50, Play.getScore());
		Assert.All(slices, s => Assert.True(s.gameObject.activeSelf));
	}

	/// <summary>Over many rounds, a slice is similar to the PizzaMan exactly when it is right.</summary>
	[Fact]
	public void EveryRightSliceIsSimilarAndNoWrongOne() {
		OpenLevel(1);
		for (int level = 1; level <= 3; level++) {
			Play.SetCurrentLevel(level);
			Host.Frame();
			Component rules = Host.Find("Level" + level).GetComponents<MonoBehaviour>()[0];
			for (int round = 0; round < 100; round++) {
				// ResetLevel is invoked by reflection on the level object's first behaviour,
				// dealing fresh triangles each round.
				rules.GetType().GetMethod("ResetLevel").Invoke(rules, new object[] { false });
				// m_sides is read only on levels 1 and 2, and m_angles only on levels 2 and 3.
				int[] sides = level < 3 ? Field<int[]>(rules, "m_sides") : null, angles = level > 1 ? Field<int[]>(rules, "m_angles") : null;
				foreach (MonoBehaviour slice in Slices(level)) {
					bool similar;
					if (level == 3) {
						int[] pair = { Value(slice, "α"), Value(slice, "ß") };
						// On level 3, a slice is similar when α equals one PizzaMan angle and ß
						// equals an angle at a different index.
						similar = Enumerable.Range(0, 3).Any(i => pair[0] == angles[i] && angles.Where((a, j) => j != i).Contains(pair[1]));
					} else {
						int[] s = { Value(slice, "a"), Value(slice, "b"), Value(slice, "c") }, a = { Value(slice, "α"), Value(slice, "β"), Value(slice, "γ") };
						int[] given = Enumerable.Range(0, 3).Where(i => s[i] > 0).ToArray(), angle = Enumerable.Range(0, 3).Where(i => a[i] > 0).ToArray();
						// Sides in one ratio (cross-multiplied), and each given angle the PizzaMan's.
						bool ratio = given.All(i => s[i] * sides[given[0]] == s[given[0]] * sides[i]);
						// Enough must be given as well: three sides, two sides plus one angle at
						// neither side's index, or two angles.
						similar = ratio && angle.All(i => a[i] == angles[i]) && (given.Length == 3 || given.Length == 2 && angle.Length == 1 && !given.Contains(angle[0]) || angle.Length == 2);
					}
					Assert.Equal(Right(slice), similar);
				}
				// Each round deals one or two right slices.
				Assert.InRange(Slices(level).Count(Right), 1, 2);
			}
		}
	}
}
