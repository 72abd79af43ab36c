/*
 * Draws the tutorial page on each GUI event: a background scaled to cover the screen, a translated
 * heading in myStyle, and the translated "m013_panel1" text in myStyle2.
 */
using UnityEngine;

namespace Module013
{
    public class AiMModule013TutorialBackground : MonoBehaviour
    {

        public Texture2D m_image_background;
        public GUIStyle myStyle;
        public GUIStyle myStyle2;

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
            // Margin      
            float m_margin = AiMHelpers.ConvertDpToPx(10.0f);

            //Start Background    
            float m_image_height = Screen.height;
            // Uses the same cover scaling as the start screen: it fits the height first and falls
            // back to fitting the width when the image would be too narrow.
            float m_image_width = m_image_height * m_image_background.width / m_image_background.height;

            if (m_image_width < Screen.width)
            {
                m_image_width = Screen.width;
                m_image_height = m_image_width * m_image_background.height / m_image_background.width;
            }

            Rect rect_background = new Rect(0.5f * Screen.width - 0.5f * m_image_width, 0.5f * Screen.height - 0.5f * m_image_height, m_image_width, m_image_height);
            GUI.DrawTexture(rect_background, m_image_background, ScaleMode.ScaleAndCrop, true);
            //End Background

            Rect m_rect = new Rect(0.0f, m_margin, Screen.width, AiMHelpers.ConvertDpToPx(60.0f));
            GUI.Label(m_rect, AiMTranslator.Translate("Návod"), myStyle);

            // The body label starts at the same top as the heading and spans the whole screen.
            // myStyle2's alignment and padding decide where the text actually sits inside it.
            m_rect = new Rect(0.0f, m_margin, Screen.width, Screen.height);
            GUI.Label(m_rect, AiMTranslator.Translate("m013_panel1"), myStyle2);
        }
    }
}
