/*
 * Tests drive module 12's road game. The player taps a numbered tile ahead of the car, and the
 * computer then answers with its own move. Tiles are found by the text of their TextMesh, and
 * tests set the board controller's fields (current_tile, current_car, randomMove) directly to
 * place the car one move from the finish. The tests cover single-player training, the race board,
 * two players, and which outcomes store scores in UserData.
 */
using System.Linq;
using Module012;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module012Tests : SceneTest
{
	static AiMModule012PlayScreen Play { get { return AiMModule012PlayScreen.GetSingleton(); } }

	static T Board<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

	static GameObject Tile(string board, int value) {
		// A road tile is the parent of a TextMesh showing its value whose grandparent is named
		// "Road", which skips other numbers on the board. First throws when no tile matches.
		return Host.Find(board).GetComponentsInChildren<TextMesh>().First(t => t.text == value.ToString() && t.transform.parent.parent.name == "Road").transform.parent.gameObject;
	}

	static Vector3 Car(string board) { return Host.Find(board).transform.Find("Car").position; }

	/// <summary>Taps the tile of that value and lets the moves (the car's and the computer's) run out.</summary>
	static void Drive(int value) {
		Assert.True(Host.Tap(value.ToString()));
		// Two hundred frames let both the car's move and the computer's reply finish.
		Host.Frames(200);
	}

	static void Open(string mode, string board) {
		Start(12);
		Button(AiMTranslator.Translate(mode));
		Assert.True(Host.Tap(board));
		Host.Frame();
	}

	[Fact]
	public void TrainingOneMovesAheadWithinTwoThenTheComputerAndAPlayerWinOpensTheEndScreen() {
		Open("Hra pre jedného", "Tréning 1");
		Module012_Level1_Controller board = Board<Module012_Level1_Controller>("Level1");
		Drive(5);
		// Tapping 5 from the start is too far, so the car stays on tile 1 and tile 5 turns red.
		Assert.Equal(1, board.current_tile);
		Assert.Equal("module012_road_red", Tile("Level1", 5).GetComponent<SpriteRenderer>().sprite.name);
		Drive(2);
		// After the car reaches 2, the computer adds 1 or 2, leaving 3 or 4.
		Assert.InRange(board.current_tile, 3, 4);
		// Landing on 2 more than a multiple of 3 each turn wins.
		while (board.playing) Drive(Enumerable.Range(board.current_tile + 1, 2).First(v => v % 3 == 2));
		Assert.Equal(20, board.current_tile);
		Assert.True(board.movePanel.activeSelf);
		// A player win stores nothing in slot 1. The end screen's choice of 2 is stored in slot
		// 1001.
		Assert.Equal(0, UserData.GetScore(12, 1));
		Assert.True(Host.Tap("Pokračovať"));
		Assert.True(Active("EndScreen"));
		Button("[m_image_number_2]");
		Button("Continue");
		Assert.Equal(2, UserData.GetScore(12, 1001));
		Assert.True(Active("StartScreen"));
		Button("[m_image_back]");
		Assert.Equal(5, Field<int>(Host.Find("ChooseModuleScreen").GetComponent<AiMChooseModuleScreen>(), "m_category_id"));
	}

	[Fact]
	public void TheComputerOnTheFinishAddsTwentyAndRetryStartsAgain() {
		Open("Hra pre jedného", "Tréning 1");
		Module012_Level1_Controller board = Board<Module012_Level1_Controller>("Level1");
		// With the car set on 16, the player moves to 18, so the computer can reach 20. A computer
		// finish opens the retry panel and stores 20 in slot 1.
		board.current_tile = 16;
		board.current_car = Tile("Level1", 16);
		Drive(18);
		Assert.Equal(20, board.current_tile);
		Assert.True(board.retryPanel.activeSelf);
		Assert.Equal(20, UserData.GetScore(12, 1));
		Assert.True(Host.Tap("Skúsiť znova"));
		Assert.False(board.retryPanel.activeSelf);
		Assert.Equal(1, board.current_tile);
		// Retry returns the car to tile 1's x position.
		Assert.Equal(Tile("Level1", 1).transform.position.x, Car("Level1").x);
		Button("[m_image_back]");
		Assert.True(Active("single_select"));
		Button("[m_image_back]");
		Assert.True(Active("StartScreen"));
	}

	/// <summary>On the race up to 23 + its stretch, the computer, one tile from the finish, reaches it for every length and limit.</summary>
	[Fact]
	public void TheComputerStaysOnTheRaceUpAndFinishesIt() {
		Open("Hra pre jedného", "Závod");
		Play.SetCurrentLevel(11);
		Host.Frames(2);
		Module012_Level4_Controller board = Board<Module012_Level4_Controller>("Level4");
		for (int stretch = 0; stretch < 6; stretch++)
			for (int limit = 2; limit < 5; limit++) {
				// The board picks its stretch (and shows its tiles) on a restart.
				do board.startTile.GetComponent<Module011_RoadTile_Button_4>().Restart(); while (board.infinite_stretch != stretch);
				board.randomMove = limit;
				board.current_tile = 21 + stretch;
				board.current_car = Tile("Level4", 21 + stretch);
				// The car stands on 21 + stretch and moves to 22 + stretch, one short of the
				// finish at 23 + stretch. Each limit from 2 to 4 must still let the computer land
				// exactly on the finish.
				Drive(22 + stretch);
				Assert.Equal(23 + stretch, board.current_tile);
				Assert.True(board.retryPanel.activeSelf);
			}
	}

	[Fact]
	public void TwoPlayersTakeTurnsAndTheOneOnTheFinishIsNamed() {
		Open("Hra pre dvoch", "Tréning 1");
		Module012_Level1_Controller_Multiplayer board = Board<Module012_Level1_Controller_Multiplayer>("Level1M");
		// The players alternate through nine taps (3, 5, …, 19), which leaves the yellow car to
		// move. Its tap on 20 makes Player 2 the winner.
		for (int value = 3; value < 20; value += 2) Drive(value);
		Assert.Equal("yellow_car", board.car.GetComponent<SpriteRenderer>().sprite.name);
		Drive(20);
		Assert.True(board.movePanel.activeSelf);
		Assert.Equal("Player 2 won!", board.reasonText.text);
		Assert.Equal(0, UserData.GetScore(12, 1));
	}
}
