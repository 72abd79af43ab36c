/*
 * Base behaviour for a draggable, zoomable grid of horizontal and vertical line objects on which
 * subclasses place points. OnEnable wires the level button and calls the subclass's MainSet, which
 * sets up the camera, the line arrays and the coordinate-system instance; line objects are stored
 * by index through AddHorizontalLine and AddVerticalLine. Each frame a subclass calls Gestures,
 * which turns clicks into SetPoint, drags into MoveCoordinationSystem, and arrow keys or
 * two-finger pinches into ZoomIn or ZoomOut. Every move or zoom shifts the lines, moves or
 * re-snaps the tracked points and ends with RedrawLines, while OnGUI draws the axis numbers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Module027
{
    public abstract class GameController : MonoBehaviour
    {
        #region --- Initialization

        public GameObject PointGO;
        public GameObject PanelGO;
        public Button LevelButton;
        public GameObject CoordinateSystemGO;
        public GameObject LineRenderGO;
        public Text CurrentCoordinateText;
        public Text ScoreText;
        public GameObject Components;
        public Text NextLevelText;

        public Text CoordinatesLabelText;
        public Text ScoreLabelText;
        public GameObject ResultPanel;
        public GameObject Points;
        public GameObject Lines;

        protected GameObject badMove;
        /// <summary>
        /// Points that each drag shifts and each zoom snaps back to their stored line indices; null
        /// entries are skipped.
        /// </summary>
        protected GameObject[] ListOfPoints;
        protected GameObject[] ListOfLines;
        protected Camera cam;
        /// <summary>
        /// Grid lines indexed 0 to NumberOfLines-1; the middle index NumberOfLines/2 is the line at
        /// the main axis, which is how screen offsets convert to line indices and back.
        /// </summary>
        protected GameObject[] HorizontalLines, VerticalLines;
        protected GameObject coorSys;
        /// <summary>
        /// Axis lines through the origin; their positions are the reference for index rounding,
        /// guide lines and label placement.
        /// </summary>
        internal GameObject HorizontalMainLine { get; set; }
        internal GameObject VerticalMainLine { get; set; }
        protected GameObject LearnPoint;

        /// <summary>
        /// Baseline of a two-finger pinch, re-taken after every zoom step so the next step compares
        /// against the new spread.
        /// </summary>
        protected Vector3 firstTouch;
        protected Vector3 secondTouch;
        protected float distanceBetweenTouchs;
        /// <summary>
        /// True until a press has moved past the drag threshold; a release with firstDrag still
        /// true counts as a click.
        /// </summary>
        protected bool firstDrag = true;

        protected int moves;
        internal int Score { get; set; }

        /// <summary>
        /// isMouseDown marks a press that started inside the playable area; isInicialized is set
        /// once a pinch baseline is recorded and makes the next single-pointer drag frame reset
        /// instead of moving.
        /// </summary>
        protected bool isMouseDown, isEndGame, isInicialized;
        /// <summary>
        /// Press position, replaced by the current pointer after each drag step so drags move by
        /// per-frame deltas; a zero vector is the pinch marker that stops MoveCoordinationSystem.
        /// </summary>
        protected Vector3 mouseClickCoordinates;

        internal GameObject CoordynateSystem
        {
            get { return coorSys; }
        }
        #endregion

        #region --- Abstract methods

        /// <summary>
        /// MainSet has to provide cam, the line arrays and coorSys, since OnEnable calls it and
        /// every gesture method reads them; SetPoint runs on a click and RedrawLines after every
        /// move or zoom.
        /// </summary>
        protected abstract void MainSet();
        internal abstract void SetPoint();
        protected abstract void RedrawLines();
        #endregion

        /// <summary>
        /// Runs on every enable, so the listener is replaced rather than stacked and the grid is
        /// rebuilt.
        /// </summary>
        private void OnEnable()
        {
            ButtonsSet();
            isEndGame = false;
            MainSet();
        }

        #region --- Methods

        protected virtual void ButtonsSet()
        {
            LevelButton.onClick.RemoveAllListeners();
            // Listener order matters: the current level is torn down before the next is set and
            // results are gathered.
            LevelButton.onClick.AddListener(() => { EndLevel(); SetNextLevel(); GetResults(); GoToMenu(); });
        }

        protected virtual void SetNextLevel() { }

        /// <summary>
        /// Sets size for vertical and horizontal lines
        /// </summary>
        protected void SetSizeOfLines()
        {
            // Both arrays share one length; IsOutOfScreen relies on that when it indexes
            // VerticalLines with HorizontalLines.Length.
            HorizontalLines = new GameObject[CoordinateSystemController.NumberOfLines];
            VerticalLines = new GameObject[CoordinateSystemController.NumberOfLines];
        }
        /// <summary>
        /// Adds a line at the defined position of the lines array
        /// </summary>
        public void AddHorizontalLine(GameObject line, int index)
        {
            // An object already in the slot is destroyed first, so re-adding a line at an index
            // does not leave the old one in the scene; the index must be below NumberOfLines.
            if (HorizontalLines[index] != null)
            {
                Destroy(HorizontalLines[index]);
            }
            HorizontalLines[index] = line;
        }
        /// <summary>
        /// Adds a line at the defined position of the lines array
        /// </summary>
        public void AddVerticalLine(GameObject line, int index)
        {
            if (VerticalLines[index] != null)
            {
                Destroy(VerticalLines[index]);
            }
            VerticalLines[index] = line;
        }
        /// <summary>
        /// Creates Coordinate System canvas from the prefab
        /// </summary>
        protected void CreateCoordinateSystem()
        {
            coorSys = Instantiate(CoordinateSystemGO);
            coorSys.transform.parent = gameObject.transform;
        }
        /// <summary>
        /// Instance method of GameController MonoBehavior,
        /// which checks if standars max/min zooms are surpassed.
        /// and do specific zoom changes.
        /// </summary>
        protected void ZoomIn()
        {
            //Screen height divided by 5 (Must be max zoom of coordinate system)

            if (CoordinateSystemController.SpaceBetweenLines > Screen.height / 5)
            {
                // Screen.height / 5 is integer division, so on a 1080-pixel screen zooming in
                // stops once lines are more than 216 pixels apart.
                return;
            }

            // Screen position of the origin, where the two main axes cross.
            Vector3 coorMainCord = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, HorizontalMainLine.transform.position.y));
            // Offset from the origin to the screen centre in pixels; an origin at (400, 300) on an
            // 800x800 screen gives (0, 100).
            Vector3 vect = new Vector3((coorMainCord.x - Screen.width / 2f), coorMainCord.y - Screen.height / 2f, 0) * -1;

            // Dividing by the spacing and adding the middle index gives the line nearest the
            // screen centre; with 50-pixel spacing, (0, 100) means two lines above the middle.
            // Math.Round defaults to banker's rounding, so 2.5 rounds to 2.
            int y = (int)Math.Round(vect.y / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            int x = (int)Math.Round(vect.x / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;

            for (int i = 0; i < HorizontalLines.Length; i++)
            {
                // Each line moves away from the centre line in proportion to its index distance
                // and the spacing, so line y stays put and the grid spreads around it; with
                // spacing 40 the line two above y moves up 0.04 units.
                HorizontalLines[i].transform.Translate(0, -(y - i) * 0.0005f * CoordinateSystemController.SpaceBetweenLines, 0);

            }

            for (int i = 0; i < VerticalLines.Length; i++)
            {
                VerticalLines[i].transform.Translate(-(x - i) * 0.0005f * CoordinateSystemController.SpaceBetweenLines, 0, 0);
            }

            // Spacing is re-measured in screen pixels from the first two lines instead of
            // computed, and this shared static then drives zoom limits, snapping and label size.
            CoordinateSystemController.SpaceBetweenLines = Vector3.Distance(cam.WorldToScreenPoint(HorizontalLines[0].transform.position), cam.WorldToScreenPoint(HorizontalLines[1].transform.position));

            // Points keep line indices rather than positions, so after the lines move each one is
            // re-placed at the crossing of its two lines at z -2.
            if (ListOfPoints != null)
            {
                foreach (GameObject point in ListOfPoints)
                {
                    if (point != null)
                    {
                        var temp = point.GetComponent<CoordinatePointController>();
                        temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
                    }
                }
            }

            if (LearnPoint != null)
            {
                var temp = LearnPoint.GetComponent<CoordinatePointController>();
                temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
            }

            if (badMove != null)
            {
                var temp = badMove.GetComponent<CoordinatePointController>();
                temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
            }

            // Guide lines depend on point positions, so they are rebuilt last.
            RedrawLines();
        }

        /// <summary>
        /// Instance method of GameController MonoBehavior,
        /// which checks if standars max/min zooms are surpassed.
        /// 
        /// Then boundaries are checked if are surpassed.
        /// 
        /// and do specific zoom changes.
        /// </summary>
        protected void ZoomOut()
        {
            // Stops at Screen.height / 30 pixels of spacing, or when some outer line already sits
            // inside the visible area, since shrinking further would expose empty space.
            if (CoordinateSystemController.SpaceBetweenLines < Screen.height / 30 || IsOutOfScreen(new Vector3(0, 0, 0)))
            {
                return;
            }

            Vector3 coorMainCord = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, HorizontalMainLine.transform.position.y));
            Vector3 vect = new Vector3((coorMainCord.x - Screen.width / 2f), coorMainCord.y - Screen.height / 2f, 0) * -1;

            int y = (int)Math.Round(vect.y / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            int x = (int)Math.Round(vect.x / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;

            for (int i = 0; i < HorizontalLines.Length; i++)
            {
                // Same offsets as ZoomIn with the sign flipped, pulling every line toward the
                // centre line.
                HorizontalLines[i].transform.Translate(0, -(-(y - i) * 0.0005f * CoordinateSystemController.SpaceBetweenLines), 0);

            }

            for (int i = 0; i < VerticalLines.Length; i++)
            {
                VerticalLines[i].transform.Translate(-(-(x - i) * 0.0005f * CoordinateSystemController.SpaceBetweenLines), 0, 0);
            }

            CoordinateSystemController.SpaceBetweenLines = Vector3.Distance(cam.WorldToScreenPoint(HorizontalLines[0].transform.position), cam.WorldToScreenPoint(HorizontalLines[1].transform.position));

            if (ListOfPoints != null)
            {
                foreach (GameObject point in ListOfPoints)
                {
                    if (point != null)
                    {
                        var temp = point.GetComponent<CoordinatePointController>();
                        temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
                    }
                }
            }

            if (LearnPoint != null)
            {
                var temp = LearnPoint.GetComponent<CoordinatePointController>();
                temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
            }

            if (badMove != null)
            {
                var temp = badMove.GetComponent<CoordinatePointController>();
                temp.Transform(new Vector3(VerticalLines[temp.VerticalLineIndex].transform.position.x, HorizontalLines[temp.HorizontalLineIndex].transform.position.y, -2f));
            }

            RedrawLines();
        }
        #endregion



        #region --- Update

        /// <summary>
        /// Called once per frame by a subclass; the first four branches form one else-if chain, so
        /// a press or release frame, a held arrow key and a drag step never share a frame, while
        /// the pinch check below runs independently.
        /// </summary>
        protected void Gestures()
        {
            //Check if mouse button is pressed
            if (Input.GetMouseButtonDown(0) && !isMouseDown && Input.touchCount != 2)
            {
                // A new press starts a fresh click or drag and clears any pinch baseline.
                firstDrag = true;
                isInicialized = false;
                //Mouse position offset -- Start of the screen which is not covered by menu panel
                if ((Input.mousePosition.x > 0) && (Input.mousePosition.x < Screen.width - Screen.width / 100 * 15))
                {
                    if ((Input.mousePosition.y > 0) && (Input.mousePosition.y < Screen.height))
                    {
                        // Reached only for presses left of the right-hand 15% strip; Screen.width
                        // / 100 * 15 uses integer division, so a 1920-pixel width excludes 285
                        // pixels rather than 288.
                        isMouseDown = true;
                        mouseClickCoordinates = Input.mousePosition;
                    }
                }
            }
            //Check if mouse button was pressed
            else if (Input.GetMouseButtonUp(0) && isMouseDown)
            {
                //Check if it's only click and if it's first touch
                if (Math.Abs(Input.mousePosition.x - mouseClickCoordinates.x) < 10 && Math.Abs(Input.mousePosition.y - mouseClickCoordinates.y) < 10 && firstDrag)
                {
                    // A release within 10 pixels of the press on both axes, with no drag step
                    // taken, counts as a click at the press position.
                    SetPoint();
                }
                isMouseDown = false;
            }
            //Key down zoom in
            else if (Input.GetKey("up"))
            {
                // Held arrow keys zoom one step per frame, but only in frames with no press or
                // release.
                ZoomIn();
            }
            //Key down zoom out
            else if (Input.GetKey("down"))
            {
                ZoomOut();
            }
            //Drag coordinate system
            else if (Input.GetMouseButton(0) && isMouseDown && Input.touchCount != 2)
            {
                // The first drag step needs 3 pixels of movement so click jitter is not a drag;
                // later steps react to 1 pixel.
                if ((Math.Abs(Input.mousePosition.x - mouseClickCoordinates.x) >= 3 || Math.Abs(Input.mousePosition.y - mouseClickCoordinates.y) >= 3) && firstDrag ||
                    (Math.Abs(Input.mousePosition.x - mouseClickCoordinates.x) >= 1 || Math.Abs(Input.mousePosition.y - mouseClickCoordinates.y) >= 1) && !firstDrag)
                {
                    // A pinch baseline left from earlier cancels this frame's drag and resets the
                    // drag state instead of moving.
                    if (isInicialized)
                    {
                        isInicialized = false;
                        firstDrag = true;
                        return;
                    }

                    firstDrag = false;
                    MoveCoordinationSystem();
                }
            }
            //Check if double touching on screen
            if (Input.touchCount == 2)
            {
                //Initialized variables of coordinats and distance between first and second touch
                if (!isInicialized)
                {
                    // First pinch frame records the baseline spread; zeroing mouseClickCoordinates
                    // makes MoveCoordinationSystem return without moving while two fingers are
                    // down.
                    firstTouch = Input.GetTouch(0).position;
                    secondTouch = Input.GetTouch(1).position;
                    mouseClickCoordinates = new Vector3(0, 0, 0);
                    distanceBetweenTouchs = Vector3.Distance(firstTouch, secondTouch);
                    isInicialized = true;
                }
                else
                {
                    //Zooming test
                    float distance = distanceBetweenTouchs - Vector3.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);

                    //Zoom out if positive (Length is decreasing)
                    if (distance > 2)
                    {
                        // A spread shrinking by more than 2 pixels zooms out one step and re-takes
                        // the baseline, so each further 2-pixel change gives one more step;
                        // changes within 2 pixels keep the baseline and accumulate.
                        ZoomOut();
                        firstTouch = Input.GetTouch(0).position;
                        secondTouch = Input.GetTouch(1).position;
                        distanceBetweenTouchs = Vector3.Distance(firstTouch, secondTouch);
                    }
                    //Zoom in if negative
                    else if (distance < -2)
                    {
                        ZoomIn();
                        firstTouch = Input.GetTouch(0).position;
                        secondTouch = Input.GetTouch(1).position;
                        distanceBetweenTouchs = Vector3.Distance(firstTouch, secondTouch);
                    }
                }
            }
        }

        /// <summary>
        /// Instance method of GameController MonoBehavior,
        /// which updates vertical and horizontal lines of coordinate 
        /// system, also updates the coordinates of the point.
        /// </summary>
        protected void MoveCoordinationSystem()
        {
            // World-space delta between the pointer now and its last recorded position.
            Vector3 distance = cam.ScreenToWorldPoint(Input.mousePosition) - cam.ScreenToWorldPoint(mouseClickCoordinates);

            //Boundaries of coordinate system while dragging
            if (IsOutOfScreen(distance))
            {
                // If the full move would pull an outer line into view, only an axis that keeps the
                // grid covering the screen is applied.
                distance = SetPossibleDirection(distance);
            }

            //First drag of coordinate system
            if (mouseClickCoordinates == new Vector3(0, 0, 0))
            {
                return;
            }

            // Recording the current position makes each frame move by the change since the last
            // frame, not since the press.
            mouseClickCoordinates = Input.mousePosition;

            foreach (GameObject item in HorizontalLines)
            {
                // Horizontal lines take only the vertical part and vertical lines only the
                // horizontal part.
                item.transform.Translate(new Vector3(0, distance.y, 0));
            }

            foreach (GameObject item in VerticalLines)
            {
                item.transform.Translate(new Vector3(distance.x, 0, 0));
            }

            if (ListOfPoints != null)
            {
                foreach (GameObject item in ListOfPoints)
                {
                    if (item != null)
                    {
                        // Listed points move through their controller, while LearnPoint and
                        // badMove below are moved by their transforms directly.
                        item.GetComponent<CoordinatePointController>().Translate(distance);
                    }
                }
            }

            if (LearnPoint != null)
            {
                LearnPoint.transform.Translate(distance);
            }

            if (badMove != null)
            {
                badMove.transform.Translate(distance);
            }

            RedrawLines();
        }

        /**
         * Set possible direction of coordinate system after it's out of 
         * boundaries
         * 
         * @return Vector3
         */
        protected Vector3 SetPossibleDirection(Vector3 distance)
        {
            // The horizontal part is tried first, then the vertical; if neither alone keeps the
            // grid covering the screen the move is cancelled, so a drag of (5, -3) with only its
            // vertical part blocked returns (5, 0, 0).
            if (!IsOutOfScreen(new Vector3(distance.x, 0f, 0f)))
                return new Vector3(distance.x, 0f, 0f);

            if (!IsOutOfScreen(new Vector3(0f, distance.y, 0f)))
                return new Vector3(0f, distance.y, 0f);

            return new Vector3(0f, 0f, 0f);
        }

        /**
         * Check if the vector is out of screen boundaries
         *
         * @param Vector3
         * @return Boolean
         */
        protected bool IsOutOfScreen(Vector3 vect)
        {
            // Each outer line is moved by the candidate vector, projected and moved back, so the
            // test leaves the grid where it was.
            HorizontalLines[0].transform.Translate(vect);
            var firstHorzScreenPoint = cam.WorldToScreenPoint(HorizontalLines[0].transform.position);
            HorizontalLines[0].transform.Translate(-vect);

            HorizontalLines[HorizontalLines.Length - 1].transform.Translate(vect);
            var lastHorzScreenPoint = cam.WorldToScreenPoint(HorizontalLines[HorizontalLines.Length - 1].transform.position);
            HorizontalLines[HorizontalLines.Length - 1].transform.Translate(-vect);

            VerticalLines[0].transform.Translate(vect);
            var firstVerScreenPoint = cam.WorldToScreenPoint(VerticalLines[0].transform.position);
            VerticalLines[0].transform.Translate(-vect);

            // Indexing with HorizontalLines.Length works because SetSizeOfLines gives both arrays
            // the same length.
            VerticalLines[HorizontalLines.Length - 1].transform.Translate(vect);
            var lastVerScreenPoint = cam.WorldToScreenPoint(VerticalLines[HorizontalLines.Length - 1].transform.position);
            VerticalLines[HorizontalLines.Length - 1].transform.Translate(-vect);

            //first Horz and First Vertical point - topLeft
            //last Horz and Last Vertical point - bottomRight

            if (firstHorzScreenPoint.y > 0 || lastHorzScreenPoint.y < Screen.height || firstVerScreenPoint.x > 0 || lastVerScreenPoint.x < Screen.width - Screen.width / 100 * 15)
            {
                // True when any outer line would be inside the visible area: first horizontal line
                // above the bottom, last below the top, first vertical line right of the left
                // edge, or last left of the right-hand strip.
                return true;
            }

            return false;
        }
        #endregion

        #region --- Draw 

        /// <summary>
        /// MonoBehavior method which is called every frame while the game is running.
        /// This method sets up the active/deactive state of the coorSys GameObject
        /// and checks for every line and point if it's under the Menu panel.
        /// </summary>
        private void OnGUI()
        {
            // While the options screen is up the grid and components are hidden; the else branch
            // re-shows them only after such a hide.
            if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                coorSys.SetActive(false);
                Components.SetActive(false);
            }
            else if (coorSys.activeSelf == false)
            {
                coorSys.SetActive(true);
                Components.SetActive(true);
            }

            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || isEndGame)
            {
                return;
            }

            GUIStyle labelStyle = new GUIStyle();            
            labelStyle.font = AiMCore.GetSingleton().m_app_font;
            // Font size follows the spacing, so labels scale with zoom; 40-pixel spacing gives
            // size 20.
            labelStyle.fontSize = (int)CoordinateSystemController.SpaceBetweenLines / 2;
            labelStyle.alignment = TextAnchor.UpperRight;
            
            // Skips frames before the last vertical line slot has been filled.
            if (VerticalLines[VerticalLines.Length - 1] != null)
            {
                //Horizontal labelStyle creating
                for (int i = 0; i < HorizontalLines.Length; i++)
                {
                    var linePosition = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, -HorizontalLines[i].transform.position.y));

                    // Calculate rectangle
                    Rect labelRect = new Rect(linePosition.x - 2 - CoordinateSystemController.SpaceBetweenLines, linePosition.y + 2, CoordinateSystemController.SpaceBetweenLines, CoordinateSystemController.SpaceBetweenLines);

                    // When the vertical axis has scrolled off the left edge or under the
                    // right-hand strip, row labels are pinned to that edge so the numbers stay
                    // visible.
                    if (cam.WorldToScreenPoint(VerticalMainLine.transform.position).x < 5f)
                    {
                        labelRect.position = new Vector3(0, labelRect.position.y);
                    }

                    if (cam.WorldToScreenPoint(VerticalMainLine.transform.position).x > Screen.width - (Screen.width / 100 * 15) - CoordinateSystemController.SpaceBetweenLines)
                    {
                        labelRect.position = new Vector3(Screen.width - Screen.width / 100 * 15 - (CoordinateSystemController.SpaceBetweenLines * 1.5f), labelRect.position.y);
                    }
                    
                    // Define label
                    string labelText = HorizontalLines[i].GetComponent<HorizontalLineController>().LineNumber.ToString();
                    
                    // Draw label
                    GUI.Label(labelRect, labelText, labelStyle);
                }

                //Vertical labelStyle creating
                for (int i = 0; i < VerticalLines.Length; i++)
                {
                    // The middle vertical line gets no label, leaving the origin to the horizontal
                    // pass.
                    if (i == CoordinateSystemController.NumberOfLines / 2)
                    {
                        continue;
                    }

                    // Only lines at least one spacing left of the right-hand strip get a label.
                    if (cam.WorldToScreenPoint(VerticalLines[i].transform.position).x < Screen.width - Screen.width / 100 * 15 - CoordinateSystemController.SpaceBetweenLines)
                    {
                        var linePosition = cam.WorldToScreenPoint(new Vector3(VerticalLines[i].transform.position.x, -HorizontalMainLine.transform.position.y));

                        // Calculate rectangle
                        Rect labelRect = new Rect(linePosition.x - (CoordinateSystemController.SpaceBetweenLines) - 2, linePosition.y + 2, CoordinateSystemController.SpaceBetweenLines, CoordinateSystemController.SpaceBetweenLines);

                        // Column labels pin to the bottom row when the horizontal axis is below
                        // the screen and to the top row when it is above.
                        if (cam.WorldToScreenPoint(HorizontalMainLine.transform.position).y < 5f)
                        {
                            labelRect.position = new Vector3(labelRect.position.x, Screen.height - CoordinateSystemController.SpaceBetweenLines);
                        }

                        if (cam.WorldToScreenPoint(HorizontalMainLine.transform.position).y > Screen.height)
                        {
                            labelRect.position = new Vector3(labelRect.position.x, 0f);
                        }
                        
                        // Define label
                        string labelText = VerticalLines[i].GetComponent<VerticalLineController>().LineNumber.ToString();
                        
                        // Draw label
                        GUI.Label(labelRect, labelText, labelStyle);
                    }
                }
            }
        }
        #endregion

        #region --- Endgame

        public virtual void GetResults() { }

        /// <summary>
        /// Redirection to Valrazo menu
        /// </summary>
        public void GoToMenu()
        {
            if (ResultPanel.activeSelf)
                return;
        }
        public virtual void EndGame() { }
        public virtual void EndLevel() { }
        #endregion
    }
}
