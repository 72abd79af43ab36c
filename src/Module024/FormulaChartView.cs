/*
 * Plots a formula as a LineRenderer polyline inside bounds, sampling x from -UNITS to UNITS in
 * STEP increments and scaling by ratio. It is also a touch target whose hit test measures distance
 * to those same samples. Selection or a shown correctness state widens the line, correctness
 * recolors it to goodColor or badColor, and each state change redraws it. formula, bounds and
 * ratio must be set before Start, as ChartView does when it creates the view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Module024
{
	[RequireComponent((typeof(LineRenderer)))]
	public class FormulaChartView : MonoBehaviour, ITouchSelectable
	{
		private const float STEP = 0.03f;

		public Rect bounds;

		public Formula formula;
		
		private bool m_isSelected;

		public float width = 0.03f;
		public float hoverWidth = 0.1f;
		private bool m_isStateShown;
		private bool m_currentState;

		public Color color = Color.blue;
		public Color goodColor = Color.green;
		public Color badColor = Color.red;

		public float ratio = 1f;


		public bool IsTouchOver(Vector2 touchPosition, out float distance)
		{
			// The touch is converted to world space with the parent camera. A touch within 1 world
			// unit of any sampled point counts as a hit; a miss reports float.MaxValue.
			distance = DistanceFromLine(GetComponentInParent<Camera>().ScreenToWorldPoint(touchPosition));
			if (distance < 1)
			{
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
			Redraw();
		}
			

		public void SetAndShowCorrectState(bool state)
		{
			this.m_isStateShown = true;
			this.m_currentState = state;
			Draw();
		}

		public void HideCorrectState()
		{
			this.m_isStateShown = false;
			Draw();
		}

		public float DistanceFromLine(Vector2 position)
		{
			var minDistance = float.MaxValue;
			foreach (var point in FormulaValues())
			{
				minDistance = Mathf.Min(minDistance, Vector2.Distance(position, point));
			}
			return minDistance;
		}
			
		public void Redraw()
		{
			Draw();
		}

		void Start ()
		{
			Draw();
		}

		private void Draw()
		{
			if (formula == null)
				throw new System.ArgumentException("Formula is not set");
			var lineRenderer = GetComponent<LineRenderer>();
			// 476 slots cover the roughly 467 samples of 14 / 0.03, and the count is trimmed
			// afterwards to the points kept inside bounds.
			lineRenderer.SetVertexCount(476);
			var color = this.color;
			if (m_isStateShown)
			{
				color = m_currentState ? goodColor : badColor;
			}
			lineRenderer.SetColors(color, color); 
			GetComponent<Renderer>().material.SetColor("_TintColor", color);
			this.GetComponent<Renderer>().material.color = color;
			var width = m_isSelected || m_isStateShown ? this.hoverWidth : this.width;
			lineRenderer.SetWidth(width, width);
			var i = 0;
			foreach (var point in FormulaValues())
			{
				lineRenderer.SetPosition(i++, point);
			}
			lineRenderer.SetVertexCount(i);
		}

		private IEnumerable<Vector3> FormulaValues()
		{
			if (formula == null)
				throw new System.ArgumentException("Formula is not set");

			// x is in chart units and is evaluated unscaled, and only the results are scaled by
			// ratio and moved to the center. With y = 2 and ratio 0.5, the point sits 1 world unit
			// above the center.
			for (float x = -ChartView.UNITS; x < ChartView.UNITS; x += STEP)
			{
				var xValue = x * ratio + bounds.center.x;
				var yValue = formula.Evaluate(x) * ratio + bounds.center.y;

				// Points outside bounds are skipped rather than clamped.
				if (yValue < bounds.yMin || yValue > bounds.yMax || xValue < bounds.xMin || xValue > bounds.xMax)
					continue;
				yield return new Vector3(xValue, yValue, 1);
			}
		}

	}
}
