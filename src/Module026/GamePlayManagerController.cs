/*
 * Runs a two-player symmetry game on a square grid of point objects registered through
 * SetListOfPoints and SetPoint. Each click is routed by the move state: FirstPoint expects a start
 * point or the mirror point of the last pair, SecondPoint expects a free point within two cells
 * and then passes the turn, and NullPoint lets the next player pick which of the two points is the
 * pivot. Reflecting the other point through the pivot gives the next target, and if that target is
 * off the board or already used, the game ends. Scores are kept on AiMModule026Controller, prompts
 * go through PlayersScoreController, and EndGame resets all of this state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module026
{
	public class GamePlayManagerController : MonoBehaviour
	{
		#region FIELDS
		public GameObject ScorePlayer1GO;
		public GameObject ScorePlayer2GO;
		public GameObject FirstShadowImage;
		/// <summary>
		/// Side length of the square board in points; IsEndOfGame treats indices 0 to numberOfLines
		/// - 1 as on the board.
		/// </summary>
		public int numberOfLines;
		public GameObject EndPanel;
		public GameObject GridGO;
		private GameObject grid;
		/// <summary>
		/// Point objects indexed [row, column] from zero. The table is sized by SetListOfPoints and
		/// filled by SetPoint as the grid's lines cross, so a slot stays null until its point is
		/// created.
		/// </summary>
		private GameObject[,] PointsGO;
		private bool badMove;
		/// <summary>
		/// Row 0 holds the first point of the current pair and row 1 the other point, each as (y,
		/// x). Once the pivot is chosen, row 1 holds the non-pivot point.
		/// </summary>
		private int[,] symetryList = new int[2, 2];
		/// <summary>
		/// The pivot (y, x) chosen in DoNullMove; the next target is this point reflected away from
		/// symetryList row 1.
		/// </summary>
		private int[,] selectedSymetry = new int[1, 2];
		/// <summary>
		/// Cell of the red point left by a wrong click; ResetBadMove turns it back into a plain
		/// point.
		/// </summary>
		private int[,] badMoveCoordinates = new int[,] { { -1, -1 } };
		/// <summary>
		/// True until the first click, which places the opening point without any symmetry check.
		/// </summary>
		private bool startGame = true;
		private Move move = Move.FirstPoint;
		/// <summary>
		/// Whose turn it is; starts as FirstPlayer, the enum's default, and is flipped in
		/// DoSecondMove.
		/// </summary>
		private Player player;
		#endregion

		#region ENUMS
		private enum Move
		{
			SecondPoint,
			FirstPoint,
			NullPoint
		}

		private enum Player
		{
			FirstPlayer,
			SecondPlayer
		}
		#endregion

		#region GETTERS/SETTERS

		public GameObject Grid
		{
			get
			{
				return grid;
			}
		}
		#endregion

		//inicializacja
		void OnEnable()
		{
			CreateGrid();
			SetShadow();
		}

		public void Retry()
		{
			CreateGrid();
			SetShadow();
		}

		private void SetShadow()
		{
			// Makes the overlay image a square whose side equals the screen height.
			FirstShadowImage.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height, Screen.height);
		}

		/// <summary>
		/// Allocates an empty point table and drops any points registered earlier. GridController
		/// calls this before it instantiates the lines that fill the table.
		/// </summary>
		public void SetListOfPoints(int vertical, int horizontal)
		{
			PointsGO = new GameObject[vertical, horizontal];
		}

		public void SetPoint(int y, int x, GameObject point)
		{
			PointsGO[y, x] = point;
		}

		/// <summary>
		/// Tells whether a point object is already registered for this cell, so crossing lines
		/// don't create a second point there.
		/// </summary>
		public bool IsPointExist(int y, int x)
		{
			if (PointsGO[y, x] == null)
				return false;
			return true;
		}

		public void Click(int y, int x)
		{
			// While the intro overlay is shown, only a click on the central cells (rows and
			// columns 3 to 5) hides it, and that same click is then played as a move. Any other
			// click is ignored while the overlay or the end panel is visible.
			if (FirstShadowImage.activeSelf && y > 2 && y < 6 && x > 2 && x < 6)
			{
				FirstShadowImage.SetActive(false);
			}
			else
			{
				if (FirstShadowImage.activeSelf || EndPanel.activeSelf)
					return;
			}

			if (move == Move.NullPoint)
			{
				DoNullMove(y, x);
			}
			else if (move == Move.FirstPoint)
			{
				DoFirstMove(y, x, false);
			}
			else
			{
				DoSecondMove(y, x);
			}
		}

		//reset punktów, skończenie ruchu i zliczenie punktów
		private void DoNullMove(int y, int x)
		{
			// Clicking the pair's first point makes it the pivot. Row 1 already holds the other
			// point, so no swap is needed. Clicks on any other cell do nothing.
			if (IsFirstSymetry(y, x))
			{
				selectedSymetry[0, 0] = y;
				selectedSymetry[0, 1] = x;
				SetSymetryList(0, y, x);
				PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Green);

				// When this returns true, IsEndOfGame has already paid out the other player's
				// points.
				if (IsEndOfGame())
				{
					ShowWinner();
				}
				else
				{
					PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
					player.ChangeText(0, false);
					move = Move.FirstPoint;
				}
			}
			else if (IsSecondSymetry(y, x))
			{
				selectedSymetry[0, 0] = y;
				selectedSymetry[0, 1] = x;
				// The second point becomes the pivot, so the first point is copied into row 1 as
				// the point to reflect. Example: with first (4,4) and second (5,6), this choice
				// gives target (6,8), while choosing (4,4) would give (3,2).
				SetSymetryList(1, symetryList[0, 0], symetryList[0, 1]);
				PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Green);
				if (IsEndOfGame())
				{
					PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
					player.ChangeText(0, true);
					ShowWinner();
				}
				else
				{
					PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
					player.ChangeText(0, false);
					move = Move.FirstPoint;
				}
			}
		}

		//metoda wykonywana po 1 ruchu
		private void DoFirstMove(int y, int x, bool auto)
		{
			//uruchomienie gry
			if (startGame)
			{
				// The opening point of the game becomes the first point of the first pair.
				PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Yellow);
				SetSymetryList(0, y, x);
				move = Move.SecondPoint;
				PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
				player.ChangeText(1, false);
				startGame = false;
			}
            //punkty z symetrią + mały reset
			else if (IsSymetry(y, x) && PointsGO[y, x].GetComponent<PointController>().PointState == PointController.States.Point)
			{
				// The click hit the target cell and that cell is still free. Points are added only
				// for a manual find. They are added before ResetBadMove, so a find that follows a
				// wrong click earns 3 instead of 5.
				if (!auto)
				{
					//naliczenie punktów
					AddScore(this.player);
                }
                //reset złych ruchow
                if (badMove)
				{
					ResetBadMove();
				}

				// Both points of the finished reflection turn blue, so they are no longer plain
				// points and can't be picked again. The found point starts the next pair.
				PointsGO[symetryList[1, 0], symetryList[1, 1]].GetComponent<PointController>().SetPointState(PointController.States.Blue);
				PointsGO[selectedSymetry[0, 0], selectedSymetry[0, 1]].GetComponent<PointController>().SetPointState(PointController.States.Blue);
				SetSymetryList(0, y, x);
				if (this.player == Player.FirstPlayer)
				{
					PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Yellow);
				}
				else
				{
					PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Orange);
				}

				PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
				player.ChangeText(1, false);
				move = Move.SecondPoint;
			}
			//punkty z złym ruchem + reset złego ruchu przed nim
			else if (badMove)
			{
				// A second wrong click plays the target for the player with auto set. No points
				// are added, and the red cell is reset along the way.
				SetSymetryPoint();
			}
			//złe ruchy
			else if (PointsGO[y, x].GetComponent<PointController>().PointState == PointController.States.Point)
			{
				// A first wrong click on a free cell is remembered and shown in red. Clicks on
				// cells that are already coloured do nothing.
				badMoveCoordinates[0, 0] = y;
				badMoveCoordinates[0, 1] = x;
				badMove = true;
				PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
				player.ChangeText(3, false);
				PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Red);
			}
		}

		//drugi ruch i przypisanie koloru + zmiana gracza
		private void DoSecondMove(int y, int x)
		{
			// The second point must be free and at most two rows and two columns away from the
			// first point; otherwise the click is ignored.
			if (IsInArea(y, x))
			{
				PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();

				// After the pair is placed the turn passes to the other player, who then chooses
				// the pivot and has to find the mirror point.
				SetSymetryList(1, y, x);
				if (this.player == Player.FirstPlayer)
				{
					PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Yellow);
					this.player = Player.SecondPlayer;
					player.ChangePlayer();
				}
				else
				{
					PointsGO[y, x].GetComponent<PointController>().SetPointState(PointController.States.Orange);
					this.player = Player.FirstPlayer;
					player.ChangePlayer();
				}

				PlayersScoreController player2 = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
				player2.ChangeText(2, false);
				move = Move.NullPoint;
			}
		}

		private bool IsFirstSymetry(int y, int x)
		{
			if (y == symetryList[0, 0] && x == symetryList[0, 1])
				return true;
			return false;
		}

		private bool IsSecondSymetry(int y, int x)
		{
			if (y == symetryList[1, 0] && x == symetryList[1, 1])
				return true;
			return false;
		}

		private bool IsInArea(int y, int x)
		{
			if (PointsGO[y, x].GetComponent<PointController>().PointState == PointController.States.Point)
			{
				int _y = symetryList[0, 0] - y;
				int _x = symetryList[0, 1] - x;
				// Example: a first point at (4,4) accepts any free cell from (2,2) to (6,6). The
				// first point itself is already coloured, so it never qualifies.
				if ((_y <= 2 && _y >= -2) && (_x <= 2 && _x >= -2))
					return true;
			}
			return false;
		}

		private void SetSymetryList(int index, int y, int x)
		{
			symetryList[index, 0] = y;
			symetryList[index, 1] = x;
		}

		/// <summary>
		/// The target is pivot + (pivot − other), so a click matches when its offset from the pivot
		/// equals the pivot's offset from the other point.
		/// </summary>
		private bool IsSymetry(int y, int x)
		{
			int deltaY = selectedSymetry[0, 0] - symetryList[1, 0];
			int deltaX = selectedSymetry[0, 1] - symetryList[1, 1];
			if (y - selectedSymetry[0, 0] == deltaY && x - selectedSymetry[0, 1] == deltaX)
				return true;
			else
				return false;
		}

		private void SetSymetryPoint()
		{
			int deltaY = selectedSymetry[0, 0] - symetryList[1, 0];
			int deltaX = selectedSymetry[0, 1] - symetryList[1, 1];
			// Plays the reflected cell as if it had been clicked; IsEndOfGame has already checked
			// that this cell is on the board and free.
			DoFirstMove(deltaY + selectedSymetry[0, 0], deltaX + selectedSymetry[0, 1], true);
		}

		private void ResetBadMove()
		{
			badMove = false;
			PointsGO[badMoveCoordinates[0, 0], badMoveCoordinates[0, 1]].GetComponent<PointController>().SetPointState(PointController.States.Point);
		}

		private void AddScore(Player p)
		{
			AiMModule026Controller aim = GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>();
			if (p == Player.FirstPlayer)
			{
				// A find that follows a wrong click is worth 3, otherwise 5.
				if (badMove)
					aim.Score1 += 3;
				else
					aim.Score1 += 5;
				ScorePlayer1GO.GetComponent<Text>().text = aim.Score1.ToString();
			}
			else
			{
				if (badMove)
					aim.Score2 += 3;
				else
					aim.Score2 += 5;
				ScorePlayer2GO.GetComponent<Text>().text = aim.Score2.ToString();
			}
		}

		private bool IsEndOfGame()
		{
			int deltaY = selectedSymetry[0, 0] - symetryList[1, 0];
			int deltaX = selectedSymetry[0, 1] - symetryList[1, 1];
			// Same reflection as IsSymetry, here turned into the target's coordinates.
			int y = deltaY + selectedSymetry[0, 0];
			int x = deltaX + selectedSymetry[0, 1];

			//wyjście poza planszę
			if (y >= numberOfLines || x >= numberOfLines || y < 0 || x < 0)
			{
				// this.player already refers to the next player, so the player who placed the pair
				// gets the award. No wrong click can be pending once a pair is placed, so this is
				// three awards of 5, 15 points in all.
				for (int i = 0; i < 3; i++)
				{
					if (this.player == Player.FirstPlayer)
					{
						AddScore(Player.SecondPlayer);
					}
					else
					{
						AddScore(Player.FirstPlayer);
					}
				}
				return true;
			}
			//wyjście poza symetrię czyli wpadnięcie pomiędzy 1 a 2 punkt lub punkt został ruszony
			else if (PointsGO[y, x].GetComponent<PointController>().PointState != PointController.States.Point)
			{
				// A target that is not a plain point ends the game with the same award. This
				// includes a coloured cell or one of the pair's own points.
				for (int i = 0; i < 3; i++)
				{
					if (this.player == Player.FirstPlayer)
					{
						AddScore(Player.SecondPlayer);
					}
					else
					{
						AddScore(Player.FirstPlayer);
					}
				}
				return true;
			}
			return false;
		}

		//utwórz siatkę
		public void CreateGrid()
		{
			// The new grid is parented under PlayScreenGO. Its GridController then sizes PointsGO,
			// and its lines create the points.
			grid = Instantiate(GridGO);
			grid.transform.parent = GameObject.Find("PlayScreenGO").transform;
		}

		//zniszcz siatkę
		private void DestroyGrid()
		{
			Destroy(grid);
			grid = null;
			// With the table cleared, a new grid has to allocate one again before clicks can reach
			// any points.
			PointsGO = null;
		}

		//końcowe ustawienia przy zakończeniu rozgrywki
		public void EndGame()
		{
			// Resets scores, move state, pair data and turn, and shows the overlay again, so the
			// next grid starts a fresh game.
			AiMModule026Controller aim = GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>();
			DestroyGrid();
			FirstShadowImage.SetActive(true);
			ScorePlayer1GO.GetComponent<Text>().text = "0";
			ScorePlayer2GO.GetComponent<Text>().text = "0";
			aim.Score1 = 0;
			aim.Score2 = 0;
			move = Move.FirstPoint;
			symetryList = new int[2, 2];
			selectedSymetry = new int[1, 2];
			startGame = true;
			badMove = false;
			// Reset is called only when the canvas is found, so EndGame still completes without
			// it.
			if (GameObject.Find("PlayScreenCanvasGO") != null)
			{
				PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
				player.Reset();
			}
			if (this.player == Player.SecondPlayer)
			{
				this.player = Player.FirstPlayer;
			}
		}

		private void ShowWinner()
		{
			AiMModule026Controller aim = GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>();
			PlayersScoreController player = GameObject.Find("PlayScreenCanvasGO").GetComponent<PlayersScoreController>();
			// Before the result is shown, the score display's turn is switched to the leader; a
			// tie ends on Player2.
			if (aim.Score1 > aim.Score2)
			{
				if (player.turn == PlayersScoreController.Player.Player2)
					player.ChangePlayer();
			}
			else if (player.turn == PlayersScoreController.Player.Player1)
			{
				player.ChangePlayer();
			}
			player.ChangeText(4, false);
			EndPanel.SetActive(true);
		}
	}
}
