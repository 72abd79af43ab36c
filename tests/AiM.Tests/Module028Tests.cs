/*
 * Builds and checks cube towers in the module's 3-D levels, clicking cell planes through the
 * level's perspective camera and tapping plan labels. Each cell is a stack whose bottom item is
 * the cell's plane, with cubes pushed on top. Cubes therefore subtracts one, and ClickCell aims at
 * Last(), which for a Stack is the first item pushed. The plan's rows run opposite to the
 * matrix's, so plan row i shows matrix row 3 − i, and the level-one, level-two and Learn tests all
 * depend on that.
 */
using System.Collections.Generic;
using System.Linq;
using Module028;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module028Tests : SceneTest
{
	static GameController Level(string name) { return Host.Find(name).GetComponent<GameController>(); }

	static Stack<GameObject>[,] Matrix(GameController level) { return Field<Stack<GameObject>[,]>(level, "matrix"); }

	static int Cubes(GameController level, int i, int j) { return Matrix(level)[i, j].Count - 1; }

	/// <summary>
	/// The label object's name is "Plan" followed by the two indices, so (0, 3) is "Plan03" on the
	/// 4 × 4 plan.
	/// </summary>
	static string Label(int i, int j) { return Host.Find("Plan" + i + j).transform.GetChild(0).GetComponent<Text>().text; }

	static void Open(string button) {
		Start(28);
		Assert.True(Host.Tap(button));
		Host.Frame();
	}

	/// <summary>Clicks the middle of the cell's plane, as seen through the perspective camera.</summary>
	static void ClickCell(GameController level, int i, int j) {
		// The plane's world position is projected by the level camera, and y is flipped for
		// Click's top-left origin.
		Vector3 p = level.Cam.GetComponent<Camera>().WorldToScreenPoint(Matrix(level)[i, j].Last().transform.position);
		Host.Click(p.x, Screen.height - p.y);
	}

	/// <summary>Builds each cell's count, the far rows first so that no stack hides a plane behind it.</summary>
	static void Build(GameController level, System.Func<int, int, int> count) {
		// count(i, j) is read again on every pass of the innermost loop.
		for (int i = 3; i >= 0; i--)
			for (int j = 0; j < 4; j++)
				for (int cube = 0; cube < count(i, j); cube++) ClickCell(level, i, j);
	}

	[Fact]
	public void BuildingLevelOnesPlanScoresTheSecondsLeftAndContinueCarriesItToLevelTwo() {
		Open("PlayLevel1Button");
		GameController level = Level("GamePlayLevel1");
		// Labels are read with the rows flipped, so matrix row i takes plan row 3 − i.
		Build(level, (i, j) => int.Parse(Label(3 - i, j)));
		Assert.True(Host.Tap("CheckButton"));
		Assert.True(Active("CheckedPanel"));
		// The expected score is the remaining time, truncated to whole units, plus 20.
		int score = (int) Field<float>(level, "time") + 20;
		Assert.Equal(score, level.score);
		Assert.Equal(score.ToString(), Host.Find("ScoreText").GetComponent<Text>().text);
		Assert.True(Host.Tap("ContinueButton"));
		Assert.False(Active("GamePlayLevel1"));
		// Continue hands the same score on to level two.
		Assert.Equal(score, Level("GamePlayLevel2").score);
	}

	[Fact]
	public void ABuildingWithItsRowsUnflippedIsWrongAndCostsAPoint() {
		Open("PlayLevel1Button");
		GameController level = Level("GamePlayLevel1");
		// Building the plan with its rows unflipped fails the check and takes the score to −1.
		Build(level, (i, j) => int.Parse(Label(i, j)));
		Assert.True(Host.Tap("CheckButton"));
		Assert.True(Active("BadMessage"));
		Assert.False(Active("CheckedPanel"));
		Assert.Equal(-1, level.score);
	}

	[Fact]
	public void ACellHoldsFourCubesAndDeletingTakesTheTopOneUntilTheGroundIsBare() {
		Open("PlayLevel1Button");
		GameController level = Level("GamePlayLevel1");
		// Five clicks leave four cubes, because a cell holds at most four.
		for (int click = 0; click < 5; click++) ClickCell(level, 3, 3);
		Assert.Equal(4, Cubes(level, 3, 3));
		Assert.True(Host.Tap("BuildAndDeleteButton"));
		// In delete mode a click removes the top cube, leaving the cube with CubeOrder 3 on top.
		ClickCell(level, 3, 3);
		Assert.Equal(3, Cubes(level, 3, 3));
		Assert.Equal(3, Matrix(level)[3, 3].Peek().GetComponent<CubeController>().CubeOrder);
		// Deleting from a cell with no cubes shows DeleteMessage.
		ClickCell(level, 0, 0);
		Assert.True(Active("DeleteMessage"));
	}

	[Fact]
	public void LevelTwosLabelsCycleAndAPlanOfTheGivenBuildingPassesOnToLevelOne() {
		Open("PlayLevel2Button");
		GameController level = Level("GamePlayLevel2");
		// Labels cycle from 0 to 4, so five taps bring Plan00 back to 0.
		for (int tap = 0; tap < 5; tap++) Assert.True(Host.Tap("Plan00"));
		Assert.Equal("0", Label(0, 0));
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++)
				for (int tap = 0; tap < Cubes(level, 3 - i, j); tap++) Assert.True(Host.Tap("Plan" + i + j));
		Assert.True(Host.Tap("CheckButton"));
		Assert.True(Active("CheckedPanel"));
		Assert.True(Host.Tap("ContinueButton"));
		Assert.True(Active("GamePlayLevel1"));
		Assert.False(Active("GamePlayLevel2"));
	}

	[Fact]
	public void LearnKeepsThePlanWithTheBuildingBothWays() {
		Open("LearnButton");
		GameController level = Level("GameLearn");
		Assert.False(Active("TimePanel"));
		Assert.False(level.CheckButton.interactable);
		// Building at matrix (3, 0) shows in label 00. Tapping label 01 builds at (3, 1), up to
		// four cubes, and a fifth tap clears both.
		ClickCell(level, 3, 0);
		Assert.Equal("1", Label(0, 0));
		Assert.True(Host.Tap("BuildAndDeleteButton"));
		ClickCell(level, 3, 0);
		Assert.Equal("0", Label(0, 0));
		Assert.True(Host.Tap("BuildAndDeleteButton"));
		for (int tap = 0; tap < 4; tap++) Assert.True(Host.Tap("Plan01"));
		Assert.Equal(4, Cubes(level, 3, 1));
		Assert.Equal("4", Label(0, 1));
		Assert.True(Host.Tap("Plan01"));
		Assert.Equal(0, Cubes(level, 3, 1));
		Assert.Equal("0", Label(0, 1));
	}

	[Fact]
	public void ADragOrbitsTheCameraWithoutBuildingAKeyZoomLetsBuildingGoOnAndEscapeLeaves() {
		Open("PlayLevel1Button");
		GameController level = Level("GamePlayLevel1");
		Vector3 start = level.Cam.transform.position;
		Vector3 p = level.Cam.GetComponent<Camera>().WorldToScreenPoint(Matrix(level)[0, 0].Last().transform.position);
		// Pressing on a cell and dragging 100 px turns the camera but builds nothing.
		Host.Press(p.x, Screen.height - p.y);
		Host.MoveTo(p.x + 100, Screen.height - p.y);
		Host.Release();
		Assert.NotEqual(start, level.Cam.transform.position);
		Assert.Equal(0, Cubes(level, 0, 0));
		Host.Frames(100);
		Vector3 orbited = level.Cam.transform.position;
		// After 100 frames, UpArrow must bring the camera closer to the planes' middle, and
		// clicking must still build.
		Host.Key("UpArrow");
		Assert.True((level.Cam.transform.position - level.MiddleOfPlanes.transform.position).magnitude < (orbited - level.MiddleOfPlanes.transform.position).magnitude);
		ClickCell(level, 3, 3);
		Assert.Equal(1, Cubes(level, 3, 3));
		Host.Key("Escape");
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}
}
