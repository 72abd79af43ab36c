/*
 * Level-select screen for module 008. It scales its children to the screen width, draws options
 * and back buttons with immediate-mode GUI, and unlocks level buttons from saved scores. Update
 * runs each frame: while the shared options screen is open it deactivates the UI objects.
 * Otherwise it reapplies button locking in learn mode and reactivates the objects under the
 * module's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule008StartScreen : MonoBehaviour, StartInterface
{
	public GameObject start_screen;
	public Texture2D image_back;
	public Texture2D image_options;
	
	private CoreFunctions core_functions = new CoreFunctions();

	public void Start()
	{
		transform.FindChild ("background").GetComponent<RectTransform> ().sizeDelta = 
			new Vector2 (Screen.width, Screen.height);
		foreach(Transform t in transform)
		{
			
			if(!t.name.Contains("background"))
			{
				float rr = t.GetComponent<RectTransform>().rect.width;
				// rr cancels out, so every child except the background is scaled by Screen.width /
				// 600; on a 1200 px wide screen the scale is 2.
				float newValue = rr / 600.0f * Screen.width / rr;
				t.GetComponent<RectTransform>().localScale = new Vector3(newValue, newValue, 1);
			}
		}
	}
	
	public void Update () {

		if(AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			core_functions.DeactivateUIObjects(gameObject);
		}else
		{
			SetButtonsInteractable(true);
			core_functions.ActivateUIObjects(gameObject, AiMModule008Controller.GetSingleton().GetModuleName());
		}
	}

	public void OnEnable()
	{
		// Start is rerun on each re-enable so scaling follows the current screen width, but it is
		// skipped while the module 008 controller singleton is not yet set.
		if(AiMModule008Controller.GetSingleton() == null)
			return;
		Start ();
	}
	
	public void OnGUI () {
		if(AiMCore.GetSingleton().IsOptionsScreenVisible()){
			return;
		}

		float settingsMargin = AiMHelpers.ConvertDpToPx (10);
		float buttonSize = AiMHelpers.ConvertDpToPx (50);
		Rect optionsRect = new Rect(
			Screen.width - 0.5f * settingsMargin - buttonSize,
			0.5f * settingsMargin,
			buttonSize, buttonSize
		);
		
		if(GUI.Button(optionsRect, image_options, AiMCore.GetSingleton().m_empty_button_style))
			AiMCore.GetSingleton().ShowOptionsScreen();

		Rect backRect = new Rect (
			0.5f * settingsMargin,
			0.5f * settingsMargin,
			buttonSize, buttonSize
		);
		
		if (GUI.Button (backRect, image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			gameObject.SetActive (false);
			start_screen.SetActive (true);
		}
	}
	public void SetButtonsInteractable(bool learn_mode)
	{
		int counter = 1;
		bool was_previous_level_passed = false;

		foreach(Transform t in transform)
		{
			if(t.gameObject.name.Contains("Button"))
			{
				// Buttons are taken in child order, and each one unlocks only if the level counted
				// before it scored above 0, so the first Button child is locked here.
				if(!was_previous_level_passed)
				{
					t.gameObject.GetComponent<Button>().interactable = false;
					t.FindChild("Text").GetComponent<Text>().color = Color.grey;
				}
				else
				{
					t.gameObject.GetComponent<Button>().interactable = true;
					t.FindChild("Text").GetComponent<Text>().color = Color.yellow;
				}
				was_previous_level_passed = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), counter) > 0;
				counter++;
			}
		}
		// Afterwards one entry point is forced open: LearnButton, relabelled with the translated
		// Teach text, in learn mode, otherwise Level1Button.
		if (learn_mode) {
			transform.FindChild("LearnButton").gameObject.GetComponent<Button>().interactable = true;
			transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().color = Color.yellow;
			transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Teach");
		} else {
			transform.FindChild("Level1Button").gameObject.GetComponent<Button>().interactable = true;
			transform.FindChild("Level1Button").FindChild("Text").GetComponent<Text>().color = Color.yellow;
		}
	}
}
