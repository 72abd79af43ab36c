/*
 * Overlays the play screen's back and options buttons with immediate-mode GUI, sized in dp in the
 * screen's right corners. Back, or Escape, ends all three game modes and returns to the start
 * screen; options opens the options screen and hides the play canvas, which Update shows again
 * once the options screen closes.
 */
using UnityEngine;

namespace Module027
{
    public class PlayScreenController : MonoBehaviour
    {
        public Texture2D m_image_back;
        public Texture2D m_image_options;
        public GameObject PlayScreenCanvas;
        public GameObject GamePlayGO;
        public GameObject GameLearnGO;
        public GameObject GameTrainingGO;

        void OnGUI()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                return;
            }

            float buttonMargin = AiMHelpers.ConvertDpToPx(10);
            float buttonSize = AiMHelpers.ConvertDpToPx(50);

            // Top-right square 50 dp wide, inset by half of a 10 dp margin.
            Rect backButtonRect = new Rect(Screen.width - 0.5f * buttonMargin - buttonSize, 0.5f * buttonMargin, buttonSize, buttonSize);
            // Escape is accepted only on the Repaint event, because OnGUI runs for several events
            // per frame while GetKeyUp stays true for the whole frame.
            if (GUI.Button(backButtonRect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)
                || (Input.GetKeyUp(KeyCode.Escape) && Event.current.type == EventType.Repaint))
            {
                // EndGame is called on all three modes whatever was running; the play and training
                // versions deactivate their own object.
                GamePlayGO.GetComponent<GameController>().EndGame();
                GameLearnGO.GetComponent<GameController>().EndGame();
                GameTrainingGO.GetComponent<GameController>().EndGame();
                AiMModule027Controller.GetSingleton().ShowStartScreen();
            }
            Rect settingsButtonRect = new Rect(Screen.width - 0.5f * buttonMargin - buttonSize, Screen.height - 0.5f * buttonMargin - buttonSize, buttonSize, buttonSize);
            if (GUI.Button(settingsButtonRect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
                PlayScreenCanvas.SetActive(false);
            }
        }

        void Update()
        {
            if (!AiMCore.GetSingleton().IsOptionsScreenVisible() && !PlayScreenCanvas.activeSelf)
            {
                PlayScreenCanvas.SetActive(true);
            }
        }
    }

}
