/*
 * Shared base for the module's screens: it shows its serialized canvas while the screen's GUI is
 * enabled and hides it when disabled. It also gives labels rich text, bold italic, centred
 * alignment and a size converted from 40 dp, and asks for back and settings buttons with icons
 * taken from the GameController singleton. That singleton is also returned as the screen's module.
 */
using Shared021_025;
using UnityEngine;
using AiMOfflineSDK;


namespace Module021
{
    public class BaseScreen : BaseAbstractScreen
    {

        [SerializeField] Canvas guiCanvas;

        protected override void OnMyGUI()
        {
            guiCanvas.gameObject.SetActive(true);
        }

        protected override void OnMyDisabledGUI()
        {
            guiCanvas.gameObject.SetActive(false);
        }

        protected override void SetTextStyleAttributes(GUIStyle textStyle)
        {
            textStyle.richText = true;
            textStyle.fontStyle = FontStyle.BoldAndItalic;
            textStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(40);
            textStyle.alignment = TextAnchor.MiddleCenter;
        }

        protected override bool ShouldShowBackButton(out Texture2D icon)
        {
            icon = GameController.Instance.backIcon;
            return true;
        }

        protected override bool ShouldShowSettingsButton(out Texture2D icon)
        {
            icon = GameController.Instance.settingsIcon;
            return true;
        }

        protected override AiMIModule GetModule()
        {
            return GameController.Instance;
        }
        
    }


}
