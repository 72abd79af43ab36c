/*
 * Lays out a start screen sized to the display and enables its level buttons according to the
 * player's saved scores. Start stretches the background to the full screen and scales every other
 * child against an 800-unit reference width. OnEnable reruns that layout once the module 007
 * controller singleton exists. Each frame, Update hides the UI while the options screen is open;
 * otherwise it reactivates the UI and recomputes the button states, and OnGUI draws the shared
 * back and options buttons.
 */
using UnityEngine.UI;
using UnityEngine;

public class AiMModule007StartScreen : MonoBehaviour, StartInterface	 {
	public Texture2D image_back;
	public Texture2D image_options;
	private CoreFunctions core_functions = new CoreFunctions();

	public void Start()
	{
		transform.FindChild("background").GetComponent<RectTransform>().sizeDelta = 
			new Vector2(Screen.width, Screen.height);
		
		foreach (Transform child in this.transform) {
			if(!child.name.Contains("background")) {
				float width_init = child.GetComponent<RectTransform>().rect.width;
				// width_init cancels out, so the scale is just Screen.width / 800; on a
				// 1600-pixel-wide screen each child is drawn at 2x.
				float scale_d = width_init / 800 * Screen.width / width_init; 
				child.GetComponent<RectTransform>().localScale = new Vector3(scale_d, scale_d, 1);
			}
		}
	}
	
	public void Update()
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible()) {
			core_functions.DeactivateUIObjects(this.gameObject);
			return;
		} else {
			core_functions.ActivateUIObjects(this.gameObject, "Fraction Action");
		}

		// Passing false means Level1Button, not LearnButton, is forced interactable after the
		// score-based pass.
		SetButtonsInteractable(false);
	}

	public void OnEnable() {
		//if user is hitting Play button before the Core is rendering the background...
		if(AiMModule007Controller.GetSingleton() == null) {
			return;
		}
		Start ();
	}

	public void OnGUI() 
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible()) {
			return;
		}

		core_functions.RenderCoreButtons(image_back, 
		                                 image_options, 
		                                 AiMModule007Controller.GetSingleton().GetCategoryId()
		                                 );
	}

	public void SetButtonsInteractable(bool learn_mode) 
	{
		// counter is the 1-based level number of each child whose name contains "Button", in
		// hierarchy order. A button is enabled only if the previous button's level has a positive
		// score, so the first one always starts disabled. Example: level 1 scored 5 and level 2
		// scored 0, so button 1 is disabled, button 2 is enabled and button 3 is disabled.
		int counter = 1;
		bool found_uncompleted_level = false;

		foreach (Transform child in this.transform) {
			if(child.gameObject.name.Contains("Button")) {
				if(!found_uncompleted_level) {
					child.gameObject.GetComponent<Button>().interactable = false;
					child.FindChild("Text").GetComponent<Text>().color = Color.grey;
				}
				else {
					child.gameObject.GetComponent<Button>().interactable = true;
					child.FindChild("Text").GetComponent<Text>().color = Color.yellow;
				}   

				// The flag set here decides the next button's state, not the current one's.
				found_uncompleted_level = ((AiMCore.GetSingleton().GetUserData().GetScore
				                           (AiMModule007Controller.GetSingleton().GetModuleId(), 
				                           counter)) 
				                           > 0);
				counter++;
			}	
		}
		
		// These overrides run after the loop, so the named button ends interactable and yellow
		// whatever the scores are; a missing child of that name makes FindChild return null and
		// this throws.
		if(learn_mode) {
			transform.FindChild("LearnButton").gameObject.GetComponent<Button>().interactable = true;	
			transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().color = Color.yellow;
		}
		else {
			transform.FindChild("Level1Button").gameObject.GetComponent<Button>().interactable = true;	
			transform.FindChild("Level1Button").FindChild("Text").GetComponent<Text>().color = Color.yellow;
		}

	}		
}
