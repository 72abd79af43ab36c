/*
 * Draws a formula as "y = ..." text inside a bordered, filled box using immediate-mode GUI, and
 * counts a touch as a hit when it falls within bounds. Selection changes the border color and a
 * shown correctness state changes the fill. OnGUI repaints every frame, so the setters need no
 * explicit redraw. bounds is in GUI coordinates and must be set before Start, which sizes the font
 * from it.
 */
using UnityEngine;
using System;

namespace Module024
{
	public class FormulaTextView : MonoBehaviour, ITouchSelectable
	{
		public bool showInSquareFormat;
		public Rect bounds;

		public Formula formula;

		public Color borderColor;
		public Color borderSelectedColor;

		public Color fillColor;
		public Color fillGoodColor;
		public Color fillBadColor;

		private bool m_isSelected;

		private bool m_isStateShown;
		private bool m_currentState;
		private GUIStyle m_textStyle;
		private Texture2D m_texture;

		public bool IsTouchOver(Vector2 touchPosition, out float distance)
		{
			// Touch positions have y up from the bottom while GUI rects have y down from the top,
			// so y is flipped before the test.
			var nTouchPosition = new Vector2(touchPosition.x, Screen.height - touchPosition.y);
			if (bounds.Contains(nTouchPosition))
			{
				distance = 0;
				return true;
			}
			else
			{
				distance = float.MaxValue;
			}
			return false;
		}

		public Formula GetFormula()
		{
			return formula;
		}

		public void SetSelected(bool selected)
		{
			this.m_isSelected = selected;
		}

		public void SetAndShowCorrectState(bool state)
		{
			this.m_isStateShown = true;
			this.m_currentState = state;
		}

		public void HideCorrectState()
		{
			this.m_isStateShown = false;
		}

		void Start()
		{
			this.m_textStyle = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);
			this.m_textStyle.normal.textColor = Color.black;
			this.m_textStyle.alignment = TextAnchor.MiddleCenter;
			this.m_textStyle.wordWrap = true;
			// The font is fitted once against a fixed sample text rather than this view's formula,
			// so boxes of the same size get the same font size.
			FitTextIntoBounds("-5 (-x+2) (x+5) +5", this.m_textStyle);
			// A 1x1 texture tinted through GUI.color serves as the solid fill for both the box and
			// the borders.
			this.m_texture = new Texture2D(1, 1);
		}

		private void FitTextIntoBounds(String text, GUIStyle style)
		{
			var size = Vector2.zero;
			style.fontSize = 10;
			// Grows the font from 10 until the measured text reaches 80% of the bounds height or
			// width. Size is measured before each increment, so the final font ends one point
			// above the last size measured.
			while (size.y < bounds.height * 0.8f && size.x < bounds.width * 0.8f)
			{
				size = style.CalcSize(new GUIContent(text));
				style.fontSize++;
			}
		}

		void OnGUI()
		{
			var originalColor = GUI.color;
			DrawBorder();
			GUI.color = fillColor;
			if (m_isStateShown)
			{
				GUI.color = m_currentState ? fillGoodColor : fillBadColor;
			}
			// The fill is inset 5 pixels, which matches the border thickness.
			GUI.DrawTexture(new Rect(bounds.x + 5, bounds.y + 5, bounds.width - 10, bounds.height - 10), this.m_texture);
			GUI.color = Color.black;
			GUI.Label(bounds, "y = " + formula.GetRepresentation(), m_textStyle);
			// GUI.color is restored so that later GUI drawing in the frame is not tinted.
			GUI.color = originalColor;
		}

		private void DrawBorder()
		{
			var borderSize = 5;
			GUI.color = this.m_isSelected ? this.borderSelectedColor : this.borderColor;
			GUI.DrawTexture(new Rect(bounds.xMin, bounds.yMin, bounds.width, borderSize), this.m_texture);
			GUI.DrawTexture(new Rect(bounds.xMax - borderSize, bounds.yMin, borderSize, bounds.height), this.m_texture);
			GUI.DrawTexture(new Rect(bounds.xMin, bounds.yMax - borderSize, bounds.width, borderSize), this.m_texture);
			GUI.DrawTexture(new Rect(bounds.xMin, bounds.yMin, borderSize, bounds.height), this.m_texture);

		}
	}
}
