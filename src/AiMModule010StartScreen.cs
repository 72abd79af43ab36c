/*
 * Lays out and gates a start screen built from Unity UI children. Start stretches the "background"
 * child to the screen and scales every other child to the screen width, and OnEnable repeats that
 * layout once the module controller exists. Each frame, Update either hides the UI while the
 * options overlay is open, or shows it and works out from the user's saved scores which "Button"
 * children may be pressed. OnGUI draws the shared back and options buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AiMModule010StartScreen : MonoBehaviour, StartInterface
{
	// public
	public Texture2D image_back;
	public Texture2D image_options;
	
	// private 
	private CoreFunctions core_functions = new CoreFunctions();
	
	//
	// Unity functions
	//
	public void Start()
	{
		((RectTransform)this.transform.FindChild("background").GetComponent<RectTransform>()).sizeDelta = new Vector2( Screen.width, Screen.height );

		foreach (Transform child in transform)
		{
			if (!child.name.Contains("background"))
			{
				RectTransform childRect = child.GetComponent<RectTransform>();
				Rect myRec = childRect.rect;
				float width = myRec.width;
				// The child's own width cancels out, so the scale is Screen.width / 600 whenever
				// that width is non-zero; on a 1200-pixel-wide screen every child is drawn at
				// scale 2.
				float ratio = width / 600.0f * Screen.width / width;

				child.GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, 1);
			}
		}
	}
	
	public void Update()
	{
		if( AiMCore.GetSingleton().IsOptionsScreenVisible() )
		{
			core_functions.DeactivateUIObjects( gameObject );
			return;
		}
		core_functions.ActivateUIObjects( gameObject, "Snail Rally" );

		SetButtonsInteractable( false );
	}
	
	public void OnEnable()
	{
		if( AiMModule010Controller.GetSingleton() == null )
		{
			// Skip because the singleton hasn't been initialized yet
			return;
		}

		// Repeats the layout from the current screen size each time the screen is re-enabled after
		// the controller singleton exists.
		Start();
	}
	
	public void OnGUI()
	{
		if( AiMCore.GetSingleton().IsOptionsScreenVisible() )
		{
			return;
		}
		
		core_functions.RenderCoreButtons( image_back, image_options, AiMModule010Controller.GetSingleton().GetCategoryId() );
	}

    public void SetButtonsInteractable(bool learn_mode)
    {
        int index = 1;
        // The first "Button" child is always enabled; after each one, setActive is taken from the
        // score stored for quiz number index, so button n+1 unlocks only when quiz n has a score
        // above zero.
        bool setActive = true;

        foreach (Transform child in transform)
        {
            // the quizzes
            if (child.gameObject.name.Contains("Button"))
            {
                if (!setActive)
                {
                    child.gameObject.GetComponent<Button>().interactable = false;
                    child.FindChild("Text").GetComponent<Text>().color = Color.grey;
                }
                else
                {
                    child.gameObject.GetComponent<Button>().interactable = true;
                    child.FindChild("Text").GetComponent<Text>().color = Color.yellow;
                }
                setActive = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule010Controller.GetSingleton().GetModuleId(), index) > 0;
                index++;
            }
        }

        // "SimulatorButton" also contains "Button", so the loop has already handled it and counted
        // it in index; these lines then force it enabled and yellow whatever score came before it.
        GameObject SimulatorButton = transform.FindChild("SimulatorButton").gameObject;
        SimulatorButton.GetComponent<Button>().interactable = true;
        SimulatorButton.transform.FindChild("Text").GetComponent<Text>().color = Color.yellow;
    }
}
