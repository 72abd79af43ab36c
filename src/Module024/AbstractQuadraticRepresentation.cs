/*
 * Base for quadratic representations that render as text, make altered "false" copies or a
 * differently formatted copy, and report a vertex value. The two protected helpers give subclasses
 * random value changes.
 */
using System;
using UnityEngine;

namespace Module024
{
	public abstract class AbstractQuadraticRepresentation
	{
		public abstract string GetStringRepresentation();

		public abstract AbstractQuadraticRepresentation GetFalseCopy();
		public abstract AbstractQuadraticRepresentation GetFalseCopy(int[] distractors);
		public abstract AbstractQuadraticRepresentation GetDifferentCopy();

		public abstract int GetVertexPosition ();

		protected int RandomChangeValue(int value, int[] distractors)
		{
			// With integer bounds Range(0, 5) excludes 5, so about one call in five swaps the
			// value for a random distractor. An empty distractor array makes the index out of
			// range.
			if (UnityEngine.Random.Range(0, 5) == 0)
			{
				var result = distractors[UnityEngine.Random.Range(0, distractors.Length)];
				return result;
			}
			return RandomChangeSign(value);

		}


		protected int RandomChangeSign(int value)
		{
			// Flips the sign with a chance of one in three, and a zero value stays zero.
			return UnityEngine.Random.Range(0, 3) == 0 ? value * -1 : value;
		}
	}
}
