// The start: Module 012 "Car Race" as its scene held it: eight boards, each a straight road of numbered tiles.
using System;
using System.Linq;
using Module012;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Car Race module: start and end screens plus a play screen with eight road boards,
	/// four single-player and four multiplayer. It also adds the single and multi select panels
	/// and, on every board, a retry button and a continue button. The label object of every button
	/// made through select is collected for the text controller.
	/// </summary>
	static GameObject BuildModule012(GameObject root) {
		GameObject module = Make("Module012", root);
		AiMModule012Controller controller = module.AddComponent<AiMModule012Controller>();
		controller.m_start_screen = MakeScreen<AiMModule012StartScreen>("StartScreen", module).gameObject;
		controller.m_end_screen = MakeScreen<AiMModule012EndScreen>("EndScreen", module).gameObject;

		GameObject play = MakeUI("PlayScreen", module);
		// The play screen is switched off as soon as it exists, and each board in it starts
		// inactive too.
		play.SetActive(false);
		play.AddComponent<Camera>();
		AiMModule012PlayScreen play_screen = play.AddComponent<AiMModule012PlayScreen>();
		AiMModule012TextController texts = play.AddComponent<AiMModule012TextController>();
		// up20 counts 1..20 and down16 counts 16 down to 1; each board labels its tiles in array
		// order. The same arrays are shared between boards.
		int[] up20 = Enumerable.Range(1, 20).ToArray(), down16 = Enumerable.Range(1, 16).Reverse().ToArray();
		int[] up28 = Enumerable.Range(1, 28).ToArray(), down22 = Enumerable.Range(1, 22).Reverse().ToArray();
		play_screen.Level1 = MakeRoadBoard<Module012_Level1_Controller, Module011_RoadTile_Button>("Level1", play, up20, 0);
		play_screen.Level2 = MakeRoadBoard<Module012_Level2_Controller, Module011_RoadTile_Button_2>("Level2", play, down16, 0);
		// The −6 makes the first six tiles of down22, labelled 22 down to 17, this board's
		// infinite_tiles.
		play_screen.Level3 = MakeRoadBoard<Module012_Level3_Controller, Module011_RoadTile_Button_3>("Level3", play, down22, -6);
		// The 5 makes the last five tiles of up28, labelled 24 to 28, the infinite_tiles, and the
		// tile labelled 23 becomes min_tile.
		play_screen.Level4 = MakeRoadBoard<Module012_Level4_Controller, Module011_RoadTile_Button_4>("Level4", play, up28, 5);
		play_screen.Level1M = MakeRoadBoard<Module012_Level1_Controller_Multiplayer, Module011_RoadTile_Button_Multiplayer>("Level1M", play, up20, 0);
		play_screen.Level2M = MakeRoadBoard<Module012_Level2_Controller_Multiplayer, Module011_RoadTile_Button_2_Multiplayer>("Level2M", play, down16, 0);
		// Level3_multi uses the Level6 controller on the same up28/5 road as Level4, and
		// Level4_multi uses Level5 on the down22/−6 road of Level3.
		play_screen.Level3_multi = MakeRoadBoard<Module012_Level6_Controller, Module011_RoadTile_Button_6>("Level3_multi", play, up28, 5);
		play_screen.Level4_multi = MakeRoadBoard<Module012_Level5_Controller, Module011_RoadTile_Button_5>("Level4_multi", play, down22, -6);

		play_screen.single_select = MakeUI("single_select", play);
		play_screen.multi_select = MakeUI("multi_select", play);
		// labels gathers, in creation order, the label object of each button that select makes; it
		// becomes texts.texts below.
		var labels = new System.Collections.Generic.List<GameObject>();
		Action<GameObject, string, UnityAction> select = (panel, label, action) => {
			Button button = MakeButton(label, panel, action);
			// The code takes the button's first child to be its label and writes the label string
			// into its Text.
			button.transform.GetChild(0).GetComponent<Text>().text = label;
			labels.Add(button.transform.GetChild(0).gameObject);
		};
		select(play_screen.single_select, "Tréning 1", () => play_screen.SetCurrentLevel(1));
		select(play_screen.single_select, "Tréning 2", () => play_screen.SetCurrentLevel(2));
		select(play_screen.single_select, "Závod", play_screen.SetZavod);
		select(play_screen.multi_select, "Tréning 1", () => play_screen.SetCurrentLevel(3));
		select(play_screen.multi_select, "Tréning 2", () => play_screen.SetCurrentLevel(4));
		select(play_screen.multi_select, "Závod", play_screen.SetZavodMulti);
		foreach (GameObject board in new[] { play_screen.Level1, play_screen.Level2, play_screen.Level3, play_screen.Level4, play_screen.Level1M, play_screen.Level2M, play_screen.Level3_multi, play_screen.Level4_multi }) {
			// The first MonoBehaviour on the board is taken as its controller. Its startTile,
			// retryPanel and movePanel are read by field name, so each of the eight controller
			// types must declare them.
			Component board_controller = board.GetComponents<MonoBehaviour>()[0];
			// The start tile's first MonoBehaviour is looked up once here and captured by the
			// retry lambda.
			Component start = Field<GameObject>(board_controller, "startTile").GetComponents<MonoBehaviour>()[0];
			// Restart is found by name on the tile's runtime type at click time and called with no
			// arguments. GetMethod(string) sees only public methods, and if none is found Invoke
			// on null throws.
			select(Field<GameObject>(board_controller, "retryPanel"), "Skúsiť znova", () => start.GetType().GetMethod("Restart").Invoke(start, null));
			select(Field<GameObject>(board_controller, "movePanel"), "Pokračovať", controller.ShowEndScreen);
		}
		texts.texts = labels.ToArray();
		// origins is sized to match texts, one slot per label, and its entries are left null.
		texts.origins = new string[labels.Count];
		controller.m_play_screen = play;
		return module;
	}

	/// <summary>
	/// A board and its road: tiles with the values in driving order, each one's next the one after. infinite
	/// &lt; 0 makes the first −infinite tiles the board's infinite_tiles (a countdown race's start); &gt; 0 the
	/// last ones, after min_tile (a race up to its finish).
	/// </summary>
	static GameObject MakeRoadBoard<TBoard, TTile>(string name, GameObject play, int[] values, int infinite) where TBoard : Component where TTile : Component {
		GameObject board = MakeUI(name, play);
		board.SetActive(false);
		TBoard controller = board.AddComponent<TBoard>();
		GameObject road = Make("Road", board, true);
		GameObject[] tiles = new GameObject[values.Length];
		for (int i = 0; i < values.Length; i++) {
			tiles[i] = MakeSprite("Tile", road);
			// The road is laid out 11 tiles a row, 1.1 apart from x −5.5, with rows 1.5 lower from
			// y 2.5. For i = 12: column 12 % 11 = 1 gives x −4.4, and row 12 / 11 = 1 (integer
			// division) gives y 1.0.
			tiles[i].transform.position = new Vector3(-5.5f + i % 11 * 1.1f, 2.5f - i / 11 * 1.5f, 0);
			tiles[i].GetComponent<SpriteRenderer>().sprite = Host.Placeholder<Sprite>("module012_road_normal");
			tiles[i].AddComponent<BoxCollider2D>();
			TTile tile = tiles[i].AddComponent<TTile>();
			GameObject label = MakeTextMesh(tiles[i]);
			label.GetComponent<TextMesh>().text = values[i].ToString();
			// The tile's "value" field receives the TextMesh that shows the number, not the number
			// itself.
			SetField(tile, "value", label.GetComponent<TextMesh>());
			// level3 and level4 are set only on tile types that declare them, and both receive the
			// board.
			TrySetField(tile, "level3", board);
			TrySetField(tile, "level4", board);
			if (typeof(TTile).GetField("trophy") != null) SetField(tile, "trophy", Make("Trophy", tiles[i]).AddComponent<SpriteRenderer>().gameObject); // off until its board shows it
		}
		// Each tile's next is the following tile, so 20 tiles get 19 links and the last tile's
		// next stays unset.
		for (int i = 0; i + 1 < values.Length; i++) SetField(tiles[i].GetComponent<TTile>(), "next", tiles[i + 1]);
		GameObject car = MakeSprite("Car", board);
		// The car sits over the first tile, with z −1 putting it in front of the tiles at z 0.
		car.transform.position = new Vector3(tiles[0].transform.position.x, tiles[0].transform.position.y, -1);
		SetField(controller, "car", car);
		foreach (string sprite in new[] { "normal_road", "red_road", "normal_left", "normal_right", "red_left", "red_right" }) {
			string[] part = sprite.Split('_');
			// The field name is split on '_' to build the placeholder key. "normal_road" gives
			// part[1] "road" and so "module012_road_normal", while "red_left" gives
			// "module012_turn_left_red".
			SetField(controller, sprite, Host.Placeholder<Sprite>(part[1] == "road" ? "module012_road_" + part[0] : "module012_turn_" + part[1] + "_" + part[0]));
		}
		TrySetField(controller, "win_road", Host.Placeholder<Sprite>("module012_road_win"));
		GameObject texts = Make("Texts", board, true);
		// The six TextMeshes are renamed so the Find calls below can look them up by name.
		foreach (string text in new[] { "Header_text", "Turn_Text", "Player_Text", "Computer_Text", "Info_text", "Move_Text" }) MakeTextMesh(texts).name = text;
		SetField(controller, "PlayerText", texts.transform.Find("Player_Text").gameObject);
		SetField(controller, "ComputerText", texts.transform.Find("Computer_Text").gameObject);
		TrySetField(controller, "moveText", texts.transform.Find("Move_Text").gameObject);
		SetField(controller, "startTile", tiles[0]);
		GameObject retry = MakeUI("retryPanel", board), move = MakeUI("movePanel", board);
		SetField(controller, "retryPanel", retry);
		SetField(controller, "movePanel", move);
		TrySetField(controller, "reasonText", MakeUIText("reasonText", move));
		// For a negative value, the first −infinite tiles are the board's infinite_tiles.
		if (infinite < 0) SetField(controller, "infinite_tiles", tiles.Take(-infinite).ToArray());
		if (infinite > 0) {
			SetField(controller, "infinite_tiles", tiles.Skip(values.Length - infinite).ToArray());
			// min_tile is the tile just before the infinite run. With 28 values and infinite 5,
			// that is index 22, labelled 23.
			GameObject min_tile = tiles[values.Length - infinite - 1];
			SetField(controller, "min_tile", min_tile);
			// The min tile must have a Trophy child, which exists only when TTile declares a
			// public trophy field. Otherwise Find returns null and .gameObject throws.
			SetField(controller, "min_trophy", min_tile.transform.Find("Trophy").gameObject);
		}
		return board;
	}

	/// <summary>Sets the serialized field when the type has it; the boards' controllers differ in theirs.</summary>
	static void TrySetField(object target, string name, object value) {
		// GetField(string) finds only public fields of the runtime type, so a non-public field is
		// skipped like a missing one.
		if (target.GetType().GetField(name) != null) SetField(target, name, value);
	}

	/// <summary>
	/// Reads a public field by name and casts it to T. A missing field makes GetValue run on null
	/// and throw, and a field of another type throws InvalidCastException.
	/// </summary>
	static T Field<T>(object target, string name) { return (T) target.GetType().GetField(name).GetValue(target); }
}
