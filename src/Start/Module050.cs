// The start: Module M050 "Finding Angle" as its scene held it, with the listener of its uGUI button.
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds a start screen with one Play button and a play screen that holds the camera, the
	/// diver, the bars and texts, and the pickup prefabs.
	/// </summary>
	static GameObject BuildModule050(GameObject root) {
		GameObject module = Make("ModuleM050", root);
		M050Controller controller = module.AddComponent<M050Controller>();

		GameObject start = Make("StartScreen", module);
		M050StartScreen start_screen = start.AddComponent<M050StartScreen>();
		MakeUIText("TitleText", start);
		MakeUIText("DescriptionText", start);
		MakeTranslatedButton("PlayButton", start, "Play", start_screen.OnPlayClicked);
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreen", module);
		M050PlayScreen play_screen = play.AddComponent<M050PlayScreen>();
		play_screen.m_play_camera = Make("PlayCamera", play, true);
		play_screen.m_play_camera.AddComponent<Camera>();
		play_screen.m_dynamic_objects = Make("DynamicObjects", play, true);
		GameObject diver = MakeSprite("ScubaDiver", play);
		diver.AddComponent<Animator>();
		diver.AddComponent<AudioSource>();
		// A 2D trigger reports overlaps only when one of the two objects has a Rigidbody2D. The
		// kinematic body gives the diver that without letting physics forces move it.
		diver.AddComponent<BoxCollider2D>().isTrigger = true;
		diver.AddComponent<Rigidbody2D>().isKinematic = true;
		diver.AddComponent<M050ScubaDiverCollider>();
		play_screen.m_player_object = diver;
		GameObject canvas = MakeUI("PlayCanvas", play);
		play_screen.m_play_canvas = canvas;
		// The background and the level text are made under the play screen, not under its canvas.
		play_screen.m_background_object = MakeUI("Background", play);
		play_screen.m_background_object.AddComponent<RawImage>();
		play_screen.m_oxygen_bar_object = MakeUI("OxygenBar", canvas);
		// A Filled image draws only the fraction of itself set by fillAmount, which suits the
		// oxygen and score bars and the angle image.
		play_screen.m_oxygen_bar_object.AddComponent<Image>().type = Image.Type.Filled;
		play_screen.m_oxygen_text_object = MakeUIText("OxygenText", canvas).gameObject;
		play_screen.m_score_bar_object = MakeUI("ScoreBar", canvas);
		play_screen.m_score_bar_object.AddComponent<Image>().type = Image.Type.Filled;
		play_screen.m_score_text_object = MakeUIText("ScoreText", canvas).gameObject;
		play_screen.m_level_text_object = MakeUIText("LevelText", play).gameObject;
		play_screen.m_arrow1_object = MakeUI("Arrow1", canvas);
		play_screen.m_arrow2_object = MakeUI("Arrow2", canvas);
		play_screen.m_angle_image_object = MakeUI("AngleImage", canvas);
		play_screen.m_angle_image_object.AddComponent<Image>().type = Image.Type.Filled;
		play_screen.m_angle_text_object = MakeUIText("AngleText", canvas).gameObject;
		// The array length of 4 must match the four fish names below, because the loop indexes
		// both.
		play_screen.m_fish_prefabs = new GameObject[4];
		string[] fishes = { "AngelFish", "DiscusFish", "ZebraFish", "ClownFish" };
		for (int i = 0; i < 4; i++) {
			play_screen.m_fish_prefabs[i] = MakePickup(fishes[i]);
			// Each fish gets a dynamic Rigidbody2D, so physics moves it. The scuba tank and the
			// treasure keep only the sprite and the collider from MakePickup.
			play_screen.m_fish_prefabs[i].AddComponent<Rigidbody2D>();
		}
		play_screen.m_scuba_tank_prefab = MakePickup("ScubaTank");
		play_screen.m_treasure_prefab = MakePickup("Treasure");
		controller.m_play_screen = play;
		return module;
	}

	/// <summary>Something the diver picks up: a sprite with a collider.</summary>
	static GameObject MakePickup(string name) {
		GameObject pickup = MakePrefab(name);
		pickup.AddComponent<SpriteRenderer>();
		pickup.AddComponent<BoxCollider2D>();
		return pickup;
	}
}
