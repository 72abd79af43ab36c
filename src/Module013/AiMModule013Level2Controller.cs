/*
 * Runs one timed grid-walking level. The player sets a target coordinate in two TextMesh labels;
 * walkNow parses them and asks canWalk whether the knight may go there in a straight line from its
 * current cell. On success the knight moves, or, at (10,3), the level is won. body holds one
 * GameObject per grid cell, located by getIndex: an empty slot is a hole that blocks movement, and
 * an existing cell can be shown as the rejection marker. FixedUpdate counts down 105 seconds and
 * shows the retry panel on time-out. ResetLevel restores the timer, the off-grid start (-3,-3) and
 * the labels.
 */
using UnityEngine;

namespace Module013
{
    public class AiMModule013Level2Controller : MonoBehaviour
    {
        public GameObject[] body;
        float time_left;
        public GameObject xvalue;
        public GameObject yvalue;

        Transform lastPos;
        public GameObject panned;
        public GameObject knight;

        public GameObject finish;
        public GameObject start;
        public GameObject tryAgainPanel;

        /// <summary>
        /// Holds the object currently showing the rejection sprite, and canWalk hides it first on
        /// every call. Start seeds it with start, so it is non-null once Start has run.
        /// </summary>
        GameObject wrong;
        public Sprite wrong_dot;

        public GameObject reasonText;

        /// <summary>
        /// Set on a win or a time-out so the time-out branch in FixedUpdate acts only once instead
        /// of on every tick. ResetLevel clears it.
        /// </summary>
        bool end;

        /// <summary>
        /// Holds the knight's current cell. x = -3 is the start column, one left of the first grid
        /// column -2.
        /// </summary>
        int curr_x = -3;
        int curr_y = -3;

        /// <summary>
        /// Reached only from the time-out path. It sets the reason text again, labels the retry
        /// button and shows the panel.
        /// </summary>
        void showRestart()
        {
            end = true;

            reasonText.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Vypršal čas!");

            reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Skúsiť znova");

            tryAgainPanel.SetActive(true);
        }

        void Start()
        {
            time_left = 105;
            tryAgainPanel.SetActive(false);

            xvalue.GetComponent<TextMesh>().text = -3 + "";
            yvalue.GetComponent<TextMesh>().text = -3 + "";
            wrong = start;
        }

        /// <summary>
        /// Time.deltaTime inside FixedUpdate returns the fixed step, so the clock advances once per
        /// physics step. It is paused while the options or leaderboard screen is visible.
        /// </summary>
        void FixedUpdate()
        {
            if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                time_left -= Time.deltaTime;
            }

            if (time_left <= 0)
            {
                // Clamped so the clock shows 0:00. After a win, time_left is already 0 and end is
                // true, so no time-out message appears.
                time_left = 0;
                if (!end)
                {
                    transform.parent.transform.parent.GetComponent<AiMModule013PlayScreen>().Wait(2f);
                    reasonText.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Vypršal čas!");

                    showRestart();
                }
            }
        }

        /// <summary>
        /// OnEnable runs before Start on the first activation and again on every re-enable, so each
        /// return to the level resets it. The label writes here are then overwritten by ResetLevel.
        /// </summary>
        void OnEnable()
        {
            xvalue.GetComponent<TextMesh>().text = curr_x.ToString();
            yvalue.GetComponent<TextMesh>().text = curr_y.ToString();
            ResetLevel();
        }

        void OnGUI()
        {
            float dpoffset = AiMHelpers.ConvertDpToPx(5);

            AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
            AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;

            // Formats whole minutes and zero-padded seconds. For example, 105 s gives 105/60 = 1
            // and 105 % 60 = 45, shown as 1:45.
            var timestr = AiMTranslator.Translate("Time: ") + string.Format("{0:0}:{1:00}", Mathf.Floor((int)time_left / 60), (int)time_left % 60);
            GUI.Label(new Rect(0, dpoffset, Screen.width, AiMHelpers.ConvertDpToPx(50)), timestr, AiMCore.GetSingleton().m_basic_text_style);
        }

