/*
 * Drives a level-select start screen. Start stretches the background to the screen and scales the
 * other children to the screen width. Update hides all UI while the options screen is shown, and
 * otherwise reapplies texts and button states every frame. OnGUI draws the shared back and options
 * buttons. Unlocking reads stored per-level scores for the module id that the controller singleton
 * supplies.
 */
using UnityEngine;
using UnityEngine.UI;


public class AiMModule033StartScreen : MonoBehaviour, StartInterface
{
    //------ INSPECTOR SETTINGS ------
    public Texture2D    image_back;
    public Texture2D    image_options;


    private CoreFunctions   core_functions = new CoreFunctions();

    
    /* ------------------------------------------------------------------------------------ */
    public void Start()
    {
        // Make background image full screen.
        this.transform.FindChild("background").GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);


        // Resize buttons according to resolution.
        foreach (Transform trans in this.transform)
        {
            // The background was already sized to the full screen above, so scaling it here would
            // push it past the screen edges.
            if (trans.name.Contains("background"))
                continue;

            RectTransform   rect_trans = trans.GetComponent<RectTransform>();
            float           ref_width = rect_trans.rect.width;
            // The reference width cancels out, so c is Screen.width / 600. The layout is scaled as
            // if designed for a 600-pixel-wide screen; for example, a 1200-pixel screen gives c =
            // 2.
            float           c = ref_width / 600 * Screen.width / ref_width;

            rect_trans.localScale = new Vector3(c, c, 1);
        }
    }

    /* ------------------------------------------------------------------------------------ */
    public void Update()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
        {
            core_functions.DeactivateUIObjects(gameObject);
            return;
        }

        // Set Logibum texts.
        core_functions.ActivateUIObjects(gameObject, "Logibum");

        // Enable all buttons.
        SetButtonsInteractable(true);
    }
    
    /* ------------------------------------------------------------------------------------ */
    public void OnEnable()
    {
        // Skipped until the controller singleton exists. After that, each re-enable reruns Start
        // so sizes follow the current resolution.
        if (AiMModule033Controller.GetSingleton() == null)
            return;

        Start();
    }
    /* ------------------------------------------------------------------------------------ */
    public void OnGUI()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            return;

        core_functions.RenderCoreButtons(image_back, image_options, AiMModule033Controller.GetSingleton().GetCategoryId());
    }
    
    /* ------------------------------------------------------------------------------------ */
    public void SetButtonsInteractable(bool learn_mode)
    {
        // Children whose names contain Button are walked in hierarchy order. Each one's state is
        // set before enable is recomputed, so the nth such child unlocks only when level n-1 has a
        // score above zero, and the first is always locked by the loop.
        int     level = 1;
        bool    enable = false;


        foreach (Transform t in this.transform)
        {
            if (t.gameObject.name.Contains("Button"))
            {
                // Interactability.
                if (enable == false)
                {
                    t.gameObject.GetComponent<Button>().interactable = false;
                    t.FindChild("Text").GetComponent<Text>().color = Color.grey;
                }
                else
                {
                    t.gameObject.GetComponent<Button>().interactable = true;
                    t.FindChild("Text").GetComponent<Text>().color = Color.yellow;
                }

                enable = (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule033Controller.GetSingleton().GetModuleId(), level) > 0);
                level++;
            }
        }


        // These run after the loop and override its result, so the chosen button is always left
        // clickable and yellow.
        if (learn_mode)
        {
            this.transform.FindChild("LearnButton").gameObject.GetComponent<Button>().interactable = true;
            this.transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().color = Color.yellow;

            this.transform.FindChild("LearnButton").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Teach");
        }
        else
        {
            this.transform.FindChild("Level1Button").gameObject.GetComponent<Button>().interactable = true;
            this.transform.FindChild("Level1Button").FindChild("Text").GetComponent<Text>().color = Color.yellow;
        }
    }
}
