/*
 * Runs a timed 75-second level on a three-by-three grid: the knight starts at (-2,-1) outside the
 * grid and must reach the goal at (2,0). walkNow, a coroutine, reads the target from two labels
 * and calls canWalk. canWalk rejects the target if it appears in outerSteny or has a steny object,
 * or if the move is not straight or crosses an empty body slot. A rejected target is marked with
 * wrong_dot, usually with a vibration. ResetLevel also restores the parent's saved position and
 * scale, and picks a random next level number.
 */
using UnityEngine;
using System.Collections;

namespace Module013
{
    public class AiMModule013Level4Controller : MonoBehaviour
    {
        public GameObject[] body;
        public GameObject[] steny;
        /// <summary>
        /// Serializable so an array of these can be edited in the Inspector. It pairs a grid
        /// coordinate with the object shown when that coordinate is chosen as a target.
        /// </summary>
        [System.Serializable]
        public struct Bod
        {
            public int xSuradnica;
            public int ySuradnica;
            public GameObject BodGO;
        }
        /// <summary>
        /// Checked by exact coordinate before any index lookup, so it can cover points outside the
        /// three-by-three grid.
        /// </summary>
        public Bod[] outerSteny;
        float time_left;

        public GameObject xvalue;
        public GameObject yvalue;

        Transform lastPos;

        public GameObject panned;

        public GameObject knight;
        public GameObject finish;
        public GameObject start;
        public GameObject tryAgainPanel;

        GameObject wrong;
        /// <summary>
        /// Holds the finish image's own sprite, so that canWalk and ResetLevel can put it back
        /// after finish was used as the rejection marker.
        /// </summary>
        Sprite finishSprite;
        /// <summary>
        /// Holds the parent position recorded the first time Start or ResetLevel runs. ResetLevel
        /// moves the parent back to it.
        /// </summary>
        private Vector3 startPos;
        private bool startPosSaved = false;
        public Sprite wrong_dot;

        public GameObject reasonText;

        bool end;

        /// <summary>
        /// x = -2 lies one column left of the grid, whose columns run from -1 to 1.
        /// </summary>
        int curr_x = -2;
        int curr_y = -1;

        /// <summary>
        /// Only raises the end flag and shows the panel. FixedUpdate fills in both texts
        /// beforehand.
        /// </summary>
        void showRestart()
        {
            end = true;
            tryAgainPanel.SetActive(true);
        }

        void Start()
        {
            time_left = 75;
            // Keeps the goal particles off until walkNow reaches the goal.
            transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
            tryAgainPanel.SetActive(false);

            wrong = start;
            finishSprite = finish.GetComponent<UnityEngine.UI.Image>().sprite;
            xvalue.GetComponent<TextMesh>().text = "-2";
            yvalue.GetComponent<TextMesh>().text = "-1";

            // The flag keeps the first recorded position, whichever of Start or ResetLevel runs
            // first.
            if (!startPosSaved)
            {
                startPos = transform.parent.transform.position;
                startPosSaved = true;
            }
        }

        /// <summary>
        /// The countdown pauses while the options or leaderboard screen is visible. At zero, the
        /// reason text and retry label are set once before the panel is shown.
        /// </summary>
        void FixedUpdate()
        {
            if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                time_left -= Time.deltaTime;
            }

            if (time_left <= 0)
            {
                time_left = 0;
                if (!end)
                {
                    transform.parent.transform.parent.GetComponent<AiMModule013PlayScreen>().Wait(2f);
                    reasonText.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Vypršal čas!");
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Skúsiť znova");

                    showRestart();
                }
            }
        }

        /// <summary>
        /// Unlike the other levels, enabling only refreshes the labels from the current cell and
        /// does not reset the level.
        /// </summary>
        void OnEnable()
        {
            xvalue.GetComponent<TextMesh>().text = curr_x.ToString();
            yvalue.GetComponent<TextMesh>().text = curr_y.ToString();
        }

        void OnGUI()
        {
            float dpoffset = AiMHelpers.ConvertDpToPx(5);

            AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
            AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;

            var timestr = AiMTranslator.Translate("Time: ") + string.Format("{0:0}:{1:00}", Mathf.Floor((int)time_left / 60), (int)time_left % 60);
            GUI.Label(new Rect(0, dpoffset, Screen.width, AiMHelpers.ConvertDpToPx(50)), timestr, AiMCore.GetSingleton().m_basic_text_style);
        }

        /// <summary>
        /// 3 cells per row, with x from -1 to 1 and y from 1 down to -1, so (-1,1) maps to 0 and
        /// (1,-1) to 8. Points off the grid wrap, for example (2,0) maps to 6, the same as (-1,-1).
        /// </summary>
        public int getIndex(int x, int y)
        {
            return x + 1 + 3 * (1 - y);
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
            knight.transform.position = body[getIndex(x, y)].transform.position;
        }

