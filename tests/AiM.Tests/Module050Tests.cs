/*
 * Plays module 50's diver game by moving spawned pickups onto the diver, then reads the play
 * screen's score, oxygen, level and test angle through reflection. AwaitSpawn runs frames until an
 * object whose name holds the kind appears under m_dynamic_objects. PickUp then moves that object
 * onto the player and checks that it was destroyed. Setting m_current_score just under 400 lets a
 * test reach a test round without playing up to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module050Tests : SceneTest
{
	static M050PlayScreen Play { get { return M050Controller.GetSingleton().m_play_screen.GetComponent<M050PlayScreen>(); } }

	static int Score { get { return Field<int>(Play, "m_current_score"); } }

	static float Oxygen { get { return Field<float>(Play, "m_current_oxygen"); } }

	static float TestAngle { get { return Field<float>(Play, "m_test_level_angle"); } }

	/// <summary>Runs frames until an object of that kind has spawned.</summary>
	static void AwaitSpawn(string kind) {
		// Gives up silently after 5000 frames; the First in PickUp then throws if nothing has
		// spawned.
		for (int frame = 0; frame < 5000 && !Play.m_dynamic_objects.GetComponentsInChildren<Transform>().Any(t => t.name.Contains(kind)); frame++) Host.Frame();
	}

	/// <summary>Moves a spawned object of that kind onto the diver, whose trigger picks it up.</summary>
	static void PickUp(string kind) {
		AwaitSpawn(kind);
		GameObject pickup = Play.m_dynamic_objects.GetComponentsInChildren<Transform>().Select(t => t.gameObject).First(g => g.name.Contains(kind));
		pickup.transform.position = Play.m_player_object.transform.position;
		Host.Frames(2);
		// A picked-up object is destroyed, which Unity's overloaded == reports as null.
		Assert.True(pickup == null);
	}

	static void StartPlay() {
		Start(50);
		Assert.True(Host.Tap("PlayButton"));
		Host.Frames(5);
	}

	[Fact]
	public void StartScreenShowsTheTitleAndLeadsToPlayOrBack() {
		Start(50);
		Assert.Equal("Finding Angle", Host.Find("TitleText").GetComponent<Text>().text);
		Assert.True(Host.Tap("PlayButton"));
		Assert.True(Active("PlayScreen"));
		Button("[m_image_back]");
		Assert.True(Active("StartScreen"));
		Host.Key("Escape");
		Assert.Equal(3, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void TheSliderSetsTheHeadingAndASwimMovesTheDiverAlongItUntilItStops() {
		StartPlay();
		Rect slider = Host.Controls.First(c => c.kind == "VerticalSlider").rect;
		// A click three quarters of the slider's height from its y sets a heading of 90.
		Host.Click(slider.center.x, slider.y + 0.75f * slider.height);
		Assert.Equal(90, Field<float>(Play, "m_player_heading"), 0);
		Assert.Equal("90°", Host.Find("AngleText").GetComponent<Text>().text);
		// Adding 360 before the modulo keeps the arrows' difference in 0–359, and it must be 90
		// within one degree.
		Assert.Equal(90, (Play.m_arrow1_object.transform.eulerAngles.z - Play.m_arrow2_object.transform.eulerAngles.z + 360) % 360, 1);
		Button("[m_image_swim]");
		Host.Frames(5);
		// The slider is disabled while the diver swims and enabled again once the speed is 0.
		Assert.False(Host.Controls.First(c => c.kind == "VerticalSlider").enabled);
		Host.Frames(150);
		Vector3 at = Play.m_player_object.transform.localPosition;
		// At heading 90 the diver rises straight up, so x stays 0 while y passes 5.
		Assert.Equal(0, at.x, 2);
		Assert.True(at.y > 5);
		Assert.Equal(0, Field<float>(Play, "m_current_speed"));
		Assert.True(Host.Controls.First(c => c.kind == "VerticalSlider").enabled);
	}

	[Fact]
	public void FishScoreByKindAndATankAddsOxygenUpToFull() {
		StartPlay();
		PickUp("ClownFish");
		Assert.Equal(30, Score);
		Assert.Contains(Play.m_dynamic_objects.GetComponentsInChildren<Transform>(), t => t.name.Contains("Fish") && t.GetComponent<Rigidbody2D>().velocity != Vector2.zero);
		AwaitSpawn("ScubaTank");
		SetField(Play, "m_current_oxygen", 0.5f);
		PickUp("ScubaTank");
		// A tank adds 0.05, so 0.5 becomes 0.55, while 0.98 is capped at 1.
		Assert.Equal(0.55f, Oxygen, 2);
		AwaitSpawn("ScubaTank");
		SetField(Play, "m_current_oxygen", 0.98f);
		PickUp("ScubaTank");
		Assert.Equal(1, Oxygen, 3);
	}

	[Fact]
	public void FourHundredPointsStartATestRoundAndFourTreasuresTheNextLevel() {
		StartPlay();
		// 390 plus any fish's points crosses 400, which starts a test round with an angle from
		// m_l1_test_angles.
		SetField(Play, "m_current_score", 390);
		for (int frame = 0; frame < 400 && !Play.m_dynamic_objects.GetComponentsInChildren<Transform>().Any(t => t.name.Contains("Fish")); frame++) Host.Frame();
		PickUp("Fish");
		Assert.Contains(TestAngle, Play.m_l1_test_angles);
		Host.Frames(3);
		Assert.StartsWith("Find treasure under angle " + (int) TestAngle, Host.Find("AngleText").GetComponent<Text>().text);
		for (int treasure = 0; treasure < 4; treasure++) {
			// Each treasure is awaited for at most 10 frames.
			for (int frame = 0; frame < 10 && !Play.m_dynamic_objects.GetComponentsInChildren<Transform>().Any(t => t.name.Contains("Treasure")); frame++) Host.Frame();
			PickUp("Treasure");
		}
		Assert.Equal(2, Field<int>(Play, "m_current_level"));
		// After four treasures level 2 begins, the test angle reads below -1000 again, and oxygen
		// is back at 1.
		Assert.True(TestAngle < -1000);
		Assert.Equal(1, Oxygen, 3);
	}

	[Fact]
	public void OxygenRunsOutIntoGameOverAndAgainStartsANormalFirstLevel() {
		StartPlay();
		SetField(Play, "m_current_score", 390);
		for (int frame = 0; frame < 400 && !Play.m_dynamic_objects.GetComponentsInChildren<Transform>().Any(t => t.name.Contains("Fish")); frame++) Host.Frame();
		PickUp("Fish");
		Assert.True(TestAngle > -1000);
		float oxygen = Oxygen;
		Host.Frames(50);
		// During a test round oxygen falls 0.005 in 50 frames, which is 0.0001 a frame.
		Assert.Equal(0.005f, oxygen - Oxygen, 3);
		SetField(Play, "m_current_oxygen", 0.001f);
		Host.Frames(60);
		// With 0.001 left, Game Over is not shown after 60 frames but is shown after 120.
		Assert.False(Host.Controls.Any(c => c.text == "Game Over"));
		int size = AiMCore.GetSingleton().m_basic_text_style.fontSize;
		Host.Frames(60);
		Assert.True(Host.Controls.Any(c => c.text == "Game Over"));
		// Drawing Game Over leaves the shared basic text style's font size as it was.
		Assert.Equal(size, AiMCore.GetSingleton().m_basic_text_style.fontSize);
		Button("Again");
		// Again ends the test round and restarts level 1 with full oxygen.
		Assert.True(TestAngle < -1000);
		Assert.Equal(1, Field<int>(Play, "m_current_level"));
		Assert.Equal(1, Oxygen, 3);
	}
}
