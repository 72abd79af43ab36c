/*
 * Runs one game of the shape-cutting module. StartNewGame resets the generator's memory and the
 * shared score, then NextLevel draws levels until the generator reports the last one and the end
 * screen shows. The line controller calls TryCutPolygon with two points; after the saw animation,
 * Update handles taps on the two pieces. m_trackMouseClickForSlicedPolygons gates that tap
 * handling and m_isCut chooses the message, and PrepareLevel resets both. Failed cuts count
 * attempts, and at LEVEL_ATTEMPTS the solution, if MainPolygon finds one, is cut for the player
 * without points.
 */
using AiMOfflineSDK;
using Shared021_025;
using UnityEngine;
using UnityEngine.UI;

namespace Module021
{
    /// <summary>
    /// A game of five shapes: the player cuts each along a chord between two of its corners so that
    /// the asked fraction comes off, then taps the piece the message names.
    /// </summary>
    public class PlayScreen : BaseScreen, LineController.ILineActionListener
    {
        public const int POINTS_PER_LEVEL = 5;

        [SerializeField]
        protected GameObject mainPolygon;
        [SerializeField]
        protected GameObject goodPartPolygon;
        [SerializeField]
        protected GameObject cutOffPartPolygon;
        [SerializeField]
        protected GameObject line;
        [SerializeField]
        protected GameObject saw;
        [SerializeField]
        protected Text fractionText;
        [SerializeField]
        protected Text messageText;
        [SerializeField]
        protected Text scoreText;

        protected LevelData m_currentLevel;
        protected LevelGenerator m_levelGenerator;
        protected bool m_trackMouseClickForSlicedPolygons;

        private bool m_isCut;

        public void StartNewGame()
        {
            InitializelevelGenerator();
            // InitializelevelGenerator creates the generator only when it is null, so it survives
            // between games; its level memory is cleared here before the first NextLevel call.
            m_levelGenerator.ClearLevelMemory();
            // The score is reset before NextLevel so that PrepareLevel writes 0 into the score
            // text.
            GameScore.Instance.pointsScored = 0;
            NextLevel();
        }

        public void TryCutPolygon(PointController start, PointController end)
        {
            PolygonData good, cutOff;
            if (mainPolygon.GetComponent<MainPolygon>().CutAtPoints(m_currentLevel, start, end, out good, out cutOff))
            {
                // ShowDefaultMessage runs after the saw, when m_isCut is already true, so it shows
                // the mark text instead of SLICE.
                SawPieces(start.transform.position, end.transform.position, good, cutOff, ShowDefaultMessage);
            }
            else
            {
                UnsuccessfulCut();
            }
        }

        /// <summary>
        /// A red flash; after the last attempt the solution is cut and counts for nothing.
        /// </summary>
        public virtual void UnsuccessfulCut()
        {
            mainPolygon.GetComponent<MainPolygon>().UnsucessfulCut();
            ShowWrongSliceMessage();
            m_currentLevel.attempts++;
            Vector2 start, end;
            PolygonData good, cutOff;
            // The >= test means the solution is shown on the failure that brings attempts up to
            // LEVEL_ATTEMPTS, provided FindSolution succeeds.
            if (m_currentLevel.attempts >= LevelGenerator.LEVEL_ATTEMPTS &&
                mainPolygon.GetComponent<MainPolygon>().FindSolution(m_currentLevel, out start, out end, out good, out cutOff))
            {
                ShowMessage("Let me show you how to do it.");
                mainPolygon.GetComponent<MainPolygon>().Clear();
                // PickedGoodPart(false) runs straight after the saw. It gives no points and no
                // well-done message, and it switches tap tracking off again so the solution pieces
                // cannot be tapped.
                SawPieces(start, end, good, cutOff, () => PickedGoodPart(false));
            }
        }

        protected void InitializelevelGenerator()
        {
            if (m_levelGenerator == null)
            {
                m_levelGenerator = new LevelGenerator(GetComponentInParent<Camera>());
            }
        }

        /// <summary>
        /// Draws the level's shape whole, with its fraction, and lets the line cut it.
        /// </summary>
        protected void PrepareLevel()
        {
            m_isCut = false;
            m_trackMouseClickForSlicedPolygons = false;
            ClearShape();
            // The animator is turned off before the piece is put back; PickedGoodPart turns it on
            // again for the fall.
            cutOffPartPolygon.GetComponent<Animator>().enabled = false;
            cutOffPartPolygon.GetComponent<CutOffPolygon>().RestoreDefaultPosition();
            mainPolygon.GetComponent<MainPolygon>().Initialize(m_currentLevel.polygon);
            fractionText.text = m_currentLevel.enumerator + "/" + m_currentLevel.denominator;
            scoreText.text = AiMTranslator.Translate("Score") + ": " + GameScore.Instance.pointsScored;
            // The line was deactivated by SawPieces, so each level re-registers this screen and
            // turns the line back on.
            line.GetComponent<LineController>().SetLineActionListener(this);
            line.GetComponent<LineController>().SetActive(true);
        }

