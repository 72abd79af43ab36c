/*
 * Shows the results after a game: reads the score stored for module 6 under slot 0, counts up a
 * percentage of best_score with a ticking sound, and asks for a 1 to 5 grade. Update rewrites the
 * translated labels and the score text every frame and moves a highlight onto the chosen grade
 * button, while OnGUI draws only the options button. The public methods set the grade, open the
 * leaderboard, or save the grade and return to the module's start screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AiMModule006EndScreen : MonoBehaviour {
    

    // grade the game with 5 buttons from 1 to 5 stars
    private int m_current_grade;

    /// <summary>
    /// Its AudioSource plays once per percentage point while the score counts up.
    /// </summary>
    public GameObject hit_button_sound;


    /// <summary>
    /// Percentage shown so far; only OnContinueClicked resets it to 0, so the count restarts from
    /// zero on the next visit only after Continue.
    /// </summary>
    private int counter_score;
    private int final_score;
    /// <summary>
    /// Score treated as 100%: final_score is divided by it to get the percentage, and it appears
    /// after the slash in the title text.
    /// </summary>
    private int best_score = 164;
    public Texture2D image_options;

    // Use this for initialization
    void Start ()
    {
        // Set the background to fit with the current screen size.
        transform.FindChild("background").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        // Scale all UI elements relative to the screen width
        foreach (Transform child in transform)
        {
            // Skip background, because we've scaled it separately
            if (child.name.Contains("background") || child.name.Contains("HitButton"))
            {
                // The background was sized to the full screen above, and HitButton children keep
                // their own scale.
                continue;
            }
            float prefWidth = child.GetComponent<RectTransform>().rect.width;
            // prefWidth cancels out, so every other child gets a uniform scale of Screen.width /
            // 600; e.g. a 1200 px wide screen gives scale 2 and a 300 px one gives 0.5.
            float new_scale = (prefWidth / 600.0f * Screen.width) / prefWidth;
            child.GetComponent<RectTransform>().localScale = new Vector3(new_scale, new_scale, 1.0f);
        }
        
        // The final score is read in Start and again each time the screen is enabled.
        final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule006Controller.GetSingleton().GetModuleId(), 0);

        hit_button_sound.GetComponent<AudioSource>().Stop();
        StopCoroutine(SetScoreValue());
        StartCoroutine(SetScoreValue());
    }
    
    IEnumerator SetScoreValue()
    {
        // Rounded percentage of best_score; e.g. a final_score of 82 gives 82 / 164 * 100 = 50.
        int final_score_percentage = Mathf.RoundToInt((((final_score) / (best_score * 1.0f)) * 100.0f));

        float wait = 0.12f;

        // Counts from wherever counter_score already stands, so if it is at or above the target,
        // no sound plays and the coroutine ends at once.
        while (counter_score < final_score_percentage)
        {
            if (AiMCore.GetSingleton().IsSoundEnabled())
                hit_button_sound.GetComponent<AudioSource>().Play();
            counter_score = counter_score + 1;

            yield return new WaitForSeconds(wait);
            // Once fewer than 10 points remain, each later pause is 1.2 times the one before,
            // slowing the last ticks; for a target of 50 the pauses start to grow after the count
            // reaches 41.
            if (final_score_percentage - counter_score < 10)
                wait = wait * 1.2f;


        }

    }

    void OnEnable()
    {
        // Clearing the grade on each enable hides the highlight until a grade is picked again.
        m_current_grade = 0;
        final_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule006Controller.GetSingleton().GetModuleId(), 0);
        hit_button_sound.GetComponent<AudioSource>().Stop();
        StopCoroutine(SetScoreValue());
        StartCoroutine(SetScoreValue());
    }

    void OnGUI()
    {
        // No need to render instruction buttons when visible
        if (AiMCore.GetSingleton().IsOptionsScreenVisible()) {
            return;
        }

        // Render options button
        float padding = AiMHelpers.ConvertDpToPx(10);
        float size = AiMHelpers.ConvertDpToPx(50);
        Rect options_rect = new Rect(Screen.width - 0.5f * padding - size, 0.5f * padding, size, size);
        
        if(GUI.Button(options_rect, image_options, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }
    }

    // Update is called once per frame
    void Update () {
        // While an overlay is open, every child is deactivated so these UI elements stay hidden;
        // the loop below turns them all back on in the first frame after it closes.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
            foreach (Transform child in transform) {
                child.gameObject.SetActive(false);
            }
            return;
        }
        GameObject GradeShadeButton = null;
        foreach (Transform child in transform) {
            // Texts are rebuilt through AiMTranslator every frame, so a change in translation
            // shows without re-enabling the screen.
            child.gameObject.SetActive(true);
            if (child.gameObject.name == "TitleLabel") {
                string display = AiMTranslator.Translate("GAME FINISHED") + "\n";
                display += AiMTranslator.Translate("best_total_score") + final_score + "/" + best_score + " .\n";
                    
                child.gameObject.GetComponent<Text>().text = display;

                // Score is a child of TitleLabel and shows the animated counter, not final_score.
                child.FindChild("Score").GetComponent<Text>().text = counter_score.ToString() + "%";


            } else if (child.gameObject.name == "GradeText") {
                child.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Please grade the game");
            } else if (child.gameObject.name == "LeaderboardButton") {
                child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("View Leaderboard");
            } else if (child.gameObject.name == "ContinueButton") {
                child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Continue");
            } else if (child.gameObject.name == "GradeShadeBack") {
                GradeShadeButton = child.gameObject;
            }
        }
        // GradeShadeBack is found by name in the loop above; it is hidden while no grade is
        // chosen, and otherwise moved onto the child named for the current grade, such as
        // Grade3Button for grade 3.
        if (m_current_grade == 0) {
            GradeShadeButton.SetActive(false);
        } else {
            GradeShadeButton.SetActive(true);
            foreach (Transform child in transform) {
                if (child.gameObject.name == "Grade1Button" && m_current_grade == 1) {
                    GradeShadeButton.transform.localPosition = child.localPosition;
                } else if (child.gameObject.name == "Grade2Button" && m_current_grade == 2) {
                    GradeShadeButton.transform.localPosition = child.localPosition;
                } else if (child.gameObject.name == "Grade3Button" && m_current_grade == 3) {
                    GradeShadeButton.transform.localPosition = child.localPosition;
                } else if (child.gameObject.name == "Grade4Button" && m_current_grade == 4) {
                    GradeShadeButton.transform.localPosition = child.localPosition;
                } else if (child.gameObject.name == "Grade5Button" && m_current_grade == 5) {
                    GradeShadeButton.transform.localPosition = child.localPosition;
                }
            }
        }
    }

    /// <summary>
    /// Shows the leaderboard screen.
    /// </summary>
    public void ShowLeaderboardScreen()
    {
        // Asks for the leaderboard of this module's id; while it is visible, Update keeps this
        // screen's children hidden.
        AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule006Controller.GetSingleton().GetModuleId());
    }

    /// <summary>
    /// Sets the grade to the clicked button
    /// </summary>
    /// <param name="grade">The grade number</param>
    public void OnGradeClicked(int grade) {
        m_current_grade = grade;
    }

    /// <summary>
    /// Shows the start screen
    /// </summary>
    public void OnContinueClicked() {
        // The grade is stored in this module's slot 1001 only when one was chosen; with no grade,
        // nothing is written.
        if (m_current_grade > 0) {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule006Controller.GetSingleton().GetModuleId(), 1001, m_current_grade);
        }
        counter_score = 0;
        AiMModule006Controller.GetSingleton().ShowStartScreen();
    }
    

}
