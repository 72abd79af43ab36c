/*
 * Checks the module where towers are drawn in three views. Tower heights are read from where their
 * boxes appear on screen, and the top, front and side grids are then ticked to match. Ticks invoke
 * each box button's onClick directly instead of clicking at a position.
 */
using System.Linq;
using Module029;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module029Tests : SceneTest
{
	static GameObject Game { get { return Host.Find("Game"); } }

	/// <summary>Each tower's height as the screen shows it: its boxes, seen from above, lie around its cell, 64 px apart, rows going up.</summary>
	static int[,] Heights {
		get {
			int[,] h = new int[4, 4];
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				Vector2 p = Host.ScreenPoint(box.gameObject);
				// Positions are mapped to 64 px cells. A box at x = 544 gives −1.5 + 1.5 = 0,
				// which is column 0, and one at x = 736 gives column 3. Rows are counted the same
				// way, going up in y.
				h[Mathf.RoundToInt((p.y - 360) / 64 + 1.5f), Mathf.RoundToInt((p.x - 640) / 64 + 1.5f)]++;
			}
			return h;
		}
	}

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	/// <summary>The boxes the game reads.</summary>
	static GameObject[,] Boxes(string table) { return Field<GameObject>(Game.GetComponent<GameController>(), table).GetComponent<TableController>().GetBoxes(); }

	static void Tick(GameObject box) {
		// Calls onClick, then runs one frame.
		box.GetComponent<Button>().onClick.Invoke();
		Host.Frame();
	}

	/// <summary>Ticks the right cells: the top view with flipped rows, the front view by column, the side view by row.</summary>
	static void Solve(bool top = true) {
		int[,] h = Heights;
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++) {
				// In the top view, grid row i shows tower row 3 − i. In the front view, row 3 − i
				// of column j is ticked when any tower in that column is taller than i. The side
				// view does the same for each tower row.
				if (top && h[3 - i, j] > 0) Tick(Boxes("GroundPlane")[i, j]);
				if (Enumerable.Range(0, 4).Any(t => h[t, j] > i)) Tick(Boxes("Delineation")[3 - i, j]);
				if (Enumerable.Range(0, 4).Any(t => h[j, t] > i)) Tick(Boxes("SideView")[3 - i, j]);
			}
	}

	[Fact]
	public void RightGridsPassWrongOnesCostAPointEachAndTheResultCountsThreeLevels() {
		Start(29);
		Assert.True(Active("PlayScreen"));
		Solve();
		Assert.True(Host.Tap("Check"));
		Assert.Equal("You have successfully passed this level.", Text("EndLevelText"));
		Assert.True(Host.Tap("Next"));
		// Solve(false) leaves the top view empty, so the second level's grids are wrong.
		Solve(false);
		Assert.True(Host.Tap("Check"));
		// A wrong check leaves one attempt and a second wrong check fails the level. Level three
		// is then checked twice without ticks, and the result reads 10 / 18 after the three
		// levels.
		Assert.Equal("You have some error(s). 1 attempt remaining.", Text("MessageText"));
		Assert.True(Host.Tap("Check"));
		Assert.Equal("You have failed this level.", Text("EndLevelText"));
		Assert.True(Host.Tap("Next"));
		Assert.True(Host.Tap("Check"));
		Assert.True(Host.Tap("Check"));
		Assert.True(Host.Tap("Next"));
		Assert.Equal("10 / 18", Text("ScoreText"));
		Host.Frame();
		// One frame after the result, no boxes remain.
		Assert.Empty(Object.FindObjectsOfType<BoxCollider>());
	}

	[Fact]
	public void ArrowsAndSwipesTurnTheTowersToEachViewAndStopThere() {
		Start(29);
		Transform towers = Host.Find("TowersObjects").transform;
		Assert.True(Host.Tap("RightArrow"));
		Host.Frames(200);
		Assert.Equal(new Vector3(0, 90, 0), towers.eulerAngles);
		Assert.True(Active("LeftArrow"));
		Assert.True(Host.Tap("UpArrow"));
		Host.Frames(200);
		// Unity reports a turn of −60° about x as 300.
		Assert.Equal(new Vector3(300, 0, 0), towers.eulerAngles);
		// A vertical drag of 100 px turns the towers back to the start, where the left arrow is
		// hidden.
		Host.Press(640, 400);
		Host.MoveTo(640, 300);
		Host.Release();
		Host.Frames(200);
		Assert.Equal(new Vector3(0, 0, 0), towers.eulerAngles);
		Assert.False(Active("LeftArrow"));
	}

	[Fact]
	public void InfoOpensAndClosesAndBackLeavesForGeometry() {
		Start(29);
		Assert.True(Host.Tap("InfoButton"));
		Assert.StartsWith("Mark the squares", Text("InfoText"));
		Assert.True(Host.Tap("Close"));
		Assert.False(Active("InfoPanel"));
		Host.Key("Escape");
		Assert.True(Active("ChooseModuleScreen"));
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}
}
