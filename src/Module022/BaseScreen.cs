/*
 * Screen components for the goniometry game's UI flow: a type chooser sets
 * GameController.Instance.mode, the start screen reads that mode for its title and opens training
 * or a numbered play level, and the play screen runs rounds against LevelManager.Instance.
 * BaseScreen supplies the text style, icons and module shared by the screens derived from it,
 * while BaseSinusScreen adds the wave view and sends back presses to the start screen. PlayScreen
 * handles one round per confirm: it asks the SinusViewController for the difference score and
 * records it in LevelManager. It then shows either a per-round score with a Next button or, once
 * LevelManager reports the level done, the level summary. TrainingScreen reuses PlayScreen with
 * its confirm and next buttons hidden.
 */
using UnityEngine;
using Shared021_025;

namespace Module022
{
	public abstract class BaseScreen : BaseAbstractScreen
	{
		/// <summary>
		/// Screens derived from BaseScreen draw their text centered and bold at font size 30.
		/// </summary>
		protected override void SetTextStyleAttributes(GUIStyle textStyle)
		{
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.fontSize = 30;
			textStyle.fontStyle = FontStyle.Bold;
		}

		/// <summary>
		/// Both the back and settings buttons are shown with icons taken from the shared
		/// GameController instance; PlayScreen overrides both methods to hide them.
		/// </summary>
		protected override bool ShouldShowBackButton(out Texture2D icon)
		{
			icon = GameController.Instance.backIcon;
			return true;
		}

		protected override bool ShouldShowSettingsButton(out Texture2D icon)
		{
			icon = GameController.Instance.settingsIcon;
			return true;
		}

		/// <summary>
		/// Returns the GameController singleton as the module these screens belong to.
		/// </summary>
		protected override AiMIModule GetModule()
		{
			return GameController.Instance;
		}

		/// <summary>
		/// Calls up to BaseAbstractScreen's Start so the shared screen setup runs; the derived
		/// Start methods call this one in turn.
		/// </summary>
		protected void Start()
    	{
			base.Start();
		}
	}

	/// <summary>
	/// Adds the wave view that PlayScreen and TrainingScreen reach through its SinusViewController
	/// component.
	/// </summary>
	public class BaseSinusScreen : BaseScreen
	{
        [SerializeField]
        protected GameObject sinusView;

        /// <summary>
        /// Holds 20 dp converted to pixels, set in Start.
        /// </summary>
        protected float lineOffset;

		/// <summary>
		/// The base setup runs before the offset is converted, so base Start work comes first.
		/// </summary>
		protected void Start()
		{
			base.Start();
            lineOffset = AiMHelpers.ConvertDpToPx(20);
		}

		/// <summary>
		/// Back from a wave screen returns to the start screen rather than to the type chooser.
		/// </summary>
		protected override void OnBackAction()
		{
			GameController.Instance.ShowStartScreen();
		}
	}

	public class ChooseGameTypeScreen : BaseScreen
	{
		/// <summary>
		/// The mode must be set before ShowStartScreen, since StartScreen.Update reads it to choose
		/// between the sinus and cosinus title keys.
		/// </summary>
		public void OnSinusButtonClicked()
		{
			GameController.Instance.mode = GameController.GoniometryMode.SINUS;
			GameController.Instance.ShowStartScreen();
		}

		public void OnCosinusButtonClicked()
		{
			GameController.Instance.mode = GameController.GoniometryMode.COSINUS;
			GameController.Instance.ShowStartScreen();
		}
	}

	public class PlayScreen : BaseSinusScreen
	{
		[SerializeField]
		protected Canvas mainCanvas;

		[SerializeField]
		protected GameObject sinusEquationText;

		[SerializeField]
		protected UnityEngine.UI.Button okButton;


		[SerializeField]
		protected UnityEngine.UI.Button nextButton;

		[SerializeField]
		protected UnityEngine.UI.Button graphZoomButton;

		[SerializeField]
		protected UnityEngine.UI.Button sinusPinchButton;

		[SerializeField]
		protected GameObject pinchGestureObject;

		[SerializeField]
		protected GameObject scorePanel;

		[SerializeField]
		protected UnityEngine.UI.Text scoreText;

		[SerializeField]
		protected GameObject levelDonePanel;

		[SerializeField]
		protected UnityEngine.UI.Text levelDoneTitle;

