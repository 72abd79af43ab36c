/*
 * Holds a quadratic in factored form, multiplier times (±x + r1)(±x + r2), parsed from text. It
 * expands itself into a QuadraticFormula, renders itself as a string and builds false variants by
 * sign changes or distractor values. Equals treats swapped roots, or a multiplier swapped with the
 * first x sign, as the same formula.
 */
using UnityEngine;
using System;

namespace Module024 {
	public class QuadraticSquareFormula : AbstractQuadraticRepresentation {
		private int m_multiplier;
		private int m_firstParenthesesX;
		private int m_firstParenthesesRoot;
		private int m_secondParenthesesX;
		private int m_secondParenthesesRoot;

		/// <summary>
		/// Expects three tokens separated by single spaces. For example, "2 (x+3) (-x-1)" gives
		/// multiplier 2, first x sign 1, first root 3, second x sign -1 and second root -1.
		/// </summary>
		public QuadraticSquareFormula (string formula) {
			string[] splitByWhitespace = formula.Split (' ');
			m_multiplier =  int.Parse (splitByWhitespace [0]);
			m_firstParenthesesRoot = ParseParenthesesValue (splitByWhitespace [1]);
			m_firstParenthesesX = ParseParenthesesX (splitByWhitespace [1]);
			m_secondParenthesesRoot = ParseParenthesesValue (splitByWhitespace [2]);
			m_secondParenthesesX = ParseParenthesesX (splitByWhitespace [2]);
		}

		private QuadraticSquareFormula() {}

		public override AbstractQuadraticRepresentation GetDifferentCopy() {
			// Expands m(px+r1)(qx+r2) into a = mpq, b = m(r1q + r2p) and c = m·r1·r2. For
			// 2(x+3)(-x-1) that gives a = -2, b = 2(-3 - 1) = -8 and c = -6.
			int a = m_multiplier * m_firstParenthesesX * m_secondParenthesesX;
			int b = m_multiplier * (m_firstParenthesesRoot * m_secondParenthesesX + m_secondParenthesesRoot * m_firstParenthesesX);
			int c = m_multiplier * (m_firstParenthesesRoot * m_secondParenthesesRoot);
			return new QuadraticFormula (a, b, c);
		}

		public override string GetStringRepresentation () {
			string stringRepresenation = string.Empty;
			// Only a multiplier of -1 is printed, as a leading minus, and only when the first root
			// is nonzero.
			if (m_multiplier == -1 && m_firstParenthesesRoot != 0) {
				stringRepresenation += "-";
			}
			stringRepresenation += CreateParentheses (m_firstParenthesesX, m_firstParenthesesRoot);
			stringRepresenation += CreateParentheses (m_secondParenthesesX, m_secondParenthesesRoot) + " ";
			return stringRepresenation;
		}

		/// <summary>
		/// Keeps the multiplier and passes each sign and root through RandomChangeSign. It calls
		/// itself again whenever the result is equal to this formula under Equals.
		/// </summary>
		public override AbstractQuadraticRepresentation GetFalseCopy () {
			QuadraticSquareFormula falseFormula = new QuadraticSquareFormula ();
			falseFormula.m_multiplier = m_multiplier;
			falseFormula.m_firstParenthesesX = RandomChangeSign (m_firstParenthesesX);
			falseFormula.m_firstParenthesesRoot = RandomChangeSign (m_firstParenthesesRoot);
			falseFormula.m_secondParenthesesX = RandomChangeSign (m_secondParenthesesX);
			falseFormula.m_secondParenthesesRoot = RandomChangeSign (m_secondParenthesesRoot);
			if (this.Equals (falseFormula)) {
				//Dirty, yeah I know
				return GetFalseCopy ();
			}
			return falseFormula;
		}

		public override AbstractQuadraticRepresentation GetFalseCopy (int[] distractors) { 
			QuadraticSquareFormula falseFormula = new QuadraticSquareFormula ();
			falseFormula.m_multiplier = RandomChangeValue (m_multiplier, distractors);
			falseFormula.m_firstParenthesesX = RandomChangeValue (m_firstParenthesesX, distractors);
			falseFormula.m_firstParenthesesRoot = RandomChangeValue (m_firstParenthesesRoot, distractors);
			falseFormula.m_secondParenthesesX = RandomChangeValue (m_secondParenthesesX, distractors);
			falseFormula.m_secondParenthesesRoot = RandomChangeValue (m_secondParenthesesRoot, distractors);
			// When the distractor copy comes out equal, the retry uses the parameterless
			// sign-changing overload, not the distractors.
			if (this.Equals (falseFormula)) {
				//Dirty, yeah I know
				return GetFalseCopy ();
			}
			return falseFormula;
		}

