/*
 * Guided tutorial built on PlayScreen: StartLearningLevel begins at learning level 0, and
 * InitializeLevel builds each level, draws helper lines and shows the explanation. The first GUI
 * pass after that starts a showcase on level 0, or otherwise a finger animation between two
 * polygon points, with line drawing disabled until the animation ends. A correct pick waits on a
 * timer and then builds the next level or sets m_endButtonsEnabled, which Update turns into Again
 * and Play buttons. currentLevel is this screen's level index, separate from the inherited
 * m_currentLevel holding generated level data.
 */
using Shared021_025;
using UnityEngine;
using UnityEngine.UI;
using AiMOfflineSDK;

namespace Module021
{
    public class LearningScreen : PlayScreen
    {
        [SerializeField]
        private GameObject showCaseGameObject;

        [SerializeField]
        private GameObject fingerAnimationGameObject;

        [SerializeField]
        private GameObject infoBoxGameObject;

        [SerializeField]
        private GameObject fractionGameObject;

        [SerializeField]
        private GameObject learnButton;

        [SerializeField]
        private GameObject playButton;

        [SerializeField]
        private GameObject scorePanel;

        /// <summary>
        /// Cleared by EnableLineController when the animation completes, so a non-null value means
        /// an animation is still running for OnBackAction to stop.
        /// </summary>
        private FingerAnimation m_animation;

        /// <summary>
        /// Reset by InitializeLevel so the next GUI pass starts the intro for the new level exactly
        /// once.
        /// </summary>
        private bool m_wasShowcaseInitlized = false;
        private bool m_endButtonsEnabled = false;

        private int currentLevel;

        /// <summary>
        /// Only the level-0 explanation showcase is kept here, so OnBackAction can hide it.
        /// </summary>
        private ShowCaseView m_showcase;

        public void OnStartGameButtonClicked()
        {
            GameController.Instance.ShowPlayScreen();
        }

        public void OnStartAgainButtonClicked()
        {
            GameController.Instance.ShowLearningScreen();
        }

        public void StartLearningLevel()
        {
            currentLevel = 0;
            InitializeLevel();
        }

        public void InitializeLevel()
        {
            scorePanel.SetActive(false);

            InitializelevelGenerator();
            // m_currentLevel gets the level data for index currentLevel, and both flags are reset
            // so this level gets its own intro and hidden end buttons.
            m_currentLevel = m_levelGenerator.GenerateLearningLevel(currentLevel);
            m_wasShowcaseInitlized = false;
            m_endButtonsEnabled = false;
            m_showcase = null;

            ShowDefaultMessage();
            PrepareLevel();

            // Helper lines use mainPolygon corner indices, and each level's first pair matches its
            // finger path, e.g. level 0 draws 3 to 6 and the finger drags from corner 3 to 6.
            if (currentLevel == 0)
            {
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(1, 6);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(3, 6);
            }
            else if (currentLevel == 1)
            {
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(2, 5);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(5, 8);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(8, 11);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(11, 2);
            }
            else
            {
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(0, 2);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(2, 4);
                mainPolygon.GetComponent<MainPolygon>().AddHelperLine(4, 0);
            }

            // StartShowcaseView maps the fraction type to the same message keys, so the info box
            // and the showcase show the same text.
            if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
            {
                ShowMessage("GAME_EXAPLANATION_FOR_BIGGER");
            }
            else
            {
                ShowMessage("GAME_EXAPLANATION_FOR_SMALLER");
            }

        }

        /// <summary>
        /// A wrong cut shows the error and replays the demonstration, which disables drawing again
        /// until it completes.
        /// </summary>
        public override void UnsuccessfulCut()
        {
            ShowWrongSliceMessage();
            ShowFingerAnimation();
        }

        protected override void PickedWrongPart()
        {
            ShowWrongPickedPartMessage();

            // After the timer of 2 the info box returns to the default message.
            StartCoroutine(Timer.Start(2, false, () =>
            {
                ShowDefaultMessage();
            }));
        }

        protected override void OnBackAction()
        {
            base.OnBackAction();

            if (m_showcase)
            {
                m_showcase.Hide();
            }

            if (m_animation != null)
            {
                m_animation.StopAnimation();
                Destroy(m_animation.gameObject);
                m_animation = null;
            }
        }

