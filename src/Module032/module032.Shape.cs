/*
 * Describes one round's target: the triangle positions that form the shape, the fraction to match,
 * the fraction to draw, and whether an even network is needed. Both checks compare
 * corresponding/draw with positions/countOnEnd, each rounded to two decimals.
 */
using System.Collections.Generic;

namespace Module032
{
	public class Shape
	{
		public List<TrianglePosition> positions = new List<TrianglePosition>();


		public Shape(List<TrianglePosition> _positions, Fraction _corresponding, Fraction _draw, bool _requireEvenNetwork) {
			positions = _positions;
			corresponding = _corresponding;
			draw = _draw;
			requireEvenNetwork = _requireEvenNetwork;
		}

		public bool requireEvenNetwork { get; private set; }

		public Fraction draw { get; private set; }

		public Fraction corresponding { get; private set; }

		public bool IsDrawFractionBigger(int countOnEnd) {
			int count = positions.Count;
			double desired = (double)corresponding.enumerator / corresponding.denominator;
			double enteredValue = (double)draw.enumerator / draw.denominator;
			double desiredRounded = System.Math.Round(desired / enteredValue, 2);
			double actualRounded = System.Math.Round((double)count / countOnEnd, 2);

			return desiredRounded < actualRounded;
		}

		public bool IsPaintedCorrectTriangles(int countOnEnd) {
			int count = positions.Count;
			double desired = (double)corresponding.enumerator / corresponding.denominator;
			double enteredValue = (double)draw.enumerator / draw.denominator;
			// With corresponding 1/2 and draw 1/4, the desired ratio is 2.00. Six positions with
			// countOnEnd 3 also give 2.00, so this returns true; countOnEnd 2 gives 3.00, which
			// the method above reports as bigger.
			double desiredRounded = System.Math.Round(desired / enteredValue, 2);
			double actualRounded = System.Math.Round((double)count / countOnEnd, 2);

			return desiredRounded == actualRounded;
		}
	}
}
