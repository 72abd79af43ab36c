/*
 * Gives this module's screens a shared base. The canvas is shown or hidden along with the screen's
 * GUI state. Text is drawn bold italic, centered and rich-text. Back and settings buttons always
 * appear, using icons from the GameController singleton, which is also returned as the module.
 */
using UnityEngine;
using Shared021_025;

namespace Module032
{
    public class BaseScreen : BaseAbstractScreen
    {
		[SerializeField] private Canvas mainCanvas;

		protected override void OnMyGUI()
		{
			mainCanvas.gameObject.SetActive(true);
		}

		protected override void OnMyDisabledGUI()
		{
			mainCanvas.gameObject.SetActive(false);
		}

		protected override void SetTextStyleAttributes(GUIStyle textStyle)
		{
			textStyle.richText = true;
			textStyle.fontStyle = FontStyle.BoldAndItalic;
			textStyle.fontSize = (int)AiMHelpers.ConvertDpToPx(40f);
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
