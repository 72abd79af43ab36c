/*
 * Runs the learn mode of module 3, a practice of divisibility shortcuts over levels 0 to 6, each
 * of which indexes AiMModule003PlayScreen.m_level_numbers for its divisor. SetCurrentLevel draws
 * five numbers, sets each spinner's range for the level's task and clears the toggles, and Update
 * relabels the children by name every frame. CheckValues compares each spinner with the digits of
 * its number and each toggle with real divisibility. ShowMark then animates a good or bad mark
 * and, on success, moves to the next level or, after level 6, back to the start screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AiMModule003LearnScreen : MonoBehaviour
{
    private int m_current_level = 0;
    private int m_mark_state = 0; // 0 = none, 1 = good, 2 = bad

    public GameObject m_good_mark;
    public GameObject m_bad_mark;

    /// <summary>
    /// These initial values are replaced by SetCurrentLevel; index i belongs to Number,
    /// IntegerSpinner and Toggle i+1.
    /// </summary>
    private int[] m_values = new int[]{1, 2, 3, 4, 5};

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Unlike the end screen, only the options overlay hides this screen's children.
        if(AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            foreach(Transform t in transform)
            {
                t.gameObject.SetActive(false);
            }

            return;
        }

        // Escape leaves learn mode for the module's start screen.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            AiMModule003Controller.GetSingleton().ShowStartScreen();
        }

        foreach(Transform t in transform)
        {
            t.gameObject.SetActive(true);

            // Levels 0 to 6 each pick their own translated rule key; a level outside that range
            // leaves the text unchanged.
            if(t.gameObject.name == "DescriptionLabel1")
            {
                if(m_current_level == 0)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV10") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 1)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV5") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 2)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV2") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 3)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV4") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 4)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV3") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 5)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV9") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }

                if(m_current_level == 6)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("STRM003_DIV6") + "\n" + AiMTranslator.Translate("Lets have some numbers:");
                }
            }

            if(t.gameObject.name == "DescriptionLabel2")
            {
                // Levels 0 to 2 ask for the last digit, level 3 for the last two digits and levels
                // 4 to 6 for the digit sum, matching the spinner ranges set in SetCurrentLevel and
                // the checks in CheckValues.
                if(m_current_level == 0 || m_current_level == 1 || m_current_level == 2)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Set last digit of each number:");
                }
                
                if(m_current_level == 3)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Set number from last 2 digits:");
                }

                if(m_current_level == 4 || m_current_level == 5 || m_current_level == 6)
                {
                    t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Set sum of all digits:");
                }
            }

            if(t.gameObject.name == "DescriptionLabel3")
            {
                t.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Check if each number is divisible by ") + AiMModule003PlayScreen.m_level_numbers[m_current_level] + ":";
            }

            if(t.gameObject.name == "CheckButton")
            {
                t.GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Check!");
            }
        }

        // Update only hides the marks that don't match m_mark_state; ShowMark is what shows one.
        if(m_mark_state == 0 || m_mark_state == 2)
        {
            m_good_mark.SetActive(false);
        }

        if(m_mark_state == 0 || m_mark_state == 1)
        {
            m_bad_mark.SetActive(false);
        }
    }

    public void SetCurrentLevel(int level)
    {
        m_current_level = level;
        // Clearing the mark state here lets CheckValues run for the new level.
        m_mark_state = 0;

        m_good_mark.SetActive(false);
        m_bad_mark.SetActive(false);

        System.Random rnd = new System.Random();

        // The two indices are chosen independently and may coincide, so one or two of the five
        // numbers are forced multiples.
        int multiple1 = rnd.Next(0, 5);
        int multiple2 = rnd.Next(0, 5);

        for(int i=0; i<5; ++i)
        {
            // Free values are 1 to 800, and forced ones are the divisor times 1 to 79, so every
            // level has at least one divisible number.
            m_values[i] = rnd.Next(1, 801);

            if(multiple1 == i || multiple2 == i)
            {
                m_values[i] = AiMModule003PlayScreen.m_level_numbers[m_current_level] * rnd.Next(1, 80);
            }
        }

        // build spinners
        int min_spin = 0;
        int max_spin = 9;

        // The default range 0 to 9 fits a last digit, 0 to 99 fits the last two digits on level 3,
        // and 1 to 27 fits a digit sum on levels 4 to 6, since three digits sum to at most 27.
        if(m_current_level == 3)
        {
            min_spin = 0;
            max_spin = 99;
        }

        if(m_current_level == 4 || m_current_level == 5 || m_current_level == 6)
        {
            min_spin = 1;
            max_spin = 27;
        }

        foreach(Transform t in transform)
        {
            if(t.gameObject.name == "Number1")
            {
                t.GetChild(0).gameObject.GetComponent<Text>().text = m_values[0].ToString();
            }
            else if(t.gameObject.name == "Number2")
            {
                t.GetChild(0).gameObject.GetComponent<Text>().text = m_values[1].ToString();
            }
            else if(t.gameObject.name == "Number3")
            {
                t.GetChild(0).gameObject.GetComponent<Text>().text = m_values[2].ToString();
            }
            else if(t.gameObject.name == "Number4")
            {
                t.GetChild(0).gameObject.GetComponent<Text>().text = m_values[3].ToString();
            }
            else if(t.gameObject.name == "Number5")
            {
                t.GetChild(0).gameObject.GetComponent<Text>().text = m_values[4].ToString();
            }

            if(t.gameObject.name == "IntegerSpinner1" || t.gameObject.name == "IntegerSpinner2" || t.gameObject.name == "IntegerSpinner3" || t.gameObject.name == "IntegerSpinner4" || t.gameObject.name == "IntegerSpinner5")
            {
                t.gameObject.GetComponent<AiMIntegerSpinner>().m_min_value = min_spin;
                t.gameObject.GetComponent<AiMIntegerSpinner>().m_max_value = max_spin;

                // Spinners start at a random value in the range; Next excludes its upper bound,
                // hence max_spin + 1.
                t.gameObject.GetComponent<AiMIntegerSpinner>().SetValue(rnd.Next(min_spin, max_spin+1));
            }

            if(t.gameObject.name == "Toggle1" || t.gameObject.name == "Toggle2" || t.gameObject.name == "Toggle3" || t.gameObject.name == "Toggle4" || t.gameObject.name == "Toggle5")
            {
                // Toggles start off, which counts as not divisible until the user turns them on.
                t.gameObject.GetComponent<Toggle>().isOn = false;
            }
        }

        // Runs Update at once so the labels match the new level before the next frame.
        Update();
    }

    /// <summary>
    /// Returns the decimal digit at pos counted from the right, with 0 as the units; positions past
    /// the last digit give 0, e.g. GetDigit(407, 1) = 0 and GetDigit(7, 2) = 0.
    /// </summary>
    int GetDigit(int value, int pos)
    {
        string str_val = value.ToString();

        if(pos >= str_val.Length)
            return 0;

        return int.Parse("" + str_val[str_val.Length-1-pos]);
    }

    public void CheckValues()
    {
        // A mark animation is running, so further checks are ignored until ShowMark finishes.
        if(m_mark_state != 0)
            return;

        bool good = true;

        foreach(Transform t in transform)
        {
            // Generated numbers are at least 1, so -1 marks a child that is not one of the five
            // spinners.
            int val = -1;

            if(t.gameObject.name == "IntegerSpinner1")
            {
                val = m_values[0];
            }
            else if(t.gameObject.name == "IntegerSpinner2")
            {
                val = m_values[1];
            }
            else if(t.gameObject.name == "IntegerSpinner3")
            {
                val = m_values[2];
            }
            else if(t.gameObject.name == "IntegerSpinner4")
            {
                val = m_values[3];
            }
            else if(t.gameObject.name == "IntegerSpinner5")
            {
                val = m_values[4];
            }

            if(val > -1)
            {
                int right_val = 0;
                
                if(m_current_level == 0 || m_current_level == 1 || m_current_level == 2)
                {
                    right_val = GetDigit(val, 0);
                }
                else if(m_current_level == 3)
                {
                    // Level 3 expects the number formed by the last two digits, e.g. 634 gives 4 +
                    // 10 * 3 = 34.
                    right_val = GetDigit(val, 0) + 10 * GetDigit(val, 1);
                }
                else if(m_current_level == 4 || m_current_level == 5 || m_current_level == 6)
                {
                    // Levels 4 to 6 sum only the three lowest digits, e.g. 725 gives 7 + 2 + 5 =
                    // 14.
                    right_val = GetDigit(val, 0) + GetDigit(val, 1) + GetDigit(val, 2);
                }

                if(t.gameObject.GetComponent<AiMIntegerSpinner>().m_value != right_val)
                {
                    good = false;
                }
            }

            if(t.gameObject.name == "Toggle1")
            {
                // The toggle must be on exactly when the number divides evenly by the level's
                // divisor; any mismatch fails the whole check.
                if((m_values[0] % AiMModule003PlayScreen.m_level_numbers[m_current_level] == 0) != t.gameObject.GetComponent<Toggle>().isOn)
                {
                    good = false;
                }
            }

            if(t.gameObject.name == "Toggle2")
            {
                if((m_values[1] % AiMModule003PlayScreen.m_level_numbers[m_current_level] == 0) != t.gameObject.GetComponent<Toggle>().isOn)
                {
                    good = false;
                }
            }

            if(t.gameObject.name == "Toggle3")
            {
                if((m_values[2] % AiMModule003PlayScreen.m_level_numbers[m_current_level] == 0) != t.gameObject.GetComponent<Toggle>().isOn)
                {
                    good = false;
                }
            }

            if(t.gameObject.name == "Toggle4")
            {
                if((m_values[3] % AiMModule003PlayScreen.m_level_numbers[m_current_level] == 0) != t.gameObject.GetComponent<Toggle>().isOn)
                {
                    good = false;
                }
            }

            if(t.gameObject.name == "Toggle5")
            {
                if((m_values[4] % AiMModule003PlayScreen.m_level_numbers[m_current_level] == 0) != t.gameObject.GetComponent<Toggle>().isOn)
                {
                    good = false;
                }
            }
        }

        StartCoroutine(ShowMark(good));
    }

    IEnumerator ShowMark(bool good)
    {
        GameObject mark = m_good_mark;
        // The state is set before the first yield so CheckValues rejects clicks during the
        // animation.
        m_mark_state = 1;

        if(!good)
        {
            m_mark_state = 2;
            mark = m_bad_mark;
        }

        mark.SetActive(true);

        // The mark grows from 0.6 to 1.8 in 25 steps of 0.05 s, about 1.25 s in all.
        for(int i=0; i<25; ++i)
        {
            float scale = 0.6f + 0.05f * i;
            mark.transform.localScale = new Vector3(scale, scale, scale);

            yield return new WaitForSeconds(0.05f);
        }

        mark.SetActive(false);
        m_mark_state = 0;

        // A failed check keeps the same level and numbers, so the user can correct the answers and
        // check again.
        if(good)
        {
            if(m_current_level == 6)
            {
                AiMModule003Controller.GetSingleton().ShowStartScreen();
            }
            else
            {
                SetCurrentLevel(m_current_level + 1);
            }
        }
    }
}
