/*
 * Runs the module's start menu. Each of the three entry methods activates one level object and
 * then asks the module controller to show the play screen. OnGUI follows the play screen's
 * pattern: while the options or leaderboard screen is visible the three menu buttons are hidden.
 * Otherwise an options button and a back button are drawn, and the back button or Escape leaves
 * for the module chooser with this module's category id.
 */
using UnityEngine;

namespace Module028
{
    public class StartScreenController : MonoBehaviour
    {
        public Texture2D m_image_back;
        public Texture2D m_image_options;

        public GameObject GameLearn;
        public GameObject GamePlayLevel1;
        public GameObject GamePlayLevel2;
        public GameObject PlayLevel1Button;
        public GameObject PlayLevel2Button;
        public GameObject LearnButton;
        private bool isScreenHide;
        public void PlayGameLevel1()
        {
            GamePlayLevel1.SetActive(true);
            GameObject.Find("Module028 - Building houses").GetComponent<AiMModule028Controller>().ShowPlayScreen(0);
        }

        public void PlayGameLevel2()
        {
            // Other code finds the level by name and tries GamePlayLevel1 first, so it is switched
            // off here to keep it from being picked instead.
            GamePlayLevel1.SetActive(false);
            GamePlayLevel2.SetActive(true);
            GameObject.Find("Module028 - Building houses").GetComponent<AiMModule028Controller>().ShowPlayScreen(0);
        }

        public void LearnGame()
        {
            // Level1 is switched off for the same name-lookup reason as in PlayGameLevel2.
            GamePlayLevel1.SetActive(false);
            GameLearn.SetActive(true);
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
            // Requiring the Repaint event makes one Escape release act once, though OnGUI runs for
            // several events each frame.
            if (GUI.Button(rectBack, m_image_back, AiMCore.GetSingleton().m_empty_button_style) ||
                (Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.Repaint))
            {
                AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule028Controller.GetSingleton().GetCategoryId(), false);
            }
        }

        void HideScreen()
        {
            // Only the three menu buttons are hidden here, not a canvas or camera.
            PlayLevel1Button.SetActive(false);
            PlayLevel2Button.SetActive(false);
            LearnButton.SetActive(false);
            isScreenHide = true;
        }

        void ShowScreen()
        {
            PlayLevel1Button.SetActive(true);
            PlayLevel2Button.SetActive(true);
            LearnButton.SetActive(true);
            isScreenHide = false;
        }
    }
}
