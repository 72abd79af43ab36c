using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A cell of a table view: its bounds, a background in its colour, and a text style.
	/// </summary>
	public class TableCell : MonoBehaviour
	{
		public static readonly Color defaultColor = Color.white;

		protected Rect m_bounds;
		protected GUIStyle m_textStyle;
		private Color m_color = defaultColor;

		private void Awake()
		{
			m_textStyle = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);
			m_textStyle.alignment = TextAnchor.MiddleCenter;
		}

		public void SetBounds(Rect bounds)
		{
			m_bounds = bounds;
		}

		public void SetColor(Color color)
		{
			m_color = color;
		}

		protected virtual void OnGUI()
		{
			if (!CoreHelper.CanPerformUpdateAction())
			{
				return;
			}
			Color color = GUI.color;
			GUI.color = m_color;
			GUI.Box(m_bounds, string.Empty);
			GUI.color = color;
		}

		/// <summary>
		/// Grows the font until the text fills 80% of the bounds' width or height.
		/// </summary>
		protected void FitTextIntoBounds(string text, GUIStyle style)
		{
			Vector2 size = Vector2.zero;
			style.fontSize = 10;
			while (size.y < m_bounds.height * 0.8f && size.x < m_bounds.width * 0.8f)
			{
				size = style.CalcSize(new GUIContent(text));
				style.fontSize++;
			}
		}
	}

	/// <summary>
	/// A cell that shows its text, fitted to the bounds.
	/// </summary>
	public class StringCell : TableCell
	{
		public string text = string.Empty;

		protected override void OnGUI()
		{
			base.OnGUI();
			if (!CoreHelper.CanPerformUpdateAction())
			{
				return;
			}
			FitTextIntoBounds(text, m_textStyle);
			GUI.Label(m_bounds, text, m_textStyle);
		}
	}

	/// <summary>
	/// A column title: its translation, or the title itself where it is no key.
	/// </summary>
	public class HeaderCell : StringCell
	{
		public void SetTitle(string title)
		{
			string translated = AiMTranslator.Translate(title);
			text = translated == string.Empty ? title : translated;
		}
	}
}
