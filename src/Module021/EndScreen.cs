/*
 * Final screen of a game: play again reopens the play screen, back returns to the start screen,
 * and each GUI pass fills the labels with translated text.
 */
using System;
using Shared021_025;
using UnityEngine;
using AiMOfflineSDK;
using UnityEngine.UI;


namespace Module021
{

    public class EndScreen : BaseScreen
    {

        [SerializeField] Text titleText;
        [SerializeField] Text scoreText;
        [SerializeField] Text playAgainButtonText;

        public void OnPlayAgainButtonClicked(){
            GameController.Instance.ShowPlayScreen();
        }

        protected override void OnBackAction()
        {
            GameController.Instance.ShowStartScreen();
        }

        protected override void OnMyGUI()
        {
            base.OnMyGUI();

            playAgainButtonText.text = AiMTranslator.Translate("Play again");
            titleText.text = AiMTranslator.Translate("Congratulations");

            // The translated template gets GameScore's points as {0} and 25 as {1}; a placeholder
            // above {1} makes String.Format throw a FormatException.
            string scoreString = AiMTranslator.Translate("END_GAME_TEXT");
            scoreText.text = String.Format(scoreString, GameScore.Instance.pointsScored, 25);
        }

    }

}
