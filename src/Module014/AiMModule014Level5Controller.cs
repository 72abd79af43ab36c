/*
 * Runs a five-round typed-answer level with level-8 equations and a second chance: a first wrong
 * answer shows a retry message, and a second one shows the correct result and moves on after two
 * seconds. skontrolujVysledok parses the input and scores exact and sign-only matches through
 * dalsiPriklad; other answers run the zlyPriklad coroutine, which uses opakovane to tell the first
 * miss from the second. Update rewrites ZleText every frame from text_prem and text_prem_postfix,
 * so changing those two fields changes the message. After the fifth round ShowStartScreenDelayed
 * saves the best score in slot 4 and returns to the start screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module014
{
    public class AiMModule014Level5Controller : MonoBehaviour
    {
        private string savePriklad;
        public int triesCount = 0;
        /// <summary>
        /// False on a round's first try; zlyPriklad flips it on each miss, and a right or sign-only
        /// answer clears it.
        /// </summary>
        public bool opakovane;
        public GUIStyle myStyle;
        public List<string> usedPriklady;

        /// <summary>
        /// Message key that Update translates; text_prem_postfix is appended untranslated and holds
        /// the correct result after a second miss.
        /// </summary>
        private string text_prem;
        private string text_prem_postfix;

        void Start()
        {
            // Sets the first-miss message before ZleText is first rebuilt in Update.
            text_prem = "Zle! Máš ešte 1 pokus";
            text_prem_postfix = string.Empty;
        }

        private void OnGUI()
        {
            // Labels are drawn only while the instructions panel is hidden; PrikladText is hidden
            // on each such event because this level shows the equation in PrikladText2.
            if(!transform.GetComponent<AiMModule014InfoPanelLearnController>().instructionsPanel.activeSelf)
            {
                transform.parent.Find("PrikladText").gameObject.SetActive(false);
                float INITIAL_MARGIN = AiMHelpers.ConvertDpToPx(10f);
                float INITIAL_MARGIN_TEXT = AiMHelpers.ConvertDpToPx(50f);

                myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(26f);
                myStyle.alignment = TextAnchor.MiddleLeft;
                Rect labelRect = new Rect(INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN,
                                       2 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                GUI.Label(labelRect, AiMTranslator.Translate("ROUND") + " " + (triesCount + 1).ToString() + "/5", myStyle);

                labelRect = new Rect(INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN,
                                     INITIAL_MARGIN_TEXT + 0 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                GUI.Label(labelRect, AiMTranslator.Translate("Score: ") + AiMModule014PlayScreen.GetSingleton().getScore().ToString() + "/20", myStyle);

                // The verdict needs triesCount above 4, so it appears only after the fifth answer
                // and once all playback has ended; below 14 of 20 is a failure.
                if (triesCount > 4 && !transform.parent.GetComponent<AiMModule014PlayScreen>().bezi
                && !transform.parent.transform.Find("Correct").gameObject.activeSelf
                && !transform.parent.transform.Find("Wrong").gameObject.activeSelf && !GetComponent<AiMModule014CharacterController>().animationRunning)
                {
                    myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(32f);
                    myStyle.alignment = TextAnchor.MiddleCenter;
                    labelRect = new Rect(0, 2 * INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                    if (AiMModule014PlayScreen.GetSingleton().getScore() < 14)
                    {
                        GUI.Label(labelRect, AiMTranslator.Translate("Failure level"), myStyle);
                    }
                    else
                    {
                        GUI.Label(labelRect, AiMTranslator.Translate("Successfully level"), myStyle);
                    }
                }
            }
        }

        /// <summary>
        /// On the last round triesCount goes to 5, which shows the verdict, and
        /// ShowStartScreenDelayed ends the level.
        /// </summary>
        public void dalsiPriklad()
        {
            transform.Find("Wrapper/ZleText").GetComponent<TextMesh>().text=string.Empty;
            transform.Find("Wrapper/InputField/").GetComponent<InputField>().text = string.Empty;
            if (triesCount < 4)
            {
                generujPriklad();
                triesCount++;
            }
            else
            {
                transform.Find("Wrapper").gameObject.SetActive(true);
                triesCount++;
                StartCoroutine(ShowStartScreenDelayed());
            }
        }

        /// <summary>
        /// Only puts the saved equation back into PrikladText; unlike the other levels, it does not
        /// touch a character.
        /// </summary>
        public void restartujPriklad()
        {
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = savePriklad + " =";
        }

        public void skontrolujVysledok()
        {
            int priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(savePriklad);
            // An empty input returns without any change; int.Parse below throws on text that is
            // not an integer.
            if(transform.Find("Wrapper/InputField/Text").GetComponent<Text>().text.Length < 1) return;
            int riesenie = int.Parse(transform.Find("Wrapper/InputField/Text").GetComponent<Text>().text);
            transform.Find("Wrapper").gameObject.SetActive(false);
            if (Mathf.Abs(priklad) == Mathf.Abs(riesenie))
            {
                // A right or half-right answer ends the round, so the next one begins at its first try.
                opakovane = false;
                transform.Find("Wrapper/ZleText").gameObject.SetActive(false);
            }
            // For a result of -6, an answer of -6 gives a full point and 6 gives half a point.
            if (priklad == riesenie)
            {
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseScore();
                dalsiPriklad(); 
                StartCoroutine(transform.parent.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().animate());
            }
            else if (Mathf.Abs(priklad) == Mathf.Abs(riesenie))
            {
                dalsiPriklad();
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseHalfScore();
            }
            else 
            {
                // zlyPriklad is a coroutine because a second miss waits two seconds before moving
                // on.
                StartCoroutine(zlyPriklad());
            }
        }
        public void generujPriklad()
        {
            transform.Find("Wrapper").gameObject.SetActive(true);
            transform.parent.Find("PrikladText").gameObject.SetActive(false);
            // Level 8 is requested before each draw; drawing repeats until an equation not in
            // usedPriklady comes back.
            transform.parent.GetComponent<AiMModule014EquationPicker>().SetLevel(8);
            string priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            while(usedPriklady.Contains(priklad)){
                priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            }
            usedPriklady.Add(priklad);
            savePriklad = priklad;
            transform.Find("Wrapper/PrikladText2").GetComponent<TextMesh>().text = priklad + " =";
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = priklad + " =";
        }

        /// <summary>
        /// First miss (opakovane false): ZleText is shown with the retry message and opakovane is
        /// set. Second miss: the computed result is shown after the message for two seconds and
        /// dalsiPriklad runs. Then the code falls through, restoring the retry message, hiding
        /// ZleText and clearing opakovane for the next round.
        /// </summary>
        public IEnumerator zlyPriklad()
        {
            StartCoroutine(transform.parent.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().animate());
            if (opakovane)
            {
                text_prem = "Zle! Výsledok mal byť ";
                text_prem_postfix = transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(savePriklad).ToString();
                yield return new WaitForSeconds(2f);
                dalsiPriklad();
            }
            text_prem = "Zle! Máš ešte 1 pokus";
            text_prem_postfix = string.Empty;
            transform.Find("Wrapper/ZleText").gameObject.SetActive(!opakovane);
            opakovane = !opakovane;          
        }

        void Update()
        {
            // Rebuilt every frame, so any text written to ZleText elsewhere lasts only until the
            // next frame.
            transform.Find("Wrapper/ZleText").GetComponent<TextMesh>().text = AiMTranslator.Translate(text_prem) + text_prem_postfix;
        }

        IEnumerator ShowStartScreenDelayed()
     {
        // Waits 4 seconds so the verdict stays readable; slot 4 then keeps the higher score before
        // resetScore clears it.
        yield return new WaitForSeconds(4f);
        transform.Find("Wrapper").gameObject.SetActive(false);
        triesCount = 0;
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 4) < AiMModule014PlayScreen.GetSingleton().getScore())
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 4, AiMModule014PlayScreen.GetSingleton().getScore());
        }
        transform.parent.GetComponent<AiMModule014PlayScreen>().resetScore();
        transform.parent.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
        transform.parent.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
        transform.parent.transform.parent.GetComponent<AiMModule014Controller>().ShowStartScreen();
     }
    }
}
