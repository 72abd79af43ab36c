/*
 * Runs a timed maze level in which a knight moves to entered x and y coordinates along a row or
 * column when the path is open. walkNow reads the two displayed values and asks canWalk whether
 * the move from the current point is legal. It then either moves the knight with setPoint or
 * finishes the level on reaching (10, -3). canWalk marks the offending dot with wrong_dot and
 * keeps it in wrong, so the next check can hide it again. FixedUpdate counts the time down and
 * shows the retry panel at zero. ResetLevel restores the position, scale, timer, markers and
 * coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module013
{
    public class AiMModule013Level1Controller : MonoBehaviour
    {
        /// <summary>
        /// Dots indexed by getIndex; a null entry blocks any move across that cell.
        /// </summary>
        public GameObject[] body;
        /// <summary>
        /// Wall dots indexed like body; a non-null entry at the target rejects the move.
        /// </summary>
        public GameObject[] steny;
        /// <summary>
        /// Coordinates that are rejected outright as targets, each paired with the dot to flag.
        /// </summary>
        public Bod[] outerSteny;
        float time_left;

        public GameObject xvalue;
        public GameObject yvalue;
        public GameObject panned;
        public GameObject knight;
        public GameObject finish;
        public GameObject start;

        public GameObject tryAgainPanel;

        /// <summary>
        /// Holds the last flagged object, which is hidden or restored at the start of the next
        /// canWalk; it begins as the start marker.
        /// </summary>
        private GameObject wrong;
        private Sprite finishSprite;
        public Sprite wrong_dot;

        public GameObject reasonText;

        private bool end = false;

        private Vector3 startPos;

        /// <summary>
        /// startPos is captured once, by whichever of Start and ResetLevel runs first, so later
        /// resets return the parent to that first position.
        /// </summary>
        private bool startPosSaved = false;

        /// <summary>
        /// The start point (-3, 3) lies left of the first grid column, which getIndex maps to index
        /// -1.
        /// </summary>
        private int curr_x = -3;

        private int curr_y = 3;

        /// <summary>
        /// Serializable so the inspector can fill outerSteny with a coordinate pair and its dot.
        /// </summary>
        [System.Serializable]
        public struct Bod
        {
            public int xSuradnica;
            public int ySuradnica;
            public GameObject BodGO;
        }

        /// <summary>
        /// end is set so FixedUpdate does not run the timeout branch again while the panel shows.
        /// </summary>
        void showRestart() {
            end = true;
            tryAgainPanel.SetActive(true);
        }


        // Use this for initialization
        void Start()
        {
            transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);

            time_left = 105;

            tryAgainPanel.SetActive(false);

            wrong = start;
            finishSprite = finish.GetComponent<Image>().sprite;
            xvalue.GetComponent<TextMesh>().text = "-3";
            yvalue.GetComponent<TextMesh>().text = "3";

            if (!startPosSaved)
            {
                startPos = transform.parent.transform.position;
                startPosSaved = true;
            }
        }

        #region Timer
        /// <summary>
        /// Time counts down only while the options and leaderboard screens are hidden; inside
        /// FixedUpdate, Time.deltaTime equals the fixed step.
        /// </summary>
        void FixedUpdate()
        {
            if (!AiMCore.GetSingleton().IsOptionsScreenVisible() &&
                !AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                time_left -= Time.deltaTime;
            }

            if (time_left <= 0.0f)
            {
                time_left = 0.0f;

                // end keeps this branch from running on every step once time is up. A win also
                // sets end, so winning zeroes the clock without a timeout message.
                if (!end)
                {

                    // Asks the play screen, two levels up the hierarchy, to wait 2 seconds.
                    transform.parent.transform.parent.GetComponent<AiMModule013PlayScreen>().Wait(2f);
                    reasonText.GetComponent<Text>().text = "Vypršal čas!";
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = "Skúsiť znova";
                    showRestart();

                }
            }
        }

        IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);

        }

        #endregion
        void OnEnable()
        {
            xvalue.GetComponent<TextMesh>().text = curr_x.ToString();
            yvalue.GetComponent<TextMesh>().text = curr_y.ToString();
        }
        void OnGUI()
        {
            float borderSize = AiMHelpers.ConvertDpToPx(5.0f);

            AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30f);
            AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;

            Rect clock_rect = new Rect(
                0,
                borderSize,
                Screen.width,
                AiMHelpers.ConvertDpToPx(50.0f)
                );
            // Whole seconds are split into minutes and seconds; for example, 105.7 left truncates
            // to 105 and shows 1:45.
            string labelText = string.Format("{0:0}:{1:00}", Mathf.Floor((float)((int)time_left / 60)), (int)time_left % 60);
            GUI.Label(clock_rect, AiMTranslator.Translate("Time: ") + labelText, AiMCore.GetSingleton().m_basic_text_style);
        }

        public int getIndex(int x, int y)
        {
            // There are twelve columns per row, with x -2 at column 0 and y 3 at row 0. For
            // example, (-2, 3) maps to 0, (1, 2) to 15 and (-3, 3) to -1.
            return x + 2 + 12 * (3 - y);
        }

        public int getValueX()
        {

            return int.Parse(xvalue.GetComponent<TextMesh>().text);
        }

        public int getValueY()
        {

            return int.Parse(yvalue.GetComponent<TextMesh>().text);
        }

        public void setPoint(int x, int y)
        {

            // Uses the dot's position even when the dot is inactive, as ResetLevel leaves them.
            knight.transform.position = body[getIndex(x, y)].transform.position;
        }


        public void ResetLevel()
        {
            end = false; // Unblocks game
            transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
            if (!startPosSaved)
            {
                startPos = transform.parent.transform.position;
                startPosSaved = true;
            }
            // Undoes any move or rescale of the parent, so the level starts framed as it was first
            // shown.
            transform.parent.transform.position = startPos;
            transform.parent.transform.localScale = new Vector3(1, 1, 1);
            time_left = 135;

            tryAgainPanel.SetActive(false);
            // The finish is the one flagged object whose sprite is swapped rather than hidden, so
            // it is restored here.
            if (wrong == finish) finish.GetComponent<Image>().sprite = finishSprite;

            // Hides every dot; null slots are skipped because they stand for cells with no path.
            for (int i = 0; i < body.Length; i++)
            {
                if (body[i] != null)
                {
                    body[i].SetActive(false);
                }
            }

            knight.transform.position = start.transform.position;
            knight.transform.eulerAngles = new Vector3(0, 0, 90f);

            xvalue.GetComponent<TextMesh>().text = "-3";
            yvalue.GetComponent<TextMesh>().text = "3";

            curr_x = -3;
            curr_y = 3;
        }

        public bool canWalk(int x1, int y1, int x2, int y2)
        {
            if (wrong == finish)
            {
                finish.GetComponent<Image>().sprite = finishSprite;
            }
            else
            {
                wrong.SetActive(false);
            }

            // x1 and y1 are the target and x2 and y2 the current point; a move targeting the start
            // point (-3, 3) is refused.
            if (x1 == -3 && y1 == 3) return false;

            foreach (Bod i in outerSteny)
            {
                if (i.xSuradnica == x1 && i.ySuradnica == y1)
                {
                    wrong = i.BodGO;
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                    Handheld.Vibrate();
                    return false;
                }
            }

            // x 10 lies beyond the twelve columns that getIndex covers, so the finish (10, -3) is
            // reachable only along row -3 from x 8 or more. Any other approach flags the finish
            // itself.
            if (x1 == 10 && y1 == -3 && x2 < 8 && y2 == -3)
            {
                wrong = finish;
                wrong.GetComponent<Image>().sprite = wrong_dot;
                wrong.SetActive(true);
                Handheld.Vibrate();
                return false;
            }
            if (x1 == 10 && y1 == -3 && y2 != -3)
            {
                wrong = finish;
                wrong.GetComponent<Image>().sprite = wrong_dot;
                wrong.SetActive(true);
                Handheld.Vibrate();
                return false;
            }

            // An out-of-range index here throws and the exception is swallowed, so such targets
            // skip the wall check.
            try
            {
                if (steny[getIndex(x1, y1)] != null)
                {
                    wrong = steny[getIndex(x1, y1)];
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                    Handheld.Vibrate();
                    return false;
                }
            }
            catch
            {

            }

            //can't go diagonal
            if (x1 != x2 && y1 != y2)
            {
                if (body[getIndex(x1, y1)] != null)
                {
                    wrong = body[getIndex(x1, y1)];
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                }
                Handheld.Vibrate();
                return false;
            }

            //walk horizontally
            if (y1 == y2)
            {
                // When leaving the start point, x -3 becomes -2 so the scan begins at the first
                // real column.
                if (x2 == -3) x2 = -2;
                if (y2 == 4) y2 = 3;
                if (y2 == -4) y2 = -3;
                int minus = Mathf.Min(x1, x2);
                int max = Mathf.Max(x1, x2);

                // Each cell from the smaller x up to, but excluding, the larger x must exist in
                // body. For example, moving from (-3, 3) to (1, 3) checks x -2, -1 and 0, which
                // are indices 0 to 2.
                for (int i = minus; i < max; i++)
                {
                    if (body[getIndex(i, y1)] == null)
                    {
                        if (body[getIndex(x1, y1)] != null)
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<Image>().sprite = wrong_dot;
                            wrong.SetActive(true);
                        }
                        Handheld.Vibrate();
                        return false;
                    }
                }

                // A target left of the current point turns the knight to -90 degrees; otherwise it
                // turns to 90.
                if (x1 < x2)
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, -90f);
                }
                else
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 90f);
                }

            }
            else if (x1 == x2)
            {
                int minus = Mathf.Min(y1, y2);
                int max = Mathf.Max(y1, y2);
                for (int i = minus; i < max; i++)
                {
                    if (body[getIndex(x1, i)] == null)
                    {
                        if (body[getIndex(x1, y1)] != null)
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<Image>().sprite = wrong_dot;
                            wrong.SetActive(true);
                        }
                        return false;
                    }
                }
                // A target below the current point gives 0 degrees, and one above gives 180.
                if (y1 < y2)
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 180f);
                }
            }

            return true;
        }

        public IEnumerator walkNow()
        {
            // The target comes from the displayed texts, so they must hold integers for int.Parse.
            int walkX = getValueX();
            int walkY = getValueY();

            if (canWalk(walkX, walkY, curr_x, curr_y))
            {
                // On the win path the knight snaps to the finish, the clock stops and end is set
                // so the timeout branch stays silent. The panel then shows after one second.
                if (walkX == 10 && walkY == -3)
                {
                    knight.transform.position = finish.transform.position;
                    end = true;
                    time_left = 0;
                    transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(true);

                    yield return new WaitForSeconds(1f);

                    reasonText.GetComponent<Text>().text = "Vyhral si!";
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = "Nová hra";
                    tryAgainPanel.SetActive(true);
                }
                else
                {
                    setPoint(walkX, walkY);
                    curr_x = walkX;
                    curr_y = walkY;
                }
            }
        }
    }
}