        public void ResetLevel()
        {
            // Random.Range with int arguments excludes the maximum, so the value is 4, 5 or 6.
            transform.parent.transform.parent.GetComponent<AiMModule013PlayScreen>().m_current_level = UnityEngine.Random.Range(4, 7);
            end = false;
            transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
            if (!startPosSaved)
            {
                startPos = transform.parent.transform.position;
                startPosSaved = true;
            }
            // Restores the parent's recorded position and unit scale.
            transform.parent.transform.position = startPos;
            transform.parent.transform.localScale = new Vector3(1, 1, 1);
            time_left = 75;
            tryAgainPanel.SetActive(false);
            // The finish object is restored to its own sprite rather than hidden.
            if (wrong == finish) finish.GetComponent<UnityEngine.UI.Image>().sprite = finishSprite;

            for (int i = 0; i < body.Length; i++)
            {
                if (body[i])
                {
                    body[i].SetActive(false);
                }
            }
            knight.transform.position = start.transform.position;
            knight.transform.eulerAngles = new Vector3(0, 0, 90);
            xvalue.GetComponent<TextMesh>().text = -2 + "";
            yvalue.GetComponent<TextMesh>().text = -1 + "";
            curr_x = -2;
            curr_y = -1;
        }

        /// <summary>
        /// x1,y1 is the target and x2,y2 the current cell. The checks run in order: the start point
        /// itself, outerSteny, the goal approach, steny, diagonal moves, then empty body slots
        /// along the path. The first failing check marks its object and returns false. A straight
        /// move passes and only rotates the knight.
        /// </summary>
        public bool canWalk(int x1, int y1, int x2, int y2)
        {
            // finish must stay visible, so a finish marker is undone by restoring its sprite,
            // while any other marker is simply hidden.
            if (wrong == finish)
            {
                finish.GetComponent<UnityEngine.UI.Image>().sprite = finishSprite;
            }
            else
            {
                wrong.SetActive(false);
            }
            if (x1 == -2 && y1 == -1)
            {
                return false;
            }

            foreach (Bod bod in outerSteny)
            {
                if (bod.xSuradnica == x1 && bod.ySuradnica == y1)
                {
                    wrong = bod.BodGO;
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                    Handheld.Vibrate();
                    return false;
                }
            }

            // The goal is refused only when the current cell is neither in column 1 nor in row 0.
            // For example, coming from (-1,0) passes because y2 = 0.
            if(x1 == 2 && y1 == 0)
            {
                if (x2 != 1 && y2 != 0)
                {
                    wrong = finish;
                    wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                    Handheld.Vibrate();
                    return false;
                }
            }
            
            // Any exception from this lookup, such as an index outside steny or a missing Text
            // child, is ignored and the remaining checks still run.
            try
            {
                if (steny[getIndex(x1, y1)])
                {
                    wrong = steny[getIndex(x1, y1)];
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                    Handheld.Vibrate();
                    return false;
                }
            }
            catch
            {

            }

            if (x1 != x2 && y1 != y2)
            {
                if (body[getIndex(x1, y1)])
                {
                    wrong = body[getIndex(x1, y1)];
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                    wrong.SetActive(true);
                }
                Handheld.Vibrate();
                return false;
            }

            if (y1 == y2)
            {
                // Leaving the start column, the scan begins at the first grid column -1.
                if (x2 == -2)
                {
                    x2 = -1;
                }
                var a = Mathf.Min(x1, x2);
                var b = Mathf.Max(x1, x2);

                // The larger x is not scanned. Going right, the target is skipped: from (-1,0) to
                // (2,0) only -1, 0 and 1 are checked. Going left, the current cell is skipped.
                for (int i = a; i < b; i++)
                {
                    if (!body[getIndex(i, y1)])
                    {
                        if (body[getIndex(x1, y1)])
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<UnityEngine.UI.Image>().sprite = wrong_dot;
                            wrong.SetActive(true);
                        }
                        Handheld.Vibrate();
                        return false;
                    }
                }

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
                var a = Mathf.Min(y1, y2);
                var b = Mathf.Max(y1, y2);

                // Here too the larger y is excluded from the scan.
                for (int i = a; i < b; i++)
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
        /// As an iterator, this does nothing unless run with StartCoroutine. The one-second wait
        /// delays the win panel so the particles show first.
        /// </summary>
        public IEnumerator walkNow()
        {
            var x = getValueX();
            var y = getValueY();
            
            if (canWalk(x, y, curr_x, curr_y))
            {
                if (x == 2 && y == 0)
                {
                    knight.transform.position = finish.transform.position;
                    end = true;
                    // With end set and zero time, the time-out branch in FixedUpdate stays silent.
                    time_left = 0;
                    transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(true);

                    // WaitForSeconds uses scaled time, so a time scale of 0 would hold the panel
                    // back.
                    yield return new WaitForSeconds(1);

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
