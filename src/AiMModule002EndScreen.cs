/*
 * Draws an end-of-game screen with Unity's immediate-mode GUI. It shows a congratulation text with
 * the player's five per-part best scores and their total, two bottom buttons, a row of five grade
 * buttons and an options button. OnGUI rebuilds the whole layout every GUI event, and the grade
 * the player picks lives only in a field between events. When Continue is pressed, a chosen grade
 * is written to the user data and control passes back to the module's start screen.
 */
using UnityEngine;

public class AiMModule002EndScreen : MonoBehaviour {
    /// <summary>
    /// Icon for the top-right button that opens the options screen.
    /// </summary>
    public Texture2D m_image_options;
    public Texture2D m_image_background;

    /// <summary>
    /// Images for grade buttons 1 to 5, drawn through the empty button style so only the picture
    /// shows.
    /// </summary>
    public Texture2D m_image_number_1;
    public Texture2D m_image_number_2;
    public Texture2D m_image_number_3;
    public Texture2D m_image_number_4;
    public Texture2D m_image_number_5;

    /// <summary>
    /// 0 means no grade chosen yet; 1 to 5 are set by the grade buttons.
    /// </summary>
    private int m_current_grade = 0;   // the grade defined by the user

    // Use this for initialization
    void Start () {
        
    }

    /// <summary>
    /// Resets the choice each time the screen is enabled, so a grade from an earlier showing is
    /// never saved again.
    /// </summary>
    void OnEnable() {
        m_current_grade = 0;
    }

    // Update is called once per frame
    void Update () {
        if (AiMCore.GetSingleton ().IsOptionsScreenVisible () ||
            AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
            return;
        }
    }

