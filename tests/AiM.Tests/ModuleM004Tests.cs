/*
 * Tests for the M004 screen, where the player pushes crates onto finish cells in order. The tests
 * read crate and player positions from the play screen and move the player by holding its
 * on-screen arrow buttons. They also check finish order, restart, the start and end screens, and
 * expression tokens. WalkTo searches level 1's map breadth first and walks the shortest free path.
 * PushAlong uses it to stand behind a crate before each push. PlaceCrates writes crate positions
 * straight into the read list to test the finish window without walking.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModuleM004Tests : SceneTest
{
	static M004PlayScreen Play { get { return M004Controller.GetSingleton().m_play_screen.GetComponent<M004PlayScreen>(); } }

	static List<Vector4> Crates { get { return Field<List<Vector4>>(Play, "m_crates_positions"); } }

	static Vector2 Player {
		get {
			Vector4 position = Field<Vector4>(Play, "m_player_position");
			// The position is stored as a Vector4, of which only x and y name the cell.
			return new Vector2(position.x, position.y);
		}
	}

	static string Expression { get { return Host.Find("ExpressionText").GetComponent<Text>().text; } }

	static void StartLevel1() {
		Start(4);
		Assert.True(Host.Tap("RestartButton"));
		Host.Frame();
	}

	/// <summary>Holds the arrow for one step (down, up, right, left: the order the screen draws them) and waits for the step and its lock.</summary>
	static void Move(int dx, int dy) {
		Host.Control[] arrows = Host.Controls.Where(c => c.kind == "RepeatButton").ToArray();
		// Arrow index: 0 for dy < 0, 1 for dy > 0, 2 for dx > 0, 3 otherwise.
		Rect rect = arrows[dy < 0 ? 0 : dy > 0 ? 1 : dx > 0 ? 2 : 3].rect;
		Host.Hold(rect.center.x, rect.center.y, 1);
		// 11 frames cover the step and the lock that follows it before the next hold.
		Host.Frames(11);
	}

	static bool Free(M004Map map, Vector2 cell) {
		int type = map.GetCell((int) cell.x, (int) cell.y);
		// Map types 0 and 2 block a cell, and so does any crate on it.
		return type != 0 && type != 2 && !Crates.Any(c => c.x == cell.x && c.y == cell.y);
	}

	/// <summary>Walks the player to a cell along a shortest free path.</summary>
	static void WalkTo(Vector2 target) {
		M004Map map = M004Map.GetLevelMap(1);
		Vector2[] steps = { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) };
		// The player maps to itself, so the walk back from the target stops there.
		Dictionary<Vector2, Vector2> came_from = new Dictionary<Vector2, Vector2> { { Player, Player } };
		Queue<Vector2> queue = new Queue<Vector2>(new[] { Player });
		// If the target is unreachable the queue empties, and came_from[target] below throws
		// KeyNotFoundException.
		while (queue.Count > 0 && !came_from.ContainsKey(target)) {
			Vector2 cell = queue.Dequeue();
			// Every step costs one move, so the first visit to a cell is by a shortest path.
			foreach (Vector2 next in steps.Select(s => cell + s).Where(n => !came_from.ContainsKey(n) && Free(map, n))) {
				came_from[next] = cell;
				queue.Enqueue(next);
			}
		}
		List<Vector2> path = new List<Vector2>();
		// Follows came_from back from the target, inserting at the front so path runs from the
		// player outward.
		for (Vector2 cell = target; cell != Player; cell = came_from[cell]) path.Insert(0, cell);
		Vector2 from = Player;
		foreach (Vector2 cell in path) {
			Move((int) (cell.x - from.x), (int) (cell.y - from.y));
			from = cell;
		}
		Assert.Equal(target, Player);
	}

	/// <summary>Pushes the crate at the first cell through the following ones.</summary>
	static void PushAlong(params Vector2[] cells) {
		for (int i = 1; i < cells.Length; i++) {
			Vector2 step = cells[i] - cells[i - 1];
			// The player stands one step behind the crate: pushing (3,4) to (3,3) needs the player
			// at (3,5).
			WalkTo(cells[i - 1] - step);
			Move((int) step.x, (int) step.y);
		}
		Assert.Contains(Crates, c => c.x == cells[cells.Length - 1].x && c.y == cells[cells.Length - 1].y);
	}

	static Vector2[] Row(int y, int from, int to) {
		// Row(3, 4, 7) yields (4,3) to (7,3). Sign lets it run backwards too, as in Row(3, 8, 3).
		return Enumerable.Range(0, Mathf.Abs(to - from) + 1).Select(i => new Vector2(from + i * System.Math.Sign(to - from), y)).ToArray();
	}

	static void PlaceCrates(params int[] finish_of_crate) {
		Vector2[] finishes = M004Map.GetLevelMap(1).GetFinishCellsPositions();
		// Crate i goes onto finish cell finish_of_crate[i]. The two frames let the screen react.
		for (int i = 0; i < finish_of_crate.Length; i++) Crates[i] = new Vector4(finishes[finish_of_crate[i]].x, finishes[finish_of_crate[i]].y, 0, 0);
		Host.Frames(2);
	}

	[Fact]
	public void StartScreenRestartsContinuesAndGoesBack() {
		Start(4);
		Assert.StartsWith("Move all crates", Host.Find("DescriptionText").GetComponent<Text>().text);
		Assert.False(Host.Find("ContinueButton").GetComponent<Button>().interactable);
		Host.Tap("ContinueButton");
		Assert.True(Active("StartScreen"));
		Host.Key("Escape");
		Host.Frame();
		Assert.True(Active("ChooseModuleScreen"));
		Assert.True(Shows("Algeban"));
	}

	[Fact]
	public void ContinueOpensTheFirstUnsolvedLevel() {
		Start(4);
		UserData.SetScore(4, 1, 1);
		UserData.SetScore(4, 2, 1);
		UserData.SetScore(4, 4, 1);
		M004Controller.GetSingleton().ShowStartScreen();
		Host.Frame();
		Host.Tap("ContinueButton");
		Assert.StartsWith("Level 3 ", Expression);
		// Slots 1, 2 and 4 are solved, so Continue opens level 3 and sets slot 103 to 1.
		Assert.Equal(1, UserData.GetScore(4, 103));
	}

	[Fact]
	public void PushingCratesOntoTheFinishInOrderSolvesTheLevel() {
		StartLevel1();
		Assert.Equal(1, UserData.GetScore(4, 101));
		// Crates must reach the finishes in order. No Continue shows until the fourth arrives.
		PushAlong(new[] { new Vector2(3, 4), new Vector2(3, 3) }.Concat(Row(3, 4, 7)).Concat(new[] { new Vector2(7, 2), new Vector2(6, 2) }).ToArray());
		PushAlong(new[] { new Vector2(2, 2), new Vector2(2, 3) }.Concat(Row(3, 3, 8)).Concat(new[] { new Vector2(7, 3), new Vector2(7, 2) }).ToArray());
		PushAlong(new[] { new Vector2(3, 2) }.Concat(Row(3, 3, 8)).Concat(new[] { new Vector2(8, 2) }).ToArray());
		Assert.False(Shows("Continue"));
		PushAlong(new[] { new Vector2(2, 4) }.Concat(Row(3, 2, 9)).Concat(new[] { new Vector2(9, 2) }).ToArray());
		Assert.Contains(Host.Controls, c => c.text.Contains("Level finished!"));
		Button("Continue");
		Assert.Equal(1, UserData.GetScore(4, 1));
		Assert.StartsWith("Level 2 ", Expression);
	}

	[Fact]
	public void PlayerStopsAtWallsAndCratesAtWallsOrCrates() {
		StartLevel1();
		Move(0, -1);
		// The down arrow from the start cell (5,3) meets a wall, so the player stays put.
		Assert.Equal(new Vector2(5, 3), Player);
		WalkTo(new Vector2(1, 2));
		Move(1, 0);
		Assert.Equal(new Vector2(1, 2), Player);
		WalkTo(new Vector2(3, 3));
		Move(0, 1);
		Move(0, 1);
		Assert.Equal(new Vector2(3, 4), Player);
		// The first up move pushes the crate from (3,4) to (3,5). The second is blocked, leaving
		// the player at (3,4).
		Assert.Contains(Crates, c => c.x == 3 && c.y == 5);
	}

	[Fact]
	public void FinishWindowWaitsForEveryCellAndFailsOnAWrongOrder() {
		StartLevel1();
		string shown = Expression;
		// Three filled finishes out of four bring up no window.
		PlaceCrates(0, 1, 2);
		Assert.False(Shows("Again"));
		// Crates 0 and 1 on each other's finish fail the level. After Again, slot 1 stays 0 and
		// slot 101 goes from 1 to 2.
		PlaceCrates(1, 0, 2, 3);
		Assert.Contains(Host.Controls, c => c.text.Contains("Level failed!"));
		Button("Again");
		Assert.Equal(0, UserData.GetScore(4, 1));
		Assert.Equal(2, UserData.GetScore(4, 101));
		Assert.StartsWith("Level 1 ", Expression);
	}

	[Fact]
	public void RestartIconResetsTheCratesWithTheSameExpression() {
		StartLevel1();
		string shown = Expression;
		PlaceCrates(1, 0, 2);
		Host.Click(80, 150);
		Host.Frame();
		Assert.Equal(shown, Expression);
		// The restart icon puts crate 0 back at (3,4) and keeps the expression shown.
		Assert.Equal(new Vector4(3, 4, 0, 0), Crates[0]);
		Assert.False(Shows("Again"));
	}

	[Fact]
	public void EndScreenLightsStarsAndStoresTheGradeInverted() {
		Start(4);
		M004Controller.GetSingleton().ShowEndScreen();
		Host.Frames(2);
		Assert.StartsWith("Great Work!", Host.Find("DescriptionText").GetComponent<Text>().text);
		Host.Tap("Star4Button");
		Assert.Equal("m_sprite_star_on", Host.Find("Star4Button").GetComponent<Image>().sprite.name);
		Assert.Equal("m_sprite_star_off", Host.Find("Star5Button").GetComponent<Image>().sprite.name);
		Host.Tap("ContinueButton");
		// Star 4 is stored as 2.
		Assert.Equal(2, UserData.GetScore(4, 1001));
		Assert.True(Active("StartScreen"));
	}

	[Fact]
	public void TokensSplitAndAnySideMatchesWithoutReordering() {
		// An underscore splits tokens, while signs stay attached to the term after them.
		Assert.Equal(new[] { "(", "4", "+2", "m", "-3", "m^2", ")" }, M004Expression.SplitToTokens("(4+2_m-3_m^2)"));
		M004Expression expression = new M004Expression("a_b+c=c+ab", string.Empty);
		Assert.True(expression.IsEqual("ab+c"));
		Assert.True(expression.IsEqual("c+ab"));
		// Either side of the equation matches as written. Reordered factors or the underscore form
		// do not.
		Assert.False(expression.IsEqual("c+ba"));
		Assert.False(expression.IsEqual("a_b+c"));
	}
}