        /// <summary>
        /// Rows are 12 cells wide, with x from -2 to 9 and y counting down from 3. So (-2,3) maps
        /// to 0, (9,3) to 11 and (-2,2) to 12.
        /// </summary>
        public int getIndex(int x, int y)
        {
            return x + 2 + 12 * (3 - y);
        }

        /// <summary>
        /// int.Parse throws if the label text is not an integer.
        /// </summary>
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
            knight.transform.position = body[getIndex(x, y)].transform.position;
        }

        /// <summary>
        /// Cells are only deactivated, not cleared from the array, so the null checks in canWalk
        /// still count them as walkable.
        /// </summary>
        public void ResetLevel()
        {
            end = false;
            time_left = 105;
            tryAgainPanel.SetActive(false);

            for (int i = 0; i < body.Length; i++)
            {
                if (body[i])
                {
                    body[i].SetActive(false);
                }
            }
            knight.transform.position = start.transform.position;
            knight.transform.eulerAngles = new Vector3(0, 0, 90);
            xvalue.GetComponent<TextMesh>().text = -3 + "";
            yvalue.GetComponent<TextMesh>().text = -3 + "";
            curr_x = -3;
            curr_y = -3;
        }

        /// <summary>
        /// x1,y1 is the target and x2,y2 the current cell. A move is allowed only along one row or
        /// column, with every body slot on the way present. On a gap, the target cell (if it
        /// exists) gets wrong_dot and false is returned. On success the knight is rotated toward
        /// the move but not moved; walkNow does that.
        /// </summary>
        public bool canWalk(int x1, int y1, int x2, int y2)
        {
            wrong.SetActive(false);
            if (x1 != x2 && y1 != y2)
            {
                return false;
            }

            if (x1 == -3)
            {
                return false;
            }

            if (y1 == y2)
            {
                // Leaving the start column, the scan starts at -2 because getIndex(-3,-3) = 71
                // would read the slot of (9,-2).
                if (x2 == -3)
                {
                    x2 = -2;
                }
                var a = Mathf.Min(x1, x2);
                var b = Mathf.Max(x1, x2);

                // Scans from the smaller x up to and including the larger x, short of the goal
                // column 10, so the cells at both ends are checked.
                for (int i = a; i <= Mathf.Min(b, 9); i++)
                {
                    // Column 10 is left out because getIndex(10,3) = 12 is the slot of (-2,2) in
                    // the next row.
                    if (!body[getIndex(i, y1)])
                    {
                        if (body[getIndex(x1, y1)])
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                            wrong.SetActive(true);
                        }
                        return false;
                    }
                }

                // A target left of the current cell turns the knight to -90 degrees; otherwise it
                // turns to 90.
                if (x1 < x2)
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, -90);
                }
                else
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 90);
                }

            }
            else if (x1 == x2)
            {
                // Both end rows are scanned. A target below the current cell turns the knight to 0
                // degrees, and one above turns it to 180.
                var a = Mathf.Min(y1, y2);
                var b = Mathf.Max(y1, y2);

                for (int i = a; i <= b; i++)
                {
                    if (!body[getIndex(x1, i)])
                    {
                        if (body[getIndex(x1, y1)])
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                            wrong.SetActive(true);
                        }
                        return false;
                    }
                }
                if (y1 < y2)
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    knight.transform.eulerAngles = new Vector3(0, 0, 180);
                }
            }

            return true;
        }

        /// <summary>
        /// A rejected move leaves the knight and curr_x, curr_y unchanged.
        /// </summary>
        public void walkNow()
        {
            var x = getValueX();
            var y = getValueY();

            if (canWalk(x, y, curr_x, curr_y))
            {
                if (x == 10 && y == 3)
                {
                    knight.transform.position = finish.transform.position;
                    end = true;
                    // Zero time with end set freezes the clock at 0:00 and keeps FixedUpdate from
                    // showing the time-out message.
                    time_left = 0;

                    transform.parent.transform.parent.GetComponent<AiMModule013PlayScreen>().Wait(2f);
                    reasonText.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Vyhral si!");
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Nová hra");
                    tryAgainPanel.SetActive(true);
                }
                else
                {
                    setPoint(x, y);
                    curr_x = x;
                    curr_y = y;
                }
            }
        }
    }
}
