/*
 * Animates a character hopping along a number line to act out an arithmetic expression, then
 * reports whether the player's dragged guess matched the result. executeSteps is the driving
 * coroutine: it parses the expression into tokens through the parent's equation picker. For each
 * token it starts setOrientation to show a speech bubble, waits for it by polling runningBubble,
 * and then applies the token. Tokens "O" and "R" toggle the otoceny and rKroky flags, while
 * numeric tokens move the character tile by tile and highlight the label it lands on, tracked in
 * last. Init must run before any movement because it creates the character, and the first flag
 * makes executeSteps call it on demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Module014
{
    public class AiMModule014CharacterController : MonoBehaviour
    {
        public GameObject characterPrefab = null;
        public GameObject shadowPrefab = null;
        /// <summary>
        /// Created by dropShadow at the spot where the character was dropped.
        /// </summary>
        public GameObject shadow = null;
        /// <summary>
        /// Created by Init as a child named Flammingo and destroyed by restart; the bubble lookups
        /// find it by that name.
        /// </summary>
        public GameObject character = null;
        /// <summary>
        /// Set by an "O" token together with a 180-degree turn of the model; compared with rKroky,
        /// it picks the direction of the next numeric move.
        /// </summary>
        public bool otoceny = false;
        /// <summary>
        /// Axis value the character stands on; it is also used as the name of a child of Lines
        /// Wrapper, so lookups assume a tile with that name exists.
        /// </summary>
        public int currValue = 0;
        private bool rKroky = false;
        /// <summary>
        /// Label currently shown in selectedColor; it is set back to color before another label is
        /// highlighted.
        /// </summary>
        public TextMesh last = null;
        /// <summary>
        /// Seconds per one-tile hop, measured in unscaled real time.
        /// </summary>
        private float durationTime = 0.3f;
        /// <summary>
        /// Pause in seconds after each token.
        /// </summary>
        private float stepDuration = 0.5f;
        private float startTime;
        private Vector3 startPosition;
        private Vector3 targetPosition;
        /// <summary>
        /// True while setOrientation shows a bubble; executeSteps spins on it so that a bubble and
        /// a move never overlap.
        /// </summary>
        private bool runningBubble = false;
        private string vstupPriklad = null;
        /// <summary>
        /// Value the player chose by dragging, written by the drag component; compared with the
        /// computed result at the end and reset to 0 by restart.
        /// </summary>
        public int whichInput = 0;
        public bool animationRunning = false;
        /// <summary>
        /// True until Init has run; executeSteps reads it to create the character on demand.
        /// </summary>
        private bool first = true;

        /// <summary>
        /// Resets the label at currValue to the normal color and spawns the character as a child.
        /// It then hides the character's bubbles and places it on the start tile at z 0.
        /// </summary>
        public void Init()
        {
            last = transform.Find("Lines Wrapper/" + currValue.ToString() + "/SubLineText(Clone)").GetComponent<TextMesh>();
            last.color = transform.parent.GetComponent<AiMModule014GridController>().color;

            character = Instantiate(characterPrefab) as GameObject;
            character.name = "Flammingo";
            character.transform.SetParent(transform, false);
            transform.Find("Flammingo").GetComponent <AiMModule014BubbleController>().hideAll();
            character.transform.position = new Vector3(GetComponent<AiMModule014GridDrawer>().startTile.transform.position.x, GetComponent<AiMModule014GridDrawer>().startTile.transform.position.y, 0);

            first = false;
        }

        /// <summary>
        /// Leaves a copy at the character's current position, pushed to z 0.9, and sends the
        /// character back to the start tile. Dragging is disabled, so the dropped guess can no
        /// longer change.
        /// </summary>
        public void dropShadow(){
            shadow = Instantiate (shadowPrefab) as GameObject;
            shadow.name = "Shadow";
            shadow.transform.SetParent (transform, false);

            shadow.transform.position = character.transform.position;
            character.transform.position = GetComponent<AiMModule014GridDrawer>().startTile.transform.position;

            shadow.transform.position = new Vector3 (shadow.transform.position.x, shadow.transform.position.y,0.9f);

            character.GetComponent<AiMModule014CharacterDrag> ().enabled = false;

        }

        /// <summary>
        /// Unhighlights the last label, zeroes the counters and flags, and replaces the character
        /// by destroying it and calling Init again.
        /// </summary>
        public void restart()
        {
            if (last)
            {
                last.color = transform.parent.GetComponent<AiMModule014GridController>().color;
            }

            currValue = 0;
            whichInput = 0;
            rKroky = false;
            // Init below clears this flag again right away.
            first = true;

            Destroy (character);
            Destroy (shadow);
            Init();
            transform.Find("Flammingo").GetComponent <AiMModule014BubbleController>().hideAll();
        }

        /// <summary>
        /// While this coroutine runs, animationRunning and the play screen's bezi are true and the
        /// control panel is hidden; all three are restored at the end.
        /// </summary>
        public IEnumerator executeSteps(string priklad)
        {
            animationRunning = true;
            vstupPriklad = priklad;
            transform.parent.GetComponent<AiMModule014PlayScreen>().bezi = true;
            transform.Find("ControlPanel").gameObject.SetActive(false);
            List<string> vstup = transform.parent.GetComponent<AiMModule014EquationPicker>().parseEq(priklad);
            if (first)
            {
                Init();
            }
            // One-second pause before the first token.
            yield return new WaitForSeconds(1);

            foreach (string prikaz in vstup)
            {
                // The bubble is started before the token is applied, so its text uses the flags as
                // they were before this token.
                StartCoroutine(setOrientation(prikaz));

                while (runningBubble)
                {
                    yield return null;
                }
                
                // Any token other than "O" and "R" is parsed as an integer; a non-numeric token
                // makes int.Parse throw.
                if ((prikaz == "O" || prikaz == "R") == false)
                {
                    
                    int kolko = int.Parse(prikaz);
                    string kolkoFind = string.Empty;
                    
                    
                    // The move goes up the axis when otoceny equals rKroky and down when they
                    // differ. Example: tokens "O", "R", "3" starting from 2 leave both flags true,
                    // so the target is 5.
                    if ((!otoceny && !rKroky) || (otoceny && rKroky))
                    {
                        kolkoFind = (currValue + kolko).ToString();
                    }
                    else if ((otoceny && !rKroky) || (!otoceny && rKroky))
                    {
                        kolkoFind = (currValue - kolko).ToString();
                    }
                    

                    // If no label is tracked yet, take the one at currValue and put the character
                    // on tile 0.
                    if (last == null)
                    {
                        last = transform.Find("Lines Wrapper/" + currValue.ToString() + "/SubLineText(Clone)").GetComponent<TextMesh>();
                        character.transform.position = transform.Find("Lines Wrapper/0").transform.position;
                    }
                    

                    // Highlight the destination label before moving; a move of zero keeps the same
                    // label and skips the recolor.
                    if (last != transform.Find("Lines Wrapper/" + kolkoFind + "/SubLineText(Clone)").GetComponent<TextMesh>())
                    {
                        last.color = transform.parent.GetComponent<AiMModule014GridController>().color;
                        last = transform.Find("Lines Wrapper/" + kolkoFind + "/SubLineText(Clone)").GetComponent<TextMesh>();
                        last.color = transform.parent.GetComponent<AiMModule014GridController>().selectedColor;
                    }

                    //doprava/dolava
                    if ((!otoceny && !rKroky) || (otoceny && rKroky))
                    {
                        // Visits each tile in turn: from 2 with kolko 3, the hops go to 3, 4 and
                        // 5.
                        for (int i = currValue + 1; i < kolko + currValue+ 1; i++)
                        {
                            startPosition = character.transform.position;
                            targetPosition = transform.Find("Lines Wrapper/" + i.ToString()).transform.position;
                            startTime = Time.realtimeSinceStartup;
                            // Each hop lasts durationTime in real time. Slerp moves the character
                            // between the tiles, and a sine term adds an arc that peaks 0.3 units
                            // above the line halfway through. Clamp01 keeps the arc at zero once
                            // the time ratio passes 1.
                            while (Time.realtimeSinceStartup - startTime <= durationTime)
                            {
                                float timeNow = Time.realtimeSinceStartup;
                                Vector3 curPos = Vector3.Slerp(startPosition, targetPosition, ((timeNow - startTime) / durationTime));
                                curPos.y += 0.3f * Mathf.Sin(Mathf.Clamp01((timeNow - startTime) / durationTime) * Mathf.PI);
                                character.transform.position = curPos;
                                
                                if((timeNow - startTime) / durationTime > 1.2f){
                                    character.transform.position = targetPosition;
                                    break;
                                }
                
                                yield return null;
                            }
                            // Snap to the exact tile, since the last animated frame may stop short
                            // of it.
                            character.transform.position = targetPosition;
                            
                        }
                        currValue = currValue + kolko;
                        
                    }
                    else if ((otoceny && !rKroky) || (!otoceny && rKroky))
                    {
                        // Mirror of the upward loop: from 2 with kolko 3, the hops go to 1, 0 and
                        // -1.
                        for (int i = currValue - 1; i > currValue - 1 - kolko; i--)
                        {
                            startPosition = character.transform.position;
                            targetPosition = transform.Find("Lines Wrapper/" + i.ToString()).transform.position;
                            startTime = Time.realtimeSinceStartup;
                            while (Time.realtimeSinceStartup - startTime <= durationTime)
                            {
                                Vector3 curPos = Vector3.Slerp(startPosition, targetPosition, ((Time.realtimeSinceStartup - startTime) / durationTime));
                                curPos.y += 0.3f * Mathf.Sin(Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / durationTime) * Mathf.PI);
                                character.transform.position = curPos;
                                yield return null;
                            }
                                character.transform.position = targetPosition;
                            
                        }
                        // A downward move without rKroky can only come from otoceny being set, so
                        // that flag is cleared and the model is turned back.
                        if (!rKroky)
                        {
                            otoceny = !otoceny;
                            character.transform.Rotate(Vector3.up * 180);
                        }

                        currValue = currValue - kolko;
                        
                    }

                    // After any numeric token, both flags end up false, so "O" and "R" affect only
                    // the next number. Trace: with otoceny true and rKroky false, the flip above
                    // clears otoceny; with both true, the check below turns the model back.
                    rKroky = false;

                    //po pohybe sa otoci
                    if (otoceny)
                    {
                        otoceny = !otoceny;
                        character.transform.Rotate(Vector3.up * 180);
                    }
                }
                else if (prikaz == "O")
                {
                    otoceny = !otoceny;
                    character.transform.Rotate(Vector3.up * 180);
                }
                else if (prikaz == "R")
                {
                    rKroky = !rKroky;
                }

                yield return new WaitForSeconds(stepDuration);
            }

            // Shows the full expression together with its computed result.
            transform.parent.Find("PrikladText").GetComponent<TextMesh>().text = priklad + " = " + transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(priklad).ToString();
            transform.parent.GetComponent<AiMModule014PlayScreen>().bezi = false;

            // The final "K" bubble announces the result and is waited on like the others.
            StartCoroutine(setOrientation("K"));
            while (runningBubble)
            {
                yield return null;
            }

            // Scoring is skipped on the object named Level0. Otherwise the result is compared with
            // whichInput and one of two answer graphics plays. The wait uses the Wrong graphic's
            // durationTime in both cases.
            if (name != "Level0")
            {
                if (transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(vstupPriklad) == whichInput)
                {
                    StartCoroutine(transform.parent.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().animate());
                }
                else
                {
                    StartCoroutine(transform.parent.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().animate());
                }

                yield return new WaitForSeconds(transform.parent.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().durationTime);
            }
            transform.Find("ControlPanel").gameObject.SetActive(true);
            animationRunning = false;
        }

        /// <summary>
        /// Fills both bubble texts with a translated sentence for token co, shows one bubble, waits
        /// 1.5 seconds, hides the bubbles and clears runningBubble. "O" and numbers get their own
        /// phrasing, and "K" states the result, adding whichInput when the guess is wrong on any
        /// level other than 0. "R" clears the flag at once and shows no bubble.
        /// </summary>
        public IEnumerator setOrientation(string co)
        {
            runningBubble = true;

            if (co == "O")
            {
                co = AiMTranslator.Translate("Znamienko mínus,\nurobím čelom vzad");
            }
            else if (co == "K")
            {
                if (transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(vstupPriklad) == whichInput || transform.parent.GetComponent<AiMModule014PlayScreen>().m_current_level == 0)
                {
                    co = AiMTranslator.Translate("Výsledok je ") + transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(vstupPriklad);
                }
                else
                {
                    co = AiMTranslator.Translate("Výsledok je ") + transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(vstupPriklad) + AiMTranslator.Translate(", nie ") + whichInput;
                }

                
            }


            else if (co == "R")
            {
                runningBubble = false;
                yield break;
            }
            else
            {

                // The numeric phrasing depends on rKroky, which still holds its value from before
                // this token.
                if (rKroky == true)
                {
                    co = AiMTranslator.Translate("Číslo -") + co + AiMTranslator.Translate(", teda\ncúvam ") + co;
                }
                else
                {
                    co = AiMTranslator.Translate("Číslo ") + co + AiMTranslator.Translate(", idem ") + co + AiMTranslator.Translate("\nvpred");
                }
            }

            transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.GetComponent<TextMesh>().text = co;
            transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.GetComponent<TextMesh>().text = co;

            // Text orientation follows otoceny, matching the model's 180-degree turn: y 0 and z
            // -0.1 when unturned, y -180 and z 0.1 when turned.
            if(!otoceny) 
            {
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.localEulerAngles = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.rotation.x, 0, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.rotation.z);
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position.x, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position.y, -0.1f);

                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.localEulerAngles = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.rotation.x, 0, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.rotation.z);
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position.x, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position.y, -0.1f);
            
                // Bubble side: when unturned, the right bubble shows at currValue -3 or below and
                // the left one otherwise; when turned, the right bubble shows above 3. Exactly one
                // condition holds in each branch.
                if (currValue <= -3)
                {
                    transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().showRight();
                }
                if (currValue > -3)
                {
                    transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().showLeft();
                }
            }else
            {
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.localEulerAngles = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.rotation.x, -180, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.rotation.z);
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position.x, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextLeft.transform.position.y, 0.1f);
                
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.localEulerAngles = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.rotation.x, -180, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.rotation.z);
                transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position = new Vector3(transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position.x, transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().TextRight.transform.position.y, 0.1f);
                if (currValue > 3)
                {
                    transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().showRight();
                }
                if (currValue <= 3)
                {
                    transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().showLeft();
                }
            }

            
            // Bubble display time, which also delays executeSteps through runningBubble.
            yield return new WaitForSeconds(1.5f);
            transform.Find("Flammingo").GetComponent<AiMModule014BubbleController>().hideAll();
            runningBubble = false;
        }
    }
}
