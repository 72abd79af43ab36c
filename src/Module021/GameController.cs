/*
 * Module entry point that reports its id, category, translated name and icon to the shared
 * framework and switches between its screens. Showing a screen first hides all screens and then
 * starts that screen's content, and HideAllScreens extends the base version to also hide the
 * learning screen. Instance is set in Awake, so LevelGenerator and LevelManager can read
 * fractionType and levelFile through it only after this object has awoken.
 */
using Shared021_025;
using UnityEngine;

namespace Module021
{
    public class GameController : AbstractGameController
    {
        [SerializeField]
        private GameObject learningScreen;

        public TextAsset levelFile;
        public Color goodColor;

        public FractionType fractionType;
        public float screenBorder = 0.5f;
        private static GameController m_instance;

        /// <summary>
        /// Null until Awake has run on this object.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                return m_instance;
            }
        }

        public override int GetModuleId()
        {
            return 21;
        }

        public override string GetModuleName()
        {
            return AiMTranslator.Translate("LUMBERJACK");
        }

        public override Texture2D GetModuleIcon()
        {
            return moduleIcon;
        }

        public override int GetCategoryId()
        {
            return 1;
        }

        public void ShowLearningScreen()
        {
            HideAllScreens();
            learningScreen.SetActive(true);
            learningScreen.GetComponent<LearningScreen>().StartLearningLevel();
        }

        public override void ShowPlayScreen()
        {
            HideAllScreens();
            playScreen.SetActive(true);
            playScreen.GetComponent<PlayScreen>().StartNewGame();
        }

        public override void HideAllScreens()
        {
            base.HideAllScreens();
            learningScreen.SetActive(false);
        }

        protected override void PerfomInitialAction()
        {
            ShowChooseGameTypeScreen();
        }

        private void Awake()
        {
            m_instance = this;
        }

        /// <summary>
        /// LevelGenerator reads this to decide which of a fraction's two numbers becomes the
        /// level's enumerator.
        /// </summary>
        public enum FractionType
        {
            BIGGER_FRACTION,
            SMALLER_FRACTION
        }
    }
}
