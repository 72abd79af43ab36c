/*
 * Runs a play session. A level is prepared, then each round builds the level's shape into the
 * triangle network. The player's answer is checked against the remaining attempts. After the last
 * round, the level percentage decides whether the score table offers the next level. The
 * LevelGenerator and LevelManager singletons hold the current level, rounds, attempts and scores,
 * while this screen drives the triangle network view and the UI controller from button callbacks.
 */
using UnityEngine;

namespace Module032
{
	public class PlayScreen : BaseScreen, TriangleNetworkView.TriangleMarkedListener
	{
		[SerializeField] private GameObject scoreTableGameObject;

		[SerializeField] private GameObject triangleNetwork;

		[SerializeField] private UIController uiController;

		private GameObject m_scoreTable;

		private TriangleNetworkView m_triangleNetworkController;


		#region TriangleMarkedListener
		/// <summary>
		/// The triangle network calls this when the player marks a triangle, so a stale incorrect
		/// message is cleared.
		/// </summary>
		public void OnTriangleMarked()
		{
			uiController.HideIncorrectIfIsShown();
		}
		#endregion

		#region UI functions
		public void OnShowSolutionButtonClicked()
		{
			m_triangleNetworkController.ShowSolution();
			uiController.ShowNextRoundButton();
		}

		public void OnNextLevelButtonClicked()
		{
			LevelGenerator.Level nextLevel = LevelGenerator.Instance.GetNextLevel();
			StartNewLevel(nextLevel, false);
		}

		public void OnPlayAgainButtonClicked()
		{
			StartSameLevel();
		}

		public void OnNextButtonClicked()
		{
			// The round's score is saved before moving on, so the last round is included when the
			// level percentage is computed.
			LevelManager.Instance.SaveScoreForRound();
			if (LevelManager.Instance.HasNextRound())
			{
				LevelManager.Instance.NextRound();
				StartNewRound();
			}
			else
			{
				float percentage = LevelManager.Instance.SaveScoreForLevel();
				// A level result of 75 percent or more enables the next-level button; 74.9 does
				// not.
				ShowResultTable(percentage >= 75);
			}
		}

		public void OnCompleteButtonClicked()
		{
			if (m_triangleNetworkController.IsShapeCorrect())
			{
				uiController.ShowCorrectRound();
				// Locking the network after a correct answer stops further marking until the next
				// round starts.
				m_triangleNetworkController.isClickable = false;
			}
			else
			{
				// A wrong answer uses up an attempt; once none remain, the network is locked and
				// the round is shown as failed.
				LevelManager.Instance.NextAttempt();
				if (LevelManager.Instance.HasNextAttempt())
				{
					uiController.ShowIncorrectAttempt();
				}
				else
				{
					m_triangleNetworkController.isClickable = false;
					uiController.ShowIncorrectRound();
				}
			}
		}
		#endregion

		public void StartSameLevel()
		{
			LevelManager.Instance.ClearCurrentLevelScore();
			PrepareLevel(LevelGenerator.Instance.currentLevel);
		}

		public void StartNewLevel(LevelGenerator.Level level, bool clearScoreTable)
		{
			if (clearScoreTable)
			{
				LevelManager.Instance.ClearScore();
			}
			PrepareLevel(level);
		}

		public void StartNewRound()
		{
			// The view is fetched, wired to this listener and unlocked on every round start, so
			// new level, same level and next round all leave it ready.
			m_triangleNetworkController = triangleNetwork.GetComponent<TriangleNetworkView>();
			m_triangleNetworkController.SetListener(this);
			m_triangleNetworkController.isClickable = true;
			uiController.ShowNormal();
			CreateNewRound();
		}

		protected override void OnBackAction()
		{
			GameController.Instance.ShowStartScreen();
		}

		private void PrepareLevel(LevelGenerator.Level level)
		{
			DestroyResultTableIfExist();
			triangleNetwork.SetActive(true);
			// The level is stored before NewLevel and StartNewRound so that the round's shape is
			// taken from it.
			LevelGenerator.Instance.currentLevel = level;
			LevelManager.Instance.NewLevel();
			StartNewRound();
		}

		private void DestroyResultTableIfExist()
		{
			Destroy(m_scoreTable);
		}

		private void ShowResultTable(bool showNextLevelButton)
		{
			uiController.ShowResultTableUI(showNextLevelButton);
			triangleNetwork.SetActive(false);
			InstantiateScoreTable();
		}

		private void CreateNewRound()
		{
			Shape currentShape = LevelGenerator.Instance.GetLevelData();
			m_triangleNetworkController.Clear();
			CalculateSizeOfTriangleNetwork();
			m_triangleNetworkController.Create(currentShape.requireEvenNetwork);
			m_triangleNetworkController.SetShape(currentShape);
			uiController.SetFractions(currentShape.corresponding, currentShape.draw);
		}

		private void InstantiateScoreTable()
		{
			m_scoreTable = Instantiate(scoreTableGameObject);
			// Parenting keeps the table under this screen; PrepareLevel destroys it again through
			// DestroyResultTableIfExist.
			m_scoreTable.transform.parent = gameObject.transform;
			ScoreTableController scoreTableController = m_scoreTable.GetComponent<ScoreTableController>();
			scoreTableController.SetBounds(RectByPercentage(10, 15, 90, 85));
			scoreTableController.SetValues(LevelManager.Instance.GetScore());
			scoreTableController.Show();
		}

		private void CalculateSizeOfTriangleNetwork()
		{
			// The network spans 10% to 90% of the width and 15% to 80% of the height; on a
			// 1000×600 screen this gives Rect(100, 90, 800, 390).
			float x = GetPercentageFromWidth(10),
					y = GetPercentageFromHeight(15),
					width = GetPercentageFromWidth(80),
					height = GetPercentageFromHeight(65);
			m_triangleNetworkController.bounds = new Rect(x, y, width, height);
		}
	}
}
