/*
 * Runs a game of three levels on top of GameController. PlayGame resets the level, attempts and
 * score, CheckIt grades the player's tables, and ToNextLevel either starts the next level or shows
 * the final score. A level ends after a correct answer or after a second failed check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module029
{
    public class MainGameController : MonoBehaviour
    {
			public GameObject MessagePanel;
			public GameObject EndLevelPanel;
			public GameObject ResultPanel;
			public GameObject EndLevelText;
		    public GameObject ScoreText;
			private int CurrentLevel;
			private int attempt;
			private int Score = 60;
			private int MaxLevelCount = 3;
			private Color succesColor = Color.green;
			private Color failureColor = Color.red;
			private string succesText = "Successfully level";
			private string failutreText = "Failure level";

			public void PlayGame()
			{
				CurrentLevel = 0;
			    // Six points per level gives a maximum of 18, and PrepareResult shows the same
			    // formula as the denominator.
			    Score = MaxLevelCount * 6;
				attempt = 0;
				gameObject.GetComponent<GameController> ().PlayGame ();
			}

		    public void CheckIt()
		    {
				GameController gameController = gameObject.GetComponent<GameController> ();
				gameController.CheckResults ();
			    if (gameController.CheckResults ()) 
				{
					EndLevelText.GetComponent<Text>().color = succesColor;
					EndLevelText.GetComponent<TextController>().TranslateID = succesText;
					ShowEndLevel ();
			    } else 
				{
				    attempt++;
					// Each failed check costs one point per wrong table. At most 3 per check, 2
					// checks per level and 3 levels can subtract 18, so the score cannot go below
					// 0.
					Score -= gameController.Mistakes;
					ShowMessage ();
				    // After the second failure the level ends as failed, and ShowEndLevel resets
				    // attempt to 0.
				    if (attempt > 1)
				    {
						EndLevelText.GetComponent<Text>().color = failureColor;
						EndLevelText.GetComponent<TextController>().TranslateID = failutreText;
						ShowEndLevel ();
				    }
			    }
		    }

			private void ShowEndLevel()
			{
				CurrentLevel++;
				HideMessage ();
				EndLevelPanel.SetActive (true);
				attempt = 0;
			}
			
			public void ToNextLevel()
			{
				EndLevelPanel.SetActive (false);
				gameObject.GetComponent<GameController> ().EndLevel ();
				// ShowEndLevel raises CurrentLevel, so after the third finished level this equals
				// MaxLevelCount and the result panel appears instead of a new level.
				if (CurrentLevel == MaxLevelCount) 
				{
					PrepareResult ();
					ShowResult();
					return;
				}
				gameObject.GetComponent<GameController> ().PlayGame ();
			}

		private void PrepareResult()
		{
		    // For example, three wrong tables over the whole game give "15 / 18".
		    ScoreText.GetComponent<TextController>().PostFix = Score + " / " + MaxLevelCount * 6;
			EndGame ();
		}

		private void ShowResult()
		{
			ResultPanel.SetActive (true);
		}

		    public void EndGame()
			{
				gameObject.GetComponent<GameController> ().EndLevel ();
				HideMessage ();
			}

			public void HideMessage()
			{
				MessagePanel.SetActive (false);
			}

			public void ShowMessage()
			{
				MessagePanel.SetActive (true);
			}

			// Update is called once per frame
			void Update ()
			{

			}
    }
}
