/*
 * Runs the play screen. StartLevel gets the next round from LevelManager and builds the main
 * equation table. In levels with a solutions table, it also builds a second table of the solutions
 * found so far and draws an add-solution button in OnGUI. OnCofirmResult scores the round.
 * OnNextLevelButtonClicked moves to the next round, to the summary, or to the next level after the
 * summary. The countdown runs as a chain of one-second timers that is stopped through
 * m_countdownCoroutine. The equation values and the three table GameObjects are shared state that
 * these methods create, hide and destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using Shared021_025;

namespace Module023 {

	public class PlayScreen : BaseScreen {
		
		[SerializeField] private Texture2D addSolutionImage;
		[SerializeField] private GameObject resultTableViewGameObject;
		[SerializeField] private GameObject tableViewGameObject;
		[SerializeField] private Text countdownText;
		[SerializeField] private Button confirmResultButton;
		[SerializeField] private Button nextLevelButton;
		[SerializeField] private GameObject countdownPanel;
		[SerializeField] private GameObject solutionRoundTextPanel;
		[SerializeField] private Canvas infoScreenCanvas;

		public GUIStyle addSolutionButtonStyle = new GUIStyle ();

		/// <summary>
		/// Read by OnGUI to decide whether the add-solution button is drawn.
		/// </summary>
		private bool m_showAddSolutionButton = false;
		/// <summary>
		/// Holds the currently pending timer step; null means no countdown is running.
		/// </summary>
		private IEnumerator m_countdownCoroutine;

		EquationValues m_equationValues;
		EquationValues m_solutionEquationValues;
		GameObject m_scoreTableView;
		GameObject m_equationTableView;
		GameObject m_solutionsTableView;

		public void StartLevel() {
			confirmResultButton.gameObject.SetActive(true);
			nextLevelButton.gameObject.SetActive (false);
			solutionRoundTextPanel.gameObject.SetActive (false);
			countdownPanel.gameObject.SetActive(true);
			TextController textController = confirmResultButton.GetComponentInChildren<TextController>();
			// The confirm button label depends on the level kind: "ALL_SOLUTIONS" in
			// solution-collecting levels, "COMPLETE" otherwise.
			textController.TranslateID = LevelManager.Instance.ConstainsTableWithSolustions() ? "ALL_SOLUTIONS" : "COMPLETE";
			m_showAddSolutionButton = false;
			HideInfoScreen ();
			m_equationValues = LevelManager.Instance.GenerateNextRound ();
			InstantiateMainTable (m_equationValues);
			if (LevelManager.Instance.ConstainsTableWithSolustions ()) {
				// The copy starts with no assignments, so InstantiateSolutionsTable builds nothing
				// until the first solution is added.
				m_solutionEquationValues = m_equationValues.CopyWithoutAssignments();
				InstantiateSolutionsTable (m_solutionEquationValues);
				m_showAddSolutionButton = true;
				// In solution levels a running countdown carries on across rounds; otherwise the
				// countdown is restarted each round.
				if(m_countdownCoroutine == null) {
					StartNewCountdown();
				}
			} else {
				DeleteCountdown();
				StartNewCountdown();
			}
		}
		
		/// <summary>
		/// After a summary, the result table is removed and the next level starts. If the level is
		/// complete, the summary is shown. Otherwise both equation tables are removed and the next
		/// round starts.
		/// </summary>
		public void OnNextLevelButtonClicked() {
			if(m_scoreTableView != null) {
				Destroy(m_scoreTableView);
				m_scoreTableView = null;
				LevelManager.Instance.SetNextLevel ();
				StartLevel();
			} else if (LevelManager.Instance.IsLevelComplete()) {
				ShowSummary ();
			} else {
				Destroy(m_equationTableView);
				Destroy(m_solutionsTableView);
				m_equationTableView = null;
				m_solutionsTableView = null;
				StartLevel();
			}
		}

		
		public void ShowSummary() {
			Destroy(m_equationTableView);
			Destroy(m_solutionsTableView);
			m_equationTableView = null;
			m_solutionsTableView = null;
			solutionRoundTextPanel.SetActive (false);
			m_showAddSolutionButton = false;
			InstantiateResultTable (LevelManager.Instance.scoreTable);
			countdownPanel.SetActive (false);
			DeleteCountdown ();
			if (!LevelManager.Instance.HasNextLevel ()) {
				nextLevelButton.gameObject.SetActive(false);
				confirmResultButton.gameObject.SetActive(false);
			}
		}

		public void OnCofirmResult() {
			nextLevelButton.gameObject.SetActive(true);
			confirmResultButton.gameObject.SetActive(false);
			bool added = false;
			if (LevelManager.Instance.ConstainsTableWithSolustions ()) {
				// Solutions not yet found: for example, 3 in total and 2 stored gives 1 missing.
				int missingSolutions = m_equationValues.GetAllSolutions() - m_solutionEquationValues.valueAssignments.Count;
				int allSolutionCount = m_equationValues.GetAllSolutions();
				int rowsWithDefaultValues = m_solutionEquationValues.valueAssignments.Count;
				int roundScore = 0;
				// The base score depends on the total number of solutions and how many were found.
				// For example, with 2 solutions both found, the score is 4; with 3 solutions and 2
				// found, it is 2. wrongAttempts is then subtracted and the result is clamped at 0,
				// so 4 with one wrong attempt gives 3.
				if(allSolutionCount == 4) {
					roundScore = m_solutionEquationValues.valueAssignments.Count;
				}
				if(allSolutionCount == 3) {
					if(rowsWithDefaultValues == 1) {
						roundScore = 1;
					}
					if(rowsWithDefaultValues == 2) {
						roundScore = 2;
					}
					if(rowsWithDefaultValues == 3) {
						roundScore = 4;
					}
				}
				if (allSolutionCount == 2) {
					if(rowsWithDefaultValues == 1) {
						roundScore = 2;
					}
					if(rowsWithDefaultValues == 2) {
						roundScore = 4;
					}
				}
				if(allSolutionCount == 1 && rowsWithDefaultValues == 1) {
					roundScore = 4;
				}
				int solutionScore = roundScore - LevelManager.Instance.wrongAttempts;
				solutionScore = solutionScore < 0 ? 0 : solutionScore;
				LevelManager.Instance.AddScore(solutionScore);
				// added is still false on this path.
				LevelManager.Instance.RoundComplete (added, false);
				solutionRoundTextPanel.gameObject.SetActive (true);
				Text solutionRoundText = solutionRoundTextPanel.GetComponentInChildren<Text>();
				// The message key is chosen by the missing count: 0, 1, 2–4, or 5 and more. Each
				// text is formatted with the count.
				if (missingSolutions == 0) {
					solutionRoundText.text = AiMTranslator.Translate ("FOUND_ALL");
				} else if (missingSolutions == 1) {
					solutionRoundText.text = string.Format (AiMTranslator.Translate ("MISSING_SOLUTIONS_1"), missingSolutions);
				} else if(missingSolutions == 2 || missingSolutions == 3 || missingSolutions == 4) {
					solutionRoundText.text = string.Format (AiMTranslator.Translate ("MISSING_SOLUTIONS_234"), missingSolutions);
				} else {
					solutionRoundText.text = string.Format (AiMTranslator.Translate ("MISSING_SOLUTIONS_5X"), missingSolutions);
				}
				countdownPanel.gameObject.SetActive(false);
				DeleteCountdown ();
			} else {
				// In table levels the round is won only if every row of the main table matches the
				// equation.
				added = m_equationTableView.GetComponent<EquationTableView>().EvaluateEquation();
				LevelManager.Instance.RoundComplete (added, true);
				DeleteCountdown();
			}
		}
		
		public void AddSolution() {
			// A duplicate assignment returns early, so it neither adds a solution nor counts as a
			// wrong attempt.
			string[] newAssignment = m_equationTableView.GetComponent<EquationTableView>().GetValueAssignmentFromFirstRow();
				if(m_solutionEquationValues.ContainsAssignment(newAssignment)) {
					return;
				}

			Destroy (m_solutionsTableView);
			// Evaluates the main table and marks its rows for one second. On success the
			// assignment is stored; on failure wrongAttempts grows, which lowers the score at
			// confirm. The solutions table is then rebuilt from the updated values.
			bool added = m_equationTableView.GetComponent<EquationTableView> ().EvaluateEquation (true);
			if (added) {
				m_solutionEquationValues.AddValueAssignments(newAssignment);
			} else {
				LevelManager.Instance.wrongAttempts ++;
			}
			InstantiateSolutionsTable (m_solutionEquationValues);
		}

		protected override void OnBackAction() {
			GameController.Instance.ShowStartScreen ();
		}

		protected override bool IsInfoButtonVisible () {
			return LevelManager.Instance.HasHelperText();
		}

		/// <summary>
		/// Hides the main canvas and every existing table. Setting shouldShowCanvas to false also
		/// stops OnGUI from drawing the add-solution button.
		/// </summary>
		public override void ShowInfoScreen () {
			infoScreenCanvas.gameObject.SetActive (true);
			mainCanvas.gameObject.SetActive (false);
			shouldShowCanvas = false;
			if (m_scoreTableView != null) {
				m_scoreTableView.gameObject.SetActive(false);
			} 
			if (m_equationTableView != null) {
				m_equationTableView.gameObject.SetActive(false);
			} 
			if (m_solutionsTableView != null) {
				m_solutionsTableView.gameObject.SetActive(false);
			} 
		}

		public void HideInfoScreen () {
			infoScreenCanvas.gameObject.SetActive (false);
			mainCanvas.gameObject.SetActive (true);
			shouldShowCanvas = true;
			if (m_scoreTableView != null) {
				m_scoreTableView.gameObject.SetActive(true);
			} 
			if (m_equationTableView != null) {
				m_equationTableView.gameObject.SetActive(true);
			} 
			if (m_solutionsTableView != null) {
				m_solutionsTableView.gameObject.SetActive(true);
			} 
		}
		
		protected override void OnGUI() {
			base.OnGUI();
			if(!CoreHelper.CanPerformUpdateAction() || !shouldShowCanvas) {
				return;
			}
			if(m_showAddSolutionButton) {
				// The button spans 87.5% to 97.5% of the width and 15% to 45% of the height, to
				// the right of the narrowed main table.
				float x = GetPercentageFromWidth(87.5f);
				float y = GetPercentageFromHeight(15);
				float width = GetPercentageFromWidth(10);
				float height= GetPercentageFromHeight(30);
				AiMCore.GetSingleton().m_empty_button_style.alignment = TextAnchor.MiddleCenter;
				if (GUI.Button (new Rect (x, y, width, height), addSolutionImage, addSolutionButtonStyle)) {
					AddSolution();
				}
			}
		}

		/// <summary>
		/// Destroys the tables and stops the countdown so that nothing outlives the screen.
		/// </summary>
		private void OnDisable() {
			Destroy(m_equationTableView);
			Destroy(m_scoreTableView);
			Destroy(m_solutionsTableView);
			DeleteCountdown ();
		}

		/// <summary>
		/// Shows count, then after one second calls itself with count - 1. For example, a start of
		/// 3 displays 3, 2, 1, 0, and one second after 0 it confirms, so it runs about four
		/// seconds. In solution levels the summary is shown as well.
		/// </summary>
		private void Countdown(int count) {
			countdownText.text = string.Empty + count;
			// The field is replaced on each step, so DeleteCountdown always stops the step that is
			// currently pending.
			m_countdownCoroutine = Timer.Start(1, false, () => {
				if(count > 0) {
					Countdown(count - 1);
				} else {
					if (LevelManager.Instance.ConstainsTableWithSolustions()) {
						OnCofirmResult();
						ShowSummary ();
					} else {
						OnCofirmResult();
					}
				}
			});
			StartCoroutine (m_countdownCoroutine);
		}

		private void StartNewCountdown() {
			int countdownSeconds = 0;
			// With no countdown for the level, the panel is hidden and no timer starts.
			if (LevelManager.Instance.HasLevelCountdown (out countdownSeconds)) {
				countdownPanel.SetActive(true);
				Countdown(countdownSeconds);
			} else {
				countdownPanel.SetActive (false);
			}
		}

		private void DeleteCountdown() {
			if(m_countdownCoroutine != null) {
				StopCoroutine(m_countdownCoroutine);
				m_countdownCoroutine = null;
			}
		}

		private void InstantiateResultTable(LevelScore[] score) {
			m_scoreTableView = Instantiate(resultTableViewGameObject);
			m_scoreTableView.transform.parent = gameObject.transform;
			
			float x = GetPercentageFromWidth (5);
			float y = GetPercentageFromHeight (15);
			float width = GetPercentageFromWidth (90);
			float height = GetPercentageFromHeight (70);
			
			ScoreTableView scoreTableView = m_scoreTableView.GetComponent<ScoreTableView>();
			scoreTableView.SetBounds(new Rect(x, y, width, height));
			scoreTableView.SetValues(score);
			scoreTableView.Show ();
		}
		
		private void InstantiateMainTable(EquationValues equationValues) {
			m_equationTableView = Instantiate(tableViewGameObject);
			m_equationTableView.transform.parent = gameObject.transform;
			
			float x = GetPercentageFromWidth (5);
			float y = GetPercentageFromHeight (15);
			float width = GetPercentageFromWidth (90);
			float height = GetPercentageFromHeight (70);
			// In solution levels the main table is narrowed to leave room for the button and
			// shortened so that the solutions table fits below it, starting at 50% of the height.
			if (LevelManager.Instance.ConstainsTableWithSolustions ()) {
				width = GetPercentageFromWidth (80);
				height = GetPercentageFromHeight (30);
			}

			EquationTableView equationTableView = m_equationTableView.GetComponent<EquationTableView>();
			equationTableView.SetBounds(new Rect(x, y, width, height));
			equationTableView.SetEquation(equationValues);
			equationTableView.Show ();
		}
		
		private void InstantiateSolutionsTable(EquationValues equationValues) {
			// No solutions table exists while no solutions are stored.
			if (equationValues.valueAssignments.Count == 0) {
				return;
			}
			m_solutionsTableView = Instantiate(tableViewGameObject);
			m_solutionsTableView.transform.parent = gameObject.transform;
			
			float x = GetPercentageFromWidth (5);
			float y = GetPercentageFromHeight (50);
			float width = GetPercentageFromWidth (80);
			float height = GetPercentageFromHeight (30);
			
			EquationTableView equationTableView = m_solutionsTableView.GetComponent<EquationTableView>();
			if (LevelManager.Instance.ConstainsTableWithSolustions ()) {
				// In solution levels, cells are capped at 7% of the screen height so that many
				// stored solutions still fit in the 30% area.
				equationTableView.maxCellHeight = GetPercentageFromHeight(7);
			}
			equationTableView.SetBounds(new Rect(x, y, width, height));
			equationTableView.SetEquation(equationValues);
			equationTableView.Show();
		}
	}
}
