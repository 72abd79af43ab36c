/*
 * Ends a module 8 run by showing the stored total score, a percentage that counts up with a tick
 * sound, a 1–5 grade picker, and leaderboard and continue buttons. Start and OnEnable read the
 * total from level slot 0 and start the count-up coroutine. Update rewrites the translated labels
 * every frame and moves the grade highlight. OnContinueClicked saves a chosen grade and goes back
 * to the start screen. The panel's children are hidden while the options or leaderboard screen is
 * showing.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class AiMModule008EndScreen : MonoBehaviour
{
	private int m_current_grade = 0;
	public GameObject hit_button_sound;
	private int counter_score = 0;
	public Texture2D image_options;
	private int final_score = 0;
	/// <summary>
	/// Maximum total used as the percentage denominator and shown in the title as "score/225".
	/// </summary>
	private int best_score = 225;

	void Start()
	{
		transform.FindChild("background").GetComponent<RectTransform>().sizeDelta = 
			new Vector2(Screen.width, Screen.height);
		
		foreach (Transform child in this.transform) {
			if(!child.name.Contains("background") && !child.name.Contains("HitButton")) {
				float width_init = child.GetComponent<RectTransform>().rect.width;
				// The reference width here is 600 and HitButton children keep their own scale; the
				// result reduces to Screen.width / 600.
				float scale_d = width_init / 600 * Screen.width / width_init; 
				child.GetComponent<RectTransform>().localScale = new Vector3(scale_d, scale_d, 1);
			}
		}

		// Level slot 0 of the module holds the total shown on this screen.
		final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 0);
		
		hit_button_sound.GetComponent<AudioSource>().Stop();
		StopCoroutine(SetScoreValue()); 
		StartCoroutine(SetScoreValue());
	}
	
	void OnEnable()
	{
		m_current_grade = 0;
		final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 0);
		hit_button_sound.GetComponent<AudioSource>().Stop();
		StopCoroutine(SetScoreValue());
		StartCoroutine(SetScoreValue());
	}


	void OnGUI() 
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible()) {
			return;
		}

		float b = AiMHelpers.ConvertDpToPx(10);
		float s = AiMHelpers.ConvertDpToPx(50);
		
		// A square 50 dp button sits in the top-right corner, 5 dp (half the 10 dp margin) from
		// the top and right edges.
		Rect r = new Rect(Screen.width - 0.5f*b - s, 0.5f*b, s, s);
		if (GUI.Button(r, image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
	}

	void Update()
	{
		// Only the children are hidden, so this object's Update keeps running and the loop below
		// reactivates them once both screens close.
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			foreach (Transform child in this.transform) {
				child.gameObject.SetActive(false);
			}
			return;
		}

		GameObject grade_shade_back = null;
		
		// Every child is reactivated each frame, the translated texts are refreshed, and the grade
		// highlight object is located.
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive(true);

			if(child.gameObject.name == "TitleLabel") {
				string end_title = AiMTranslator.Translate("GAME FINISHED")+"\n";
				end_title += AiMTranslator.Translate("best_total_score")+final_score+"/"+best_score+" .\n";
				child.gameObject.GetComponent<Text>().text = end_title;
				// counter_score is advanced by the SetScoreValue coroutine, so this label shows
				// the animation's current step.
				child.FindChild("Score").GetComponent<Text>().text = counter_score.ToString() + "%";
			}
			
			if(child.gameObject.name == "GradeText") {
				child.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Please grade the game");
			}
	
			if(child.gameObject.name == "LeaderboardButton") {
				child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("View Leaderboard");
			}
			if(child.gameObject.name == "ContinueButton") {
				child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			}
			if(child.gameObject.name == "GradeShadeBack") {
				grade_shade_back = child.gameObject;
			}
		}

		// A child named GradeShadeBack must exist; otherwise grade_shade_back stays null and this
		// line throws.
		if(m_current_grade == 0) {
			grade_shade_back.SetActive(false);
		}
		else {
			grade_shade_back.SetActive(true);
			// The highlight moves onto the GradeNButton that matches the chosen grade; a grade
			// outside 1–5 shows it at its last position.
			foreach (Transform child in this.transform) {
				if(child.gameObject.name == "Grade1Button" && m_current_grade == 1) {
					grade_shade_back.transform.localPosition = child.localPosition;
				} else
				if(child.gameObject.name == "Grade2Button" && m_current_grade == 2) {	
					grade_shade_back.transform.localPosition = child.localPosition;
				} else
				if(child.gameObject.name == "Grade3Button" && m_current_grade == 3) {
					grade_shade_back.transform.localPosition = child.localPosition;
				} else
				if(child.gameObject.name == "Grade4Button" && m_current_grade == 4) {
					grade_shade_back.transform.localPosition = child.localPosition;
				} else
				if(child.gameObject.name == "Grade5Button" && m_current_grade == 5) {
					grade_shade_back.transform.localPosition = child.localPosition;
				}
			}
		}
	}
	
	public void ShowLeaderboardScreen()
	{
		AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule008Controller.GetSingleton().GetModuleId());
	}

	public void OnGradeClicked(int grade)
	{
		m_current_grade = grade;
	}

	public void OnContinueClicked()
	{
		// Grade 0 means nothing was chosen, so nothing is saved; otherwise the grade is stored
		// under the module's level id 1001.
		if(m_current_grade > 0) {
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 1001, m_current_grade);
		}

		// counter_score is reset only here, not in OnEnable, so the next count-up starts from zero
		// only after Continue.
		counter_score = 0;
		AiMModule008Controller.GetSingleton().ShowStartScreen();
	}

	private IEnumerator SetScoreValue()
	{
		// Example: a total of 180 gives 180 / 225 * 100 = 80 percent.
		int final_score_percentage = Mathf.RoundToInt(final_score*1.0f/(best_score*1.0f)*100);
		
		float wait = 0.12f;
		// Each step adds one percent, plays the tick if sound is on, and waits. Once fewer than 10
		// steps remain, each wait grows by 1.2x, so with a target of 80 the pauses after step 71
		// become 0.144, 0.173 and so on. If the counter already meets the target, nothing runs.
		while(counter_score < final_score_percentage) {
			
			if(AiMCore.GetSingleton().IsSoundEnabled()) {
				hit_button_sound.GetComponent<AudioSource>().Play();
			}
			counter_score++;
			
			yield return new WaitForSeconds(wait);	
			
			if(final_score_percentage - counter_score < 10) {
				wait = wait * 1.2f;
			} 
		}	
	}
}
