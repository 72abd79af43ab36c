/*
 * Shows the module title and description, with options and back buttons in the top corners. Update
 * hides every child while the options screen is visible, and otherwise reshows the children and
 * refills their texts each frame. Escape and the back button both return to the module chooser for
 * the controller's category.
 */
using UnityEngine;


public class M050StartScreen : MonoBehaviour
{
    //------ INSPECTOR SETTINGS ------
    public Texture2D    m_image_options;
    public Texture2D    m_image_back;
    
    void Start()
    {
    }
    
    /* ------------------------------------------------------------------------------------ */
    void Update()
    {
        // Children hidden here are reactivated by the loop below once options close.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            foreach (Transform o in transform)
            {
                o.gameObject.SetActive(false);
            }
            return;
        }

        // Calls on back button or other keys pressed.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape behaves the same as the back button drawn in OnGUI.
            AiMCore.GetSingleton().ShowChooseModuleScreen(M050Controller.GetSingleton().GetCategoryId(), false);
        }

        //------ SHOW TEXT ------

        // Show all UI that is a child of this.
        foreach (Transform o in transform)
        {
            o.gameObject.SetActive(true);


            // Texts are reassigned every frame, so they follow the current translation.
            if (o.gameObject.name == "TitleText")
            {
                o.gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Finding Angle");
            }

            if (o.gameObject.name == "DescriptionText")
            {
                o.gameObject.GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("M004_TEXT_DESCRIPTION");
            }
        }
    }
    
    /* ------------------------------------------------------------------------------------ */
    void OnEnable()
    {
        // Start is empty, so this does nothing beyond returning early before the controller has
        // woken.
        if (M050Controller.GetSingleton() == null)
            return;

        Start();
    }
    
    /* ------------------------------------------------------------------------------------ */
    void OnGUI()
    {
        // Buttons are not drawn while options or the leaderboard are shown.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            return;

        float   item_gap = AiMHelpers.ConvertDpToPx(10);
        float   item_size = AiMHelpers.ConvertDpToPx(50);


        
        //------ OPTIONS BUTTON ------
        Rect    options_button_rect = new Rect(Screen.width - 0.5f * item_gap - item_size, 0.5f * item_gap, item_size, item_size);
        if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        //------ BACK BUTTON ------
        Rect    back_button_rect = new Rect(0.5f * item_gap, 0.5f * item_gap, item_size, item_size);
        if (GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowChooseModuleScreen(M050Controller.GetSingleton().GetCategoryId(), false);
        }
    }
    
    
    /* ------------------------------------------------------------------------------------ */
    public void OnPlayClicked()
    {
        // The controller turns every screen off first, so this start screen is hidden as the play
        // screen appears.
        M050Controller.GetSingleton().ShowPlayScreen();
    }
}
