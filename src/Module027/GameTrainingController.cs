/*
 * Runs the unscored training mode of the same coordinate-plotting exercise. It follows the play
 * mode's flow of asking a random level's points, judging clicks in SetPoint and drawing the
 * segments once every point is placed, but this class never sets isEndGame. Its level button is
 * rewired to end the current level and load another, and when the pool is empty the level text is
 * parsed again, so levels keep cycling. Moves and hits are counted but no score is computed, and
 * the next-level button stays enabled throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Module027
{
    public class GameTrainingController : GameController
    {
        /// <summary>
        /// Hidden while training runs and shown again by EndGame.
        /// </summary>
        public GameObject ScorePanel;
        /// <summary>
        /// Kept interactable at all times in this mode.
        /// </summary>
        public Button NextLevelButton;

        /// <summary>
        /// Level source taken from this GameObject; its pool is refilled whenever it runs out.
        /// </summary>
        private LevelsController Levels;
        /// <summary>
        /// Hits, counted and reset like moves but never turned into a score here.
        /// </summary>
        private int goodMoves;
        // Use this for initialization
        protected override void MainSet()
        {
            ScorePanel.SetActive(false);
            cam = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>();
            ResultPanel.SetActive(false);
            SetLevels();
            SetSizeOfLines();
            CreateCoordinateSystem();
        }

        /// <summary>
        /// Replaces the existing listeners so the level button first clears the current level and
        /// then loads another. EndLevel must come first, because SetNextLevel reallocates the
        /// arrays whose objects EndLevel destroys.
        /// </summary>
        protected override void ButtonsSet()
        {
            LevelButton.onClick.RemoveAllListeners();
            LevelButton.onClick.AddListener(delegate()
            {
                EndLevel();
                SetNextLevel();
            });
        }

        /// <summary>
        /// Parses the level text again, refilling the pool, then sets up the first level's arrays
        /// and asks its first coordinate; SetNextLevel also calls it when the pool is empty.
        /// </summary>
        public void SetLevels()
        {
            Levels = base.gameObject.GetComponent<LevelsController>();
            Levels.Set();
            ListOfPoints = new GameObject[Levels.CountOfPointsInLevel];
            ListOfLines = new GameObject[Levels.CountOfLinesInLevel];
            SetNewCoordinates();
            NextLevelButton.interactable = true;
        }

        /// <summary>
        /// Takes another random level; when the pool runs out, SetLevels starts over from the full
        /// level list.
        /// </summary>
        protected override void SetNextLevel()
        {
            if (Levels.SetLevel())
            {
                ListOfPoints = new GameObject[Levels.CountOfPointsInLevel];
                ListOfLines = new GameObject[Levels.CountOfLinesInLevel];
                SetNewCoordinates();
                NextLevelButton.interactable = true;
            }
            else
            {
                SetLevels();
            }
        }

        /// <summary>
        /// A true result means a coordinate is now being asked; false means all points are placed,
        /// so the segments are drawn.
        /// </summary>
        private void SetNewCoordinates()
        {
            if (Levels.SetNewCoordinates())
            {
                CurrentCoordinateText.text = Levels.CurrentPointCoordinates;
            }
            else
            {
                Levels.FinishLevel();
                DrawLines();
                CurrentCoordinateText.text = Levels.CurrentPointCoordinates;
            }
        }

        /// <summary>
        /// Connects the placed points with one LineRenderer per segment, translating each segment's
        /// listing indices into placement slots through the order array; unlike play mode it leaves
        /// the button alone.
        /// </summary>
        private void DrawLines()
        {
            for (int i = 0; i < Levels.CountOfLinesInLevel; i++)
            {
                GameObject go = Instantiate(LineRenderGO);
                go.transform.parent = GameObject.Find("LinesGO").transform;
                LineRenderer line = go.GetComponent<LineRenderer>();
                int point1 = Levels.CoordinatesOfLine(i, 0);
                int point2 = Levels.CoordinatesOfLine(i, 1);
                // Linear search for the slot whose listing index matches. Example: order [1,0]
                // means the level's second point was asked first, so a segment end of 1 maps to
                // slot 0.
                for (int k = 0; k < Levels.GetPointsOrder().Length; k++)
                {
                    if (Levels.GetPointsOrder()[k] == point1)
                    {
                        point1 = k;
                        break;
                    }
                }
                for (int k = 0; k < Levels.GetPointsOrder().Length; k++)
                {
                    if (Levels.GetPointsOrder()[k] == point2)
                    {
                        point2 = k;
                        break;
                    }
                }
                // All slots are filled here, since this runs only after the level's last point was
                // placed, or from RedrawLines once segments exist.
                Vector3 position1 = ListOfPoints[point1].GetComponent<CoordinatePointController>().Position;
                Vector3 position2 = ListOfPoints[point2].GetComponent<CoordinatePointController>().Position;
                line.SetColors(Color.blue, Color.blue);
                line.SetPosition(0, position1);
                line.SetPosition(1, position2);
                ListOfLines[i] = go;
            }
        }

        /// <summary>
        /// Each frame, unless the options screen is open, refreshes the asked coordinate and labels
        /// and then calls Gestures; there is no end-of-game check in this mode.
        /// </summary>
        private void Update()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                return;
            }
            CurrentCoordinateText.text = Levels.CurrentPointCoordinates;
            NextLevelText.text = AiMTranslator.Translate("Next point");
            CoordinatesLabelText.text = AiMTranslator.Translate("Coordinates");
            ScoreLabelText.text = AiMTranslator.Translate("Score");
            Gestures();
        }

        /// <summary>
        /// Judges clicks the same way as play mode. The click's offset from the origin is rounded
        /// to the nearest grid lines and compared with the asked coordinates, producing either a
        /// blue point in the next slot or the single red marker; moves are counted but no score is
        /// calculated.
        /// </summary>
        internal override void SetPoint()
        {
            // Origin in screen pixels, taken from the crossing of the two main lines.
            Vector3 startPos = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, HorizontalMainLine.transform.position.y));
            Vector3 moveValue = new Vector3(startPos.x - mouseClickCoordinates.x, startPos.y - mouseClickCoordinates.y, 0) * (-1);
            // Rows come from the vertical offset and columns from the horizontal one; adding
            // NumberOfLines / 2 turns a signed count of spacings into an index, e.g. -3 spacings
            // with 20 lines gives index 7.
            int linePosition1 = (int)Math.Round(moveValue.y / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            int linePosition2 = (int)Math.Round(moveValue.x / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            Vector3 position = new Vector3(VerticalLines[linePosition2].transform.position.x, HorizontalLines[linePosition1].transform.position.y, -2);
            // The row is checked first; a wrong row is a miss whatever the column.
            if (HorizontalLines[linePosition1].GetComponent<HorizontalLineController>().LineNumber == Levels.CoordinatesOfCurrentPoint.y)
            {
                if (VerticalLines[linePosition2].GetComponent<VerticalLineController>().LineNumber == Levels.CoordinatesOfCurrentPoint.x)
                {
                    if (badMove != null)
                    {
                        Destroy(badMove);
                    }
                    GameObject go = Instantiate(PointGO);
                    go.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Blue, position);
                    go.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                    go.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                    go.transform.parent = GameObject.Find("PointsGO").transform;
                    // Placement order defines the slot, which DrawLines relies on when it maps
                    // segment ends.
                    ListOfPoints[Levels.IndexOfPointInLevel] = go;
                    Levels.IndexOfPointInLevel++;
                    goodMoves++;
                    SetNewCoordinates();
                }
                else
                {
                    // At most one red marker exists at a time: an earlier one is destroyed before
                    // a new one is made at the clicked crossing.
                    if (badMove == null)
                    {
                        badMove = Instantiate(PointGO);
                        badMove.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Red, position);
                        badMove.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                        badMove.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                        badMove.transform.parent = GameObject.Find("PointsGO").transform;
                    }
                    else
                    {
                        Destroy(badMove);
                        badMove = Instantiate(PointGO);
                        badMove.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Red, position);
                        badMove.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                        badMove.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                        badMove.transform.parent = GameObject.Find("PointsGO").transform;
                    }
                }
            }
            else
            {
                if (badMove == null)
                {
                    badMove = Instantiate(PointGO);
                    badMove.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Red, position);
                    badMove.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                    badMove.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                    badMove.transform.parent = GameObject.Find("PointsGO").transform;
                }
                else
                {
                    Destroy(badMove);
                    badMove = Instantiate(PointGO);
                    badMove.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Red, position);
                    badMove.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                    badMove.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                    badMove.transform.parent = GameObject.Find("PointsGO").transform;
                }
            }
            // Counted, but this class computes no score from it.
            moves++;
        }

        /// <summary>
        /// Shows the result panel only when the point count is zero, which SetLevel sets when it
        /// finds the pool empty.
        /// </summary>
        public override void GetResults()
        {
            if (Levels.CountOfPointsInLevel == 0)
            {
                ResultPanel.SetActive(true);
            }
        }

        /// <summary>
        /// Rebuilds the segments only if some were drawn, so an unfinished level stays without
        /// lines.
        /// </summary>
        protected override void RedrawLines()
        {
            bool reDraw = false;
            foreach (GameObject go in ListOfLines)
            {
                if (go != null)
                {
                    reDraw = true;
                    Destroy(go);
                }
            }
            if (reDraw)
            {
                DrawLines();
            }
        }

        /// <summary>
        /// Clears the level, zeroes the counters and score, removes the grid and restores the score
        /// panel before this mode's GameObject is deactivated.
        /// </summary>
        public override void EndGame()
        {
            EndLevel();
            moves = 0;
            goodMoves = 0;
            Score = 0;

            Destroy(coorSys);
            ScorePanel.SetActive(true);
            ResultPanel.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the red marker and every point and segment of the current level and drops both
        /// arrays; unlike play mode it keeps no level count.
        /// </summary>
        public override void EndLevel()
        {
            if (badMove != null)
            {
                Destroy(badMove);
            }
            if (ListOfPoints != null)
            {
                foreach (GameObject go in ListOfPoints)
                {
                    Destroy(go);
                }
            }
            if (ListOfLines != null)
            {
                foreach (GameObject go in ListOfLines)
                {
                    Destroy(go);
                }
            }
            ListOfPoints = null;
            ListOfLines = null;
        }
    }
}