		public bool Equals (QuadraticSquareFormula other) {
			bool case1 = other.m_multiplier == m_multiplier && other.m_firstParenthesesX == m_firstParenthesesX &&
				other.m_firstParenthesesRoot == m_firstParenthesesRoot && other.m_secondParenthesesX == m_secondParenthesesX &&
				other.m_secondParenthesesRoot == m_secondParenthesesRoot;
			bool case2 = other.m_multiplier == m_multiplier && other.m_firstParenthesesX == m_firstParenthesesX &&
				other.m_firstParenthesesRoot == m_secondParenthesesRoot && other.m_secondParenthesesX == m_secondParenthesesX &&
				other.m_secondParenthesesRoot == m_firstParenthesesRoot;
			bool case3 = other.m_multiplier == m_firstParenthesesX && other.m_firstParenthesesX == m_multiplier &&
				other.m_firstParenthesesRoot == m_firstParenthesesRoot && other.m_secondParenthesesX == m_secondParenthesesX &&
				other.m_secondParenthesesRoot == m_secondParenthesesRoot;

			return case1 || case2 || case3;
		}

		public override int GetVertexPosition () {
			float a = m_multiplier * m_firstParenthesesX * m_secondParenthesesX;
			float b = m_multiplier * m_firstParenthesesRoot * m_firstParenthesesX + 
				m_multiplier * m_secondParenthesesRoot * m_secondParenthesesX;
			float c = m_multiplier * m_firstParenthesesRoot * m_secondParenthesesRoot;
			// Returns c - b²/(4a) only when it is a whole number, otherwise 0. For 1(x+3)(x+1): a
			// = 1, b = 4 and c = 3, so d = 3 - 16/4 = -1.
			float d = c - ((b * b) / (4 * a));
			return d == Mathf.Round (d) ? (int) d : 0;
		}

		private string CreateParentheses(int valueX, int valueRoot) {
			// A zero root drops the parentheses and emits only an x term. Otherwise Abs keeps a
			// negative root to a single minus, as in (x-1).
			if (valueRoot == 0) {
				if (m_multiplier != 1) {
					return valueX > 0 ? " -x" : " + x";
				}
				return valueX > 0 ? "x" : "-x";
			}
			string parentheses = "(";
			if (valueX > 0) {
				parentheses += "x";
			} else {
				parentheses += "-x";
			}
			if (valueRoot > 0) {
				parentheses += "+" + valueRoot;
			} else {
				parentheses += "-" + Mathf.Abs(valueRoot);
			}
			parentheses += ")";
			return parentheses;
		}

		private static int ParseParenthesesX (string parentheses) {
			if (parentheses [0] != '(' || parentheses [parentheses.Length - 1] != ')') {
				throw new ArgumentException ("Unknown format for value: " + parentheses);
			}

			// Only a leading minus is checked, so the x term always parses as 1 or -1.
			string parenthesesWithoutSurroundingParentheses = parentheses.Substring (1, parentheses.Length - 2);
			if (parenthesesWithoutSurroundingParentheses [0] == '-') {
				return -1;
			}
			return 1;
		}

		private static int ParseParenthesesValue (string parentheses) {
			if (parentheses [0] != '(' || parentheses [parentheses.Length - 1] != ')') {
				throw new ArgumentException ("Unknown format for value: " + parentheses);
			}

			string parenthesesWithoutSurroundingParentheses = parentheses.Substring (1, parentheses.Length - 2);
			// Takes the text after the x, so "(x+3)" gives int.Parse("+3") = 3. For "(x)" the text
			// after the x is empty, and int.Parse rejects it.
			string valueWithoutX = parenthesesWithoutSurroundingParentheses.Split ('x')[1].Trim ();
			return int.Parse (valueWithoutX);
		}
	}
}
