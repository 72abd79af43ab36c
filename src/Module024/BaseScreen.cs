/*
 * Ties the screen's visibility to a serialized canvas: the canvas game object is switched on in
 * the base class's GUI hook and off in its disabled hook. The back and settings buttons are always
 * shown, using icons from the GameController singleton, which is also returned as the module.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module024 {
	public class BaseScreen : Shared021_025.BaseAbstractScreen {
		[SerializeField] private Canvas mainCanvas;

		public BaseScreen() {}

        protected override void OnMyGUI() {
			mainCanvas.gameObject.SetActive (true);
		}

        protected override void OnMyDisabledGUI() {
            mainCanvas.gameObject.SetActive(false);
		}

		protected override void SetTextStyleAttributes (GUIStyle textStyle) {
			textStyle.richText = true;
			textStyle.fontStyle = FontStyle.BoldAndItalic;
			// Converts 40 dp to pixels and truncates the result to an int font size.
			textStyle.fontSize =  (int) AiMHelpers.ConvertDpToPx (40);
			textStyle.alignment = TextAnchor.MiddleCenter;
		}

		protected override bool ShouldShowBackButton (out Texture2D icon) {
			icon = GameController.Instance.backIcon;
			return true;
		}

		protected override bool ShouldShowSettingsButton (out Texture2D icon) {
			icon = GameController.Instance.settingsIcon;
			return true;
		}

		protected override AiMIModule GetModule () {
			return GameController.Instance;
		}
	}
}
