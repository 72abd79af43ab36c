/*
 * End screen of module 9. It shows the best total score as a count-up percentage of 225, plays a
 * tick per step, collects a grade and returns to the module start screen. Update reapplies
 * translated labels each frame, hides every child while the options or leaderboard screen is
 * shown, and moves GradeShadeBack onto the selected grade button. OnGUI adds an options button in
 * the top-right corner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AiMModule009EndScreen : MonoBehaviour
{
	private int m_current_grade;
	public GameObject hit_button_sound;
	private int counter_score;
	public Texture2D image_options;
	private int final_score;
	private int best_score = 225;

	void Start()
	{
		transform.FindChild ("background").GetComponent<RectTransform> ().sizeDelta = 
			new Vector2 (Screen.width, Screen.height);
		foreach(Transform t in transform)
		{
			
			// HitButton and the background are left unscaled, and the rest scale by Screen.width /
			// 600 because rr cancels.
			if(!t.name.Contains("background") && !t.name.Contains("HitButton"))
			{
				float rr = t.GetComponent<RectTransform>().rect.width;
				float newValue = rr / 600.0f * Screen.width / rr;
				t.GetComponent<RectTransform>().localScale = new Vector3(newValue, newValue, 1);
			}
		}
		// Best total score is read from score slot 0 of this module in Start and on each OnEnable.
		final_score = AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule009Controller.GetSingleton ().GetModuleId (), 0);
		hit_button_sound.GetComponent<AudioSource>().Stop();
		StopCoroutine(SetScoreValue());
		StartCoroutine(SetScoreValue());
	}

	void OnEnable()
	{
		// Each enable clears the grade, so the shade stays hidden until a grade button is pressed.
		m_current_grade = 0;
		final_score = AiMCore.GetSingleton ().GetUserData ().GetScore (AiMModule009Controller.GetSingleton ().GetModuleId (), 0);
		hit_button_sound.GetComponent<AudioSource>().Stop();
		StopCoroutine(SetScoreValue());
		StartCoroutine(SetScoreValue());
	}

	void OnGUI()
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible()){
			return;
		}
		
		float settingsMargin = AiMHelpers.ConvertDpToPx (10);
		float buttonSize = AiMHelpers.ConvertDpToPx (50);
		Rect optionsRect = new Rect(
			Screen.width - 0.5f * settingsMargin - buttonSize,
			0.5f * settingsMargin,
			buttonSize, buttonSize
		);
		
		if(GUI.Button(optionsRect, image_options, AiMCore.GetSingleton().m_empty_button_style)) 
			AiMCore.GetSingleton().ShowOptionsScreen();
	}

	void Update()
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()){
			foreach(Transform t in transform)
			{
				t.gameObject.SetActive(false);
			}
			return;
		}

		GameObject grade_shade_back = null;

		foreach(Transform t in transform)
		{
			t.gameObject.SetActive(true);
			if(t.gameObject.name == "TitleLabel")
			{
				string s = AiMTranslator.Translate ("GAME FINISHED") + "\n";
				s += AiMTranslator.Translate("best_total_score") + final_score + "/" + best_score + " .\n";
				t.gameObject.GetComponent<Text>().text = s;
				t.FindChild("Score").GetComponent<Text>().text = counter_score.ToString() + "%";
			}
			else if(t.gameObject.name == "GradeText")
			{
				t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Please grade the game");
			}
			
			else if(t.gameObject.name == "LeaderboardButton")
			{
				t.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("View Leaderboard");
			}
			else if(t.gameObject.name == "ContinueButton")
			{
				t.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			}
			else if(t.gameObject.name == "GradeShadeBack")
			{
				grade_shade_back = t.gameObject;
			}
		}
		// grade_shade_back comes from the child loop above. Grade 0 hides it, grades 1 to 5 move
		// it to the matching GradeNButton position, and any other value leaves it where it was.
		if (m_current_grade == 0) {
			grade_shade_back.SetActive(false);
		} else {
			grade_shade_back.SetActive(true);
			foreach (Transform t in transform) {
				if (t.gameObject.name == "Grade1Button" && m_current_grade == 1) {
					grade_shade_back.transform.localPosition = t.localPosition;
				} else if (t.gameObject.name == "Grade2Button" && m_current_grade == 2) {
					grade_shade_back.transform.localPosition = t.localPosition;
				} else if (t.gameObject.name == "Grade3Button" && m_current_grade == 3) {
					grade_shade_back.transform.localPosition = t.localPosition;
				} else if (t.gameObject.name == "Grade4Button" && m_current_grade == 4) {
					grade_shade_back.transform.localPosition = t.localPosition;
				} else if (t.gameObject.name == "Grade5Button" && m_current_grade == 5) {
					grade_shade_back.transform.localPosition = t.localPosition;
				}
			}
		}
	}

	public void ShowLeaderboardScreen()
	{
		AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule009Controller.GetSingleton().GetModuleId());
	}

	public void OnGradeClicked(int grade)
	{
		m_current_grade = grade;
	}

	public void OnContinueClicked()
	{
		// A grade is saved to score slot 1001 only when one was chosen.
		if (m_current_grade > 0) {
			AiMCore.GetSingleton().GetUserData().SetScore (
				AiMModule009Controller.GetSingleton().
				GetModuleId (), 1001, m_current_grade);
		}

		// counter_score is reset only here, so the count-up restarts from 0 on the next showing
		// only after Continue.
		counter_score = 0;
		AiMModule009Controller.GetSingleton().ShowStartScreen();
	}

	private IEnumerator SetScoreValue()
	{
		// Example: a final_score of 180 gives 180 / 225 * 100 = 80, so counter_score climbs to 80
		// one step at a time.
		int final_score_percentage = Mathf.RoundToInt(final_score * 1.0f / (best_score * 1.0f) * 100);
		float wait = 0.12f;
		while(counter_score < final_score_percentage)
		{
			if(AiMCore.GetSingleton().IsSoundEnabled())
			{
				hit_button_sound.GetComponent<AudioSource>().Play();
			}
			counter_score++;
			yield return new WaitForSeconds(wait);
			// Once fewer than 10 steps remain, each wait grows by 1.2x, from 0.12 s to 0.144 s,
			// 0.1728 s and so on, slowing the count near its end.
			if(final_score_percentage - counter_score < 10)
				wait *= 1.2f;
		}
	}
}
