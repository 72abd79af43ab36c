/*
 * Entry controller for the statements module. It registers itself as the static instance in Awake,
 * opens on the start screen, and adds a learn screen to the screens the base class manages.
 * Showing the play screen also starts a level on its PlayScreen component.
 */
namespace Module023
{
    using Shared021_025;
    using UnityEngine;

    public class GameController : AbstractGameController
    {
        [SerializeField]
        private GameObject learnScreen;

        /// <summary>
        /// Set only in Awake, so Instance is null until this object has awoken, and a later
        /// instance replaces an earlier one.
        /// </summary>
        private static GameController m_instance;

        public static GameController Instance
        {
            get { return m_instance; }
        }

        public override int GetModuleId()
        {
            return 23;
        }

        public override string GetModuleName()
        {
            return AiMTranslator.Translate("STATEMENTS");
        }

        public override Texture2D GetModuleIcon()
        {
            return moduleIcon;
        }

        public override int GetCategoryId()
        {
            return 5; 
        }

        public override void ShowPlayScreen()
        {
            base.ShowPlayScreen();
            playScreen.GetComponent<PlayScreen>().StartLevel();
        }

        public void ShowLearnScreen()
        {
            HideAllScreens();
            // Hides all screens first, so only the learn screen stays visible.
            learnScreen.gameObject.SetActive(true);
        }

        public override void HideAllScreens()
        {
            base.HideAllScreens();
            // Extends the base method so the learn screen is hidden along with the base screens.
            learnScreen.gameObject.SetActive(false);
        }

        protected override void PerfomInitialAction()
        {
            ShowStartScreen();
        }

        private void Awake()
        {
            m_instance = this;
        }
    }
}
