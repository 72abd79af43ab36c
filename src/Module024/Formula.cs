/*
 * Pairs a function giving y for x with a displayed quadratic representation and a flag for whether
 * it is shown as the true formula. The copy methods keep the evaluator but replace the
 * representation with a reformatted or randomly altered one, and altered copies are marked false.
 * The plotted curve therefore still follows the original function while the text may not.
 * GetDistractorPoints collects integer values tied to the curve, which are used as substitute
 * coefficients.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Module024
{
	public class Formula
	{
		private bool m_showAsTrueFormula;
		private AbstractQuadraticRepresentation m_quadraticRepresentation;
		private Func<float, float> m_formulaEvaluator;

		public Formula(Func<float, float> formulaEvaluator, string quadraticRepresentation) : this(formulaEvaluator, quadraticRepresentation, true)
		{
		}

		public Formula(Func<float, float> formulaEvaluator, string quadraticRepresentation, bool showAsTrueFormula)
		{
			this.m_formulaEvaluator = formulaEvaluator;
			// The string overload wraps its text in a QuadraticSquareFormula.
			m_quadraticRepresentation = new QuadraticSquareFormula(quadraticRepresentation);
			this.m_showAsTrueFormula = showAsTrueFormula;
		}
			
		public Formula(Func<float, float> formulaEvaluator, AbstractQuadraticRepresentation quadraticRepresentation, bool showAsTrueFormula)
		{
			m_formulaEvaluator = formulaEvaluator;
			m_quadraticRepresentation = quadraticRepresentation;
			this.m_showAsTrueFormula = showAsTrueFormula;
		}

		public Formula CopyWithDifferentFormat()
		{
			var newRepresentation = m_quadraticRepresentation.GetDifferentCopy();
			var other = new Formula(m_formulaEvaluator, newRepresentation, true);
			return other;
		}

		public Formula CopyAsFalseWithSameFormat()
		{
			var other = new Formula(m_formulaEvaluator, m_quadraticRepresentation.GetFalseCopy(), false);
			return other;
		}

		public Formula CopyAsFalseWithDifferentFormat()
		{
			// The different-format copy is made first and then altered, so the false text appears
			// in the other format.
			var other = new Formula(m_formulaEvaluator, m_quadraticRepresentation.GetDifferentCopy().GetFalseCopy(), false);
			return other;
		}

		public Formula CopyAsFalseWithNumberDistractorsWithSameFormat()
		{
			var newRepresentation = m_quadraticRepresentation.GetFalseCopy(GetDistractorPoints());
			var other = new Formula(m_formulaEvaluator, newRepresentation, false);
			return other;
		}

		public Formula CopyAsFalseWithNumberDistractorsWithDifferentFormat()
		{
			var newRepresentation = m_quadraticRepresentation.GetDifferentCopy().GetFalseCopy(GetDistractorPoints());
			var other = new Formula(m_formulaEvaluator, newRepresentation, false);
			return other;
		}
			

		public void ShowAsFalseFormula()
		{
			this.m_showAsTrueFormula = false;
		}

		public int[] GetDistractorPoints()
		{
			var xIntercepts = new List<int>();
			// Scans the integers -10..10 for x where the rounded y is 0; for x² - 4 this adds -2
			// and 2.
			for (var i = -10; i <= 10; i++)
			{
				if (Mathf.Round(m_formulaEvaluator(i)) == 0)
					xIntercepts.Add(i);
			}
			// Next come the rounded y-intercept and the vertex value, and then all zeros are
			// dropped while duplicates are kept. For a QuadraticFormula x² - 4 the list is {-2, 2,
			// -4, -4}.
			xIntercepts.Add((int)Mathf.Round(m_formulaEvaluator(0)));
			var vertex = m_quadraticRepresentation.GetVertexPosition();
			xIntercepts.Add(vertex);
			xIntercepts.RemoveAll(x => x == 0);
			return xIntercepts.ToArray();
		}

		public bool IsSameFormula(Formula other)
		{
			if (!m_showAsTrueFormula || !other.m_showAsTrueFormula)
				return false;
			return true;
		}

		public bool IsFalseFormula()
		{
			return !m_showAsTrueFormula;
		}

		public void ShowAsTrueFormula()
		{
			m_showAsTrueFormula = true;
		}

		public float Evaluate(float xValue)
		{
			return m_formulaEvaluator(xValue);
		}

		public string GetRepresentation()
		{
			return m_quadraticRepresentation.GetStringRepresentation();
		}
	}
}
