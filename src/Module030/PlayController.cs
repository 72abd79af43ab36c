/*
 * Runs a statistics level in which the player drags bar columns so they match a given mean, median
 * and mode. Level data comes from LevelSelectorController as a 2D string array. Row levelStatus,
 * column 0, holds "values/average,median,modes". StartLevel and NextLevelStatus load the column
 * values, set the target statistics and recompute them from the columns. CheckIt compares the
 * targets with the computed _average, _median and _modus. NextLevelStatus awards points based on
 * tryNumber and moves to the next row until the status passes 3, then shows the next-level panel.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Module030
{
    public class PlayController: MainLevelsController
    {
        private string[,] levels;
        private int levelStatus;

        /// <summary>
        /// Recomputed from the active columns, unlike the base-class targets parsed from level
        /// data.
        /// </summary>
        private float _average;
        private float _median;
        private List<int> _modus;

        public void StartLevel(int levelID)
        {
            GameController.GetComponent<GameController> ().HideNextLevelPanel ();
            Graph = GameController.GetComponent<GameController> ().GetGraph ();
            CheckButton.SetActive (true);
            NextButton.SetActive (false);

            LoadLevel (levelID);
            SetColumns ();
            SetResults ();
            Recalculate ();
        }

        public void NextLevelStatus(int lvs)
        {
            // Fewer tries earn more points: tryNumber 0 adds 6, 1 adds 4 and 2 adds 2. The count
            // then restarts for the next row.
            GameController.GetComponent<GameController> ().score += (3 - tryNumber) * 2;
            tryNumber = 0;
            // Rows 1 to 3 continue within the level; any higher status ends it.
            if (lvs > 3) {
                GameController.GetComponent<GameController> ().ShowNextLevelPanel ();
            }
            else {
                levelStatus = lvs;
                SetColumns ();
                SetResults ();
                Recalculate ();
            }
        }

        public void ResetGraph()
        {
            SetColumns ();
            Recalculate ();
        }

        public void CheckIt()
        {
            isChecked = true;
            // The floats are compared exactly, so the computed values are rounded to two decimals
            // to match the parsed ones. Only the first (lowest) mode is compared.
            if (average == _average && median == _median && modus[0] == _modus[0])
                isCorrect = true;
            else
                isCorrect = false;
        }

        public void SetLevelStatus(int ls)
        {
            levelStatus = ls;
        }

        private void SetResults()
        {
            modus = new List<int>();

            // For example, "3,5,2/3.33,3,3" gives the results 3.33, 3 and 3: average 3.33, median
            // 3 and modes [2]. Each mode is reduced by 1 to match the zero-based indices from
            // RecalculateModus.
            var results = levels[levelStatus, 0].Split('/')[1].Split(',');
            average = float.Parse(results[0], CultureInfo.InvariantCulture);
            ChangeAverage();
            median = float.Parse(results[1], CultureInfo.InvariantCulture);
            ChangeMedian();
            for (var i = 2; i < results.Length; i++)
            {
                modus.Add(int.Parse(results[i])-1);
            }
            ChangeModus();
        }

        private void SetColumns()
        {
            var values = levels[levelStatus, 0].Split('/')[0].Split(',');

            // The tenth column is shown only when the level gives at least ten values. This runs
            // before the loop so the loop fills it only when it is shown.
            if (values.Length < 10)
                Graph.GetComponent<GrafController>().GetColumns()[9].SetActive(false);
            else
                Graph.GetComponent<GrafController>().GetColumns()[9].SetActive(true);

            var i = 0;
            foreach (var column in Graph.GetComponent<GrafController>().GetColumns())
            {
                // Hidden columns and columns past the end of the value list keep their state. i
                // advances only for filled columns, so values map onto the shown columns in order.
                if (!column.activeSelf || i >= values.Length) continue;
                column.GetComponent<ColumnPanelController>().DragButton.gameObject.SetActive(true);
                var graphRows = Graph.GetComponent<GrafController>().GetLines();
                var graphValue = int.Parse(values[i]);
                column.GetComponent<ColumnPanelController>().SetValue(graphValue);
                column.GetComponent<RectTransform>().sizeDelta = new Vector2(column.GetComponent<RectTransform>().sizeDelta.x,
                    graphRows[graphValue].GetComponent<RectTransform>().anchoredPosition.y - graphRows[0].GetComponent<RectTransform>().anchoredPosition.y);
                i++;
            }

        }



        protected override void Move()
        {
            MoveColumn();
        }


        protected override void RecalculateAverage()
        {
            var columns = Graph.GetComponent<GrafController>().GetColumns();
            float result = 0;
            float active = 0;
            foreach (GameObject column in columns)
            {
                if (column.activeSelf)
                {
                    result += column.GetComponent<ColumnPanelController>().GetValue();
                    active++;
                }
            }
            // For example, active values 2, 3 and 5 give 10 / 3 = 3.333, which is rounded to 3.33.
            _average = result / active;
            _average = Mathf.Round(_average*100)/100;
        }

        protected override void BlockOtherColumns()
        {
            base.BlockOtherColumns();
            // On Level3 every column stays draggable. On other levels, every drag button except
            // the dragged column's is turned off.
            if (GameController.GetComponent<GameController>().level == Module030.GameController.Level.Level3)
                return;
            var i = 0;
            foreach (var column in Graph.GetComponent<GrafController>().GetColumns())
            {
                // indexOfDraggedColumn is compared as a 1-based index, hence i + 1.
                if (i + 1 != indexOfDraggedColumn)
                {
                    column.GetComponent<ColumnPanelController>().DragButton.gameObject.SetActive(false);
                }
                i++;
            }
        }

        protected override void RecalculateMedian()
        {
            var values = new List<int>();
            var columns = Graph.GetComponent<GrafController>().GetColumns();
            foreach (var column in columns)
            {
                if (column.activeSelf)
                {
                    values.Add(column.GetComponent<ColumnPanelController>().GetValue());
                }
            }
            values.Sort();
            // An odd count takes the middle value. An even count averages the two middle values:
            // sorted values 1, 2, 4, 5 give (4 + 2) / 2 = 3.
            if (values.Count %2 != 0)
                _median = values[values.Count / 2];
            else
                _median = Mathf.Round((values[values.Count/ 2] + values[(values.Count / 2) - 1]) / 2f *100)/100;
        }

        protected override void RecalculateModus()
        {
            var columns = Graph.GetComponent<GrafController>().GetColumns();
            // Counts values 1 to 8 in slots 0 to 7; a column value outside 1 to 8 throws on the
            // index.
            var values = new int[8];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = 0;
            }
            foreach (var column in columns)
            {
                if (column.activeSelf)
                {
                    values[column.GetComponent<ColumnPanelController>().GetValue() - 1]++;
                }
            }
            var max = 0;
            _modus = new List<int>();
            // Keeps every index that ties for the highest count, in ascending order. For counts
            // 0,2,2,1, index 0 is added first (it ties the starting max of 0). Index 1 then
            // restarts the list at [1] with max 2, index 2 ties to give [1,2], and index 3 is
            // skipped.
            for (var i = 0; i < values.Length ; i++)
            {
                if (values[i] == max)
                {
                    _modus.Add(i);
                }
                if (values[i] <= max) continue;
                _modus = new List<int>();
                _modus.Add(i);
                max = values[i];
            }
        }


        private void LoadLevel(int levelID)
        {
            // Replaces the whole level table; it is read through levelStatus afterwards.
            levels = gameObject.GetComponent<LevelSelectorController>().GenerateLevel(levelID);
        }
    }
}
