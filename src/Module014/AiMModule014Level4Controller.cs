/*
 * Runs a five-round level in which the player types the result of a generated level-7 equation,
 * and after a wrong answer shows the equation and plays a character walking its steps with the
 * typed value. skontrolujVysledok parses the input and either scores and moves on through
 * dalsiPriklad or hands over to zlyPriklad, which sets zloba so that OnGUI keeps PrikladText
 * visible. dalsiPriklad destroys any character, clears the input and generates the next equation.
 * After the fifth answer it raises triesCount to 5, which brings up the verdict in OnGUI, and
 * ShowStartScreenDelayed saves the best score in slot 3 four seconds later and returns to the
 * start screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module014
{
    public class AiMModule014Level4Controller : MonoBehaviour
    {
        /// <summary>
        /// Current equation: checked against the typed answer and replayed by zlyPriklad and
        /// restartujPriklad.
        /// </summary>
        private string savePriklad;
        /// <summary>
        /// Set on each round change in dalsiPriklad; the next zlyPriklad then also re-enables
        /// dragging on the character and clears it.
        /// </summary>
        private bool isRestarting = false;
        /// <summary>
        /// Zero-based round index; it reaches 5 after the fifth answer, the state OnGUI's verdict
        /// waits for, and ShowStartScreenDelayed sets it back to 0.
        /// </summary>
        public int triesCount = 0;
        /// <summary>
        /// True while a wrong answer is being replayed; OnGUI keeps PrikladText visible only while
        /// this is set, and dalsiPriklad and cleanUp clear it.
        /// </summary>
        public bool zloba;
        public GUIStyle myStyle;
        /// <summary>
        /// Equations already shown; generujPriklad keeps drawing until it gets one not in this
        /// list.
        /// </summary>
        public List<string> usedPriklady;

        void Start()
        {
            transform.Find("ControlPanel").gameObject.SetActive(false);
        }

        private void OnGUI()
        {
            // Labels are drawn only while the info panel is not toggled: the round label 20 dp
            // down and the score label 50 dp down, both 70 dp from the left.
            if (!transform.GetComponent<AiMModule014InfoPanelLevel3Controller>().toggled)
            {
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

                // The verdict needs triesCount above 4, so it appears only after the fifth answer,
                // once bezi is false, both answer graphics are hidden and the character has
                // stopped animating.
                if (triesCount > 4 && !transform.parent.GetComponent<AiMModule014PlayScreen>().bezi
                    && !transform.parent.transform.Find("Correct").gameObject.activeSelf
                    && !transform.parent.transform.Find("Wrong").gameObject.activeSelf && !GetComponent<AiMModule014CharacterController>().animationRunning)
                {
                    myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(32f);
                    myStyle.alignment = TextAnchor.MiddleCenter;
                    labelRect = new Rect(0, 2 * INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                    // Below 14 of 20 counts as a failed level.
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

            // Runs on every GUI event, so PrikladText is forced on or off each time: on only while
            // zloba is set and the panel is not toggled.
            if (!transform.GetComponent<AiMModule014InfoPanelLevel3Controller>().toggled && zloba)
            {
                transform.parent.Find("PrikladText").gameObject.SetActive(true);
            }
            else
            {
                transform.parent.Find("PrikladText").gameObject.SetActive(false);
            }
        }

        public void dalsiPriklad()
        {
            // zloba is cleared first, so OnGUI hides PrikladText from the next GUI event.
            zloba = false;
            // Any exception from finding or destroying the character is swallowed, so a round
            // change still goes ahead when there is no character.
            try{
                Destroy(GetComponent<AiMModule014CharacterController>().character);
            } catch{}
            // The input is emptied for the next answer.
            transform.Find("Wrapper/InputField/").GetComponent<InputField>().text = string.Empty;
            if (triesCount < 4)
            {
                transform.Find("ControlPanel").gameObject.SetActive(false);
                GetComponent<AiMModule014GridDrawer>().restart();
                isRestarting = true;
                generujPriklad();
                triesCount++;
            }
            else
            {
                // On the last round the wrapper is shown and triesCount goes to 5 while the
                // delayed return runs.
                transform.Find("Wrapper").gameObject.SetActive(true);
                triesCount++;
                StartCoroutine(ShowStartScreenDelayed());
            }
        }

        /// <summary>
        /// Shows the saved equation again, resets the character, re-enables dragging and replays
        /// the steps for that equation.
        /// </summary>
        public void restartujPriklad()
        {
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = savePriklad + " =";
            GetComponent<AiMModule014CharacterController>().restart();
            transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
            StartCoroutine(GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
        }
 
        public void skontrolujVysledok()
        {
            int priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(savePriklad);
            // The equation is evaluated first; an empty input returns without any change, leaving
            // the wrapper visible.
            if(transform.Find("Wrapper/InputField/Text").GetComponent<Text>().text.Length < 1) return;
            // int.Parse throws on text that is not an integer, so such input stops here with the
            // wrapper still shown.
            int riesenie = int.Parse(transform.Find("Wrapper/InputField/Text").GetComponent<Text>().text);
            transform.Find("Wrapper").gameObject.SetActive(false);
            // Exact answers play the Correct graphic, add a point and move on. Sign-only
            // mismatches, such as 4 for -4, move on and add half a point. Anything else goes to
            // zlyPriklad.
            if (priklad == riesenie)
            {
                StartCoroutine(transform.parent.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().animate());
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseScore();
                dalsiPriklad();    
            }
            else if (Mathf.Abs(priklad) == Mathf.Abs(riesenie))
            {
                dalsiPriklad();
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseHalfScore();
            }
            else 
            {
                zlyPriklad();
            }
        }

        /// <summary>
        /// Same scoring rule as skontrolujVysledok, but it waits until bezi clears and sends a miss
        /// to zlyPriklad; nothing in this class starts it.
        /// </summary>
        public IEnumerator waitForScoreUpdate(int zadanie, int riesenie)
        {
            while (transform.parent.GetComponent<AiMModule014PlayScreen>().bezi)
            {
                yield return null;
            }

            if (zadanie == riesenie)
            {
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseScore();
            }
            else if (Mathf.Abs(zadanie) == Mathf.Abs(riesenie))
            {
                transform.parent.GetComponent<AiMModule014PlayScreen>().increaseHalfScore();
            }
            else
            {
                zlyPriklad();
            }
        }

        /// <summary>
        /// Shows the answer wrapper and hides the shared PrikladText, which only zlyPriklad shows
        /// again.
        /// </summary>
        public void generujPriklad()
        {
            transform.Find("Wrapper").gameObject.SetActive(true);
            transform.parent.Find("PrikladText").gameObject.SetActive(false);
            transform.parent.GetComponent<AiMModule014EquationPicker>().SetLevel(7);
            string priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            while(usedPriklady.Contains(priklad)){
                priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            }
            usedPriklady.Add(priklad);
            savePriklad = priklad;
            // The equation goes to both text objects: PrikladText2 is shown with the input, and
            // PrikladText is shown during a wrong-answer replay.
            transform.Find("Wrapper/PrikladText2").GetComponent<TextMesh>().text = priklad + " =";
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = priklad + " =";
        }

        /// <summary>
        /// Only when a child named Flammingo exists; clearing zloba keeps OnGUI from showing
        /// PrikladText again afterwards.
        /// </summary>
        public void cleanUp()
        {
            if(transform.Find("Flammingo")) 
            {
                Destroy(GetComponent<AiMModule014CharacterController>().character);
                transform.parent.Find("PrikladText").gameObject.SetActive(false);
                zloba = false;
            }
        }
        
        /// <summary>
        /// Switches from the input to the replay: PrikladText is shown and kept visible by zloba,
        /// the axis is redrawn and the character is reset to the start tile.
        /// </summary>
        public void zlyPriklad()
        {
            zloba = true;
            transform.Find("Wrapper").gameObject.SetActive(false);
            transform.parent.Find("PrikladText").gameObject.SetActive(true);
            int margin_bot, margin_top;
            transform.parent.GetComponent<AiMModule014EquationPicker>().getMargins(savePriklad, out margin_bot, out margin_top);

            GetComponent<AiMModule014GridDrawer>().RenderAxis(20, -10);
            // Dragging is re-enabled only when a round change came before this call; both branches
            // move the character to the start tile.
            if (isRestarting == true)
            {
                isRestarting = false;
                GetComponent<AiMModule014CharacterController>().restart();
                GetComponent<AiMModule014CharacterController>().character.transform.position = transform.GetComponent<AiMModule014GridDrawer>().startTile.transform.position;
                transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
            }else
            {
                GetComponent<AiMModule014CharacterController>().restart();
                GetComponent<AiMModule014CharacterController>().character.transform.position = transform.GetComponent<AiMModule014GridDrawer>().startTile.transform.position;
            }
            // The input text is still present here, since only dalsiPriklad empties it; the parsed
            // value is handed to whichInput before executeSteps plays the saved equation.
            int riesenie = int.Parse(transform.Find("Wrapper/InputField/Text").GetComponent<Text>().text);
            GetComponent<AiMModule014CharacterController>().whichInput = riesenie;
            StartCoroutine(GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
        }

        void Update()
        {
        }

        /// <summary>
        /// Waits 4 seconds so the verdict stays readable, then hides the wrapper and resets the
        /// round.
        /// </summary>
        IEnumerator ShowStartScreenDelayed()
     {
        yield return new WaitForSeconds(4f);
        transform.Find("Wrapper").gameObject.SetActive(false);
        triesCount = 0;
        // Slot 3 keeps the higher of the stored and the current score; resetScore follows because
        // this comparison reads the current score.
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 3) < AiMModule014PlayScreen.GetSingleton().getScore())
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 3, AiMModule014PlayScreen.GetSingleton().getScore());
        }
        transform.parent.GetComponent<AiMModule014PlayScreen>().resetScore();
        transform.parent.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
        transform.parent.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
        transform.parent.transform.parent.GetComponent<AiMModule014Controller>().ShowStartScreen();
     }
    }
}
