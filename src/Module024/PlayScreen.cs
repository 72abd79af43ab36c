/*
 * Runs a matching game screen where the player drags a line from one formula element to another
 * with the same formula. Each round, StartNewRound asks LevelGenerator for a level, lays out up to
 * two ListViews and one ChartView in screen columns, and fills them. Update then follows the mouse
 * drag, picks elements through TrySelectElement and SelectElement, and on release passes the pair
 * to GoodChoice or BadChoice. Level, round and score counters live in the shared ScoreManager
 * singleton, which these methods read and advance. StartNewLevel must run first, because it resets
 * those counters and creates the first round's views and drag line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Shared021_025;

namespace Module024
{
	public class PlayScreen : BaseScreen
	{
		[SerializeField]
		private GameObject scoreTableGameObject;

		[SerializeField]
		private GameObject formulaViewGameObject;

		[SerializeField]
		private GameObject listViewGameObject;

		[SerializeField]
		private GameObject dragLineGameObject;

		[SerializeField]
		private GameObject roundCountPanel;

		[SerializeField]
		private Text roundCountText;

		[SerializeField]
		private Text hintText;

		[SerializeField]
		private Button nextLevelButton;

		[SerializeField]
		private Button nextRoundButton;

		/// <summary>
		/// Wrong guesses still allowed this round: set from LevelGenerator.Attempts, lowered by
		/// BadChoice and multiplied into the score by GoodChoice.
		/// </summary>
		private int m_attempts;

		/// <summary>
		/// Set to 6 at the start of each round and divided by the level's attempt count in
		/// GoodChoice, giving the points per remaining attempt.
		/// </summary>
		private int m_roundScore;

		/// <summary>
		/// Screen-space column rectangles, rebuilt by InilializeColumns every round; the halves
		/// serve two-source layouts and the thirds serve three-source layouts.
		/// </summary>
		private Rect leftHalfColumn;

		private Rect rightHalfColumn;

		private Rect leftThirdColumn;

		private Rect centerThirdColumn;

		private Rect rightThirdColumn;

		/// <summary>
		/// Views of the current round. A view stays null when the level has no formulas for it, so
		/// code that can run without it checks for null first.
		/// </summary>
		private ChartView m_chartView;

		private ListView m_firstListView;

		private ListView m_secondListView;

		private GameObject m_scoreTableView;

		/// <summary>
		/// True from a mouse press that hits an element until the next mouse release.
		/// </summary>
		private bool m_isElementDragged;

		/// <summary>
		/// Cleared while a choice's result is shown; Update then only refreshes the hint and view
		/// visibility and ignores the mouse.
		/// </summary>
		private bool m_isInteractionActive = true;

		private DragLine m_dragLine;

		/// <summary>
		/// Element where the drag began, and the element under the pointer now; the second is
		/// picked again every dragging frame and becomes null when nothing is hit.
		/// </summary>
		private ITouchSelectable m_firstSelectedElement;

		private ITouchSelectable m_secondSelectedElement;

		/// <summary>
		/// Undoes the summary state left by ShowSummary (score table, hidden hint and round panel,
		/// next-level button) and zeroes the round and score counters before the first round.
		/// Passing clearScoreTable false keeps earlier levels' entries, as OnNextLevelButtonClicked
		/// does.
		/// </summary>
		public void StartNewLevel (int levelId, bool clearScoreTable)
		{			
			this.DestroyScoreTable ();
			this.hintText.gameObject.SetActive (true);
			this.roundCountPanel.gameObject.SetActive (true);
			this.nextLevelButton.gameObject.SetActive (false);
			this.nextRoundButton.gameObject.SetActive (false);

			ScoreManager.Instance.currentLevel = levelId;
			ScoreManager.Instance.currentRound = 0;
			ScoreManager.Instance.currentLevelScore = 0;

			if (clearScoreTable) {
				ScoreManager.Instance.ResetScoreTable ();
			}

			this.StartNewRound ();
		}

		public void OnNextLevelButtonClicked ()
		{
			this.StartNewLevel (ScoreManager.Instance.currentLevel + 1, false);
		}

		public void OnNextRoundButtonClicked ()
		{
			// HasNextRound chooses between another round and the end-of-level summary, the same
			// test GoodChoice applies after its delay.
			if (ScoreManager.Instance.HasNextRound ()) {
				this.StartNewRound ();
			} else {
				this.ShowSummary ();
			}
		}

		protected override void OnBackAction ()
		{
			GameController.Instance.ShowStartScreen ();
		}

		protected override void Update ()
		{
			base.Update ();

			// The hint is refreshed from LevelGenerator every frame, even while interaction is
			// off.
			this.hintText.text = LevelGenerator
				.Instance
				.Hint (ScoreManager.Instance.currentLevel);

			// When CoreHelper says updates can't run, the views are deactivated rather than
			// destroyed, so they come back as they were.
			bool canPerformUpdate = CoreHelper.CanPerformUpdateAction ();

			if (this.m_chartView != null) {
				this.m_chartView.gameObject.SetActive (canPerformUpdate);
			}
						
			if (this.m_firstListView != null) {
				this.m_firstListView.gameObject.SetActive (canPerformUpdate);				
			}

			if (this.m_secondListView != null) {
				this.m_secondListView.gameObject.SetActive (canPerformUpdate);
			}

			// Returning only after the visibility updates keeps views shown or hidden correctly
			// while a result is displayed.
			if (!this.m_isInteractionActive) {
				return;
			}

			// Release is handled before press, so a drag ends and is scored in the frame the
			// button goes up. A pair counts only when both ends exist and differ, because the
			// second search can return the very element the drag started on.
			if (this.m_isElementDragged && Input.GetMouseButtonUp (0)) {
				if (this.m_firstSelectedElement != null &&
					this.m_secondSelectedElement != null &&
					this.m_firstSelectedElement != this.m_secondSelectedElement) {

					if (this.m_firstSelectedElement
                        .GetFormula ()
						.IsSameFormula (this.m_secondSelectedElement.GetFormula ())) {
						this.GoodChoice ();
					} else {
						this.BadChoice ();
					}
				}

				// Both selections are cleared whether or not a choice was scored, so releasing
				// over empty space just cancels the drag.
				if (this.m_firstSelectedElement != null) {
					this.m_firstSelectedElement.SetSelected (false);
					this.m_firstSelectedElement = null;
				}

				if (this.m_secondSelectedElement != null) {
					this.m_secondSelectedElement.SetSelected (false);
					this.m_secondSelectedElement = null;
				}
				
				this.m_dragLine.gameObject.SetActive (false);
				this.m_isElementDragged = false;
			}
			// A drag starts only when the press lands on an element; on a miss, TrySelectElement
			// writes null into the field, so the first selection stays empty.
			if (!this.m_isElementDragged && Input.GetMouseButtonDown (0)) {
				if (this.TrySelectElement (out this.m_firstSelectedElement)) {
					this.m_firstSelectedElement.SetSelected(true);

					this.m_isElementDragged = true;

					// Drag line endpoints are in world space, converted through the camera on this
					// object or a parent.
					this.m_dragLine.startPosition = (Vector2)this.gameObject.GetComponentInParent<Camera> ()
                        .ScreenToWorldPoint (Input.mousePosition);
				}
			} else if (this.m_isElementDragged) {
						
				// While dragging, the second end may come from any view only if a ListView allows
				// picking both elements from one list; otherwise only chart elements qualify. If
				// the wider search misses, the chart-only search still runs. Either search
				// replaces the previous second selection every frame, with null when nothing is
				// hit.
				bool canSelectTwoElementsFromFirstSource =
					this.m_firstListView != null &&
						this.m_firstListView.canSelectBothElementsFromList;
				
				bool canSelectTwoElementsFromSecondSource = 
					this.m_secondListView != null &&
						this.m_secondListView.canSelectBothElementsFromList;

				if ((canSelectTwoElementsFromFirstSource || canSelectTwoElementsFromSecondSource) &&
				   	this.TrySelectElement (out this.m_secondSelectedElement)) {
					this.m_secondSelectedElement.SetSelected (true);
				} else {					
					if (this.TrySelectElementJustFromGraph (out this.m_secondSelectedElement)) {
						this.m_secondSelectedElement.SetSelected (true);
					}
				}
			}
			
			if (this.m_isElementDragged) {
				this.m_dragLine.gameObject.SetActive (true);
				this.m_dragLine.endPosition = (Vector2)this.gameObject.GetComponentInParent<Camera> ()
                    .ScreenToWorldPoint (Input.mousePosition);
			}

			// SelectElement calls SetSelected(false) on every element it scans, which would drop
			// these highlights, so both selections are set again at the end of every frame.
			if (this.m_firstSelectedElement != null) {
				this.m_firstSelectedElement.SetSelected (true);
			}

			if (this.m_secondSelectedElement != null) {
				this.m_secondSelectedElement.SetSelected (true);
			}
		}

		private void StartNewRound ()
		{
			this.DestroyAllGameObjects ();
			this.InilializeColumns ();

			this.m_dragLine = this.InstantiateDragLine ();

			this.m_isInteractionActive = true;
			this.nextRoundButton.gameObject.SetActive (false);
			// The label shows the round about to be played before the counter advances: with
			// currentRound 0 it reads "1 / 5", and currentRound becomes 1.
			this.roundCountText.text = string.Empty + (ScoreManager.Instance.currentRound + 1) + " / 5";
			ScoreManager.Instance.currentRound++;

			// Base points for a round. GoodChoice divides this by the attempt count; for example,
			// 6 with 3 attempts gives 2 per remaining attempt.
			this.m_roundScore = 6;

			int levelId = ScoreManager
                .Instance
                .currentLevel;

			this.m_attempts = LevelGenerator.Instance.Attempts (levelId);

			Level level = LevelGenerator.Instance.GenerateLevel (levelId);

			int formulaCountInFirstListView = level.formulasFirstListView.Count;
			int formulaCountInSecondListView = level.formulasSecondListView.Count;
			int formulaCountInChartView = level.formulasChartView.Count;

			// The layout depends on which sources have formulas. With all three, the chart takes
			// the center third between the lists. With any two, they share the left and right
			// halves, and the chart, when present, is always on the right. Fewer than two
			// non-empty sources throws ArgumentException.
			if (formulaCountInFirstListView > 0 &&
			   formulaCountInSecondListView > 0 &&
			   formulaCountInChartView > 0) {
				this.m_chartView = this.InstantiateFormulaView(this.centerThirdColumn );
				this.m_firstListView = this.InstantiateListView (
					this.leftThirdColumn,
					level.canSelectTwoElementsFromOneSource);					
				this.m_secondListView = this.InstantiateListView (
					this.rightThirdColumn,
					level.canSelectTwoElementsFromOneSource);
				
			} else if (formulaCountInFirstListView > 0 &&
			   		formulaCountInSecondListView > 0) {
				this.m_firstListView = this.InstantiateListView (
					this.leftHalfColumn,
					level.canSelectTwoElementsFromOneSource);					
				this.m_secondListView = this.InstantiateListView (
					this.rightHalfColumn,
					level.canSelectTwoElementsFromOneSource);
				
			} else if (formulaCountInFirstListView > 0 &&
			   			formulaCountInChartView > 0) {				
				this.m_firstListView = this.InstantiateListView (
					this.leftHalfColumn, 
					level.canSelectTwoElementsFromOneSource);
				this.m_chartView = this.InstantiateFormulaView(this.rightHalfColumn );
				
			} else if (formulaCountInSecondListView > 0 && 
			           formulaCountInChartView > 0) {
				this.m_secondListView = this.InstantiateListView (
					this.leftHalfColumn, 
					level.canSelectTwoElementsFromOneSource);				
				this.m_chartView = this.InstantiateFormulaView (
					this.rightHalfColumn);
				
			} else {
				throw new ArgumentException ("Level is not correctly defined");
			}

			// A null view belongs to a source with no formulas, so its loop body never runs and
			// the null is never dereferenced.
			foreach(Formula formula in level.formulasChartView) {
				this.m_chartView.AddFormula (formula);
			}

			foreach(Formula formula in level.formulasFirstListView) {
				this.m_firstListView.AddFormula (formula);
			}

			foreach(Formula formula in level.formulasSecondListView) {
				this.m_secondListView.AddFormula (formula);
			}
		}
		
		/// <summary>
		/// Ends the level: clears the play views, hides the round controls, offers the next-level
		/// button only when ScoreManager has another level, saves the score, then shows the score
		/// table, which StartNewLevel later destroys.
		/// </summary>
		private void ShowSummary ()
		{
			this.DestroyAllGameObjects ();
			this.nextRoundButton.gameObject.SetActive (false);
			this.hintText.gameObject.SetActive (false);
			this.roundCountPanel.gameObject.SetActive (false);

			if (ScoreManager.Instance.HasNextLevel ()) {
				this.nextLevelButton.gameObject.SetActive (true);
			}

			ScoreManager.Instance.SaveScore ();

			this.InstantiateScoreTable ();
		}
		
		private void GoodChoice ()
		{
			// Interaction stays off after a correct pair until StartNewRound turns it back on.
			this.m_isInteractionActive = false;
        
			// Integer division: 6 points with 4 attempts makes each remaining attempt worth 1, so
			// a first-try match adds 4; with 3 attempts and one earlier mistake it adds 2 × 2 = 4.
			// Attempts is read again from LevelGenerator rather than from m_attempts, which
			// BadChoice may have lowered.
			this.m_roundScore = this.m_roundScore / LevelGenerator
                .Instance.Attempts (ScoreManager.Instance.currentLevel);
			ScoreManager.Instance.currentLevelScore += this.m_roundScore * this.m_attempts;
			this.m_firstSelectedElement.SetAndShowCorrectState (true);
			this.m_secondSelectedElement.SetAndShowCorrectState (true);

			// After half a second, either the next-round button appears or, after the last round,
			// the summary replaces the views.
			this.StartCoroutine (Timer.Start (0.5f, false, () => {
				if (ScoreManager.Instance.HasNextRound ()) {
					this.nextRoundButton.gameObject.SetActive (true);
				} else {
					this.ShowSummary ();
				}
			}));
		}
		
		private void BadChoice ()
		{
			this.m_isInteractionActive = false;
        
			this.m_attempts--;
			this.m_firstSelectedElement.SetAndShowCorrectState (false);
			this.m_secondSelectedElement.SetAndShowCorrectState (false);

			// Half a second after the wrong pair is shown: with no attempts left, the correct pair
			// is revealed and only the next-round button can continue, since interaction stays
			// off; otherwise the marks are hidden and input resumes.
			this.StartCoroutine (Timer.Start (0.5f, false, () => {
				if (this.m_attempts == 0) {
					this.MarkGoodSolution ();
					this.nextRoundButton.gameObject.SetActive (true);
				} else {
					this.m_isInteractionActive = true;
					this.SetHideStateForAllElements ();
				}
			}));
		}

        /// <summary>
        /// Collects the elements of every existing view and marks the first matching pair in scan
        /// order, comparing any two elements, including two from the same view. It stops after one
        /// pair and marks nothing if no two formulas match.
        /// </summary>
        private void MarkGoodSolution()
        {
            List<ITouchSelectable> touchSelectableElements = new List<ITouchSelectable>();

            if (this.m_firstListView != null) {
                foreach (ITouchSelectable element in this.m_firstListView.GetTouchSelectableElements())
                {
                    touchSelectableElements.Add(element);
                }
            }

            if (this.m_secondListView != null) {
                foreach (ITouchSelectable element in this.m_secondListView.GetTouchSelectableElements())
                {
                    touchSelectableElements.Add(element);
                }
            }

            if (this.m_chartView != null) {
                foreach (ITouchSelectable element in this.m_chartView.GetTouchSelectableElements())
                {
                    touchSelectableElements.Add(element);
                }
            }

			for (int i = 0; i < touchSelectableElements.Count; i++) {
				for (int j = 0; j < touchSelectableElements.Count; j++) {
					if (i == j) {
						continue;
					}

                    if (touchSelectableElements[i].GetFormula().IsSameFormula(touchSelectableElements[j].GetFormula())) {
                        touchSelectableElements[i].SetAndShowCorrectState(true);
                        touchSelectableElements[j].SetAndShowCorrectState(true);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Searches in a fixed order: the chart, only when LevelGenerator marks it active for the
		/// current level, then the first list, then the second. The first view with a hit wins even
		/// if a later view holds a closer element. SelectElement skips null views.
		/// </summary>
		private bool TrySelectElement (out ITouchSelectable selectedElement)
		{
			ITouchSelectable newlySelectedElement = null;

			if (LevelGenerator.Instance
				.IsChartElementActive (ScoreManager.Instance.currentLevel) 
			    && this.SelectElement (this.m_chartView, out newlySelectedElement)) {
				selectedElement = newlySelectedElement;
				return true;
			}
			
			if (this.SelectElement (this.m_firstListView, out newlySelectedElement)) {
                selectedElement = newlySelectedElement;
                return true;
			}

			if (this.SelectElement (this.m_secondListView, out newlySelectedElement)) {
				selectedElement = newlySelectedElement;
				return true;
			}

			selectedElement = null;
			return false;
		}

		/// <summary>
		/// Chart-only search, used for the second end of a drag when neither list allows two picks
		/// from one list.
		/// </summary>
		private bool TrySelectElementJustFromGraph (out ITouchSelectable selectedElement)
		{
			ITouchSelectable newlySelectedElement = null;
			
			if (LevelGenerator.Instance.IsChartElementActive (ScoreManager.Instance.currentLevel) && 
			    this.SelectElement (this.m_chartView, out newlySelectedElement)) {
				selectedElement = newlySelectedElement;
				return true;
			}
			
			selectedElement = null;
			return false;
		}

		private bool SelectElement (ITouchSelectableElementContainer elementContainer, out ITouchSelectable selectedElement)
		{
			if (elementContainer == null) {
				selectedElement = null;
				return false;
			}

			selectedElement = null;
			// Only hits with a distance below 1 count, and the nearest wins; on equal distances
			// the earlier element is kept because the comparison is strict.
			float minimalDistance = 1;

			foreach (ITouchSelectable element in elementContainer.GetTouchSelectableElements()) {
				float distance;

				if (element.IsTouchOver (Input.mousePosition, out distance) &&
					distance < minimalDistance) {
					selectedElement = element;
					minimalDistance = distance;
				}

				// Every scanned element is deselected, hit or not; Update restores the current
				// selections afterwards.
				element.SetSelected (false);
			}

			return !(selectedElement == null);
		}
		
		/// <summary>
		/// Clears the correct and incorrect marks on all elements of every existing view, after a
		/// wrong guess that still leaves attempts.
		/// </summary>
		private void SetHideStateForAllElements ()
		{
			ITouchSelectableElementContainer[] selectableElementsContainers = { this.m_chartView, 
                this.m_firstListView, 
                this.m_secondListView };

			foreach (ITouchSelectableElementContainer selectableElementsContainer in selectableElementsContainers) {
				if (selectableElementsContainer != null) {
					foreach (ITouchSelectable selectableElement in selectableElementsContainer.GetTouchSelectableElements()) {
						selectableElement.HideCorrectState ();
					}
				}
			}
		}

		/// <summary>
		/// Destroys only the three views and nulls their fields; the drag line and score table are
		/// not touched here.
		/// </summary>
		private void DestroyAllGameObjects ()
		{
			if (this.m_firstListView != null) {
				UnityEngine.Object.Destroy (this.m_firstListView.gameObject);
				this.m_firstListView = null;
			}

			if (this.m_secondListView != null) {
				UnityEngine.Object.Destroy (this.m_secondListView.gameObject);
				this.m_secondListView = null;
			}

			if (this.m_chartView != null) {
				UnityEngine.Object.Destroy (this.m_chartView.gameObject);
				this.m_chartView = null;
			}
		}

		/// <summary>
		/// The score table is parented to this screen and given the same 15 to 85 vertical range as
		/// the play columns, with 10 to 90 horizontally, then filled from ScoreManager.GetScore.
		/// </summary>
		private void InstantiateScoreTable ()
		{
			this.m_scoreTableView = UnityEngine.Object.Instantiate (this.scoreTableGameObject);
			this.m_scoreTableView.transform.parent = this.gameObject.transform;

            ScoreTableView scoreTableView = this.m_scoreTableView.GetComponent<ScoreTableView>();
            scoreTableView.SetBounds (this.RectByPercentage (10, 15, 90, 85));
            scoreTableView.SetValues (ScoreManager.Instance.GetScore ());
            scoreTableView.Show ();
		}

		/// <summary>
		/// Runs at the start of every level, including when no table exists yet and
		/// m_scoreTableView is null.
		/// </summary>
		private void DestroyScoreTable ()
		{
			UnityEngine.Object.Destroy (this.m_scoreTableView);
			this.m_scoreTableView = null;
		}

		/// <summary>
		/// The drag line prefab is instantiated at the origin under this screen; Update hides and
		/// positions it.
		/// </summary>
		private DragLine InstantiateDragLine ()
		{
			GameObject result = UnityEngine.Object.Instantiate (this.dragLineGameObject, Vector3.zero, Quaternion.identity) as GameObject;

			result.transform.parent = this.transform;

			return result.GetComponent<DragLine> ();
		}

		/// <summary>
		/// Chart bounds are converted from screen to world space here, unlike ListView bounds,
		/// which are assigned as given.
		/// </summary>
		private ChartView InstantiateFormulaView (Rect bounds)
		{
			GameObject newFormulaView = UnityEngine.Object.Instantiate (this.formulaViewGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			newFormulaView.transform.parent = this.transform;
			ChartView result = newFormulaView.GetComponent<ChartView> ();
			result.bounds = this.ScreenToWorldRect (bounds);
			return result;
		}

		/// <summary>
		/// canSelectTwoElementsFromOneList is stored in ListView.canSelectBothElementsFromList,
		/// which Update reads to widen the search for the second drag end.
		/// </summary>
		private ListView InstantiateListView (Rect bounds, bool canSelectTwoElementsFromOneList)
		{
			GameObject newFormulaView = UnityEngine.Object.Instantiate (this.listViewGameObject, Vector3.zero, Quaternion.identity) as GameObject;
			newFormulaView.transform.parent = this.transform;
			ListView result = newFormulaView.GetComponent<ListView> ();
			result.bounds = bounds;
			result.canSelectBothElementsFromList = canSelectTwoElementsFromOneList;
			return result;
		}

		/// <summary>
		/// Columns share a vertical range of 15 to 85 and leave gaps of 5: the halves span 5 to 45
		/// and 50 to 95, the thirds span 5 to 30, 35 to 65 and 70 to 95, as passed to
		/// RectByPercentage.
		/// </summary>
		private void InilializeColumns ()
		{
			int margin = 15;
			int marginTop = 85;
			
			this.leftHalfColumn = this.RectByPercentage (5, margin, 45, marginTop);
			this.rightHalfColumn = this.RectByPercentage (50, margin, 95, marginTop);
			this.leftThirdColumn = this.RectByPercentage (5, margin, 30, marginTop);
			this.centerThirdColumn = this.RectByPercentage (35, margin, 65, marginTop);
			this.rightThirdColumn = this.RectByPercentage (70, margin, 95, marginTop);
		}

		/// <summary>
		/// Maps the rectangle's bottom-left and top-right corners through the camera on this object
		/// or a parent, and rebuilds a rect from the converted points.
		/// </summary>
		private Rect ScreenToWorldRect (Rect rect)
		{
			Camera camera = this.gameObject.GetComponentInParent<Camera> ();
			Vector3 bottomLeft = camera.ScreenToWorldPoint (new Vector2 (rect.xMin, rect.yMin));
			Vector3 topRight = camera.ScreenToWorldPoint (new Vector2 (rect.xMax, rect.yMax));				
			return Rect.MinMaxRect (bottomLeft.x, bottomLeft.y, topRight.x, topRight.y);
		}
	}
}
