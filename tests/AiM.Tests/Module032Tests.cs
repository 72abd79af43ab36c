/*
 * Tests drive the Module032 scene through Host. Each test opens a level, taps triangles of the
 * network until a set number are shaded, then checks the panels, scores and level that follow.
 * Helpers read the network's triangle grid and shape, and work out the count a round asks for.
 * They click a triangle by projecting its centre through the module camera. Right and Miss both
 * end on OkButton, so a test plays its rounds as a chain of calls on one open level.
 */
using System;
using System.Linq;
using Module032;
using UnityEngine;
using Xunit;

public class Module032Tests : SceneTest
{
	static TriangleNetworkView Net { get { return Host.Find("TriangleNetwork").GetComponent<TriangleNetworkView>(); } }

	static TriangleController[][] Triangles { get { return Field<TriangleController[][]>(Net, "m_triangles"); } }

	static int Marked() { return Triangles.SelectMany(row => row).Count(t => t.isMarked); }

	/// <summary>The count of shaded triangles the round's fractions ask for.</summary>
	static int Target() {
		Shape shape = Net.shape;
		// Positions scaled by draw over corresponding, then rounded: 4 positions, draw 1/2,
		// corresponding 1/4 gives 4 × 0.5 / 0.25 = 8 triangles.
		return (int)Math.Round(shape.positions.Count * ((double)shape.draw.enumerator / shape.draw.denominator) / ((double)shape.corresponding.enumerator / shape.corresponding.denominator));
	}

	static void Click(TriangleController triangle) {
		// The mean of the three vertices lies inside the triangle, so the click lands on this
		// triangle and not on a neighbour.
		Vector3 centre = (Field<Vector3>(triangle, "m_main") + Field<Vector3>(triangle, "m_left") + Field<Vector3>(triangle, "m_right")) / 3;
		Vector3 p = Host.Find("Module032").GetComponent<Camera>().WorldToScreenPoint(centre);
		// WorldToScreenPoint measures y from the bottom of the screen, so it is flipped against
		// Screen.height before the click.
		Host.Click(p.x, Screen.height - p.y);
	}

	/// <summary>Taps triangles, as a pupil would, until the shading holds the count.</summary>
	static void Paint(int count) {
		// The scene may refuse a tap (shading grows only by neighbours), so the outer loop keeps
		// sweeping until the count holds.
		while (Marked() != count)
			foreach (TriangleController triangle in Triangles.SelectMany(row => row).Where(t => t.isMarked == Marked() > count).ToList()) {
				Click(triangle);
				if (Marked() == count) return;
			}
	}

	/// <summary>
	/// If the shading already equals the target, it adds one more so the check is surely wrong.
	/// Otherwise it submits the shading as it is.
	/// </summary>
	static void Miss() { if (Marked() == Target()) Paint(Target() + 1); Assert.True(Host.Tap("OkButton")); }

	static void Right() { Paint(Target()); Assert.True(Host.Tap("OkButton")); Assert.True(Active("CorrectTopPanel")); Assert.True(Host.Tap("NextButton")); }

	static void OpenLevel(int level) {
		Start(32);
		Assert.True(Host.Tap("Level" + level + "Button"));
		Host.Frame();
	}

	[Fact]
	public void FiveRightRoundsScoreFullAndOpenNextLevel() {
		OpenLevel(1);
		for (int round = 0; round < 5; round++) Right();
		Assert.True(Active("ResultTablePanel"));
		Assert.Equal(100f, LevelManager.Instance.GetScore()[1]);
		Assert.True(Host.Tap("NextLevelButton"));
		Assert.Equal(LevelGenerator.Level.SECOND, LevelGenerator.Instance.currentLevel);
		Assert.True(Active("OkButton"));
	}

	[Fact]
	public void MissesScoreHalfThenNoneAndBelowThreeQuartersOnlyReplay() {
		OpenLevel(3);
		Miss();
		Assert.True(Active("IncorrectTopPanel") && Active("OkButton"));
		Miss();
		Assert.False(Active("OkButton"));
		Assert.True(Host.Tap("ShowSolutionButton"));
		Assert.True(Net.IsShapeCorrect());
		Assert.True(Host.Tap("NextButton"));
		Miss();
		Right();
		for (int round = 2; round < 5; round++) Right();
		// 70 is the level 3 result for one round ended by the shown solution, one right after a
		// miss, and three right first time.
		Assert.Equal(70f, LevelManager.Instance.GetScore()[3]);
		Assert.False(Active("NextLevelButton"));
		Assert.True(Host.Tap("SameLevelButton"));
		// Choosing the same level again empties the stored scores.
		Assert.Empty(LevelManager.Instance.GetScore());
	}

	[Fact]
	public void ShadingGrowsOnlyByNeighboursAndStaysJoined() {
		OpenLevel(2);
		TrianglePosition first = Net.shape.positions[0];
		int row = first.y, column = first.x, marked = Marked();
		// This triangle does not touch the shading, so clicking it leaves the count unchanged.
		Click(Triangles[4][0]);
		Assert.Equal(marked, Marked());
		Click(Triangles[row + 1][column]);
		Click(Triangles[row + 2][column]);
		Assert.Equal(marked + 2, Marked());
		// Clicking the middle triangle of the new column again does not unmark it, because that
		// would cut the shading in two.
		Click(Triangles[row + 1][column]);
		Assert.True(Triangles[row + 1][column].isMarked);
		Button("[backIcon]");
		Assert.True(Active("StartScreen"));
	}
}
