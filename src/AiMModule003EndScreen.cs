/*
 * Runs the module 3 end screen by rewriting its children, found by object name, every frame. While
 * the options or leaderboard overlay shows, all children are hidden. Otherwise they are
 * reactivated, the title shows the best scores for levels 1 to 6 and the total kept under level 0,
 * and GradeShadeBack is moved onto the chosen grade button. A grade picked through OnGradeClicked
 * is saved on Continue, which then returns to the start screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule003EndScreen : MonoBehaviour
{
    int m_current_grade = 0;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Each visit starts with no grade chosen, so the shade stays hidden until a grade is
        // clicked.
        m_current_grade = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
        {
            // Inactive children take no input under the overlay; the next frame without an overlay
            // reactivates them.
            foreach(Transform t in transform)
            {
                t.gameObject.SetActive(false);
            }

            return;
        }

        GameObject shade_back = null;

        foreach(Transform t in transform)
        {
            t.gameObject.SetActive(true);
            
            if(t.gameObject.name == "TitleLabel")
            {
                // Scores are read for levels 1 to 6 and then 0; the sum shown is the stored
                // level-0 value, not computed here.
                string txt = AiMTranslator.Translate("GAME FINISHED") + "\n" + AiMTranslator.Translate("Your best total score is\n");
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 1) + " + ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 2) + " + ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 3) + " + ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 4) + " + ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 5) + " + ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 6) + " = ";
                txt += AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 0);
                t.gameObject.GetComponent<UnityEngine.UI.Text>().text = txt;
            }
            else if(t.gameObject.name == "GradeText")
            {
                t.gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Please grade the game");
            }
            else if(t.gameObject.name == "LeaderboardButton")
            {
                t.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("View Leaderboard");
                // The leaderboard button is set non-interactable here on every frame.
                t.gameObject.GetComponent<Button>().interactable = false;
            }
            else if(t.gameObject.name == "ContinueButton")
            {
                t.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Continue");
            }
            else if(t.gameObject.name == "GradeShadeBack")
            {
                shade_back = t.gameObject;
            }
        }

        // Relies on a child named GradeShadeBack having been found in the loop above.
        if(m_current_grade == 0)
        {
            shade_back.SetActive(false);
        }
        else
        {
            shade_back.SetActive(true);

            // Only grades 1 to 5 move the shade; any other nonzero grade shows it where it last
            // was.
            foreach(Transform t in transform)
            {
                if(t.gameObject.name == "Grade1Button" && m_current_grade == 1)
                {
                    shade_back.transform.localPosition = t.localPosition;
                }
                else if(t.gameObject.name == "Grade2Button" && m_current_grade == 2)
                {
                    shade_back.transform.localPosition = t.localPosition; 
                }
                else if(t.gameObject.name == "Grade3Button" && m_current_grade == 3)
                {
                    shade_back.transform.localPosition = t.localPosition;
                }
                else if(t.gameObject.name == "Grade4Button" && m_current_grade == 4)
                {
                    shade_back.transform.localPosition = t.localPosition;
                }
                else if(t.gameObject.name == "Grade5Button" && m_current_grade == 5)
                {
                    shade_back.transform.localPosition = t.localPosition;
                }
            }
        }
    }

    public void ShowLeaderboardScreen()
    {
        AiMCore.GetSingleton().ShowLeaderboardScreen(AiMModule003Controller.GetSingleton().GetModuleId());
    }

    public void OnGradeClicked(int grade)
    {
        m_current_grade = grade;
    }

    public void OnContinueClicked()
    {
        if(m_current_grade > 0)
        {
            // Grade 0 means none was chosen and is not saved; a chosen grade is stored as the
            // score of slot 1001.
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 1001, m_current_grade);
        }

        AiMModule003Controller.GetSingleton().ShowStartScreen();
    }
}
