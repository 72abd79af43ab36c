/*
 * Runs a 75-second grid walk on a 3-by-3 grid, with the knight starting off-grid at (-2,0) and the
 * treasure at (2,1). walkNow reads the target from the x and y displays and gives it to canWalk
 * together with the current point. A passing move lands the knight on a body point or, at the
 * treasure, wins the round after a one-second pause. The wrong field carries the last rejected
 * object from one canWalk call to the next. FixedUpdate runs the clock, OnGUI draws it, and
 * ResetLevel restores the starting state and picks the next level number.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Module013
{
    public class AiMModule013Level6Controller : MonoBehaviour
	{
		/// <summary>
		/// An extra point given by coordinates; a target matching one is refused and the point is
		/// marked.
		/// </summary>
		[System.Serializable]
		public struct Bod
		{
			public int xSuradnica;
			public int ySuradnica;
			public GameObject BodGO;
		}

		/// <summary>
		/// Points indexed by getIndex; a null slot breaks any straight walk through it.
		/// </summary>
		public GameObject[] body;
		/// <summary>
		/// Walls indexed the same way; a non-null entry at the target blocks the move.
		/// </summary>
		public GameObject[] steny;
		public Bod[] outerSteny;
		float time_left;
		public GameObject xvalue;
		public GameObject yvalue;
		/// <summary>
		/// Current point, starting at the off-grid start and updated only by a successful walkNow.
		/// </summary>
		int curr_x = -2, curr_y = 0;
		Transform lastPos;
		public GameObject panned;
		public GameObject knight, finish, start, tryAgainPanel;
		/// <summary>
		/// Last marked object, cleared by the next canWalk that gets past the start check.
		/// </summary>
		GameObject wrong;
		/// <summary>
		/// The finish's normal sprite, saved so a wrong marking of the finish can be undone.
		/// </summary>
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
			time_left = 75;
			transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
			tryAgainPanel.SetActive (false);
			wrong = start;
			finishSprite = finish.GetComponent<Image>().sprite;
			xvalue.GetComponent<TextMesh> ().text = "-2";
			yvalue.GetComponent<TextMesh> ().text = "0";
			// The parent's position is captured only once, so resets keep returning to the first
			// recorded spot.
			if (!startPosSaved)
			{
				startPos = transform.parent.transform.position;
				startPosSaved = true;
			}
		}

	    void FixedUpdate()
        {
            // Time stops while the options or leaderboard screen is visible.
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
                    // Only reached when end is false, and showRestart sets end, so this runs once
                    // per round.
                    transform.parent.parent.GetComponent<AiMModule013PlayScreen>().Wait(2f);
                    reasonText.GetComponent<Text>().text = AiMTranslator.Translate("Vypršal čas!");
                    reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = AiMTranslator.Translate("Skúsiť znova");
                    showRestart();
                }
			}
		}

		void OnEnable ()
		{
			// Re-enabling shows the point the knight last reached.
			xvalue.GetComponent<TextMesh> ().text = curr_x.ToString ();
			yvalue.GetComponent<TextMesh> ().text = curr_y.ToString ();
		}

		void OnGUI()
		{
			float border = AiMHelpers.ConvertDpToPx(5);

			AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
			AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
			Rect position = new Rect(0, border, Screen.width, AiMHelpers.ConvertDpToPx(50));

			// 59.9 seconds left truncates to 59 and shows 0:59.
			string info_string = string.Format("{0:0}:{1:00}", Mathf.Floor((int)time_left / 60), (int)time_left % 60);
			GUI.Label(position, AiMTranslator.Translate("Time: ") + info_string, AiMCore.GetSingleton().m_basic_text_style);
		}

		/// <summary>
		/// Rows are three wide from y=1 down: (1,1) is 2, (-1,0) is 0+3=3, (0,-1) is 1+6=7.
		/// </summary>
		public int getIndex(int x, int y){
			return (x + 1) + 3*(1-y);
		}

		public int getValueX(){
			// Throws on text that is not an integer.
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
            // Random.Range(4, 7) on ints picks 4, 5 or 6.
            transform.parent.parent.GetComponent<AiMModule013PlayScreen>().m_current_level = UnityEngine.Random.Range(4, 7);
			transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(false);
			end = false;
			if (!startPosSaved)
			{
				startPos = transform.parent.transform.position;
				startPosSaved = true;
			}
			transform.parent.transform.position = startPos;
			transform.parent.transform.localScale = new Vector3(1,1,1);
			time_left = 75;
			tryAgainPanel.SetActive (false);
			// The finish is never hidden by a marker, only re-skinned, so its sprite is put back
			// here.
			if (wrong == finish) finish.GetComponent<Image>().sprite = finishSprite;
            // Deactivated points still pass the null tests in canWalk.
            for (int i = 0; i < body.Length; i++)
            {
                if (body[i])
                {
                    body[i].SetActive(false);
                }
            }
			knight.transform.position = start.transform.position;
			knight.transform.eulerAngles = new Vector3(0, 0, 90);
			xvalue.GetComponent<TextMesh> ().text = "-2";
			yvalue.GetComponent<TextMesh> ().text = "0";
			curr_x = -2;
			curr_y = 0;
		}

		/// <summary>
		/// (x1,y1) is the target and (x2,y2) the knight's current point; a false result means the
		/// knight stays put.
		/// </summary>
		public bool canWalk(int x1,int y1,int x2,int y2)
        {
            // This start check comes before the marker is cleared, so choosing the start leaves
            // the previous marker shown.
            if (x1 == -2 && y1 == 0)
            {
                return false;
            }
            if (wrong == finish)
            {
                finish.GetComponent<Image>().sprite = finishSprite;
            }
            else
            {
                wrong.SetActive(false);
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
            // The treasure passes this check only from current x 1 or current y 1, for example
            // from (1,0) or (0,1).
            if (x1 == 2 && y1 == 1 && x2 != 1 && y2 != 1)
            {
				wrong = finish;
				wrong.GetComponent<Image> ().sprite = wrong_dot;
				wrong.SetActive (true);
				Handheld.Vibrate ();
                return false;
            }
            // If the target's index falls outside steny, the exception is swallowed and the wall
            // check is skipped.
            try
            {
                if (steny[getIndex(x1, y1)])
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
            // Moves that change both x and y are refused, marking the target point if it exists.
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
                // Column -2 is the start and has no body slot, so row checks from the start begin
                // at -1.
                if (x2 == -2)
                {
                    x2 = -1;
                }
                int min = Mathf.Min(x1, x2);
                int max = Mathf.Max(x1, x2);
                // The cap at column 1 keeps the treasure column out of the lookup: from (0,1) to
                // (2,1), i runs 0 and 1.
                for (int i = min; i <= Mathf.Min(max, 1); i++)
                {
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
                // Moving toward lower x gives -90 degrees, otherwise 90.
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
                // Rows above 1 are never looked up; from (0,-1) to (0,1), indices 7, 4 and 1 are
                // checked.
                for (int i = min; i <= Mathf.Min(max, 1); i++)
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
                // Moving toward lower y faces 0 degrees, otherwise 180.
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
	    /// Must be run with StartCoroutine to have any effect.
	    /// </summary>
	    public IEnumerator walkNow()
        {
			int walkX = getValueX ();
			int walkY = getValueY ();
			if (canWalk (walkX, walkY, curr_x, curr_y))
            {
				// The treasure has no body slot, so the knight goes to the finish object.
				if (walkX == 2 && walkY == 1) {
					knight.transform.position = finish.transform.position;
					end = true;
					// end is already set, so the zeroed clock does not trigger the timeout panel.
					time_left = 0;
					transform.Find("BGImage/Treasure/ParticleEmitter").gameObject.SetActive(true);
					// The win panel appears one second after the particles turn on.
					yield return new WaitForSeconds (1f);
					reasonText.GetComponent<Text>().text = AiMTranslator.Translate("Vyhral si!");
					reasonText.transform.parent.Find("RetryButton/RetryText").GetComponent<Text>().text = AiMTranslator.Translate("Nová hra");
					tryAgainPanel.SetActive (true);
				} else {
					setPoint (walkX, walkY);
					curr_x = walkX;
					// Only a passed move updates the current point.
					curr_y = walkY;
				}
			}
        }
    }
}