        /// <summary>
        /// The cut-off piece animates at once and clicks on sliced polygons stop being tracked, so
        /// the piece cannot be picked again while the timer runs. When the timer fires,
        /// currentLevel advances: with three learning levels, index 2 becomes 3, which is not below
        /// the count, so the end buttons are enabled instead of a new level being built.
        /// </summary>
        protected override void PickedGoodPart(bool isPickedByUser)
        {
            ShowWellDoneMessage();
            StartCoroutine(Timer.Start(2, false, () =>
            {
                currentLevel++;
                if (currentLevel < m_levelGenerator.LearningsLevelsCount())
                {
                    InitializeLevel();
                }
                else
                {
                    m_endButtonsEnabled = true;
                }
            }));
            
            cutOffPartPolygon.GetComponent<Animator>().enabled = true;
            cutOffPartPolygon.GetComponent<CutOffPolygon>().StartCutAnimation();
            m_trackMouseClickForSlicedPolygons = false;
        }

        protected override void OnMyGUI()
        {
            base.OnMyGUI();

            if(!m_wasShowcaseInitlized)
            {
                m_wasShowcaseInitlized = true;
                StartShowcaseView();
            }
        }

        protected override void OnPolygonsSeparate()
        {
            if(currentLevel == 0)
            {
                ShowCaseView showCaseView = ShowCaseView.NewInstance(showCaseGameObject, gameObject);
                showCaseView.SetPosition(infoBoxGameObject);
                showCaseView.SetHorizontalRadius(0.4f);
                showCaseView.Show();
            }
        }

        /// <summary>
        /// Buttons stay hidden until all learning levels are done and CoreHelper allows update
        /// actions; after that, every frame hides both polygon pieces and shows Again and Play with
        /// translated labels.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (!CoreHelper.CanPerformUpdateAction() ||
                m_endButtonsEnabled == false)
            {
                learnButton.gameObject.SetActive(false);
                playButton.gameObject.SetActive(false);

                return;
            }

            goodPartPolygon.SetActive(false);
            cutOffPartPolygon.SetActive(false);

            learnButton.gameObject.SetActive(true);
            playButton.gameObject.SetActive(true);

            learnButton.GetComponentInChildren<Text>().text = AiMTranslator.Translate("Again");
            playButton.GetComponentInChildren<Text>().text = AiMTranslator.Translate("Play");
        }

        /// <summary>
        /// On level 0 the finger animation starts only from the showcase's completion action, so
        /// the explanation is read before the demonstration; later levels go straight to the
        /// animation.
        /// </summary>
        private void StartShowcaseView()
        {
            if(currentLevel == 0)
            {
                DisableLineController();

                ShowCaseView showCaseView = ShowCaseView.NewInstance(showCaseGameObject, gameObject);
                showCaseView.SetPosition(fractionGameObject);
                
                if (GameController.Instance.fractionType == GameController.FractionType.SMALLER_FRACTION)
                {
                    showCaseView.SetText("GAME_EXAPLANATION_FOR_BIGGER");
                }
                else
                {
                    showCaseView.SetText("GAME_EXAPLANATION_FOR_SMALLER");
                }

                showCaseView.SetCompleteAction(() => { ShowFingerAnimation(); });
                showCaseView.Show();
                m_showcase = showCaseView;
            }else{
                ShowFingerAnimation();
            }

        }

        /// <summary>
        /// The drag runs between the world positions of two mainPolygon corners: 3 to 6 on level 0,
        /// 2 to 5 on level 1, and 2 to 4 from level 2 on. The completion callback re-enables
        /// drawing.
        /// </summary>
        void ShowFingerAnimation()
        {
            DisableLineController();

            m_animation = FingerAnimation.NewInstance(fingerAnimationGameObject, gameObject);
            Vector2 startPoint, endPoint;

            if(currentLevel == 0){
                startPoint = mainPolygon.GetComponent<MainPolygon>().points[3].transform.position;
                endPoint = mainPolygon.GetComponent<MainPolygon>().points[6].transform.position;
            }else if (currentLevel == 1)
            {
                startPoint = mainPolygon.GetComponent<MainPolygon>().points[2].transform.position;
                endPoint = mainPolygon.GetComponent<MainPolygon>().points[5].transform.position;
            }
            else
            {
                startPoint = mainPolygon.GetComponent<MainPolygon>().points[2].transform.position;
                endPoint = mainPolygon.GetComponent<MainPolygon>().points[4].transform.position;
            }

     
            m_animation.SetStartEnd(startPoint, endPoint);
            m_animation.SetCompleteAction(() => { EnableLineController(); });
            m_animation.StartAnimation();
        }

        void DisableLineController(){
            LineController lc = line.GetComponent<LineController>();
            lc.SetActive(false);
        }

        void EnableLineController(){
            LineController lc = line.GetComponent<LineController>();
            lc.SetActive(true);
            m_animation = null;
        }
    }

}