		[SerializeField]
		protected UnityEngine.UI.Text scoreSummaryText;

		[SerializeField]
		protected UnityEngine.UI.Text playAgainButtonText;

		[SerializeField]
		protected UnityEngine.UI.Text playNextLevelButtonText;
		[SerializeField]
		protected UnityEngine.UI.Button playNextLevelButton;

		[SerializeField]
		protected GameObject infoPanel;
		[SerializeField]
		protected GameObject infoButton;

		/// <summary>
		/// Level chosen in SetAsPlayScreen; used to generate each round's equation, to decide
		/// whether a next level exists and to replay the same level.
		/// </summary>
		private LevelManager.LevelMode m_level;

		/// <summary>
		/// Area the wave view is placed into, computed from the screen size in SetAsPlayScreen.
		/// </summary>
		private ScreenRect m_sinusBox;

		/// <summary>
		/// When true, NextLevel returns at once, so no equation is generated and the UI stays as
		/// SetAsTrainingScreen arranged it.
		/// </summary>
		private bool m_isTraining;

		public void SetCurrentLevel(int levelId)
		{
		}

		public void OnBackButtonClicked()
		{
			OnBackAction();
		}

		public void OnSettingsButtonClicked()
		{

            AiMCore.GetSingleton().ShowOptionsScreen();
		}

