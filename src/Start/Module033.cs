// The start: Module 033 "Logibum" as its scene held it, with the listeners of its uGUI buttons.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the module's start, learn, play and end screens, each with its screen component.
	/// Every screen is stored on the controller in its m_ field.
	/// </summary>
	static GameObject BuildModule033(GameObject root) {
		GameObject module = Make("Module033", root);
		AiMModule033Controller controller = module.AddComponent<AiMModule033Controller>();

		GameObject start = Make("StartScreen", module);
		start.AddComponent<AiMModule033StartScreen>();
		MakeUI("background", start);
		MakeUIText("TitleLabel", start);
		// The learn button opens play screen id 1, and the level buttons are shifted by one:
		// Level1Button passes 2, up to Level4Button, which passes 5.
		MakeButton("LearnButton", start, () => controller.ShowPlayScreen(1));
		for (int level = 1; level <= 4; level++) {
			// level_id is a new local on each pass, so every lambda keeps its own id.
			int level_id = level + 1;
			MakeButton("Level" + level + "Button", start, () => controller.ShowPlayScreen(level_id));
		}
		controller.m_start_screen = start;

		GameObject learn = Make("LearnScreen", module);
		learn.AddComponent<Camera>();
		AiMModule033LearnScreen learn_screen = learn.AddComponent<AiMModule033LearnScreen>();
		learn_screen.m_table_sprite = MakeSprite("Table", learn);
		learn_screen.m_good_mark = MakeSprite("GoodMark", learn);
		learn_screen.m_bad_mark = MakeSprite("BadMark", learn);
		learn_screen.good_sound = MakeSound("GoodSound", learn);
		learn_screen.bad_sound = MakeSound("BadSound", learn);
		learn_screen.fanfare_sound = MakeSound("FanfareSound", learn);
		learn_screen.rules = Make("rules", learn, true);
		// Eight rule tiles are made, each tagged "LogRule" and given a 2D collider. Unity throws
		// on assigning a tag that the project's tag list does not define; the same holds for the
		// Logarithm, Number and Operator tags below.
		for (int rule = 0; rule < 8; rule++) {
			GameObject tile = MakeTextSprite("Rule" + rule, learn_screen.rules);
			tile.tag = "LogRule";
			tile.AddComponent<BoxCollider2D>();
		}
		learn_screen.log_border = MakeSpritePrefab("LogBorder");
		learn_screen.equal = MakeSpritePrefab("Equal");
		learn_screen.equivalence = MakeSpritePrefab("Equivalence");
		// The learn screen's finish canvas gets one listener (continue), while the play screen's
		// gets two (continue and again).
		learn_screen.help_canvas = MakeHelpCanvas(learn, learn_screen.OKButton);
		learn_screen.handle_finish_canvas = MakeFinishCanvas(learn, learn_screen.FinishButtonContinue);
		controller.m_learn_screen = learn;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule033PlayScreen play_screen = play.AddComponent<AiMModule033PlayScreen>();
		play_screen.m_table_sprite = MakeSprite("Table", play);
		// The table sprite gets a text mesh of its own, which stays unnamed.
		MakeTextMesh(play_screen.m_table_sprite);
		play_screen.fanfare_sound = MakeSound("FanfareSound", play);
		play_screen.bomb_tick_sound = MakeSound("BombTickSound", play);
		play_screen.time_arrow = Make("TimeArrow", play, true);
		play_screen.time_bomb = MakeTimeBomb(play, play_screen);
		play_screen.bomb_explosion = Make("BombExplosion", play, true);
		MakeSound("Sound", play_screen.bomb_explosion);
		play_screen.log_prefab = MakePrefab("LogCard");
		play_screen.log_prefab.tag = "Logarithm";
		play_screen.log_prefab.AddComponent<SpriteRenderer>();
		play_screen.log_prefab.AddComponent<BoxCollider2D>();
		MakeSprite("value_border", play_screen.log_prefab);
		// Seven text meshes are made on the log card and renamed, so each can be told apart by
		// name.
		foreach (string name in new[] { "value_text", "value", "a_base", "b_base", "dash_base", "one_value", "dash_value" }) MakeTextMesh(play_screen.log_prefab).name = name;
		play_screen.number_prefab = MakePrefab("NumberCard");
		play_screen.number_prefab.tag = "Number";
		play_screen.number_prefab.AddComponent<SpriteRenderer>();
		play_screen.number_prefab.AddComponent<BoxCollider2D>();
		MakeTextMesh(play_screen.number_prefab).name = "value";
		play_screen.operators = MakePrefab("Operators");
		// Each operator sprite gets the "Operator" tag and a 2D collider.
		foreach (string name in new[] { "plus", "minus", "multi", "div" }) {
			GameObject op = MakeSprite(name, play_screen.operators);
			op.tag = "Operator";
			op.AddComponent<BoxCollider2D>();
		}
		play_screen.help_canvas = MakeHelpCanvas(play, play_screen.OKButton);
		MakeUIText("ScoreText", play_screen.help_canvas);
		// The play screen's help canvas also carries a ScoreText, which the learn screen's does
		// not.
		play_screen.handle_finish_canvas = MakeFinishCanvas(play, play_screen.FinishButtonContinue, play_screen.FinishButtonAgain);
		controller.m_play_screen = play;

		GameObject end = Make("EndScreen", module);
		AiMModule033EndScreen end_screen = end.AddComponent<AiMModule033EndScreen>();
		// The end screen's three listeners are the grade click, continue and leaderboard.
		MakeGradedEndScreen(end, end_screen.OnGradeClicked, end_screen.OnContinueClicked, end_screen.ShowLeaderboardScreen);
		end_screen.hit_button_sound = MakeSound("HitButton", end);
		controller.m_end_screen = end;
		return module;
	}

	/// <summary>
	/// The bomb: its clock, the slot of level 1, the cable slots and operator slots of levels 2–4, the
	/// places the stored solution shows in, and the target's value. Its parts are a fifth of the bomb,
	/// which the code scales five times up.
	/// </summary>
	static GameObject MakeTimeBomb(GameObject play, AiMModule033PlayScreen play_screen) {
		// Every part is placed by MakeBombPart relative to its parent, so the offsets below are in
		// the bomb's own space.
		GameObject bomb = MakeSprite("TimeBomb", play);
		GameObject clock = MakeBombPart("clock", bomb, 0, 0.3f);
		clock.AddComponent<BoxCollider2D>();
		// The clock gets a collider and a check component that points back at the play screen's
		// GameObject.
		clock.AddComponent<AiMModule033CheckResult>().play_screen = play_screen.gameObject;
		MakeBombPart("log_res_border", bomb, 0, -0.2f);
		GameObject cables = Make("cables", bomb, true);
		// With x = 0.3·slot − 0.75, slots 1 to 4 sit at −0.45, −0.15, 0.15 and 0.45: four slots
		// 0.3 apart, centred on the bomb.
		for (int slot = 1; slot <= 4; slot++) MakeBombPart("log_res_border", Make("cable_link_" + slot, cables, true), 0.3f * slot - 0.75f, -0.2f);
		GameObject operator_slots = Make("operators_borders", cables, true);
		// Slots 1 to 3 land at −0.3, 0 and 0.3, each midway between two cable slots and one row
		// lower.
		for (int slot = 1; slot <= 3; slot++) MakeBombPart("operator_border_" + slot, operator_slots, 0.3f * slot - 0.6f, -0.5f);
		Make("comparisons", cables, true);
		GameObject correct = Make("correct_logs", cables);
		GameObject logs = Make("logs_border", correct, true);
		// Slots 0 to 3 repeat the cable slots' x values, −0.45 to 0.45, on a lower row at −0.8.
		for (int slot = 0; slot < 4; slot++) MakeBombPart("log_border", logs, 0.3f * slot - 0.45f, -0.8f);
		GameObject ops = Make("operators_border", correct, true);
		for (int slot = 0; slot < 3; slot++) MakeBombPart("operator_border", ops, 0.3f * slot - 0.3f, -1.0f);
		// This line nests cable_link_result, then help_bg, then a text mesh renamed "value".
		MakeTextMesh(Make("help_bg", Make("cable_link_result", bomb, true), true)).name = "value";
		return bomb;
	}

	/// <summary>
	/// The position is local to parent, and the scale shrinks X and Y to 0.2 while leaving Z at 1.
	/// </summary>
	static GameObject MakeBombPart(string name, GameObject parent, float x, float y) {
		GameObject part = MakeSprite(name, parent);
		part.transform.localPosition = new Vector3(x, y, 0);
		part.transform.localScale = new Vector3(0.2f, 0.2f, 1);
		return part;
	}

	/// <summary>
	/// Sprite prefabs for the learn screen: each is a MakePrefab object with a SpriteRenderer.
	/// </summary>
	static GameObject MakeSpritePrefab(string name) {
		GameObject prefab = MakePrefab(name);
		prefab.AddComponent<SpriteRenderer>();
		return prefab;
	}
}
