/*
 * Drives the two side panels of the two-player symmetry game. Start finds its UI objects by name
 * and sizes them from the screen dimensions. The class then tracks whose turn it is: the active
 * player's panel is green with the go sprite, and the waiting player's panel is red with the stop
 * sprite. ChangePlayer swaps these and Reset returns the turn to player one. ChangeText stores a
 * prompt state and a first-move flag. Update reapplies them every frame together with the
 * translated player labels, so the texts follow the current turn and language.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Module026
{

    public class PlayersScoreController : MonoBehaviour {

        public Sprite GoImage;
        public Sprite StopImage;

        private GameObject Player1Text;
        private GameObject Player2Text;
        private GameObject Player1Panel;
        private GameObject Player2Panel;
        private GameObject Plane1Image;
        private GameObject Plane2Image;

        private GameObject DescriptionText1;
        private GameObject DescriptionText2;

        /// <summary>
        /// Last state passed to ChangeText, reapplied by Update each frame; values 0 to 4 select a
        /// prompt.
        /// </summary>
        private int TextState;
        private bool FirstMove = true;
        /// <summary>
        /// Set when an error prompt (state 3) turns a description red; state 1 checks it to restore
        /// both descriptions to white.
        /// </summary>
        private bool isRedText = false;

        /// <summary>
        /// Whose turn it is; it starts as Player1, the enum's first member, until ChangePlayer or
        /// Reset changes it.
        /// </summary>
        internal Player turn;
        internal enum Player { Player1, Player2 };

        Color32 red = new Color32(240, 66, 18, 255);
        Color32 green = new Color32(154, 232, 110, 225);

        // Use this for initialization
        void Start() {
            // GameObject.Find only returns active objects, so these must be active when Start
            // runs; SetPositions and every later method dereference them.
            Player1Text = GameObject.Find("Player1Text");
            Player2Text = GameObject.Find("Player2Text");
            Player1Panel = GameObject.Find("Player1Panel");
            Player2Panel = GameObject.Find("Player2Panel");
            Plane1Image = GameObject.Find("Plane1Image");
            Plane2Image = GameObject.Find("Plane2Image");
            DescriptionText1 = GameObject.Find("DescriptionText1");
            DescriptionText2 = GameObject.Find("DescriptionText2");
            SetPositions();
        }

        // Update is called once per frame
        void Update() {
            // Translating every frame lets a language switch show without any extra call, and a
            // turn change made by ChangePlayer appears in the prompts on the next frame.
            Player1Text.GetComponent<Text>().text = AiMTranslator.Translate("Player 1");
            Player2Text.GetComponent<Text>().text = AiMTranslator.Translate("Player 2");
            ChangeText(TextState, FirstMove);
        }

        /** Resetuje hru, kedze sa vratim na zaciatok **/
        public void Reset() {
            // ChangeText(0, true) also sets FirstMove, so the first-point prompt is shown again.
            turn = Player.Player1;
            Plane1Image.GetComponent<Image>().sprite = GoImage;
            Plane2Image.GetComponent<Image>().sprite = StopImage;
            Player1Panel.GetComponent<Image>().color = green;
            Player2Panel.GetComponent<Image>().color = red;
            ChangeText(0, true);
        }

        private void SetPositions() {
            GameObject desPanel1 = GameObject.Find("DescriptionPanel1");
            GameObject desPanel2 = GameObject.Find("DescriptionPanel2");
            // Each side panel fills the space left beside a centred square as tall as the screen:
            // on 1920x1080 this is (1920 - 1080) / 2 = 420. The arithmetic is integer, so an odd
            // difference drops the half unit.
            float paneWidth = (Screen.width - Screen.height) / 2;
            Player1Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(paneWidth, 0);
            // Player one is anchored at 420 / 2 - 2 = 208 and player two at -208, mirroring each
            // other; a y delta of 0 leaves the height to the anchors.
            Player1Panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(paneWidth / 2 - 2f, 0f, 0f);
            Player1Panel.GetComponent<Image>().color = green;

            Player2Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(paneWidth, 0);
            Player2Panel.GetComponent<RectTransform>().anchoredPosition = new Vector3(-paneWidth / 2 + 2f, 0f, 0f);
            Player2Panel.GetComponent<Image>().color = red;

            // Plane icons are a seventh of the screen height in integer division, e.g. 1080 / 7 =
            // 154.
            Plane1Image.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height / 7, Screen.height / 7);
            Plane2Image.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height / 7, Screen.height / 7);

            Plane1Image.GetComponent<Image>().sprite = GoImage;
            Plane2Image.GetComponent<Image>().sprite = StopImage;

            // Description panels are a third of a side panel (140) and are offset by 420 - 70 - 2
            // = 348, or by -348 for player two.
            desPanel1.GetComponent<RectTransform>().sizeDelta = new Vector2(paneWidth / 3, 0);
            desPanel1.GetComponent<RectTransform>().anchoredPosition = new Vector2(paneWidth - desPanel1.GetComponent<RectTransform>().sizeDelta.x / 2 - 2f, 0f);
            desPanel2.GetComponent<RectTransform>().sizeDelta = new Vector2(paneWidth / 3, 0);
            desPanel2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-paneWidth + desPanel2.GetComponent<RectTransform>().sizeDelta.x / 2 + 2f, 0f);

            // Font size scales with panel width (420 / 8 = 52). Each text box is 1080 - 108 = 972
            // by the description panel's width of 140.
            DescriptionText1.GetComponent<Text>().fontSize = (int) (paneWidth / 8);
            DescriptionText1.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height - Screen.height / 10, desPanel1.GetComponent<RectTransform>().sizeDelta.x);
            DescriptionText2.GetComponent<Text>().fontSize = (int)(paneWidth / 8);
            DescriptionText2.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height - Screen.height / 10, desPanel2.GetComponent<RectTransform>().sizeDelta.x);

            // GO icons are an eighth of the screen height (135 on 1080). Labels are 0.4 by 0.15 of
            // it and sit at plus or minus half a panel width.
            GameObject.Find("Player1GO").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.125f, Screen.height * 0.125f);
            GameObject.Find("Player2GO").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.125f, Screen.height * 0.125f);
            GameObject.Find("Player1Text").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.4f, Screen.height * 0.15f);
            GameObject.Find("Player2Text").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.4f, Screen.height * 0.15f);
            GameObject.Find("Player1Text").GetComponent<RectTransform>().anchoredPosition = new Vector2(paneWidth / 2, 0f);
            GameObject.Find("Player2Text").GetComponent<RectTransform>().anchoredPosition = new Vector2(-paneWidth / 2, 0f);
            
        }

        public void ChangePlayer() {
            // Toggles the turn and swaps colours and sprites in the same branch, so both panels
            // match the new turn; description texts are left to ChangeText.
            if (turn == Player.Player1) {
                turn = Player.Player2;
                Player1Panel.GetComponent<Image>().color = red;
                Player2Panel.GetComponent<Image>().color = green;
                Plane2Image.GetComponent<Image>().sprite = GoImage;
                Plane1Image.GetComponent<Image>().sprite = StopImage;
            } else {
                turn = Player.Player1;
                Player2Panel.GetComponent<Image>().color = red;
                Player1Panel.GetComponent<Image>().color = green;
                Plane1Image.GetComponent<Image>().sprite = GoImage;
                Plane2Image.GetComponent<Image>().sprite = StopImage;
            }
        }

        /// <summary>
        /// Saves its arguments for Update, then picks a prompt. firstMove overrides state and
        /// always addresses player one. States 0 to 3 give the active player an instruction and the
        /// other player "It is not your turn". State 4 clears both, and any other value leaves the
        /// texts unchanged.
        /// </summary>
        public void ChangeText(int state, bool firstMove) {
            TextState = state;
            FirstMove = firstMove;
            if (firstMove) {
                DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("Set the first point to the marked area");
                DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                
            } else if (state == 0) {
                if (turn == Player.Player1) {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("Set point of the symmertry");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                } else {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("Set point of the symmertry"); 
                }
            } else if (state == 1) {
                // Returning to state 1 after an error prompt restores both descriptions to white.
                if (isRedText) {

                    ChangeTextColor(Player.Player1, Color.white);
                    ChangeTextColor(Player.Player2, Color.white);
                }
                if (turn == Player.Player1) {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("Set second point. Maximum distance from the first point is two squares");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                } else {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("Set second point. Maximum distance from the first point is two squares");
                }
            } else if (state == 2) {
                if (turn == Player.Player1) {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("Choose center of the symmetry from two new points");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                } else {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("Choose center of the symmetry from two new points");
                }
            } else if (state == 3) {
                // Only the active player's description turns red; isRedText lets state 1 undo it.
                ChangeTextColor(turn, Color.red);
                isRedText = true;
                if (turn == Player.Player1) {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("This point is not symmetric. Try it again");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                } else {
                    DescriptionText1.GetComponent<Text>().text = AiMTranslator.Translate("It is not your turn");
                    DescriptionText2.GetComponent<Text>().text = AiMTranslator.Translate("This point is not symmetric. Try it again");
                }
            } else if(state == 4) {
                DescriptionText1.GetComponent<Text>().text = String.Empty;
                DescriptionText2.GetComponent<Text>().text = String.Empty;
            }

        }

        private void ChangeTextColor(Player player, Color col) {
            // Any value other than Player1 colours the second description.
            if(player == Player.Player1) {
                DescriptionText1.GetComponent<Text>().color = col;
            } else {
                DescriptionText2.GetComponent<Text>().color = col;
            }
        }

    }
}