        protected virtual void PickedWrongPart()
        {
            ShowWrongPickedPartMessage();
        }

        /// <summary>
        /// The cut-off piece falls and the next level follows; a piece the player picked scores.
        /// </summary>
        protected virtual void PickedGoodPart(bool isPickedByUser)
        {
            // Tracking is switched off first, so further taps while the piece falls cannot call
            // this again and add another 5 points.
            m_trackMouseClickForSlicedPolygons = false;
            if (isPickedByUser)
            {
                ShowWellDoneMessage();
                GameScore.Instance.pointsScored += POINTS_PER_LEVEL;
            }
            cutOffPartPolygon.GetComponent<Animator>().enabled = true;
            cutOffPartPolygon.GetComponent<CutOffPolygon>().StartCutAnimation();
            StartCoroutine(Timer.Start(2, false, NextLevel));
        }

        protected virtual void OnPolygonsSeparate()
        {
        }

        protected override void OnBackAction()
        {
            GameController.Instance.ShowStartScreen();
        }

        protected override void Update()
        {
            base.Update();
            if (!m_trackMouseClickForSlicedPolygons || !CoreHelper.CanPerformUpdateAction() || !Input.GetMouseButtonDown(0))
            {
                return;
            }
            Vector2 touch = GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            bool good = goodPartPolygon.GetComponent<GoodPolygon>().IsPointInside(touch);
            bool cutOff = cutOffPartPolygon.GetComponent<CutOffPolygon>().IsPointInside(touch);
            // Taps outside both pieces change nothing and show no message.
            if (!good && !cutOff)
            {
                return;
            }
            // Example: under SMALLER_FRACTION a tap inside the good piece only gives good = true,
            // so PickedGoodPart(true) adds 5. A tap inside the cut-off piece only calls
            // PickedWrongPart. When the two parts are the same, a tap on either one counts.
            bool smaller = GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION;
            if (m_currentLevel.IsGoodAndCutOffPartSame() || (smaller ? good : cutOff))
            {
                PickedGoodPart(true);
            }
            else
            {
                PickedWrongPart();
            }
        }

        protected void ShowMessage(string key)
        {
            messageText.text = AiMTranslator.Translate(key);
        }

        /// <summary>
        /// "Slice" until the shape is cut, then which piece to mark.
        /// </summary>
        protected void ShowDefaultMessage()
        {
            if (!m_isCut)
            {
                ShowMessage("SLICE");
            }
            else if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
            {
                ShowMessage("MARK_FOR_BIGGER");
            }
            else
            {
                ShowMessage("MARK_FOR_SMALLER");
            }
        }

        protected void ShowWrongSliceMessage()
        {
            ShowMessage("Wrong slice.");
        }

        protected void ShowWrongPickedPartMessage()
        {
            ShowMessage(":-( Wrong part.");
        }

        protected void ShowWellDoneMessage()
        {
            ShowMessage("Well done.");
        }

        private void NextLevel()
        {
            // The check comes before generating, so after the last level the end screen shows
            // instead of a new level, on both the player's path and the solution path.
            if (m_levelGenerator.WasLastLevel())
            {
                GameController.Instance.ShowEndScreen();
                return;
            }
            m_currentLevel = m_levelGenerator.GenerateNewLevel();
            PrepareLevel();
            ShowDefaultMessage();
        }

        /// <summary>
        /// The saw runs along the cut, then the two pieces show and the pieces can be tapped.
        /// </summary>
        private void SawPieces(Vector2 start, Vector2 end, PolygonData good, PolygonData cutOff, System.Action afterwards)
        {
            // The line is disabled so that no second cut can start during the saw animation.
            line.GetComponent<LineController>().SetActive(false);
            SawController sawController = saw.GetComponent<SawController>();
            sawController.SetCutLine(start, end);
            sawController.StartAnimationFromTo(() =>
            {
                goodPartPolygon.GetComponent<GoodPolygon>().Initialize(good);
                cutOffPartPolygon.GetComponent<CutOffPolygon>().Initialize(cutOff);
                // The pieces and flags are set before afterwards runs, so ShowDefaultMessage sees
                // m_isCut, and PickedGoodPart's reset of tracking is not overwritten.
                m_isCut = true;
                m_trackMouseClickForSlicedPolygons = true;
                OnPolygonsSeparate();
                afterwards();
            });
        }

        private void ClearShape()
        {
            mainPolygon.GetComponent<MainPolygon>().Clear();
            goodPartPolygon.GetComponent<GoodPolygon>().Clear();
            cutOffPartPolygon.GetComponent<CutOffPolygon>().Clear();
        }

        private void OnDisable()
        {
            // Clearing on disable means the shapes from a left game are not shown when the screen
            // opens again.
            ClearShape();
        }
    }
}
