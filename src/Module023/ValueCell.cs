/*
 * A table cell that shows a boolean as "1" or "0". On each GUI pass where updates are allowed, it
 * fits the text into its bounds and draws it as a box.
 */
using UnityEngine;
using Shared021_025;

namespace Module023 {
	public class ValueCell : TableCell {

		public bool value;

		protected override void OnGUI() {
			base.OnGUI();
			if(!CoreHelper.CanPerformUpdateAction()) {
				return;
			}
			
			ShowValue();
			
		}

		protected virtual void ShowValue() {
			string text = value ? "1" : "0";
			FitTextIntoBounds (text, m_textStyle);
			GUI.Box(m_bounds, text, m_textStyle);
		}
	}
}
