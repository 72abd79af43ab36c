/*
 * Lays out and drives the start screen of module 006. Start stretches the background to the screen
 * and scales every other child to an 800-pixel-wide reference, and OnEnable repeats that layout
 * once the module 006 controller exists. Each frame, Update hides or shows the UI depending on
 * whether the options screen is open and refreshes which level buttons can be pressed. OnGUI draws
 * the shared back and options buttons while options are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class AiMModule006StartScreen : MonoBehaviour, StartInterface
{
    public Texture2D image_back;
    public Texture2D image_options;
    CoreFunctions core_functions = new CoreFunctions();

    public void Start()
    {
        RectTransform rectTransform = transform.FindChild("background").GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        foreach (Transform child in this.transform)
        {
            if (!child.name.Contains("background"))
            {
                RectTransform rectTransformChild = child.GetComponent<RectTransform>();

                float child_width = rectTransformChild.rect.width;

                // The child width cancels out, so scale equals Screen.width / 800; on a
                // 1600-pixel-wide screen every child is scaled by 2.
                float scale = (((child_width / 800f) * Screen.width) / child_width);

                child.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1.0f);
            }
        }

    }

    public void Update()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            core_functions.DeactivateUIObjects(this.gameObject);
        }
        else
        {
            core_functions.ActivateUIObjects(this.gameObject, "Measuring Water");
            // This runs on every frame while options are hidden, so button unlocks follow score
            // changes at once.
            SetButtonsInteractable(false);
        }
    }

    public void OnEnable()
    {
        // Skips the relayout while the controller singleton is still null.
        if (AiMModule006Controller.GetSingleton() == null)
        {
            return;
        }
        Start();
    }
    public void OnGUI()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            return;
        }
        core_functions.RenderCoreButtons(image_back, image_options, AiMModule006Controller.GetSingleton().GetCategoryId());
    }

    /// <summary>
    /// Buttons are visited in hierarchy order. The first is always locked, and each later one
    /// unlocks only if the level numbered by the button before it has a score above zero; for
    /// example, the second button needs a level 1 score. Afterwards LearnButton or Level1Button is
    /// forced on, depending on learn_mode.
    /// </summary>
    public void SetButtonsInteractable(bool learn_mode)
    {
        int level_nr = 1; bool next_button_active = false;
        foreach (Transform child in this.transform)
        {
            if (child.gameObject.name.Contains("Button"))
            {
                if (next_button_active == false)
                {
                    child.gameObject.GetComponent<Button>().interactable = false;
                    child.FindChild("Text").GetComponent<Text>().color = Color.grey;
                }
                else
                {
                    child.gameObject.GetComponent<Button>().interactable = true;
                    child.FindChild("Text").GetComponent<Text>().color = Color.yellow;
                }

                next_button_active = (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule006Controller.GetSingleton().GetModuleId(), level_nr) > 0);
                level_nr++;
            }
        }
        if (learn_mode)
        {
            transform.FindChild("LearnButton").gameObject.GetComponent<Button>().interactable = true;
            transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().color = Color.yellow;
        }
        else
        {
            transform.FindChild("Level1Button").gameObject.GetComponent<Button>().interactable = true;
            transform.FindChild("Level1Button").FindChild("Text").GetComponent<Text>().color = Color.yellow;
        }
    }
}
