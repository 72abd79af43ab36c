/*
 * Registers the number-line module with the host through AiMIModule and switches among its start,
 * play and end screens. Awake stores the instance for GetSingleton, enabling the object shows the
 * start screen, and disabling it hides all three.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module014
{
    public class AiMModule014Controller : MonoBehaviour, AiMIModule
    {
        /// <summary>
        /// Singleton
        /// </summary>
        private static AiMModule014Controller m_singleton = null;
        public static AiMModule014Controller GetSingleton()
        {
            return m_singleton;
        }

        /// <summary>
        /// Module setup
        /// </summary>
        public Texture2D m_module_icon = null;

        public GameObject m_start_screen = null;
        public GameObject m_play_screen = null;
        public GameObject m_end_screen = null;

        // Unity Methods

        private void Awake()
        {
            m_singleton = this;
        }

        private void OnEnable()
        {
            ShowStartScreen();
        }

        private void OnDisable()
        {
            HideAllScreens();
        }

        private void Update()
        {

        }

        // Module methods

        public int GetModuleId()
        {
            // Fixed identifiers and name reported to the host.
            return 14;
        }

        public string GetModuleName()
        {
            return AiMTranslator.Translate("Linewalking");
        }

        public Texture2D GetModuleIcon()
        {
            return m_module_icon;
        }

        public int GetCategoryId()
        {
            return 1;
        }

        /// <summary>
        /// Each Show method hides all screens first, so only one screen is active at a time.
        /// </summary>
        public void ShowStartScreen()
        {
            HideAllScreens();
            m_start_screen.SetActive(true);
        }

        public void ShowPlayScreen(int level_id)
        {
            HideAllScreens();
            m_play_screen.SetActive(true);
            // The level is set after the play screen has been activated.
            m_play_screen.GetComponent<AiMModule014PlayScreen>().SetCurrentLevel(level_id);
        }

        public void ShowEndScreen()
        {
            HideAllScreens();
            m_end_screen.SetActive(true);
        }

        private void HideAllScreens()
        {
            m_start_screen.SetActive(false);
            m_play_screen.SetActive(false);
            m_end_screen.SetActive(false);
        }

    }
}
