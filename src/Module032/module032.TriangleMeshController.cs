/*
 * Colors a triangle mesh as normal or marked, either at once or by fading over about 0.3 seconds
 * in Update.
 */
using Shared021_025;
using UnityEngine;

namespace Module032
{
	public class TriangleMeshController : Mash2D
	{
		[SerializeField] private Color normalColor;

		/// <summary>
		/// Static, so a single marked color is shared by every triangle.
		/// </summary>
		public static Color markedColor;

		private Color m_startColor;
		private Color m_endColor;
		private float m_t;
		private float m_duration = 0.3f;


		public void SetMarkedColor()
		{
			SetMarkedColor(false);
		}

		public void SetMarkedColor(bool animate)
		{
			if (animate)
			{
				StartAnimation(normalColor, markedColor);
			}
			else
			{
				SetColor(markedColor);
				// Pushing m_t past 1 stops any running fade, so Update does not overwrite this
				// color.
				m_t = 100;
			}
		}

		public void SetNormalColor()
		{
			SetNormalColor(false);
		}

		public void SetNormalColor(bool animate)
		{
			if (animate)
			{
				StartAnimation(markedColor, normalColor);
			}
			else
			{
				SetColor(normalColor);
				m_t = 100;
			}
		}

		private void StartAnimation(Color startColor, Color endColor)
		{
			m_startColor = startColor;
			m_endColor = endColor;
			m_t = 0;
		}

		protected override void Update()
		{
			base.Update();

			if (m_t < 1)
			{
				SetColor(Color.Lerp(m_startColor, m_endColor, m_t));
				// Each frame adds deltaTime/0.3; at 60 fps that is about 0.056, so the fade lasts
				// about 18 frames.
				m_t += Time.deltaTime / m_duration;
			}
		}
	}
}
