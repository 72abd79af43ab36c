/*
 * Tests drive module 21's fraction cutting. A polygon carries marker objects at its corners. A
 * drag between two markers cuts it, and the player then taps the piece that the smaller or bigger
 * mode asks for. Helpers turn world points into top-origin screen points through the module's
 * camera, replay the drag, and wait for the saw. To tap a piece they click the centroid of the
 * first triangle of its mesh, which lies inside the piece. Some tests build shapes directly
 * through PolygonPattern and LevelData to check the cut geometry, and one checks that a concave
 * outline is meshed correctly.
 */
using AiMOfflineSDK;
using Module021;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module021Tests : SceneTest
{
	static Camera Cam { get { return Host.Find("Module021").GetComponent<Camera>(); } }

	static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	static Vector2 OnScreen(Vector3 world) {
		Vector3 p = Cam.WorldToScreenPoint(world);
		// WorldToScreenPoint measures y from the bottom, so y is flipped against Screen.height for
		// the host's input calls.
		return new Vector2(p.x, Screen.height - p.y);
	}

	static MainPolygon Shape(string screen) { return Host.Find(screen).transform.FindChild("MainPolygon").GetComponent<MainPolygon>(); }

	/// <summary>Draws the cutting line from one corner marker to another, then waits for the saw.</summary>
	static void Cut(Vector2 from_world, Vector2 to_world) {
		Vector2 a = OnScreen(from_world), b = OnScreen(to_world);
		Host.Press(a.x, a.y);
		Host.MoveTo(b.x, b.y);
		Host.Release();
		// Three hundred frames let the saw animation finish before the next message is read.
		Host.Frames(300);
	}

	/// <summary>Taps the piece the mode asks for: the good part in the smaller mode, the cut-off part in the bigger.</summary>
	static void TapPiece(string screen, bool right) {
		bool smaller = GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION;
		// In smaller mode the right piece is GoodPartPolygon. In bigger mode it is
		// CutOffPartPolygon. A wrong pick takes the other piece.
		string piece = smaller == right ? "GoodPartPolygon" : "CutOffPartPolygon";
		Vector3[] vertices = Host.Find(screen).transform.FindChild(piece).GetComponent<MeshFilter>().mesh.vertices;
		int[] triangle = Host.Find(screen).transform.FindChild(piece).GetComponent<MeshFilter>().mesh.triangles;
		// The average of one triangle's three corners always lies inside that triangle, and so
		// inside the piece.
		Vector2 inside = (vertices[triangle[0]] + vertices[triangle[1]] + vertices[triangle[2]]) / 3;
		Vector2 p = OnScreen(inside);
		Host.Click(p.x, p.y);
	}

	static void Open(string type, string button) {
		Start(21);
		Assert.True(Host.Tap(type));
		Assert.True(Host.Tap(button));
		Host.Frames(2);
	}

	[Fact]
	public void ChoosingTheTypeOpensTheStartScreenAndBackLeadsOut() {
		Start(21);
		Assert.True(Host.Tap("BiggerFractionButton"));
		Assert.Equal(GameController.FractionType.BIGGER_FRACTION, GameController.Instance.fractionType);
		Assert.True(Active("StartScreen"));
		Button("[backIcon]");
		Assert.Equal(1, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Theory]
	[InlineData("SmallerFractionButton")]
	[InlineData("BiggerFractionButton")]
	public void TheFirstLearningShapeTakesTheFingersCutAndTheRightPiece(string type) {
		Open(type, "LearnButton");
		Assert.NotNull(Host.Find("ShowCase(Clone)"));
		// A click in the middle of the screen dismisses the showcase. After 200 frames the finger
		// hint is gone.
		Host.Click(640, 360);
		Host.Frames(200);
		Assert.Null(Host.Find("Finger(Clone)"));
		GameObject[] points = Shape("LearningScreen").points;
		// A cut from marker 1 to marker 3 is rejected; after the pause, 3 to 6 is accepted.
		Cut(points[1].transform.position, points[3].transform.position);
		Assert.Equal("Wrong slice.", Text("MessageText"));
		Host.Frames(200);
		// The markers are read again after the pause rather than reused from before the rejected
		// cut.
		points = Shape("LearningScreen").points;
		Cut(points[3].transform.position, points[6].transform.position);
		Assert.Equal(type == "SmallerFractionButton" ? "Mark which part is 1 whole." : "Mark which part you want to slice off.", Text("MessageText"));
		TapPiece("LearningScreen", false);
		Assert.Equal(":-( Wrong part.", Text("MessageText"));
		TapPiece("LearningScreen", true);
		Assert.Equal("Well done.", Text("MessageText"));
		Host.Frames(110);
		// The next learning shape has 12 markers.
		Assert.Equal(12, Shape("LearningScreen").points.Length);
	}

	[Fact]
	public void AShapeOpenedAThirdTimeKeepsItsMarkersOnItsOutline() {
		Open("SmallerFractionButton", "LearnButton");
		Vector3 first = Shape("LearningScreen").points[3].transform.position;
		for (int i = 0; i < 2; i++) {
			Button("[backIcon]");
			Assert.True(Host.Tap("LearnButton"));
			Host.Frames(2);
		}
		// After the shape is reopened twice, marker 3 stands where it first did.
		Assert.Equal(first, Shape("LearningScreen").points[3].transform.position);
	}

	[Theory]
	[InlineData("BiggerFractionButton", 3, 8, 5, 9, new float[] { 0, 0, 1, 1, 2, 0, 3, 1, 4, 2, 2, 2, 1, 3, 0, 2, -2, 2, -1, 1 })]
	[InlineData("SmallerFractionButton", 9, 8, 3, 5, new float[] { 0, 0, 0, 2, 2, 2, 2, 0, 4, 0, 3, 1, 3, 3, 1, 3, -1, 3, -1, 1, -2, 0 })]
	public void EachModeTakesAnExactCutOfItsEighths(string type, int enumerator, int denominator, int start, int end, float[] points) {
		Open(type, "LearnButton");
		PolygonPattern pattern = new PolygonPattern.Builder(Cam).AddPoints(points).AddFraction(enumerator, denominator).BuildAndRestart();
		LevelData level = new LevelData(enumerator, denominator, new PolygonData(pattern.points, Cam));
		Vector2[] good, cut_off;
		Assert.True(level.polygon.TryCut(level, start, end, out good, out cut_off));
	}

	[Fact]
	public void FiveLevelsAGameRightPiecesScoreFiveAndTwoFailedCutsShowTheSolutionForNothing() {
		Open("SmallerFractionButton", "PlayButton");
		for (int level = 1; level <= 5; level++) {
			MainPolygon shape = Shape("PlayScreen");
			if (level == 2) {
				// On level 2, a 0.01-unit cut starting at marker 0 is rejected. A click on that
				// marker then counts as the second failure, and the game demonstrates the
				// solution.
				Cut(shape.points[0].transform.position, shape.points[0].transform.position + Vector3.right * 0.01f);
				Assert.Equal("Wrong slice.", Text("MessageText"));
				Vector2 a = OnScreen(shape.points[0].transform.position);
				Host.Click(a.x, a.y);
				Host.Frames(60);
				Assert.Equal("Let me show you how to do it.", Text("MessageText"));
				Host.Frames(300);
			} else {
				Vector2 start, end;
				PolygonData good, cut_off;
				// FindSolution is given the screen's private current level so that the cut matches
				// that level's fraction.
				LevelData data = Field<LevelData>(Host.Find("PlayScreen").GetComponent<PlayScreen>(), "m_currentLevel");
				Assert.True(shape.FindSolution(data, out start, out end, out good, out cut_off));
				Cut(start, end);
				TapPiece("PlayScreen", true);
			}
			Host.Frames(110);
		}
		Assert.True(Active("EndScreen"));
		// Four solved levels at 5 points give 20 of the 25 possible, and the demonstrated level
		// earns nothing.
		Assert.Equal(20, GameScore.Instance.pointsScored);
		Assert.Contains("20", Text("ScoreText"));
		Assert.Contains("25", Text("ScoreText"));
		Assert.True(Host.Tap("PlayAgainButton"));
		Assert.True(Active("PlayScreen"));
		// Play again resets the points to 0.
		Assert.Equal(0, GameScore.Instance.pointsScored);
	}

	[Fact]
	public void AConcaveShapeIsMeshedWholeAndItsNotchIsOutside() {
		Open("SmallerFractionButton", "LearnButton");
		MainPolygon shape = Shape("LearningScreen");
		Vector2[] p = System.Array.ConvertAll(shape.points, o => (Vector2) o.transform.position);
		// The midpoint of markers 5 and 7 falls in the notch, outside the shape. The midpoint of
		// markers 4 and 6 is inside it.
		Assert.False(shape.IsPointInside((p[7] + p[5]) / 2));
		Assert.True(shape.IsPointInside((p[4] + p[6]) / 2));
		Mesh mesh = shape.GetComponent<MeshFilter>().mesh;
		float covered = 0, outline = 0;
		for (int t = 0; t < mesh.triangles.Length; t += 3) {
			Vector3 a = mesh.vertices[mesh.triangles[t]], b = mesh.vertices[mesh.triangles[t + 1]], c = mesh.vertices[mesh.triangles[t + 2]];
			// Half the absolute cross product of two edges is the triangle's area.
			covered += Mathf.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2;
		}
		// This is the shoelace sum, the outline's signed area. Its absolute value must equal the
		// mesh's area to two decimals, so the six triangles cover the shape without spilling into
		// the notch.
		for (int i = 0; i < p.Length; i++) outline += (p[i].x * p[(i + 1) % p.Length].y - p[(i + 1) % p.Length].x * p[i].y) / 2;
		Assert.Equal(6, mesh.triangles.Length / 3);
		Assert.Equal(Mathf.Abs(outline), covered, 2);
	}
}
