/*
 * Learning mode of the coordinate grid: a click snaps a single blue point to the nearest line
 * crossing, shows its coordinates relative to the origin and draws two guide lines from the axes
 * to it. Unity calls this class's OnEnable and OnGUI in place of the base class's, so enabling
 * runs MainSet and SetButton instead of ButtonsSet. Update forwards input to the base Gestures,
 * which calls back SetPoint and RedrawLines. The level button ends the mode, destroying the grid
 * and its objects, disabling this object and activating GamePlay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Module027
{
    public class GameLearnController : GameController
    {
        public Text LearnText;
        public GameObject LearnPanel, GamePlay, ScorePanel;
        
        private void OnEnable()
        {
            MainSet();
            SetButton();
            // Made interactable again because EndGame disables it.
            LevelButton.interactable = true;

            LearnPanel.SetActive(true);
            ScorePanel.SetActive(false);
        }

        protected void SetButton()
        {
            LevelButton.onClick.RemoveAllListeners();
            // EndGame disables this object before GamePlay is activated.
            LevelButton.onClick.AddListener(() => { EndGame(); GamePlay.SetActive(true); });            
        }

        #region --- Initialization
        /// <summary>
        /// Sets main gameplay variables
        /// </summary>
        protected override void MainSet()
        {
            // Camera is looked up by object name on every enable, so that object must exist under
            // this exact name.
            cam = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>();
            
            ResultPanel.SetActive(false);

            // Fresh arrays on each enable, so slots from a destroyed grid are not reused.
            SetSizeOfLines();

            CreateCoordinateSystem();
            
            // Slot 0 holds the guide from the vertical axis, slot 1 the guide from the horizontal
            // axis; EndLevel nulls this array, so it is recreated here.
            ListOfLines = new GameObject[2];

            if (AiMCore.GetSingleton().GetCurrentLanguage() == "sk")
            {
                // Placeholder uses the same separator as SetNewCoordinates.
                CurrentCoordinateText.text = "- ; -";
            }
            else
            {
                CurrentCoordinateText.text = "- , -";
            }
            ScoreText.text = String.Empty;
        }

        /// <summary>
        /// Set the new coordinates (x,y) based on Vertical and Horizontal 
        /// coordinates and the center of the coordinate system.
        /// </summary>
        private void SetNewCoordinates()
        {
            //Separator depends on current language
            if (AiMCore.GetSingleton().GetCurrentLanguage() == "sk")
            {
                // Coordinates are line indices minus the middle index, vertical index first; with
                // 20 lines, indices 13 and 7 show as 3 ; -3.
                CurrentCoordinateText.text = (LearnPoint.GetComponent<CoordinatePointController>().VerticalLineIndex - CoordinateSystemController.NumberOfLines / 2) + " ; " + (LearnPoint.GetComponent<CoordinatePointController>().HorizontalLineIndex - CoordinateSystemController.NumberOfLines / 2);
            }
            else
            {
                CurrentCoordinateText.text = (LearnPoint.GetComponent<CoordinatePointController>().VerticalLineIndex - CoordinateSystemController.NumberOfLines / 2) + " , " + (LearnPoint.GetComponent<CoordinatePointController>().HorizontalLineIndex - CoordinateSystemController.NumberOfLines / 2);

            }
        }

        /// <summary>
        /// Instance method of GameLearnController MonoBehavior,
        /// which draws a lines between point and horizontal and vertical lines.
        /// 
        /// The lines are then storaged at the defined gameobject array
        /// </summary>
        private void DrawLines()
        {
            if (LearnPoint == null)
            {
                return;
            }

            GameObject VertTempGO = Instantiate(LineRenderGO);
            // Guides are parented under an object found by the name LinesGO, which must exist.
            VertTempGO.transform.parent = GameObject.Find("LinesGO").transform;

            var renderer = VertTempGO.GetComponent<LineRenderer>();
            // Horizontal segment at the point's height, from the vertical axis to the point.
            var startPoint = new Vector3(VerticalMainLine.transform.position.x, LearnPoint.GetComponent<CoordinatePointController>().Position.y);
            var endPoint = new Vector3(LearnPoint.GetComponent<CoordinatePointController>().Position.x, LearnPoint.GetComponent<CoordinatePointController>().Position.y);
            renderer.SetColors(Color.blue, Color.blue);
            renderer.SetPosition(0, startPoint);
            renderer.SetPosition(1, endPoint);

            ListOfLines[0] = VertTempGO;

            GameObject HorTempGO = Instantiate(LineRenderGO);
            HorTempGO.transform.parent = GameObject.Find("LinesGO").transform;

            renderer = HorTempGO.GetComponent<LineRenderer>();
            // Vertical segment at the point's x, from the horizontal axis to the point.
            startPoint = new Vector3(LearnPoint.GetComponent<CoordinatePointController>().Position.x, HorizontalMainLine.transform.position.y);
            endPoint = new Vector3(LearnPoint.GetComponent<CoordinatePointController>().Position.x, LearnPoint.GetComponent<CoordinatePointController>().Position.y);
            renderer.SetColors(Color.blue, Color.blue);
            renderer.SetPosition(0, startPoint);
            renderer.SetPosition(1, endPoint);

            ListOfLines[1] = HorTempGO;
        }
        #endregion

        #region --- Update

        private void Update()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                return;
            }

            // Labels are re-translated every frame, so a language change shows without
            // re-enabling.
            NextLevelText.text = AiMTranslator.Translate("Play");
            CoordinatesLabelText.text = AiMTranslator.Translate("Coordinates");
            ScoreLabelText.text = AiMTranslator.Translate("Score");

            Gestures();
        }
        
        /// <summary>
        /// Instance method of GameLearnController MonoBehavior,
        /// which converts position of mouse click to coordinate
        /// system position and draws new point (if needed)
        /// 
        /// and eventually draws lines between new point and axis...
        /// </summary> 
        internal override void SetPoint()
        {
            Vector3 coorMainCord = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, HorizontalMainLine.transform.position.y));
            // Same rounding as ZoomIn, measured from the origin to the press instead of the screen
            // centre; origin at (500, 300), press at (585, 260) and 40-pixel spacing give offsets
            // (85, -40), so x is 2 and y is -1 lines from the middle index.
            Vector3 vect = new Vector3((coorMainCord.x - mouseClickCoordinates.x), coorMainCord.y - mouseClickCoordinates.y, 0) * -1;

            int y = (int)Math.Round(vect.y / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;
            int x = (int)Math.Round(vect.x / CoordinateSystemController.SpaceBetweenLines, 0) + CoordinateSystemController.NumberOfLines / 2;

            // The point snaps to the crossing of the chosen lines at z -2; a press beyond the grid
            // gives an index outside the arrays.
            Vector3 vectPos = new Vector3(VerticalLines[x].transform.position.x, HorizontalLines[y].transform.position.y, -2f);

            // Only one learn point exists; later clicks move it.
            if (LearnPoint == null)
            {
                LearnPoint = Instantiate(PointGO);
            }

            LearnPoint.GetComponent<CoordinatePointController>().SetPoint(CoordinatePointController.States.Blue, vectPos);
            // Stored indices let ZoomIn and ZoomOut re-snap the point after the spacing changes.
            LearnPoint.GetComponent<CoordinatePointController>().HorizontalLineIndex = y;
            LearnPoint.GetComponent<CoordinatePointController>().VerticalLineIndex = x;
            LearnPoint.transform.parent = GameObject.Find("PointsGO").transform;

            SetNewCoordinates();
            RedrawLines();
        }

        /// <summary>
        /// Instance method of GameLearnController MonoBehavior,  
        /// which redraws lines from point to coordinate axis.
        /// </summary>
        protected override void RedrawLines()
        {
            // Old guides are destroyed before DrawLines overwrites both slots; Unity removes them
            // at the end of the frame.
            foreach (GameObject line in ListOfLines)
            {
                if (line != null)
                {
                    Destroy(line);
                }
            }

            DrawLines();
        }
        #endregion
        #region --- Endgame

        /// <summary>
        /// Instance method of GameLearnController MonoBehavior,  
        /// which ends the game and destroy objects and game panels
        /// </summary>
        public override void EndGame()
        {
            // EndLevel runs while the point and guides still exist; the grid is then destroyed and
            // this object disabled, so the next enable rebuilds everything through MainSet.
            EndLevel();

            Score = 0;
            Destroy(coorSys);
            LearnPanel.SetActive(false);
            ScorePanel.SetActive(true);
            ResultPanel.SetActive(false);
            gameObject.SetActive(false);
            LevelButton.interactable = false;
        }

        /// <summary>
        /// Instance method of GameLearnController MonoBehavior,  
        /// which destroys the point and lines of current level.
        /// </summary>
        public override void EndLevel()
        {
            //Destroy point line
            if (LearnPoint != null)
            {
                Destroy(LearnPoint);
            }

            //Destroy lines of point
            if (ListOfLines != null)
            {
                foreach (GameObject item in ListOfLines)
                {
                    Destroy(item);
                }
            }

            // A null array makes a repeated EndLevel skip the loop; MainSet creates a new one.
            ListOfLines = null;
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
            // Same as the base OnGUI except that labels are kept out of the top 15% of the screen.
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
            labelStyle.fontSize = (int)CoordinateSystemController.SpaceBetweenLines / 2;
            labelStyle.alignment = TextAnchor.UpperRight;
            
            if (VerticalLines[VerticalLines.Length - 1] != null)
            {
                //Horizontal labelStyle creating
                for (int i = 0; i < HorizontalLines.Length; i++)
                {
                    // Rows above 85% of the screen height, plus a third of a spacing, get no
                    // label.
                    if (cam.WorldToScreenPoint(HorizontalLines[i].transform.position).y < Screen.height * 0.85f + (CoordinateSystemController.SpaceBetweenLines / 3))
                    {
                        var linePosition = cam.WorldToScreenPoint(new Vector3(VerticalMainLine.transform.position.x, -HorizontalLines[i].transform.position.y));
                        
                        // Calculate rectangle
                        Rect labelRect = new Rect(linePosition.x - 2 - CoordinateSystemController.SpaceBetweenLines, linePosition.y + 2, CoordinateSystemController.SpaceBetweenLines, CoordinateSystemController.SpaceBetweenLines);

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
                }

                //Vertical labelStyle creating
                for (int i = 0; i < VerticalLines.Length; i++)
                {
                    if (i == CoordinateSystemController.NumberOfLines / 2)
                    {
                        continue;
                    }

                    if (cam.WorldToScreenPoint(VerticalLines[i].transform.position).x < Screen.width - Screen.width / 100 * 15 - CoordinateSystemController.SpaceBetweenLines)
                    {
                        var linePosition = cam.WorldToScreenPoint(new Vector3(VerticalLines[i].transform.position.x, -HorizontalMainLine.transform.position.y));

                        // Calculate rectangle
                        Rect labelRect = new Rect(linePosition.x - (CoordinateSystemController.SpaceBetweenLines) - 2, linePosition.y + 2, CoordinateSystemController.SpaceBetweenLines, CoordinateSystemController.SpaceBetweenLines);

                        if (cam.WorldToScreenPoint(HorizontalMainLine.transform.position).y < 5f)
                        {
                            labelRect.position = new Vector3(labelRect.position.x, Screen.height - CoordinateSystemController.SpaceBetweenLines);
                        }

                        // When the horizontal axis is within the top 15% band, column labels are
                        // pinned just below that band instead of at the top edge.
                        if (cam.WorldToScreenPoint(HorizontalMainLine.transform.position).y > Screen.height - (Screen.height * 0.15f) - 5)
                        {
                            labelRect.position = new Vector3(labelRect.position.x, Screen.height * 0.15f);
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
    }
}
