/*
 * Start screen for the M004 module. It enables the Continue button only once level 1 carries a
 * completion score of at least 1, and it rewrites its translated labels every frame. It hides its
 * children while the options screen is shown and skips its IMGUI buttons while options or the
 * leaderboard are shown. OnContinueClicked opens the first level without a completion mark, or the
 * last level when every level is done.
 */
using UnityEngine;
using UnityEngine.UI;

//==============================================================
// class M004StartScreen
//==============================================================
public class M004StartScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;

	void Start()
	{
		foreach (Transform child in transform) {
			if (child.gameObject.name == "ContinueButton")
			{
				// Level 1 holds a score of 1 or more only after it has been finished, as marked by
				// the play screen.
				if (AiMCore.GetSingleton().GetUserData().GetScore(M004Controller.GetSingleton().GetModuleId(), 1) < 1) {
					child.gameObject.GetComponent<Button>().interactable = false;
				}
				else {
					child.gameObject.GetComponent<Button>().interactable = true;
				}
			}
		}
	}

	void Update()
	{
		// disable text and buttons from previous screen
		if (AiMCore.GetSingleton().IsOptionsScreenVisible()) {
			// Only the options screen hides the children here, while OnGUI below also stops for
			// the leaderboard.
			foreach (Transform child in transform) {
				child.gameObject.SetActive(false);
			}
			return;
		}
		
		// process escape key (exit to parent screen)
		if (Input.GetKeyUp(KeyCode.Escape)) {
			AiMCore.GetSingleton().ShowChooseModuleScreen(M004Controller.GetSingleton().GetCategoryId(), false);
		}
		
		// update fresh text and buttons
		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);

			if (child.gameObject.name == "RestartButton") {
				child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Restart");
			}
			if (child.gameObject.name == "ContinueButton") {
				child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			}
			if (child.gameObject.name == "DescriptionText") {
				child.gameObject.GetComponent<Text>().text = AiMTranslator.Translate("M004Desc");
			}
		}
	}

	void OnEnable()
	{
		// fix for broken screen after app reload
		if (M004Controller.GetSingleton() == null) {
			return;
		}
		
		Start();
	}

	void OnGUI() 
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
		    AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			return;
		}
		
		// common gui elements
		float margin = AiMHelpers.ConvertDpToPx(10.0f);

		// options button
		float options_button_size = AiMHelpers.ConvertDpToPx(50.0f);
		Rect options_button_rect = new Rect(Screen.width-0.5f*margin-options_button_size, 0.5f*margin,
		                                    options_button_size, options_button_size);
		if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}

		// back button
		Rect back_button_rect = new Rect(0.5f*margin, 0.5f*margin, options_button_size, options_button_size);
		if (GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowChooseModuleScreen(M004Controller.GetSingleton().GetCategoryId(), false);
		}
	}

	public void OnContinueClicked()
	{
		// Levels run from 1 to the map count. For example, with 5 maps and levels 1 and 2 done,
		// level 3 opens; with all 5 done, the loop finds nothing and level 5 opens below.
		for (int i=1; i<=M004Map.GetAllMaps().Length; i++) {
			if (AiMCore.GetSingleton().GetUserData().GetScore(M004Controller.GetSingleton().GetModuleId(), i) < 1) {
				M004Controller.GetSingleton().ShowPlayScreen(i);
				return;
			}
		}

		M004Controller.GetSingleton().ShowPlayScreen(M004Map.GetAllMaps().Length);
	}
}
