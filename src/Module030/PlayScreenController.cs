/*
 * Draws immediate-mode options and back buttons over the play screen. While the options or
 * leaderboard overlay is visible, it deactivates the canvas and camera and skips the buttons.
 * isScreenHide makes the hide and the restore each run only once per change. Back, by button or
 * Escape, ends the game and then returns to the module's start screen.
 */
using UnityEngine;

namespace Module030
{
    public class PlayScreenController: MonoBehaviour
    {
        #region public variables

        public Texture2D m_image_back;
        public Texture2D m_image_options;

        public GameObject Canvas;
        public GameObject Camera;

        public GameObject GameController;

        #endregion

        #region private variables

        private bool isScreenHide;

        #endregion

        #region public methods

        public void PlayGame()
        {

        }

        #endregion

        #region standart

        //show buttons
        private void OnGUI()
        {
            // OnGUI runs several times per frame, so the flag keeps the hide from repeating on
            // every call.
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                if (!isScreenHide)
                {
                    HideScreen();
                }
                return;
            }
            if (isScreenHide)
            {
                ShowScreen();
            }
            
            var border = AiMHelpers.ConvertDpToPx(10f);
            var size = AiMHelpers.ConvertDpToPx(50f);
            /*options button*/
            var options_rect = new Rect(Screen.width - 0.5f * border - size, 0.5f * border, size, size);
            if (GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
            }

            /*back button*/
            var back_rect = new Rect(0.5f * border, 0.5f * border, size, size);
            // Input.GetKeyUp stays true for the whole frame. Checking for a KeyUp event limits
            // Escape to a single trigger per press.
            if (GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style) ||
                Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.KeyUp)
            {
                BackButtonClick();
            }
        }

        public void BackButtonClick()
        {
            // The game is ended before the start screen is shown.
            GameController.GetComponent<GameController>().EndGame();
            AimModule030Controller.GetSingleton().ShowStartScreen();
        }


        private void HideScreen()
        {
            Canvas.SetActive(false);
            Camera.SetActive(false);
            isScreenHide = true;
        }

        private void ShowScreen()
        {
            Canvas.SetActive(true);
            Camera.SetActive(true);
            isScreenHide = false;
        }

        
        #endregion
    }
}
