/*
 * Loads levels from a text asset, one per line, and serves them in random order without repeats.
 * Each line holds points as whitespace-separated x y pairs joined by ';', then '/', then segments
 * as pairs of point indices joined by ';', e.g. "1 2;3 -1/0 1". The points of a level are also
 * asked in random order, and pointsOrder records the listing index of each asked point, which the
 * game controllers use to match segments to placed points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Module027
{
    public class LevelsController : MonoBehaviour
    {
        public TextAsset LevelsText;
        /// <summary>
        /// Level lines not yet played; SetLevel removes each one it picks.
        /// </summary>
        List<string> levels;
        /// <summary>
        /// Points of the current level not yet asked; shrinks as SetNewCoordinates picks them.
        /// </summary>
        List<string> selectedLevelPoints;
        /// <summary>
        /// Unchanged copy of the current level's points, used to find a picked point's listing
        /// index.
        /// </summary>
        List<string> helpfulPoints;
        int[] pointsOrder;
        string[] selectedLevelLines;
        /// <summary>
        /// Next free entry of pointsOrder, one ahead of IndexOfPointInLevel while a point is being
        /// asked.
        /// </summary>
        int indexOfPointsOrder;

        int countOfPointsInLevel;

        internal UnityEngine.Vector2 CoordinatesOfCurrentPoint { get; set; }
        internal int IndexOfPointInLevel { get; set; }
        internal string CurrentPointCoordinates { get; set; }
        internal int CountOfPointsInLevel { get { return countOfPointsInLevel; } }
        /// <summary>
        /// Reads the current segment array, which SetLevel sets to empty when the pool is
        /// exhausted.
        /// </summary>
        internal int CountOfLinesInLevel { get { return selectedLevelLines.Length; } }
        internal int LevelsStays { get { return levels.Count; } }

        /// <summary>
        /// Refills the pool from the text and picks the first level.
        /// </summary>
        public void Set()
        {
            ParseLevels();
            SetLevel();
        }

        private void ParseLevels()
        {
            levels = new List<string>(LevelsText.text.Split('\n'));
        }

        /// <summary>
        /// Picks and removes a random level; with an empty pool it sets the level to zero points
        /// and no segments and returns false.
        /// </summary>
        internal bool SetLevel()
        {
            if (levels.Count == 0)
            {
                selectedLevelPoints = null;
                selectedLevelLines = new string[0];
                countOfPointsInLevel = 0;
                return false;
            }
            System.Random rnd = new System.Random();
            int levelIndex = rnd.Next(0, levels.Count);
            // Text before the first '/' holds the points, text after it the segments.
            selectedLevelPoints = new List<string>(levels[levelIndex].Split('/')[0].Split(';'));
            helpfulPoints = new List<string>(levels[levelIndex].Split('/')[0].Split(';'));
            pointsOrder = new int[selectedLevelPoints.Count];
            selectedLevelLines = levels[levelIndex].Split('/')[1].Split(';');
            countOfPointsInLevel = selectedLevelPoints.Count;
            levels.RemoveAt(levelIndex);
            IndexOfPointInLevel = 0;
            indexOfPointsOrder = 0;
            return true;
        }

        internal int[] GetPointsOrder()
        {
            return pointsOrder;
        }

        /// <summary>
        /// While points remain, picks one at random, records its listing index and formats it for
        /// display; otherwise it ends the level and returns false.
        /// </summary>
        internal bool SetNewCoordinates()
        {
            if (IndexOfPointInLevel < countOfPointsInLevel)
            {

                System.Random rnd = new System.Random();
                int coordinatesIndex = rnd.Next(0, selectedLevelPoints.Count);
                // Split() with no arguments splits on whitespace, so "3 -1" parses to x 3 and y
                // -1.
                CoordinatesOfCurrentPoint = new Vector2(float.Parse(selectedLevelPoints[coordinatesIndex].Split()[0]), float.Parse(selectedLevelPoints[coordinatesIndex].Split()[1]));
                // IndexOf finds the first equal string, so a point repeated within a level always
                // maps to its first index.
                pointsOrder[indexOfPointsOrder] = helpfulPoints.IndexOf(selectedLevelPoints[coordinatesIndex]);
                selectedLevelPoints.RemoveAt(coordinatesIndex);
                // Slovak text puts ';' between the coordinates, every other language ','.
                if (AiMCore.GetSingleton().GetCurrentLanguage() == "sk")
                    CurrentPointCoordinates = CoordinatesOfCurrentPoint.x + " ; " + CoordinatesOfCurrentPoint[1];
                else
                    CurrentPointCoordinates = CoordinatesOfCurrentPoint.x + " , " + CoordinatesOfCurrentPoint[1];
                indexOfPointsOrder++;
                return true;
            }
            FinishLevel();
            return false;
        }

        internal void FinishLevel()
        {
            // Placeholder text, and a far-off point (100, 100) that grid clicks are compared
            // against once the level is over.
            CurrentPointCoordinates = "- ; -";
            CoordinatesOfCurrentPoint = new Vector2(100, 100);
        }

        /// <summary>
        /// index 0 or 1 selects the first or second point number of segment i.
        /// </summary>
        internal int CoordinatesOfLine(int i, int index)
        {
            return int.Parse(selectedLevelLines[i].Split()[index]);
        }
    }
}
