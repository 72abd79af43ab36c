/*
 * Toggles the panels and buttons of a fraction exercise screen for each state: normal play, an
 * incorrect attempt, an incorrect or correct round, and the result table. Each method sets only
 * the objects it names, and the rest keep whatever state an earlier call left. ShowNormal is the
 * only method that sets every object, so it acts as the baseline. SetFractions hands two Fraction
 * values to the FractionHolderController components on the two fraction objects. Every serialized
 * reference must be assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module032
{
    public class UIController : MonoBehaviour
    {
        [SerializeField]
        private GameObject incorrectTopPanel;
        [SerializeField]
        private GameObject correctTopPanel;
        [SerializeField]
        private GameObject resultTablePanel;
        [SerializeField]
        private Button nextLevelButton;
        [SerializeField]
        private Button sameLevelButton;
        [SerializeField]
        private GameObject bottomPanel;
        [SerializeField]
        private Button showSolutionButton;
        [SerializeField]
        private Button okButton;
        [SerializeField]
        private Button nextButton;
        [SerializeField]
        private GameObject correspondingFraction;
        [SerializeField]
        private GameObject drawFraction;
        /// <summary>
        /// Both objects need a FractionHolderController; without one, GetComponent yields null and
        /// the assignment throws.
        /// </summary>
        public void SetFractions(Fraction corresponding, Fraction draw)
        {
            correspondingFraction.GetComponent<FractionHolderController>().fraction = corresponding;
            drawFraction.GetComponent<FractionHolderController>().fraction = draw;
        }
        /// <summary>
        /// In the baseline only the bottom panel and the OK button are visible.
        /// </summary>
        public void ShowNormal()
        {
            incorrectTopPanel.SetActive(false);
            correctTopPanel.SetActive(false);
            bottomPanel.SetActive(true);
            okButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
            showSolutionButton.gameObject.SetActive(false);
            resultTablePanel.SetActive(false);
            nextLevelButton.gameObject.SetActive(false);
            sameLevelButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// The next-level button appears only when the argument is true and LevelGenerator reports
        /// another level. Nothing here hides it, so it stays as the previous call left it.
        /// </summary>
        public void ShowResultTableUI(bool showNextLevelButton)
        {
            bottomPanel.SetActive(false);
            incorrectTopPanel.SetActive(false);
            correctTopPanel.SetActive(false);
            resultTablePanel.SetActive(true);
            sameLevelButton.gameObject.SetActive(true);
            if (LevelGenerator.Instance.HasNextLevel() && showNextLevelButton)
            {
                nextLevelButton.gameObject.SetActive(true);
            }
        }
        public void HideIncorrectIfIsShown()
        {
            incorrectTopPanel.SetActive(false);
        }
        /// <summary>
        /// After an attempt the OK button stays active so the player can try again, whereas
        /// ShowIncorrectRound replaces it with the show-solution button.
        /// </summary>
        public void ShowIncorrectAttempt()
        {
            incorrectTopPanel.SetActive(true);
            correctTopPanel.SetActive(false);
            okButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
            showSolutionButton.gameObject.SetActive(false);
        }
        public void ShowIncorrectRound()
        {
            incorrectTopPanel.SetActive(true);
            correctTopPanel.SetActive(false);
            okButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(false);
            showSolutionButton.gameObject.SetActive(true);
        }
        /// <summary>
        /// The show-solution button is left as it was.
        /// </summary>
        public void ShowCorrectRound()
        {
            incorrectTopPanel.SetActive(false);
            correctTopPanel.SetActive(true);
            okButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);
        }
        /// <summary>
        /// The top panels and the OK button are left unchanged.
        /// </summary>
        public void ShowNextRoundButton()
        {
            nextButton.gameObject.SetActive(true);
            showSolutionButton.gameObject.SetActive(false);
        }
    }
}
