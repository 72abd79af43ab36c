/*
 * Ties the shared screen logic to one Canvas and to GameController. Enabling or disabling the
 * screen shows or hides that canvas. The back and settings buttons are always shown, with icons
 * from GameController.Instance, and the same instance is returned as the module.
 */
using UnityEngine;
using Shared021_025;

namespace Module023 {
	public class BaseScreen : BaseAbstractScreen {

		[SerializeField] protected Canvas mainCanvas;

		protected override void OnMyGUI() {
			mainCanvas.gameObject.SetActive(true);
		}

		protected override void OnMyDisabledGUI() {
			mainCanvas.gameObject.SetActive(false);	
		}
		
		protected override void SetTextStyleAttributes (GUIStyle textStyle)
		{
			textStyle.richText = true;
			textStyle.fontStyle = FontStyle.BoldAndItalic;
			// The size is given as 40 dp and converted to pixels, so text keeps a similar physical
			// size on screens of different density.
			textStyle.fontSize = (int)AiMHelpers.ConvertDpToPx (40);
			textStyle.alignment = TextAnchor.MiddleCenter;
		}

		protected override bool ShouldShowBackButton (out Texture2D icon)
		{
			icon = GameController.Instance.backIcon;
			return true;
		}
		
		protected override bool ShouldShowSettingsButton (out Texture2D icon)
		{
			icon = GameController.Instance.settingsIcon;
			return true;
		}
		
		protected override AiMIModule GetModule ()
		{
			return GameController.Instance;
		}
	}
}