		/// <summary>
		/// Setting the flag to true makes PinchGesture send two-finger gestures to
		/// SinusChangeAction, which steps the a and b values of the play equation; the two buttons
		/// swap so only one is visible at a time.
		/// </summary>
		public void OnGraphZoomPinchGestureEnabled()
		{
			pinchGestureObject.GetComponent<PinchGesture>().isGraphPinchEnabled = true;
			graphZoomButton.gameObject.SetActive(false);
			sinusPinchButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// Setting the flag to false makes PinchGesture send two-finger gestures to
		/// GraphZoomAction, which adjusts the view's scale.
		/// </summary>
		public void OnSinusPinchGestureEnabled()
		{
			pinchGestureObject.GetComponent<PinchGesture>().isGraphPinchEnabled = false;
			graphZoomButton.gameObject.SetActive(true);
			sinusPinchButton.gameObject.SetActive(false);
		}

		public virtual void OnNextLevelButtonClicked()
		{
			NextLevel();
		}

		/// <summary>
		/// RoundDone must run before IsLevelDone, because IsLevelDone divides the summed scores by
		/// the round count. After seven rounds the level summary replaces the wave view; otherwise
		/// the round's score is shown and OK is swapped for Next.
		/// </summary>
		public void OnConfirmButtonClicked()
		{
			sinusView.GetComponent<SinusViewController>().ShowResult();
			var diff = sinusView.GetComponent<SinusViewController>().GetDiffEquality();
			LevelManager.Instance.RoundDone(diff);

			bool successfuly;
			int score;
			if (LevelManager.Instance.IsLevelDone(out successfuly, out score))
			{
				if (successfuly)
				{
					levelDoneTitle.text = AiMTranslator.Translate("LEVEL_DONE_SUCCESSFULY");
					// The next-level button appears only after a successful level that is not
					// THIRD_LEVEL, so this panel never calls GetNextLevel with the last level.
					playNextLevelButton.gameObject.SetActive(!LevelManager.Instance.IsLastLevel(m_level));
				}
				else
				{
					levelDoneTitle.text = AiMTranslator.Translate("LEVEL_DONE_UNSUCCESSFULY");
					playNextLevelButton.gameObject.SetActive(false);
				}
				scoreSummaryText.text = string.Format(AiMTranslator.Translate("YOUR_SCORE_IS"), score);

				levelDonePanel.SetActive(true);
				sinusView.SetActive(false);
				// Disabling the OK button component stops another confirm from adding an eighth
				// round; NextLevel enables it again.
				okButton.enabled = false;
				return;
			}

			scorePanel.SetActive(true);
			// The per-round panel shows the raw difference value from the view, while the summary
			// shows the integer average over the level.
			scoreText.text = string.Format(AiMTranslator.Translate("YOUR_SCORE_IS"), diff);
			ShowNextButton();
		}

		public void OnPlayNextLevelButtonClicked()
		{
			GameController.Instance.ShowPlayScreen(LevelManager.Instance.GetNextLevel(m_level));
		}

		public void OnPlayAgainButtonClicked()
		{
			GameController.Instance.ShowPlayScreen(m_level);
		}

        public void OnResetPositionButtonClicked()
        {
            sinusView.GetComponent<SinusViewController>().Reset();
        }

		public void OnHideInfoPanelButtonClicked()
		{
			infoPanel.gameObject.SetActive(false);
			infoButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// Sets up training: no confirm or next button, no result wave, and an equation text that
		/// shows the player's own wave equation. The info text key is switched only if the panel is
		/// already open.
		/// </summary>
		public void SetAsTrainingScreen()
		{
			okButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(false);
			var sinusViewControler = sinusView.GetComponent<SinusViewController>();
			sinusViewControler.SetResultWaveInvisible();
			var eq = sinusViewControler.GetPlaySinusEquation();
			sinusEquationText.GetComponent<SinusEquationHolder>().SetNewEquation(eq);
			m_isTraining = true;
			if (infoPanel.activeSelf)
			{
				var textController = infoPanel.GetComponentInChildren<TextController>();
				textController.TranslateID = "LEARN_MODE_INFO";
			}
		}

		public void SetAsPlayScreen(LevelManager.LevelMode level)
		{
			m_level = level;
			okButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(false);
			m_isTraining = false;

			// Screen.height is an int, so the division truncates before the multiplication: a
			// height of 1080 gives 10 * 15 = 150 pixels reserved at the top, not 162.
			float birdEyeViewHeight = Screen.height / 100 * 15;
			// The box starts one border in from the left and one border below the reserved strip,
			// and loses two borders in each direction; at 1920 by 1080 with a border of 20 it is
			// 1880 wide and 1080 - 150 - 40 = 890 high.
			m_sinusBox = new ScreenRect(GetDefaultBorderSize(),
				birdEyeViewHeight + GetDefaultBorderSize(), 
				Screen.width - GetDefaultBorderSize() * 2,
				Screen.height - birdEyeViewHeight - GetDefaultBorderSize() * 2);
			sinusView.GetComponent<SinusViewController>().SetPosition(m_sinusBox);

			sinusView.GetComponent<SinusViewController>().Reset();
			levelDonePanel.gameObject.SetActive(false);
			// Clears the round count and score sum before NextLevel runs, so IsFirstRound is true
			// and the first round opens the info panel.
			LevelManager.Instance.Reset();

			// Set whether or not the panel is open, as the level opens it later.
			infoPanel.GetComponentInChildren<TextController>(true).TranslateID = "PLAY_MODE_INFO";

			NextLevel();
		}

		public override void ShowInfoScreen()
		{
			infoPanel.gameObject.SetActive(true);
			infoButton.gameObject.SetActive(false);
		}

		protected override bool ShouldShowBackButton(out Texture2D icon)
		{
			icon = null;
			return false;
		}

		protected override bool ShouldShowSettingsButton(out Texture2D icon)
		{
			icon = null;
			return false;
		}

		/// <summary>
		/// Hides the whole canvas whenever CoreHelper disallows update actions, and rewrites the
		/// button labels through the translator on every Update so a language change shows without
		/// reopening the screen.
		/// </summary>
		protected override void Update()
		{
			var shouldBeActive = CoreHelper.CanPerformUpdateAction();

			mainCanvas.gameObject.SetActive(shouldBeActive);
			if (okButton.IsActive())
			{
				okButton.GetComponentInChildren<UnityEngine.UI.Text>().text = AiMTranslator.Translate("OK_BUTTON");
			}


			if (nextButton.IsActive())
			{
				nextButton.GetComponentInChildren<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Next");
			}

			playAgainButtonText.text = AiMTranslator.Translate("Play again");
			playNextLevelButtonText.text = AiMTranslator.Translate("PLAY_NEXT_BUTTON");
		}

		/// <summary>
		/// Prepares one round: it restores the OK button and the wave view, hides both result
		/// panels and generates a new target equation for the current level.
		/// </summary>
		private void NextLevel()
		{
			if (m_isTraining)
			{
				return;
			}

			ShowOkButton();
			scorePanel.SetActive(false);
			levelDonePanel.SetActive(false);
			sinusView.SetActive(true);
			okButton.enabled = true;

			var eqation = LevelManager.Instance.GenerateLevel(m_level);
			// The player's wave is reset before the new target is set, so each round starts from
			// the same position.
			sinusView.GetComponent<SinusViewController>().Reset();
			sinusView.GetComponent<SinusViewController>().SetResultSinus(eqation);
			// The info panel opens by itself only on the first round after a reset; later rounds
			// show the button that reopens it.
			if (LevelManager.Instance.IsFirstRound())
			{
				infoPanel.gameObject.SetActive(true);
				infoButton.gameObject.SetActive(false);
			}
			else
			{
				infoButton.gameObject.SetActive(true);
			}

			// In LEARN_LEVEL the equation text follows the player's wave and the target wave is
			// drawn in blue; in other levels the text shows the target equation while the target
			// wave is hidden and colored red.
			if (m_level == LevelManager.LevelMode.LEARN_LEVEL)
			{
				var baseEquation = sinusView.GetComponent<SinusViewController>().GetPlaySinusEquation();
				sinusEquationText.GetComponent<SinusEquationHolder>().SetNewEquation(baseEquation);
			}
			else
			{
				sinusEquationText.GetComponent<SinusEquationHolder>().SetNewEquation(eqation);
			}


			if (m_level == LevelManager.LevelMode.LEARN_LEVEL)
			{
				sinusView.GetComponent<SinusViewController>().SetResultWaveVisible();
                sinusView.GetComponent<SinusViewController>().SetResultWaveColor(Color.blue);
			} 
			else
			{
				sinusView.GetComponent<SinusViewController>().SetResultWaveInvisible();
                sinusView.GetComponent<SinusViewController>().SetResultWaveColor(Color.red);
			}

		}

		/// <summary>
		/// ShowOkButton and ShowNextButton each leave exactly one of the two buttons active.
		/// </summary>
		private void ShowOkButton()
		{
			okButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(false);
		}

		private void ShowNextButton()
		{
			okButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(true);
		}
	}

	public class StartScreen : BaseScreen
	{
		[SerializeField]
		private UnityEngine.UI.Text title;
		[SerializeField]
		private UnityEngine.UI.Text trainingButtonText;

		[SerializeField]
		private Canvas mainCanvas;

		public void OnTrainingButtonClicked()
		{
			GameController.Instance.ShowTrainingScreen();
		}

		/// <summary>
		/// intLevel comes from the button and must be 1, 2 or 3; TranslateIntToLevel throws
		/// ArgumentException for any other value.
		/// </summary>
		public void OnPlayButtonClicked(int intLevel)
		{
			var level = LevelManager.Instance.TranslateIntToLevel(intLevel);
			GameController.Instance.ShowPlayScreen(level);
        }

		/// <summary>
		/// Back from the start screen goes to the type chooser, one step further back than the wave
		/// screens.
		/// </summary>
		protected override void OnBackAction()
        {
            GameController.Instance.ShowChooseGameTypeScreen();
        }


		/// <summary>
		/// Uses the same per-Update hide and retranslate as PlayScreen; the title key follows the
		/// mode set by ChooseGameTypeScreen.
		/// </summary>
		protected override void Update()
		{
			var shouldBeActive = CoreHelper.CanPerformUpdateAction();

			title.gameObject.SetActive(shouldBeActive);
			trainingButtonText.gameObject.SetActive(shouldBeActive);
			mainCanvas.gameObject.SetActive(shouldBeActive);

			string total = "GONIOMETRY_SINUS";
			if (GameController.Instance.mode == GameController.GoniometryMode.COSINUS)
			{
				total = "GONIOMETRY_COSINUS";
			}
            title.text = AiMTranslator.Translate(total);
            trainingButtonText.text = AiMTranslator.Translate("Learn");
		}
	}

	public class TrainingScreen : PlayScreen
	{
		/// <summary>
		/// base.Start resolves to BaseSinusScreen.Start because PlayScreen declares none; after it,
		/// both buttons are hidden and the player's own equation is shown.
		/// </summary>
		private void Start()
		{
			base.Start();
			okButton.gameObject.SetActive(false);
			nextButton.gameObject.SetActive(false);
			var eq = sinusView.GetComponent<SinusViewController>().GetPlaySinusEquation();
			sinusEquationText.GetComponent<SinusEquationHolder>().SetNewEquation(eq);
		}
	}
}
