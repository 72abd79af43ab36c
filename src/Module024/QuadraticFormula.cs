/*
 * Holds integer coefficients of ax² + bx + c and renders them as text. False copies are built by
 * randomly flipping signs or substituting distractor values, retrying until the result differs
 * from the original. It also computes the vertex y value used in distractor lists, and it cannot
 * produce a differently formatted copy.
 */
using UnityEngine;
using System;

namespace Module024
{
	public class QuadraticFormula :  AbstractQuadraticRepresentation
	{
		private int m_multiplyX2;
		private int m_multiplyX1;
		private int m_addition;

		public QuadraticFormula(int multiplyX2, int multiplyX1, int addition)
		{
			this.m_multiplyX2 = multiplyX2;
			this.m_multiplyX1 = multiplyX1;
			this.m_addition = addition;
		}

		public override AbstractQuadraticRepresentation GetDifferentCopy()
		{
			throw new NotSupportedException();
		}

		public override string GetStringRepresentation()
		{
			var multiply = string.Empty;
			// Only -1 is written before x², and other leading values are not shown. For (-1, -3,
			// 2) the text is "-x² - 3x + 2".
			if (m_multiplyX2 == -1)
				multiply += "-";
			multiply += "x" + '²';
			if (m_multiplyX1 == 1)
				multiply += " + x";
			else if (m_multiplyX1 > 0)
				multiply += " + " + m_multiplyX1 + "x";
			else if (m_multiplyX1 < 0)
				multiply += " - " + Mathf.Abs(m_multiplyX1) + "x";
			// The space is added before the constant check, so a zero constant leaves a trailing
			// space.
			multiply += " ";
			if (m_addition > 0)
				multiply += "+ " + m_addition;
			else if (m_addition < 0)
				multiply += "- " + Mathf.Abs(m_addition);
			return multiply;
		}
			

		public override AbstractQuadraticRepresentation GetFalseCopy()
		{
			var newMultiplyX2 = RandomChangeSign(m_multiplyX2);
			var newMultiplyX1 = RandomChangeSign(m_multiplyX1);
			var newAddition = RandomChangeSign(m_addition);
			var other = new QuadraticFormula(newMultiplyX2, newMultiplyX1, newAddition);
			// A copy equal in all three coefficients is rejected and a new one is drawn.
			if (Equals(other))
			{
				return GetFalseCopy();
			}
			return other;
		}

		public override AbstractQuadraticRepresentation GetFalseCopy(int[] distractors)
		{
			// Each coefficient independently has a one-in-five chance of becoming a distractor;
			// otherwise it gets the one-in-three sign flip.
			var newMultiplyX2 = RandomChangeValue(m_multiplyX2, distractors);
			var newMultiplyX1 = RandomChangeValue(m_multiplyX1, distractors);
			var newAddition = RandomChangeValue(m_addition, distractors);
			var other = new QuadraticFormula(newMultiplyX2, newMultiplyX1, newAddition);
			if (Equals(other))
			{
				return GetFalseCopy(distractors);
			}
			return other;
		}

		public override int GetVertexPosition()
		{
			// A vertex y value that is not whole, for example 1 - 9 / 4, gives 0. A
			// squared coefficient of 0 throws.
			int result = this.m_addition - this.m_multiplyX1 * this.m_multiplyX1 / (4 * this.m_multiplyX2);
			return this.m_multiplyX1 * this.m_multiplyX1 % (4 * this.m_multiplyX2) == 0 ? result : 0;
		}

		/// <summary>
		/// The Equals(other) calls above resolve to this overload because their argument is a
		/// QuadraticFormula.
		/// </summary>
		private bool Equals(QuadraticFormula other)
		{
			return m_multiplyX2 == other.m_multiplyX2 && m_multiplyX1 == other.m_multiplyX1 &&
				m_addition == other.m_addition;
		}
	}
}
