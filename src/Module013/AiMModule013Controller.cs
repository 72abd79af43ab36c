/*
 * Implements AiMIModule for module 13 and switches between its start, play and end screens. Awake
 * stores the latest instance for GetSingleton. Enabling the object shows the start screen, and
 * disabling it hides all three. Each Show method hides every screen first so only one is active.
 * Returning to the start screen resets all seven levels held by the play screen.
 */
using UnityEngine;

namespace Module013
{
    public class AiMModule013Controller : MonoBehaviour, AiMIModule
    {
        /// <summary>
        /// This is null until an instance runs Awake, and a later Awake overwrites it.
        /// </summary>
        private static AiMModule013Controller m_singleton = null;

        public static AiMModule013Controller GetSingleton()
        {
            return m_singleton;
        }

        public Texture2D m_module_icon;

        public GameObject m_start_screen;
        public GameObject m_play_screen;
        public GameObject m_end_screen;

        private void Awake()
        {
            m_singleton = this;
        }

        // Use this for initialization
        void OnEnable()
        {
            ShowStartScreen();
        }

        #region AiMIModule implementation

        private void OnDisable()
        {
            HideAllScreens();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public int GetModuleId()
        {
            return 13;
        }

        public string GetModuleName()
        {
            return AiMTranslator.Translate("Labyrinth");
        }

        public Texture2D GetModuleIcon()
        {
            return m_module_icon;
        }

        public int GetCategoryId()
        {
            return 3;
        }

        public void ShowStartScreen()
        {
            HideAllScreens();

            // Every level is reset before the start screen shows, so the next pick begins from
            // each level's initial state even though the play screen is inactive.
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level1.GetComponent<AiMModule013Level1Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level2.GetComponent<AiMModule013Level2Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level3.GetComponent<AiMModule013Level3Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level4.GetComponent<AiMModule013Level4Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level5.GetComponent<AiMModule013Level5Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level6.GetComponent<AiMModule013Level6Controller>().ResetLevel();
            m_play_screen.GetComponent<AiMModule013PlayScreen>().Level7.GetComponent<AiMModule013Level7Controller>().ResetLevel();

            m_start_screen.SetActive(true);
        }

        public void ShowPlayScreen(int level_id)
        {
            HideAllScreens();

            // The play screen is activated before the level is set, so SetCurrentLevel runs on an
            // active object.
            m_play_screen.SetActive(true);
            m_play_screen.GetComponent<AiMModule013PlayScreen>().SetCurrentLevel(level_id);
        }

        public void ShowEndScreen()
        {
            HideAllScreens();

            m_end_screen.SetActive(true);
        }

        #endregion

        /// <summary>
        /// This is called at the head of each Show method and on disable.
        /// </summary>
        private void HideAllScreens()
        {
            m_start_screen.SetActive(false);
            m_play_screen.SetActive(false);
            m_end_screen.SetActive(false);
        }
    }

}
