/*
 * Runs a five-round level in which the player drags a character on a grid to answer a generated
 * equation, and draws the round and score labels with immediate-mode GUI. generujPriklad picks an
 * equation not used before, shows it and redraws the axis. restartujPriklad replays the
 * character's steps for the saved equation. skontrolujVysledok compares the equation's value with
 * the drag component's ktora value and, once the play screen's bezi flag drops, adds a full or
 * half point. dalsiPriklad advances the round, and after the fifth round it stores the best score
 * in slot 2 and returns to the start screen; savePriklad carries the current equation between
 * these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Module014
{
    public class AiMModule014Level3Controller : MonoBehaviour
    {
        /// <summary>
        /// Equation of the current round, set by generujPriklad and read by restartujPriklad and
        /// skontrolujVysledok; it is null until generujPriklad first runs.
        /// </summary>
        private string savePriklad;
        /// <summary>
        /// Set by dalsiPriklad so that the following generujPriklad also resets the character, puts
        /// it on the start tile and re-enables dragging; generujPriklad clears it again.
        /// </summary>
        private bool isRestarting = false;
        /// <summary>
        /// Zero-based round index: OnGUI shows it plus one out of 5, and dalsiPriklad ends the
        /// level when it is already 4.
        /// </summary>
        public int triesCount = 0;
        public GUIStyle myStyle;
        /// <summary>
        /// Equations already shown; generujPriklad keeps drawing until it gets one not in this
        /// list. Nothing in this class clears it, so equations from earlier play-throughs stay
        /// excluded.
        /// </summary>
        public List<string> usedPriklady;

        void Start()
        {
            transform.Find("ControlPanel").gameObject.SetActive(false);
        }

        private void OnGUI()
        {
            // Nothing is drawn while the info panel is toggled. Sizes are in dp converted to
            // pixels: with a 10 dp margin and a 50 dp text margin, labels start 70 dp from the
            // left, the round label 40 dp down and the score label 70 dp down.
            if (!transform.GetComponent<AiMModule014InfoPanelController>().toggled)
            {
                transform.parent.Find("PrikladText").gameObject.SetActive(true);
                float INITIAL_MARGIN = AiMHelpers.ConvertDpToPx(10f);
                float INITIAL_MARGIN_TEXT = AiMHelpers.ConvertDpToPx(50f);

                myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(26f);
                myStyle.alignment = TextAnchor.MiddleLeft;
                Rect labelRect = new Rect(INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN,
                                      4 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                GUI.Label(labelRect, AiMTranslator.Translate("ROUND") + " " + (triesCount + 1).ToString() + "/5", myStyle);

                labelRect = new Rect(INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN,
                                     INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                GUI.Label(labelRect, AiMTranslator.Translate("Score: ") + AiMModule014PlayScreen.GetSingleton().getScore().ToString() + "/20", myStyle);

                // The verdict shows only on the last round (index 4) and only once nothing is
                // playing: bezi is false, the check button is hidden, neither answer graphic is
                // active and the character's animation has stopped.
                if (triesCount == 4 && !transform.parent.GetComponent<AiMModule014PlayScreen>().bezi && !transform.Find("Skontroluj").gameObject.activeSelf
                    && !transform.parent.transform.Find("Correct").gameObject.activeSelf
                    && !transform.parent.transform.Find("Wrong").gameObject.activeSelf && !GetComponent<AiMModule014CharacterController>().animationRunning)
                {
                    myStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(32f);
                    myStyle.alignment = TextAnchor.MiddleCenter;
                    labelRect = new Rect(0, 2 * INITIAL_MARGIN_TEXT + 2 * INITIAL_MARGIN, Screen.width, AiMHelpers.ConvertDpToPx(60f));
                    // A score below 14 of 20 counts as a failed level; 14 or more counts as a
                    // success.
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
        /// triesCount is raised after generujPriklad, so the new round number appears from the next
        /// GUI pass on.
        /// </summary>
        public void dalsiPriklad()
        {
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
                // The round counter resets for the next play-through; slot 2 then keeps the higher
                // of the stored and the current score.
                triesCount = 0;
                if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 2) < AiMModule014PlayScreen.GetSingleton().getScore())
                {
                    AiMCore.GetSingleton().GetUserData().SetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 2, AiMModule014PlayScreen.GetSingleton().getScore());
                }

                transform.parent.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
                transform.parent.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
                // resetScore must come after the comparison above, which reads the current score.
                transform.parent.GetComponent<AiMModule014PlayScreen>().resetScore();
                transform.parent.transform.parent.GetComponent<AiMModule014Controller>().ShowStartScreen();
            }
        }

        /// <summary>
        /// Shows the saved equation again, resets the character, re-enables its dragging and
        /// replays the step sequence for that equation.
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
            // Both values are read before dropShadow and executeSteps run, so the answer compared
            // is the ktora value at the moment of checking.
            int priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(savePriklad);
            int riesenie = transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().ktora;
            transform.GetComponent<AiMModule014CharacterController>().dropShadow();
            StartCoroutine(GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
            // Hiding the check button blocks a second check and is one of the conditions OnGUI
            // waits for before showing the verdict.
            transform.Find("Skontroluj").gameObject.SetActive(false);
            StartCoroutine(waitForScoreUpdate(priklad, riesenie));
        }

        /// <summary>
        /// Polls once per frame until bezi is false, then gives a full point for an exact match and
        /// a half point when only the sign differs, e.g. zadanie 3 with riesenie -3; any other
        /// answer adds nothing.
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
        }

        public void generujPriklad()
        {
            transform.Find("Skontroluj").gameObject.SetActive(true);
            // Level 6 is requested on every call, before any equation is drawn.
            transform.parent.GetComponent<AiMModule014EquationPicker>().SetLevel(6);
            string priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            // Redraws until the picker returns an equation not in usedPriklady.
            while(usedPriklady.Contains(priklad)){
                priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
            }
            usedPriklady.Add(priklad);
            savePriklad = priklad;
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = priklad + " =";

            int margin_bot, margin_top;
            transform.parent.GetComponent<AiMModule014EquationPicker>().getMargins(priklad, out margin_bot, out margin_top);

            // The axis is redrawn for every new equation with RenderAxis(20, -10).
            GetComponent<AiMModule014GridDrawer>().RenderAxis(20, -10);

            // Only after dalsiPriklad; the very first call leaves the character where it is.
            if (isRestarting == true)
            {
                isRestarting = false;
                GetComponent<AiMModule014CharacterController>().restart();
                GetComponent<AiMModule014CharacterController>().character.transform.position = transform.GetComponent<AiMModule014GridDrawer>().startTile.transform.position;
                transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
            }
        }

        void Update()
        {
        }
    }
}
