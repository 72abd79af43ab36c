/*
 * Start screen for module 8 that fits its layout to the display and keeps every button usable.
 * Start stretches the background to the screen and scales other children against a 600-unit
 * reference width. OnEnable repeats that layout once the AiMModule008Controller_2 singleton
 * exists. Update hides the UI while options are open, and OnGUI draws the shared back and options
 * buttons with that controller's category id.
 */
using UnityEngine.UI;
using UnityEngine;

public class AiMModule008Start : MonoBehaviour, StartInterface	 {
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
				// This reduces to Screen.width / 600, for example a scale of 1.2 on a
				// 720-pixel-wide screen.
				float scale_d = width_init / 600 * Screen.width / width_init; 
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
			core_functions.ActivateUIObjects(this.gameObject, "House of Cards");
		}
	}

	public void OnEnable() {
		//if user is hitting Play button before the Core is rendering the background...
		if(AiMModule008Controller_2.GetSingleton() == null) {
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
		                                  AiMModule008Controller_2.GetSingleton().GetCategoryId()
		                                 );
	}

	/// <summary>
	/// The learn_mode argument is ignored here: every child whose name contains "Button" becomes
	/// interactable, with no score gating.
	/// </summary>
	public void SetButtonsInteractable(bool learn_mode) 
	{
		foreach (Transform child in this.transform) {
			if(child.gameObject.name.Contains("Button")) {
				child.gameObject.GetComponent<Button>().interactable = true;
			}	
		}
	}		
}
