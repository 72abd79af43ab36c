using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared uGUI and IMGUI helpers for module screens.
/// </summary>
public class CoreFunctions  {

    public CoreFunctions () {

    }

    /// <summary>
    /// Scales the canvas to show the text images well in mobile
    /// device screen.
    /// </summary>
    /// <param name="screen_canvas">Screen_canvas.</param>
    /// <param name="width"> Width is the scaling factor in x-axis.</param>
    /// <param name="height">Height is the scaling factor in y-axis.</param>
    public void ScaleCanvas(GameObject screen_canvas, float width, float height)
    {
        // Only direct children are visited; grandchildren inherit the parent's scale.
        foreach (Transform child in screen_canvas.transform)
        {
            // The child named "background" is resized to fill the screen instead of being scaled,
            // so it always covers the display exactly.
            if (child.name == "background")
            {
                child.GetComponent<RectTransform>().sizeDelta = new Vector3(Screen.width, Screen.height, 1.0f);
            }
            else
            {
                child.GetComponent<RectTransform>().localScale = new Vector3(width, height, 1.0f);
            }
        }
    } 

    /// <summary>
    /// Activates the user interface objects.
    /// App_name is the module's name.
    /// </summary>
    /// <param name="screen_canvas">Screen_canvas.</param>
    /// <param name="app_name">App_name.</param>
    public void ActivateUIObjects(GameObject screen_canvas, string app_name)
    {
        foreach (Transform child in screen_canvas.transform)
        {
            child.gameObject.SetActive(true);
            // Every child is activated first; the one named "TitleLabel" also gets the translated
            // module name.
            if (child.gameObject.name == "TitleLabel")
                child.gameObject.GetComponent<Text>().text = AiMTranslator.Translate(app_name);
        }

    }
    /// <summary>
    /// Deactivates the user interface objects of the canvas passed by.
    /// </summary>
    /// <param name="screen_canvas">Screen_canvas.</param>
    public void DeactivateUIObjects(GameObject screen_canvas)
    {
        foreach (Transform child in screen_canvas.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Renders the core buttons to each screen cavas passed by the module. 
    /// Core buttons consist of options and back buttons at the top right and left corners of the screen.
    /// </summary>
    /// <param name="image_back">Image_back.</param>
    /// <param name="image_options">Image_options.</param>
    public void RenderCoreButtons (Texture2D image_back, Texture2D image_options, int category_id)
    {
        // Uses the same padding and size values as the start screens, so the corner buttons line
        // up across screens.
        float padding = AiMHelpers.ConvertDpToPx (10);
        float size = AiMHelpers.ConvertDpToPx(50);

        // Render options button
        Rect options_rect = new Rect(Screen.width - 0.5f * padding - size, 0.5f * padding, size, size);
        if(GUI.Button(options_rect, image_options, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        // Render back button to home page
        Rect back_rect = new Rect(0.5f * padding, 0.5f * padding, size, size);
        if (GUI.Button(back_rect, image_back, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton().ShowChooseModuleScreen(category_id, false);
        }
    }

}
