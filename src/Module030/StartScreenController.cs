/*
 * Backs the start screen's buttons. Each learn or play method looks up the module controller on
 * the object named "Module030 - Statistics" and asks it for the play screen with argument 0. It
 * then starts the chosen learn mode or level on GameController. OnGUI hides the canvas and camera
 * while the options or leaderboard overlay is visible and restores them afterwards, with
 * isScreenHide making each switch run once. It also draws the options and back buttons; back
 * returns to the module chooser for this module's category.
 */
using UnityEngine;

namespace Module030
{
    public class StartScreenController : MonoBehaviour
    {
        #region public variables

        public Texture2D m_image_back;
        public Texture2D m_image_options;

        public GameObject GamePlay;
        public GameObject GameController;
        public GameObject Camera;
        public GameObject Canvas;

        #endregion

        #region private variables

        private bool isScreenHide;

        #endregion

        #region public methods

        public void PlayGame()
        {
            // The lookup by object name runs on every call. If no object has that name, Find
            // returns null and this throws.
            GameObject.Find("Module030 - Statistics").GetComponent<AimModule030Controller>().ShowPlayScreen(0);
        }

        public void LearnGame1()
        {
            LearnGame(1);
        }

        public void LearnGame2()
        {
            LearnGame(2);
        }

        public void PlayLevel1()
        {
            PlayGame(1);
        }

        public void PlayLevel2()
        {
            PlayGame(2);
        }

        public void PlayLevel3()
        {
            PlayGame(3);
        }

        #endregion

        #region private methods

        private void LearnGame(int level)
        {
            // The argument is always 0 here; the mode that starts depends on the GameController
            // call that follows.
            GameObject.Find("Module030 - Statistics").GetComponent<AimModule030Controller>().ShowPlayScreen(0);
            // Level 1 starts learn mode 1, and any other value starts learn mode 2.
            if (level == 1)
                GameController.GetComponent<GameController>().StartLearnMode1();
            else
                GameController.GetComponent<GameController>().StartLearnMode2();
        }

        private void PlayGame(int level)
        {
            GameObject.Find("Module030 - Statistics").GetComponent<AimModule030Controller>().ShowPlayScreen(0);
            // Levels 1 to 3 each start their own level. Any other value shows the play screen
            // without starting a level.
            switch (level)
            {
                case 1:
                    GameController.GetComponent<GameController>().StartLevel1();
                    break;
                case 2:
                    GameController.GetComponent<GameController>().StartLevel2();
                    break;
                case 3:
                    GameController.GetComponent<GameController>().StartLevel3();
                    break;
            }
        }

        #endregion



        #region standart

        //show buttons
        private void OnGUI()
        {
            if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                if(!isScreenHide)
                {
                    HideScreen();
                }
                return;
            }
            if(isScreenHide)
            {
                ShowScreen();
            }


            var border = AiMHelpers.ConvertDpToPx(10f);
            var size = AiMHelpers.ConvertDpToPx(50f);
            /*options button*/
            var options_rect = new Rect(Screen.width - 0.5f*border - size, 0.5f*border, size, size);
            if (GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                //click options
                AiMCore.GetSingleton().ShowOptionsScreen();
            }

            /*back button*/
            var back_rect = new Rect(0.5f*border, 0.5f*border, size, size);
            // Escape counts only on the KeyUp event, so one press opens the module chooser once,
            // with the category id taken from the module controller.
            if (GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style) || 
                Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.KeyUp)
            {
                //click back
                AiMCore.GetSingleton().ShowChooseModuleScreen(AimModule030Controller.GetSingleton().GetCategoryId(), false);
            }

        }

        #endregion


        /// <summary>
        /// Sets the flag together with the state change so OnGUI switches back only when the
        /// overlay closes.
        /// </summary>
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

    }
}
