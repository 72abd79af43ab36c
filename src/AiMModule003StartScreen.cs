/*
 * Shows the level selection for module 003. Level buttons 2 to 7 are enabled only when the
 * previous level has a stored score of at least 1, which the play screen writes only after a
 * passed level. Each frame it hides all its children while the options screen is open, and
 * otherwise re-activates them, hides LearnButton and sets the title. Escape and OnBackClicked both
 * return to the module choice screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiMModule003StartScreen : MonoBehaviour
{
	/// <summary>
	/// Runs again from OnEnable, because Unity calls Start only once.
	/// </summary>
	void Start()
	{
		foreach(Transform child in transform)
		{
			if(child.gameObject.name == "Level2Button")
			{
				// Slot N holds the best score of level N, so the next level unlocks only after
				// level N has been passed.
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 1) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
			else if(child.gameObject.name == "Level3Button")
			{
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 2) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
			else if(child.gameObject.name == "Level4Button")
			{
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 3) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
			else if(child.gameObject.name == "Level5Button")
			{
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 4) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
			else if(child.gameObject.name == "Level6Button")
			{
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 5) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
			else if(child.gameObject.name == "Level7Button")
			{
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 6) < 1)
					child.gameObject.GetComponent<Button>().interactable = false;
				else
					child.gameObject.GetComponent<Button>().interactable = true;
			}
		}
	}

	/// <summary>
	/// Re-activates every child each frame after the options check, undoing the hiding above.
	/// </summary>
	void Update()
	{
		// hide this if any of the in-game menus is displayed
		if(AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			foreach(Transform child in transform)
				child.gameObject.SetActive(false);
			return;
		}

		// check for ESCAPE pressed
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnBackClicked();
		}


		// update module name
		foreach(Transform child in transform)
		{
			// LearnButton is re-activated here and immediately deactivated below, so it stays
			// hidden.
			child.gameObject.SetActive(true);

			// hide learn button
			if(child.gameObject.name == "LearnButton")
				child.gameObject.SetActive(false);

			if(child.gameObject.name == "TitleLabel")
				child.gameObject.GetComponent<Text>().text = AiMModule003Controller.GetSingleton().GetModuleName();
			else if(child.gameObject.name == "LearnButton")
				child.GetChild(0).gameObject.GetComponent<Text>().text = AiMTranslator.Translate("Learn");
		}
	}


	/// <summary>
	/// Start reads the controller's module id, so the refresh is skipped while the controller
	/// singleton is still null.
	/// </summary>
	void OnEnable()
	{
		if(AiMModule003Controller.GetSingleton() == null)
			return;

		Start();
	}


	public void OnBackClicked()
	{
		// call module controller to change screen
		AiMCore.GetSingleton().ShowChooseModuleScreen(AiMModule003Controller.GetSingleton().GetCategoryId(), false);
	}
}
