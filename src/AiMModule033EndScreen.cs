/*
 * Shows the end-of-game result and a 1 to 5 grade picker. When the screen starts or is enabled, it
 * reads the stored score for this module from slot 0. A coroutine then counts the displayed
 * percentage up from the counter's current value, playing a tick at each step. Update rewrites
 * every label each frame and moves a shade behind the chosen grade button. While the options or
 * leaderboard overlay is visible, Update deactivates all children instead. Continue stores a
 * chosen grade under slot 1001, resets the counter and returns to the start screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AiMModule033EndScreen : MonoBehaviour {

    public GameObject hit_button_sound;
    /// <summary>
    /// The percentage currently displayed. It is only reset by Continue, so each showing counts up
    /// from where the last one stopped.
    /// </summary>
    private int counter_score;
    public Texture2D image_options;

    private int final_score = 0;
    /// <summary>
    /// Denominator of the percentage: a stored score of 49 shows as 100%.
    /// </summary>
    private int best_score = 49;

    /// <summary>
    /// 0 means no grade chosen yet. In that case Update hides the shade and Continue saves nothing.
    /// </summary>
    private int m_current_grade = 0;

    void Start()
    {
        transform.FindChild("background").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        foreach (Transform tran in transform)
        {
            if (!tran.name.Contains("background") && !tran.name.Contains("HitButton"))
            {
                float width = tran.GetComponent<RectTransform>().rect.width;
                // The width cancels out, so scale is Screen.width / 600. For example, a
                // 1200-pixel-wide screen scales these children by 2. Children named background or
                // HitButton keep their scale.
                float scale = width / 600 * Screen.width / width;
                tran.transform.localScale = new Vector3(scale, scale, 1);
            }
        }

        final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule033Controller.GetSingleton().GetModuleId(), 0);

        hit_button_sound.GetComponent<AudioSource>().Stop();
        StopCoroutine(SetScoreValue());
        StartCoroutine(SetScoreValue());
    }

    void OnEnable()
    {
        // Clears any grade from a previous showing.
        m_current_grade = 0;

        final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule033Controller.GetSingleton().GetModuleId(), 0);

        hit_button_sound.GetComponent<AudioSource>().Stop();
        StopCoroutine(SetScoreValue());
        StartCoroutine(SetScoreValue());
    }

    //show buttons
    void OnGUI()
    {
        //options button
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            return;
        }
        var border = AiMHelpers.ConvertDpToPx(10f);
        var size = AiMHelpers.ConvertDpToPx(50f);
        // Square button of 50 dp in the top-right corner, inset by half of a 10 dp border.
        var options_rect = new Rect(Screen.width - 0.5f * border - size, 0.5f * border, size, size);
        if (GUI.Button(options_rect, image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            //click options
            AiMCore.GetSingleton().ShowOptionsScreen();
        }
    }

    void Update()
    {        
        // Hiding every child clears the overlay's area. The loop below reactivates them all on the
        // first frame after the overlay closes.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            return;
        }


        GameObject grade_back = null;

        foreach (Transform tran in transform)
        {
            tran.gameObject.SetActive(true);

            if (tran.gameObject.name == "TitleLabel")
            {
                string text = AiMTranslator.Translate("GAME FINISHED") + "\n";
                text += AiMTranslator.Translate("best_total_score") + final_score + "/" + best_score + " .\n";
                tran.gameObject.GetComponent<Text>().text = text;
                // Shows the animated counter, not the final score, so this label changes while the
                // coroutine runs.
                tran.FindChild("Score").GetComponent<Text>().text = counter_score.ToString()+"%";
            }
            else if (tran.gameObject.name == "GradeText")
            {
                tran.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Please grade the game");
            }
            else if (tran.gameObject.name == "LeaderboardButton")
            {
                tran.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("View Leaderboard");
            }
            else if (tran.gameObject.name == "ContinueButton")
            {
                tran.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Continue");
            }
            else if (tran.gameObject.name == "GradeShadeBack")
            {
                grade_back = tran.gameObject;
            }
        }

        // Needs a child named GradeShadeBack; without one, grade_back stays null here.
        if (m_current_grade == 0)
        {
            grade_back.SetActive(false);
        }
        else
        {
            grade_back.SetActive(true);
            // The shade takes the local position of the button whose number matches the grade, so
            // it sits behind that button.
            foreach (Transform tran in transform)
            {
                if (tran.gameObject.name == "Grade1Button" && m_current_grade == 1)
                {
                    grade_back.transform.localPosition = tran.localPosition;
                }
                else if (tran.gameObject.name == "Grade2Button" && m_current_grade == 2)
                {
                    grade_back.transform.localPosition = tran.localPosition;
                }
                else if (tran.gameObject.name == "Grade3Button" && m_current_grade == 3)
                {
                    grade_back.transform.localPosition = tran.localPosition;
                }
                else if (tran.gameObject.name == "Grade4Button" && m_current_grade == 4)
                {
                    grade_back.transform.localPosition = tran.localPosition;
                }
                else if (tran.gameObject.name == "Grade5Button" && m_current_grade == 5)
                {
                    grade_back.transform.localPosition = tran.localPosition;
                }
            }
        }
    }

    public void ShowLeaderboardScreen()
    {
        AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule033Controller.GetSingleton().GetModuleId());
    }

    public void OnGradeClicked(int grade)
    {
        // Only stores the grade; the shade moves on the next Update.
        m_current_grade = grade;
    }

    public void OnContinueClicked()
    {
        // A grade is saved only if one was picked, so closing without grading leaves slot 1001
        // untouched.
        if (m_current_grade > 0)
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule033Controller.GetSingleton().GetModuleId(), 1001, m_current_grade);
        }
        counter_score = 0;

        AiMModule033Controller.GetSingleton().ShowStartScreen();
    }

    private IEnumerator SetScoreValue()
    {
        // For example, a stored score of 30 gives 30 / 49 * 100 = 61.2, which rounds to 61. A
        // score of 0 gives 0, so the loop never runs.
        int final_score_percentage = Mathf.RoundToInt(final_score * 1.0f / (best_score * 1.0f) * 100);
        float wait = 0.12f;
        while (counter_score < final_score_percentage)
        {
            if (AiMCore.GetSingleton().IsSoundEnabled())
            {
                hit_button_sound.GetComponent<AudioSource>().Play();
            }
            counter_score++;
            yield return new WaitForSeconds(wait);
            // Within 10 of the target, each step waits 20% longer than the one before, so the
            // count slows near the end. With a target of 61, waits grow from 0.12 s once the
            // counter reaches 52: 0.144, 0.1728, and so on.
            if (final_score_percentage - counter_score < 10) wait *= 1.2f;
        }
    }
}
