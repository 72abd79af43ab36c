/*
 * Runs a 135-second grid walk on a six-column grid, with the knight starting off-grid at (-3,2)
 * and the treasure at (4,1). Each walkNow call reads the target from the x and y displays and
 * passes it to canWalk with the current point. A passing move puts the knight on the matching body
 * point, or on the finish, which wins the round after a one-second pause. canWalk first clears the
 * object the previous rejection marked, kept in wrong, and then may mark a new one. FixedUpdate
 * runs the clock and shows the retry panel on timeout, and ResetLevel restores the starting state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Module013
{
    public class AiMModule013Level7Controller : MonoBehaviour
	{
		/// <summary>
		/// A point named by coordinates that canWalk refuses and marks; Serializable exposes
		/// outerSteny to the inspector.
		/// </summary>
		[System.Serializable]
		public struct Bod
		{
			public int xSuradnica;
			public int ySuradnica;
			public GameObject BodGO;
		}

		/// <summary>
		/// Points in getIndex order; a null slot is a gap that stops straight walks across it.
		/// </summary>
		public GameObject[] body;
		/// <summary>
		/// Walls in the same order, checked at the target's index.
		/// </summary>
		public GameObject[] steny;
		public Bod[] outerSteny;
		float time_left;
		public GameObject xvalue;
		public GameObject yvalue;
		/// <summary>
		/// Current point, seeded with the off-grid start (-3,2).
		/// </summary>
		int curr_x = -3, curr_y = 2;
		Transform lastPos;
		public GameObject panned;
		public GameObject knight, finish, start, tryAgainPanel;
		/// <summary>
		/// Object currently showing wrong_dot, cleared at the next canWalk.
		/// </summary>
		GameObject wrong;
		Sprite finishSprite;
		public Sprite wrong_dot;
		public GameObject reasonText;
		bool end;
		Vector3 startPos;
		bool startPosSaved;

		void showRestart()
		{
			end = true;
			tryAgainPanel.SetActive (true);
		}

		// Use this for initialization
		void Start ()
		{
			// 135 seconds shows as 2:15.
			time_left = 135;
			transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
			tryAgainPanel.SetActive (false);
			wrong = start;
			finishSprite = finish.GetComponent<Image>().sprite;
			xvalue.GetComponent<TextMesh> ().text = "-3";
			yvalue.GetComponent<TextMesh> ().text = "2";
			// Records the parent's position once, shared with ResetLevel, so resets return there.
			if (!startPosSaved)
			{
				startPos = transform.parent.transform.position;
				startPosSaved = true;
			}
		}

	    void FixedUpdate()
        {
            // The clock pauses while the options or leaderboard screen is shown.
            if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                time_left -= Time.deltaTime;
            }

            if (time_left <= 0.0f) 
			{
				// Time's up for this round or player answered correctly
                time_left = 0.0f;

                // Try again?
                if (!end) 
				{
                    reasonText.GetComponent<Text>().text = AiMTranslator.Translate("Vypršal čas!");
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = AiMTranslator.Translate("Skúsiť znova");
                    showRestart();
                }
			}
		}

		void OnEnable ()
		{
			// Restores the displays to the last reached point on re-enable.
			xvalue.GetComponent<TextMesh> ().text = curr_x.ToString ();
			yvalue.GetComponent<TextMesh> ().text = curr_y.ToString ();
		}

		void OnGUI()
		{
			float border = AiMHelpers.ConvertDpToPx(5);

			AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
			AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
			Rect position = new Rect(0, border, Screen.width, AiMHelpers.ConvertDpToPx(50));

			// 134.6 seconds truncates to 134, shown as 2:14.
			string info_string = string.Format("{0:0}:{1:00}", Mathf.Floor((int)time_left / 60), (int)time_left % 60);
			GUI.Label(position, AiMTranslator.Translate("Time: ") + info_string, AiMCore.GetSingleton().m_basic_text_style);
		}

		/// <summary>
		/// Six columns, x -2..3, with rows from y=2 down: (-2,2) is 0, (3,2) is 5, (3,1) is 5+6=11.
		/// </summary>
		public int getIndex(int x, int y){
			return (x + 2) + 6*(2-y);
		}

		public int getValueX(){
			// Throws if the display text is not an integer.
			return int.Parse (xvalue.GetComponent<TextMesh> ().text);
		}

		public int getValueY(){
			return int.Parse (yvalue.GetComponent<TextMesh> ().text);
		}

		public void setPoint(int x,int y){
			knight.transform.position = body [getIndex(x,y)].transform.position;
		}

	    public void ResetLevel()
        {
			end = false;
			transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
			if (!startPosSaved)
			{
				startPos = transform.parent.transform.position;
				startPosSaved = true;
			}
			// Returns the parent to its recorded position and unit scale.
			transform.parent.transform.position = startPos;
			transform.parent.transform.localScale = new Vector3(1,1,1);
			time_left = 135;
			tryAgainPanel.SetActive (false);
			// A wrong finish is only re-skinned, so its sprite is restored here.
			if (wrong == finish) finish.GetComponent<Image>().sprite = finishSprite;
            // Deactivated points still count as present in canWalk's null checks.
            for (int i = 0; i < body.Length; i++)
            {
                if (body[i])
                {
                    body[i].SetActive(false);
                }
            }
			knight.transform.position = start.transform.position;
			knight.transform.eulerAngles = new Vector3(0, 0, 90);
			xvalue.GetComponent<TextMesh> ().text = "-3";
			yvalue.GetComponent<TextMesh> ().text = "2";
			curr_x = -3;
			curr_y = 2;
		}

		/// <summary>
		/// (x1,y1) is the target and (x2,y2) the current point; the first failed check returns
		/// false, mostly after marking and vibrating.
		/// </summary>
		public bool canWalk(int x1,int y1,int x2,int y2)
        {
            if (wrong == finish)
            {
                finish.GetComponent<Image>().sprite = finishSprite;
            }
            else
            {
                wrong.SetActive(false);
            }
            // Choosing the start is refused with no marker.
            if (x1 == -3 && y1 == 2)
            {
                return false;
            }
            foreach (Bod a in outerSteny)
            {
                if (a.xSuradnica == x1 && a.ySuradnica == y1)
                {
                    wrong = a.BodGO;
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<Image>().sprite = wrong_dot;
					wrong.SetActive (true);
					Handheld.Vibrate ();
                    return false;
                }
            }
            // From (3,0) or (0,1) the treasure passes this check; it is refused when the current x
            // is not 3 and the current y is not 1.
            if (x1 == 4 && y1 == 1 && x2 != 3 && y2 != 1)
            {
				wrong = finish;
				wrong.GetComponent<Image> ().sprite = wrong_dot;
				wrong.SetActive (true);
				Handheld.Vibrate ();
                return false;
            }
            try
            {
                // The wall check is skipped for any target in column 4 or row 1, and an index
                // outside steny is caught and skipped.
                if (steny[getIndex(x1, y1)] && x1 != 4 && y1 != 1)
                {
                    wrong = steny[getIndex(x1, y1)];
                    wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                    wrong.GetComponent<Image>().sprite = wrong_dot;
					wrong.SetActive (true);
					Handheld.Vibrate ();
                    return false;
                }
            }
            catch
            {
            }
            // A move that changes both coordinates is refused.
            if (x1 != x2 && y1 != y2)
            {
                if (body[getIndex(x1, y1)])
                {
					wrong = body[getIndex(x1,y1)];
					wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
					wrong.GetComponent<Image>().sprite = wrong_dot;
					wrong.SetActive (true);
                }
				Handheld.Vibrate ();
                return false;
            }
            if (y1 == y2)
            {
                // The start column -3 has no slot, so a walk from it is checked from column -2.
                if (x2 == -3)
                {
                    x2 = -2;
                }
                int min = Mathf.Min(x1, x2);
                int max = Mathf.Max(x1, x2);
                // Every point from the lower x up to and including the higher one, short of the
                // treasure column 4, must exist on this row.
                for (int i = min; i <= Mathf.Min(max, 3); i++)
                {
                    // From (-3,2) to (1,2), x2 becomes -2 and indices 0 through 3 are checked.
                    if (!body[getIndex(i, y1)])
                    {
                        if (body[getIndex(x1, y1)])
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<Image>().sprite = wrong_dot;
							wrong.SetActive (true);
                        }
						Handheld.Vibrate ();
                        return false;
                    }
                }
                // Toward lower x faces -90 degrees, otherwise 90.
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
                int min = Mathf.Min(y1, y2);
                int max = Mathf.Max(y1, y2);
                // Not capped: from (0,2) to (0,0), indices 2, 8 and 14 are checked.
                for (int i = min; i <= max; i++)
                {
                    if (!body[getIndex(x1, i)])
                    {
                        if (body[getIndex(x1, y1)])
                        {
                            wrong = body[getIndex(x1, y1)];
                            wrong.transform.Find("Text").GetComponent<TextMesh>().text = string.Empty;
                            wrong.GetComponent<Image>().sprite = wrong_dot;
							wrong.SetActive (true);
                        }
                        return false;
                    }
                }
                // Toward lower y faces 0 degrees, otherwise 180.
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
	    /// Only does anything when started with StartCoroutine.
	    /// </summary>
	    public IEnumerator walkNow()
        {
			int walkX = getValueX ();
			int walkY = getValueY ();
			if (canWalk (walkX, walkY, curr_x, curr_y))
            {
				// The treasure has no body slot, so the finish object's position is used.
				if (walkX == 4 && walkY == 1) {
					knight.transform.position = finish.transform.position;
					end = true;
					// end is already true, so the zeroed clock is not treated as a timeout.
					time_left = 0;
					transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(true);
					yield return new WaitForSeconds (1f);
					reasonText.GetComponent<Text>().text = AiMTranslator.Translate("Vyhral si!");
					reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = AiMTranslator.Translate("Nová hra");
					tryAgainPanel.SetActive (true);
				} else {
					setPoint (walkX, walkY);
					curr_x = walkX;
					// The current point moves only after a passed check.
					curr_y = walkY;
				}
			}
            
        }
    }
}
