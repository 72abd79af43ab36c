// The start: Module 003 "Falling Numbers" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Unlike 001 and 002, the start, learn and end screens here are built from uGUI children, and
	/// their buttons are wired to controller or screen methods as they are created.
	/// </summary>
	static GameObject BuildModule003(GameObject root) {
		GameObject module = Make("Module003", root);
		AiMModule003Controller controller = module.AddComponent<AiMModule003Controller>();

		GameObject start = Make("StartScreen", module);
		AiMModule003StartScreen start_screen = start.AddComponent<AiMModule003StartScreen>();
		MakeUIText("TitleLabel", start);
		MakeButton("LearnButton", start, controller.ShowLearnScreen);
		// level_id copies the loop variable so that each lambda captures its own level from 1 to
		// 7; the for variable is a single variable shared by all iterations and ends at 8.
		for (int level = 1; level <= 7; level++) {
			int level_id = level;
			MakeButton("Level" + level + "Button", start, () => controller.ShowPlayScreen(level_id));
		}
		MakeButton("BackButton", start, start_screen.OnBackClicked);
		controller.m_start_screen = start;

		GameObject learn = Make("LearnScreen", module);
		AiMModule003LearnScreen learn_screen = learn.AddComponent<AiMModule003LearnScreen>();
		learn_screen.m_good_mark = MakeUI("GoodMark", learn);
		learn_screen.m_bad_mark = MakeUI("BadMark", learn);
		for (int label = 1; label <= 3; label++) MakeUIText("DescriptionLabel" + label, learn);
		MakeButton("CheckButton", learn, learn_screen.CheckValues);
		// Five rows, each with a Number holding a Text, an IntegerSpinner and a Toggle, all added
		// directly under the learn screen.
		for (int i = 1; i <= 5; i++) {
			MakeUIText("Text", MakeUI("Number" + i, learn));
			GameObject spinner = MakeUI("IntegerSpinner" + i, learn);
			AiMIntegerSpinner spinner_script = spinner.AddComponent<AiMIntegerSpinner>();
			// The array is sized to four and filled below in order Card0 to Card3, each card with
			// a Text child.
			spinner_script.m_cards = new GameObject[4];
			for (int card = 0; card < 4; card++) {
				spinner_script.m_cards[card] = MakeUI("Card" + card, spinner);
				MakeUIText("Text", spinner_script.m_cards[card]);
			}
			MakeUI("Toggle" + i, learn).AddComponent<Toggle>();
		}
		controller.m_learn_screen = learn;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule003PlayScreen play_screen = play.AddComponent<AiMModule003PlayScreen>();
		play_screen.m_background_sprite = MakeSprite("Background", play);
		play_screen.m_cowboy = MakeSprite("Cowboy", play);
		play_screen.m_cowboy.AddComponent<Animator>();
		play_screen.m_cowboy.AddComponent<BoxCollider2D>();
		play_screen.m_cowboy.AddComponent<AiMModule003CowboyCollision>();
		// The coin prefab stays out of the scene: a sprite, a collider and a TextMesh as child 0.
		GameObject coin = MakePrefab("Coin");
		coin.AddComponent<SpriteRenderer>();
		coin.AddComponent<BoxCollider2D>();
		MakeTextMesh(coin);
		play_screen.m_coin_prefab = coin;
		// Unlike the coin, the collision text prefab carries its TextMesh on the root itself.
		GameObject collision_text = MakePrefab("CollisionText");
		collision_text.AddComponent<TextMesh>();
		collision_text.AddComponent<MeshRenderer>();
		play_screen.m_collision_text_prefab = collision_text;
		// Both coin sounds are active children of the play screen, each with its own AudioSource.
		play_screen.m_good_coin_sound = MakeSound("GoodCoinSound", play);
		play_screen.m_bad_coin_sound = MakeSound("BadCoinSound", play);
		controller.m_play_screen = play;

		// Built like MakeGradedEndScreen but without the background or the Score child under the
		// title.
		GameObject end = Make("EndScreen", module);
		AiMModule003EndScreen end_screen = end.AddComponent<AiMModule003EndScreen>();
		MakeUIText("TitleLabel", end);
		MakeUIText("GradeText", end);
		MakeButton("LeaderboardButton", end, end_screen.ShowLeaderboardScreen);
		MakeButton("ContinueButton", end, end_screen.OnContinueClicked);
		MakeUI("GradeShadeBack", end);
		// grade_id likewise gives each of the five grade lambdas its own value.
		for (int grade = 1; grade <= 5; grade++) {
			int grade_id = grade;
			MakeButton("Grade" + grade + "Button", end, () => end_screen.OnGradeClicked(grade_id));
		}
		controller.m_end_screen = end;
		return module;
	}
}
