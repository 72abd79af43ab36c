/*
 * Shows an info icon under the options icon. Pressing it hides the icon, opens the instructions
 * panel, and hides the level and control objects along with the start screen's menu. hidePanel
 * undoes this. Because toggleEverything only flips between the two states, opening and closing
 * must alternate for the objects to match the panel.
 */
using UnityEngine;
using Module013;

namespace Module013
{
    public class AiMModule014InfoController : MonoBehaviour
    {

        public GameObject instructionsPanel;
        public Texture2D infoImage;
        public bool showInfoButton;

        public bool toggled;
        public GameObject levels;
        public GameObject control;


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnGUI()
        {
            if (showInfoButton)
            {
                // Info button
                float m_margin = AiMHelpers.ConvertDpToPx(10.0f);
                float m_button_size = AiMHelpers.ConvertDpToPx(50.0f);
                // The icon's top is at 1.5 margins plus one icon size, which leaves exactly one
                // margin below the options icon at 0.5 margins. Its right edge lines up with the
                // options icon.
                Rect m_button_rect = new Rect(Screen.width - m_margin * 0.5f - m_button_size, 1.5f * m_margin + m_button_size, m_button_size, m_button_size);
                if (GUI.Button(m_button_rect, infoImage, AiMCore.GetSingleton().m_empty_button_style))
                {
                    toggleEverything();
                    instructionsPanel.SetActive(true);
                    showInfoButton = false;
                    
                }
            }
        }

        public void toggleEverything()
        {
            // Each call flips the state. The parent must carry AiMModule013StartScreen, whose
            // toggled flag is kept equal to this one.
            if (!toggled)
            {
                levels.SetActive(false);
                control.SetActive(false);
                transform.parent.GetComponent<AiMModule013StartScreen>().toggled = true;
                toggled = true;
            }
            else
            {
                levels.SetActive(true);
                control.SetActive(true);
                transform.parent.GetComponent<AiMModule013StartScreen>().toggled = false;
                toggled = false;
            }
        }

        public void hidePanel()
        {
            // Expects the panel to be open. The final toggleEverything call then flips back to the
            // visible state and restores the levels, controls and menu.
            instructionsPanel.SetActive(false);
            showInfoButton = true;
            toggleEverything();
        }
    }
}
