/*
 * Runs the scored play mode of a coordinate-plotting exercise. LevelsController supplies a random
 * level and asks for its points one at a time, and SetPoint turns each click into grid line
 * indices and checks them against the asked coordinates. A hit leaves a blue point in ListOfPoints
 * and asks for the next coordinate, while a miss replaces the single red marker held in badMove.
 * When a level's points run out, DrawLines joins them with the level's segments and enables the
 * next-level button. Score is the integer percentage of hits, and levelNumber, advanced by
 * EndLevel, limits how many levels are played before isEndGame stops input.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Module027
{
    public class GamePlayController : GameController
    {

        /// <summary>
        /// Shows the translated score caption followed by the percentage, rewritten every frame in
        /// Update.
        /// </summary>
        public Text ResourceText;
        /// <summary>
        /// Disabled while a level's points are still being asked and enabled by DrawLines once all
        /// are placed; GetResults disables it again at the end of the game.
        /// </summary>
        public Button NextLevelButton;

        /// <summary>
        /// Taken from this same GameObject in SetLevels; holds the level pool and the coordinate
        /// currently being asked.
        /// </summary>
        private LevelsController Levels;
        /// <summary>
        /// Hits across all levels of a game, reset only in EndGame; it is the numerator in
        /// ScoreCalculate.
        /// </summary>
        private int goodMoves;

        /// <summary>
        /// Number of EndLevel calls since MainSet or EndGame; SetNextLevel compares it with 2 to
        /// decide whether another level is played.
        /// </summary>
        private int levelNumber;
        // Use this for initialization
        protected override void MainSet()
        {
            levelNumber = 0;
            // The camera is found by GameObject name, so renaming that scene object breaks every
            // screen-to-world conversion in this class.
            cam = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>();
            ResultPanel.SetActive(false);
            SetLevels();
            SetSizeOfLines();
            CreateCoordinateSystem();
        }

        /// <summary>
        /// Loads the level text, takes the first level, sizes the point and line arrays to it and
        /// asks its first coordinate; the button stays off until that level's points are all
        /// placed.
        /// </summary>
        public void SetLevels()
        {
            Levels = base.gameObject.GetComponent<LevelsController>();
            Levels.Set();
            // Point slots are filled in the order points are asked, not in the level's listing
            // order; DrawLines maps between the two through GetPointsOrder.
            ListOfPoints = new GameObject[Levels.CountOfPointsInLevel];
            ListOfLines = new GameObject[Levels.CountOfLinesInLevel];
            SetNewCoordinates();
            NextLevelButton.interactable = false;
        }

        /// <summary>
        /// Takes the next random level from the pool; if the pool is empty or enough levels have
        /// ended, it flags the end of the game and leaves the arrays alone.
        /// </summary>
        protected override void SetNextLevel()
        {
            if (Levels.SetLevel())
            {
                // SetLevel has already removed a level from the pool before this check. With one
                // EndLevel per finished level, levelNumber 1 and 2 allow the second and third
                // levels, and 3 ends the game.
                if (levelNumber <= 2)
                {
                    ListOfPoints = new GameObject[Levels.CountOfPointsInLevel];
                    ListOfLines = new GameObject[Levels.CountOfLinesInLevel];
                    SetNewCoordinates();
                    NextLevelButton.interactable = false;
                }
                else
                {
                    isEndGame = true;
                }
                
            }
            else
            {
                isEndGame = true;
            }
        }

        /// <summary>
        /// Asks for the next point; when none remain, LevelsController returns false, so this shows
        /// the placeholder text and draws the segments, because every end point now exists in
        /// ListOfPoints.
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
        /// Builds one LineRenderer per segment of the level. Segments name their end points by
        /// listing index, while ListOfPoints is ordered by placement, so both ends are looked up in
        /// the order array.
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
                // Finds the slot k whose listing index equals point1. Example: points listed A;B;C
                // and asked C, A, B give order [2,0,1], so a segment "0 2" maps to slots 1 and 0.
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
                // Every slot is filled here, because DrawLines runs only after the level's last
                // point was placed or from RedrawLines, which needs segments already drawn.
                Vector3 position1 = ListOfPoints[point1].GetComponent<CoordinatePointController>().Position;
                Vector3 position2 = ListOfPoints[point2].GetComponent<CoordinatePointController>().Position;
                line.SetColors(Color.blue, Color.blue);
                line.SetPosition(0, position1);
                line.SetPosition(1, position2);
                ListOfLines[i] = go;
            }
            NextLevelButton.interactable = true;
        }

        /// <summary>
        /// Refreshes the translated labels and the score every frame, skipping everything while the
        /// options screen is open; after the game has ended it returns before Gestures, so clicks
        /// stop being handled.
        /// </summary>
        private void Update()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                return;
            }
            if (!isEndGame)
            {
                // The button caption switches to Menu once isEndGame is set.
                NextLevelText.text = AiMTranslator.Translate("Next level");
            }
            else
            {
                NextLevelText.text = AiMTranslator.Translate("Menu");
            }
            CurrentCoordinateText.text = Levels.CurrentPointCoordinates;
            ResourceText.text = AiMTranslator.Translate("Score027") + Score.ToString() + "%";
            CoordinatesLabelText.text = AiMTranslator.Translate("Coordinates");
            ScoreLabelText.text = AiMTranslator.Translate("Score");
            ScoreText.text = Score.ToString() + "%";
            if (isEndGame)
            {
                return;
            }
            Gestures();
        }

        /// <summary>
        /// Turns the last click into the nearest grid crossing and judges it against the asked
        /// coordinates. A hit places a blue point in the next slot, clears any red marker and asks
        /// for the next coordinate; a miss on either axis shows a red marker at the clicked
        /// crossing. Every call counts as a move and recomputes the score.
        /// </summary>
        internal override void SetPoint()
        {
            // Screen position of the origin, where the vertical and horizontal main lines cross.
            Vector3 startPos = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, HorizontalMainLine.transform.position.y));
            // Offset of the click from the origin in pixels, computed as click minus origin.
            Vector3 moveValue = new Vector3(startPos.x - mouseClickCoordinates.x, startPos.y - mouseClickCoordinates.y, 0) * (-1);
            // Rounds the offset to whole line spacings and adds half the line count to get an
            // array index. Example with spacing 40 and 20 lines: 85 px gives round(2.125) = 2,
            // index 12; Math.Round sends halves to even, so 100 px (2.5) also gives 12.
            int linePosition1 = (int)Math.Round(moveValue.y / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            int linePosition2 = (int)Math.Round(moveValue.x / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            // Snaps the marker to the chosen lines' world positions, at z -2.
            Vector3 position = new Vector3(VerticalLines[linePosition2].transform.position.x, HorizontalLines[linePosition1].transform.position.y, -2);
            // Line numbers are compared with the asked coordinates; after FinishLevel the asked
            // point is (100, 100).
            if (HorizontalLines[linePosition1].GetComponent<HorizontalLineController>().LineNumber == Levels.CoordinatesOfCurrentPoint.y)
            {
                if (VerticalLines[linePosition2].GetComponent<VerticalLineController>().LineNumber == Levels.CoordinatesOfCurrentPoint.x)
                {
                    // A hit removes any red marker left by earlier misses.
                    if (badMove != null)
                    {
                        Destroy(badMove);
                    }
                    GameObject go = Instantiate(PointGO);
                    go.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Blue, position);
                    go.GetComponent<CoordinatePointController>().HorizontalLineIndex = linePosition1;
                    go.GetComponent<CoordinatePointController>().VerticalLineIndex = linePosition2;
                    go.transform.parent = GameObject.Find("PointsGO").transform;
                    // The slot index is the count of points already placed, so slots fill in the
                    // order the coordinates were asked.
                    ListOfPoints[Levels.IndexOfPointInLevel] = go;
                    Levels.IndexOfPointInLevel++;
                    goodMoves++;
                    // Asks for the next coordinate, or draws the segments if this was the level's
                    // last point.
                    SetNewCoordinates();
                }
                else
                {
                    // Keeps at most one red marker: an existing one is destroyed before the new
                    // one is made at the clicked crossing.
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
                // A wrong row is a miss whatever the column, and it is shown the same way.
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
            // Hits and misses both count; moves is at least 1 here, so ScoreCalculate never
            // divides by zero.
            moves++;
            ScoreCalculate();
        }

        private void ScoreCalculate()
        {
            // Integer percentage, truncated: 2 hits in 3 moves gives 200 / 3 = 66.
            Score = (100 * goodMoves) / moves;
        }

        /// <summary>
        /// Shows the result panel and locks the next-level button only after the game has been
        /// flagged as ended.
        /// </summary>
        public override void GetResults()
        {
            if (isEndGame)
            {
                ResultPanel.SetActive(true);
                NextLevelButton.interactable = false;
            }
        }

        /// <summary>
        /// Destroys any drawn segments and draws them again; if none existed, as while points are
        /// still being asked, nothing is drawn.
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
        /// Clears the current level, resets every counter, removes the grid and deactivates this
        /// controller's GameObject.
        /// </summary>
        public override void EndGame()
        {
            EndLevel();
            moves = 0;
            goodMoves = 0;
            Score = 0;
            // Reset after EndLevel, which has just incremented it.
            levelNumber = 0;
            
            Destroy(coorSys);
            ResultPanel.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Removes the red marker and every placed point and segment, drops both arrays and counts
        /// the finished level; goodMoves and moves are kept, so the score spans the whole game.
        /// </summary>
        public override void EndLevel()
        {
            if (badMove != null)
            {
                Destroy(badMove);
            }
            // The null checks let a later call, made after the arrays were cleared, skip them.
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
            levelNumber++;
        }
    }
}
