/*
 * Drives a start screen that lays out its children for the current screen width, draws back and
 * options buttons, and unlocks level buttons one by one from saved scores. Start sizes the
 * background to the screen and scales every other child by the same width ratio, and OnEnable runs
 * it again once the module controller singleton exists. Each frame, Update either hides the UI
 * objects while the options screen is open or refreshes button states and shows them. OnGUI draws
 * its two buttons only while the options screen is closed.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


// Start screen for the AiM Snail Learn
// ~~~~~~~~~~

public class AiMModule009StartScreen : MonoBehaviour, StartInterface
{
    public GameObject start_screen;

    public Texture2D image_back;
    public Texture2D image_options;

    private CoreFunctions core_functions = new CoreFunctions();

    // ~~~~~~~~~~~~~
    // Initialization
    // ~~~~~~~~~~~~~
    public void Start()
    {
        // Adjust size of background
        transform.FindChild("background").GetComponent<RectTransform>().sizeDelta =
            new Vector2(Screen.width, Screen.height);

        // Loop through all children except the background
        foreach (Transform child in transform)
        {
            // The match is by substring, so any child whose name contains "background" keeps its
            // scale.
            if (!child.name.Contains("background"))
            {
                // Scale button according to ratio of actual screen width to design width
                float width = child.GetComponent<RectTransform>().rect.width;
                // The child's own width cancels out, so the scale is Screen.width / 600 and is the
                // same for every child; for example, a 1200 px wide screen gives a scale of 2.
                float new_scale = width / 600f * Screen.width / width;
                child.GetComponent<RectTransform>().localScale = new Vector3(new_scale, new_scale, 1f);
            }
        }      
    }

    // ~~~~~~~~~~~~~
    // Update
    // ~~~~~~~~~~~~~
    public void Update()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            core_functions.DeactivateUIObjects(gameObject);
        }
        else
        {
            // Learn mode is always passed here, so the Learn button is re-enabled every frame
            // while the options screen is closed.
            SetButtonsInteractable(true);
            core_functions.ActivateUIObjects(gameObject, AiMModule009Controller.GetSingleton().GetModuleName());
        }
    }

    // ~~~~~~~~~~~~~
    // OnEnable
    // ~~~~~~~~~~~~~
    public void OnEnable()
    {
        // OnEnable can run before the controller's singleton is set; the early return avoids
        // layout until it is.
        if (AiMModule009Controller.GetSingleton() == null)
        {
            return;
        }

        Start();
    }

    // ~~~~~~~~~~~~~
    // OnGUI
    // ~~~~~~~~~~~~~
    public void OnGUI()
    {
        // Do not draw anything if options screen is visible
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            return;
        }

        float offset = AiMHelpers.ConvertDpToPx(10f);
        float button_size = AiMHelpers.ConvertDpToPx(50f);

        // The options button is a square in the top-right corner with a half-offset margin; for
        // example, with 10 px and 50 px on an 800 px screen the rect is x=745, y=5, 50×50.
        Rect rect = new Rect(Screen.width - 0.5f * offset - button_size, 0.5f * offset, button_size, button_size);

        if (GUI.Button(rect, image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        rect = new Rect(0.5f * offset, 0.5f * offset, button_size, button_size);

        if (GUI.Button(rect, image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            // Back hides this screen and shows the start screen object.
            gameObject.SetActive(false);
            start_screen.SetActive(true);
        }
    }

    // ~~~~~~~~~~~~~
    // SetButtonsInteractable
    // ~~~~~~~~~~~~~
    public void SetButtonsInteractable(bool learn_mode)
    {
        int level_id = 1;
        bool activate = false;

        // Buttons are visited in hierarchy order. Each one is set from the flag left by the
        // previous button, so the first is always disabled here and the n-th is enabled only if
        // level n-1 has a score above zero.
        foreach (Transform child in transform)
        {
            if (child.gameObject.name.Contains("Button"))
            {
                if (!activate)
                {
                    child.gameObject.GetComponent<Button>().interactable = false;
                    child.FindChild("Text").GetComponent<Text>().color = Color.grey;
                }
                else
                {
                    child.gameObject.GetComponent<Button>().interactable = true;
                    child.FindChild("Text").GetComponent<Text>().color = Color.yellow;
                }

                activate = AiMCore.GetSingleton().GetUserData().
                    GetScore(AiMModule009Controller.GetSingleton().GetModuleId(), level_id) > 0;

                level_id += 1;
            }
        }

        // This override runs after the loop, so it wins over whatever state the loop gave the
        // Learn or Level 1 button.
        if (learn_mode)
        {
            transform.FindChild("LearnButton").gameObject.GetComponent<Button>().interactable = true;
            transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().color = Color.yellow;
            transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Teach");
        }
        else
        {
            transform.FindChild("Level1Button").gameObject.GetComponent<Button>().interactable = true;
            transform.FindChild("Level1Button").FindChild("Text").GetComponent<Text>().color = Color.yellow;
        }
    }
}
