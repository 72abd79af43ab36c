/*
 * Drives the play screen's IMGUI overlay and the way out of a level. Each OnGUI pass hides the
 * canvas and camera while the shared options or leaderboard screen is open, and shows them again
 * once both are closed. isScreenHide makes SetActive run only when that state changes. It then
 * draws the options button top-right and the back button top-left. Back, Escape, or an outside
 * call runs BackButtonClick, which shuts down the active level and returns to the start screen.
 */
using UnityEngine;

namespace Module028
{
    public class PlayScreenController : MonoBehaviour
    {
        public Texture2D m_image_back;
        public Texture2D m_image_options;

        public GameObject Canvas;
        public GameObject Camera;
        public GameObject GamePlay;

        private GameObject Level;
        private bool isScreenHide;

        public void PlayGame()
        {
            GameObject.Find("Module028 - Building houses").GetComponent<AiMModule028Controller>().ShowPlayScreen(0);
        }

        void OnGUI()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
               AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                if (!isScreenHide)
                    HideScreen();
                return;
            }
            else
            {
                if (isScreenHide)
                    ShowScreen();
            }

            // Sizes are given in dp and converted to pixels; each button sits half a padding in
            // from the screen edges.
            float padding = AiMHelpers.ConvertDpToPx(10);
            float buttonSize = AiMHelpers.ConvertDpToPx(50);

            Rect rect = new Rect(
                Screen.width - 0.5f * padding - buttonSize,
                0.5f * padding,
                buttonSize,
                buttonSize);
            if (GUI.Button(rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
            }

            Rect rectBack = new Rect(
                0.5f * padding,
                0.5f * padding,
                buttonSize,
                buttonSize);
            // OnGUI runs once per GUI event, several times a frame, while GetKeyUp stays true for
            // the whole frame. Requiring the Repaint event makes one Escape release act once.
            if (GUI.Button(rectBack, m_image_back, AiMCore.GetSingleton().m_empty_button_style) ||
                (Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.Repaint))
            {
                BackButtonClick();
            }
        }

        public void BackButtonClick()
        {
            // Later matches overwrite earlier ones, so when several levels are active GameLearn
            // wins, then Level2.
            if (GameObject.Find("GamePlayLevel1") != null)
                Level = GameObject.Find("GamePlayLevel1");
            if (GameObject.Find("GamePlayLevel2") != null)
                Level = GameObject.Find("GamePlayLevel2");
            if (GameObject.Find("GameLearn") != null)
                Level = GameObject.Find("GameLearn");
            if (Level != null)
            {
                GameController gameController = Level.GetComponent<GameController>();
                Level.SetActive(false);
                gameController.EndGame();
            }
            // Find sees the winner panel only while it is active.
            if (GameObject.Find("WinnerPanel") != null)
                GameObject.Find("WinnerPanel").SetActive(false);
            AiMModule028Controller.GetSingleton().ShowStartScreen();
        }

        void HideScreen()
        {
            Canvas.SetActive(false);
            Camera.SetActive(false);
            isScreenHide = true;
        }

        void ShowScreen()
        {
            Canvas.SetActive(true);
            Camera.SetActive(true);
            isScreenHide = false;
        }
    }
}
