/*
 * Holds a numerator/denominator pair and provides reduction to lowest terms, whole-number checks
 * and float evaluation.
 */
namespace Module032
{
	public class Fraction
	{
		public int enumerator;
		public int denominator;

		public Fraction(int enu, int deno)
		{
			enumerator = enu;
			denominator = deno;
		}

		public static Fraction basedFraction(int enu, int deno)
		{
			// Euclid's algorithm: for 6 and 8 it recurses (8,6), (6,2), (2,0) and returns 2,
			// giving 3/4. It returns 0 only when both inputs are 0, and then the division is
			// skipped.
			int d = GreaterCommonDivider(enu, deno);
			if (d != 0)
			{
				enu /= d;
				deno /= d;
			}
			return new Fraction(enu, deno);
		}

		public bool IsWholeNumber()
		{
			float d = enumerator / (float)denominator;
			return (d % 1) == 0;
		}

		public int GetWholeNumber()
		{
			return enumerator / denominator;
		}

		public float Evaluate()
		{
			return enumerator / (float)denominator;
		}

		private static int GreaterCommonDivider(int a, int b)
		{
			return b == 0 ? a : GreaterCommonDivider(b, a % b);
		}
	}
}