    /// <summary>
    /// Nothing is drawn while the options or leaderboard screen is up, so the two screens never
    /// overlap.
    /// </summary>
    void OnGUI() {
        // if the options screen is visible, just return
        if (AiMCore.GetSingleton ().IsOptionsScreenVisible () ||
            AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
            return;
        }

        // Shared spacing unit; all positions below are multiples of it.
        float margin = AiMHelpers.ConvertDpToPx(10);

        // A square whose side is the screen height minus two margins, centred horizontally. For
        // 1920x1080 with a 10 px margin, the side is 1060 and x = 960 - 530 = 430.
        Rect background_rectangle = new Rect (0.5f * Screen.width - 0.5f * (Screen.height - 2 * margin), 
                                              margin, 
                                              Screen.height - 2 * margin, 
                                              Screen.height - 2 * margin);
        GUI.DrawTexture (background_rectangle, m_image_background, ScaleMode.ScaleToFit);

        // print the end game message
        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx(32);
        // These settings are written into the shared style object, so they stay on it after this
        // method and also apply to the grade label drawn further down.
        AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
        Rect label_rectangle = new Rect (0, 
                                         AiMHelpers.ConvertDpToPx(20),
                                         Screen.width, 
                                         Screen.height - AiMHelpers.ConvertDpToPx(30));
        string end_message = AiMTranslator.Translate("CONGRATULATIONS") + " " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetUsername() + "\n";
        end_message += AiMTranslator.Translate("You just finished game ");
        end_message += AiMModule002Controller.GetSingleton().GetModuleName() + "\n";
        end_message += AiMTranslator.Translate("Your best total score is\n") ;
        // Parts 1 to 5 are joined with " + " and part 0 follows " = ", so the text presents index
        // 0 as the total.
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 1).ToString() + " + " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 2).ToString() + " + " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 3).ToString() + " + " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 4).ToString() + " + " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 5).ToString() + " = " ;
        end_message += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 0).ToString() ;
        GUI.Label(label_rectangle, end_message, AiMCore.GetSingleton().m_basic_text_style);

        // draw the 2 buttons
        float button_width = Mathf.Min(0.4f * Screen.width, AiMHelpers.ConvertDpToPx(300));
        float button_height = AiMHelpers.ConvertDpToPx(60);

        // Sits left of centre with its right edge one margin from the middle; the other button
        // mirrors it on the right, leaving a gap of two margins.
        Rect button_rectangle_continue = new Rect (0.5f * Screen.width - button_width - margin, 
                                          Screen.height - margin - button_height, 
                                          button_width, 
                                          button_height);

        // While GUI.enabled is false, this button is drawn disabled.
        GUI.enabled = false;
        if (GUI.Button(button_rectangle_continue, AiMTranslator.Translate("View Leaderboard"), AiMCore.GetSingleton().m_basic_button_style)) {
            AiMCore.GetSingleton ().ShowLeaderboardScreen (AiMModule002Controller.GetSingleton().GetModuleId());
        }
        // Restored at once so every control drawn after this point responds to input.
        GUI.enabled = true;

        Rect button_rectangle_restart = new Rect (0.5f * Screen.width + margin, 
                                                  Screen.height - margin - button_height, 
                                                  button_width, 
                                                  button_height);

        if (GUI.Button(button_rectangle_restart, AiMTranslator.Translate("Continue"), AiMCore.GetSingleton().m_basic_button_style)) {
            // The grade is stored under slot 1001 only when one was picked; leaving it at 0 skips
            // the write.
            if (m_current_grade > 0) {
                AiMCore.GetSingleton().GetUserData().SetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 
                                                              1001, 
                                                              m_current_grade);
            }
            AiMModule002Controller.GetSingleton().ShowStartScreen();
        }

        // draw the 5 grade buttons
        float button_size = AiMHelpers.ConvertDpToPx(60);
        // The five squares are spaced button_size plus margin apart and centred as a row. With
        // width 1920, size 60 and margin 10, the x values are 790, 860, 930, 1000 and 1070,
        // spanning 790 to 1130 around the centre at 960. The row sits two margins above the bottom
        // buttons.
        Rect grade_rectangle_1 = new Rect (0.5f * Screen.width - 2.5f * button_size - 2 * margin, 
                                           button_rectangle_restart.y - 2 * margin - button_size,
                                           button_size, 
                                           button_size);
        // The box is drawn before the button so it appears behind the selected number as a
        // highlight. A click only changes the field, so the highlight moves on the next GUI pass.
        if (m_current_grade == 1) {
            GUI.Box(grade_rectangle_1, "");
        }
        if (GUI.Button(grade_rectangle_1, m_image_number_1, AiMCore.GetSingleton().m_empty_button_style)) {
            m_current_grade = 1;
        }

        Rect grade_rectangle_2 = new Rect (0.5f * Screen.width - 1.5f * button_size - margin,
                                           grade_rectangle_1.y, 
                                           button_size, 
                                           button_size);
        if (m_current_grade == 2) {
            GUI.Box(grade_rectangle_2, "");
        }
        if (GUI.Button(grade_rectangle_2, m_image_number_2, AiMCore.GetSingleton().m_empty_button_style)) {
            m_current_grade = 2;
        }

        Rect grade_rectangle_3 = new Rect (0.5f * Screen.width - 0.5f * button_size, 
                                           grade_rectangle_1.y, 
                                           button_size, 
                                           button_size);
        if (m_current_grade == 3) {
            GUI.Box(grade_rectangle_3, "");
        }
        if (GUI.Button(grade_rectangle_3, m_image_number_3, AiMCore.GetSingleton().m_empty_button_style)) {
            m_current_grade = 3;
        }

        Rect grade_rectangle_4 = new Rect (0.5f * Screen.width + 0.5f * button_size + margin,
                                           grade_rectangle_1.y, 
                                           button_size, 
                                           button_size);
        if (m_current_grade == 4) {
            GUI.Box(grade_rectangle_4, "");
        }
        if (GUI.Button(grade_rectangle_4, m_image_number_4, AiMCore.GetSingleton().m_empty_button_style)) {
            m_current_grade = 4;
        }

        Rect grade_rectangle_5 = new Rect (0.5f * Screen.width + 1.5f * button_size + 2 * margin, 
                                           grade_rectangle_1.y, 
                                           button_size, 
                                           button_size);
        if (m_current_grade == 5) {
            GUI.Box(grade_rectangle_5, "");
        }
        if (GUI.Button(grade_rectangle_5, m_image_number_5, AiMCore.GetSingleton().m_empty_button_style)) {
            m_current_grade = 5;
        }

        string grade_message = AiMTranslator.Translate("Please grade the game") ;
        // A full-width strip 34 dp tall placed directly above the grade row.
        Rect grade_label_rectangle = new Rect (0, 
                                               grade_rectangle_1.y - AiMHelpers.ConvertDpToPx(34),
                                               Screen.width, 
                                               AiMHelpers.ConvertDpToPx(34));
        GUI.Label(grade_label_rectangle, grade_message, AiMCore.GetSingleton().m_basic_text_style);

        // draw the 'options' button
        float button_options_size = AiMHelpers.ConvertDpToPx(50);
        // A square in the top-right corner, inset by half a margin from both edges.
        Rect button_rectangle_options = new Rect (Screen.width - 0.5f * margin - button_options_size, 
                                                  0.5f * margin, 
                                                  button_options_size, 
                                                  button_options_size);

        if (GUI.Button(button_rectangle_options, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton ().ShowOptionsScreen ();
        }
    }
}
