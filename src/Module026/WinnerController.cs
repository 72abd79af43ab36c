/*
 * Winner screen of the symmetry module. When enabled, it reads both scores from the module
 * controller, shows the higher one with that player's image, and sizes the image. The Menu and
 * Retry handlers zero the score text and end the running game if the game-play object exists. Menu
 * then returns to the module's start screen, while Retry restarts the game. Both handlers
 * deactivate this screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module026 {
    public class WinnerController : MonoBehaviour {
        public Text WinnerText;
        public Text RetryText;
        public Text Score;
        public Sprite ImagePlayer1;
        public Sprite ImagePlayer2;
        public Button Menu;
        public Button Retry;
        public GameObject WinnerImage;

        private void OnEnable() {
            SetText();
            SetPositions();
        }

        //klinut na tlacitko Hlavna nabidka
        public void MenuEvent() {
            Reset();
            if (GameObject.Find("GamePlayGO") != null) {
                GameObject.Find("GamePlayGO").GetComponent<GamePlayManagerController>().EndGame();
            }
            GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>().ShowStartScreen();
            gameObject.SetActive(false);
        }

        //klinut na tlacitko Dalsie cvicenie
        public void RetryEvent() {
            Reset();

            if (GameObject.Find("GamePlayGO") != null) {
                GameObject.Find("GamePlayGO").GetComponent<GamePlayManagerController>().EndGame();
                // Retry is reached only when the game-play object is found; otherwise the screen
                // simply closes.
                GameObject.Find("GamePlayGO").GetComponent<GamePlayManagerController>().Retry();      //Restart
            }
            gameObject.SetActive(false);
        }

        void Update() {
            WinnerText.text = AiMTranslator.Translate("WINNER");
            RetryText.text = AiMTranslator.Translate("Retry");
        }

        private void SetText() {
            AiMModule026Controller module = GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>();
            // A tie falls to the else branch, so equal scores show player two's score and image.
            if (module.Score1 > module.Score2) {
                Score.text = module.Score1.ToString();
                WinnerImage.GetComponent<Image>().sprite = ImagePlayer1;
            }else {
                Score.text = module.Score2.ToString();
                WinnerImage.GetComponent<Image>().sprite = ImagePlayer2;
            }
        }

        private void Reset() {
            //vynulujem skore
            Score.text = ""+0;
        }

        private void SetPositions() {
            // The image is a fifth of the screen height, e.g. 216 on a 1080-pixel screen.
            WinnerImage.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height / 5, Screen.height / 5);
        }
    }
}
