/*
 * A value cell that the player can flip: a mouse press inside its bounds inverts value, and it is
 * drawn as a button showing the true or false texture.
 */
using UnityEngine;

namespace Module023 {
	public class VariableCell : ValueCell {

		[SerializeField] private Texture2D falseImageTexture;
		[SerializeField] private Texture2D trueImageTexture;

		private void Update() {
			if(!CoreHelper.CanPerformUpdateAction()) {
				return;
			}
			if (Input.GetMouseButtonDown(0)) {
				// The y coordinate is flipped because Input.mousePosition counts from the bottom
				// of the screen, while the GUI bounds count from the top.
				Vector2 touchPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				if(m_bounds.Contains(touchPos)) {
					value = !value;
				}
			}
		}

		protected override void ShowValue ()
		{

			if(!CoreHelper.CanPerformUpdateAction()) {
				return;
			}
			
			Texture2D currentImage = value ? trueImageTexture : falseImageTexture;
			GUI.Button(m_bounds, currentImage, m_textStyle);
		}
	}
}
