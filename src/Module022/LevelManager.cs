/*
 * Tracks a level's rounds and builds random target equations for it. LevelManager maps button
 * numbers to levels, orders FIRST, SECOND and THIRD, and sums each round's score. It reports
 * completion after seven rounds and passes equation requests to its own SinusGenerator. In its
 * constructor the generator builds lists of candidate values for the parameters a, b, c and d, and
 * groups them into PossibleLevel templates that vary one parameter or two. GenerateLevel picks a
 * template at random, and PossibleLevel.GenerateRandomSinus draws one value per parameter, drawing
 * again whenever every parameter lands on its default.
 */
using System;
using System.Collections.Generic;
using Shared021_025;

namespace Module022
{
	public class LevelManager : SingletonBase<LevelManager>
	{
		/// <summary>
		/// A level ends once this many rounds have been recorded.
		/// </summary>
		private const int ROUNDS_PER_LEVEL = 7;
		/// <summary>
		/// The integer average of the round scores must reach at least this value for the level to
		/// count as passed.
		/// </summary>
		private const int SUCCESS_PERCENTAGE = 65;
		private int m_finishedRounds;
		/// <summary>
		/// Sum of the round scores, not an average; IsLevelDone divides it by m_finishedRounds.
		/// </summary>
		private int m_successInPercentage;

		/// <summary>
		/// Generator owned by this instance, built in the constructor and used by GenerateLevel.
		/// </summary>
		private SinusGenerator m_generator;

		public LevelManager()
		{
			m_generator = new SinusGenerator();
		}

		public LevelMode currentLevelMode { get; private set; }

		public void Reset()
		{
			m_finishedRounds = 0;
			m_successInPercentage = 0;
		}

		/// <summary>
		/// Only FIRST_LEVEL and SECOND_LEVEL have a successor; THIRD_LEVEL and LEARN_LEVEL throw
		/// ArgumentException.
		/// </summary>
		public LevelMode GetNextLevel(LevelMode level)
		{
			switch (level)
			{
				case LevelMode.FIRST_LEVEL:
					return LevelMode.SECOND_LEVEL;

				case LevelMode.SECOND_LEVEL:
					return LevelMode.THIRD_LEVEL;

				default:
					throw new ArgumentException("Try to get next level, but current level is last.");
			}
		}

		/// <summary>
		/// Maps the start screen's level numbers 1 to 3; 0 is not mapped even though LEARN_LEVEL
		/// has that value, so any number outside 1 to 3 throws.
		/// </summary>
		public LevelMode TranslateIntToLevel(int level)
		{
			switch (level)
			{
				case 1:
					return LevelMode.FIRST_LEVEL;

				case 2:
					return LevelMode.SECOND_LEVEL;

				case 3:
					return LevelMode.THIRD_LEVEL;

				default:
					throw new ArgumentException("Level " + level + " is not implemented");
			}
		}

		/// <summary>
		/// Adds one round and its score; PlayScreen calls it once per confirm, before IsLevelDone.
		/// </summary>
		public void RoundDone(int successPercentage)
		{
			m_finishedRounds++;
			m_successInPercentage += successPercentage;
		}

		public bool IsLevelDone(out bool succesfuly, out int levelPercentage)
		{
			// Requires at least one recorded round, since it divides by m_finishedRounds. Integer
			// division applies: seven rounds summing 470 average 67 and pass, while seven rounds
			// summing 450 average 64 and fail.
			levelPercentage = m_successInPercentage / m_finishedRounds;
			if (m_finishedRounds >= ROUNDS_PER_LEVEL)
			{
				succesfuly = levelPercentage >= SUCCESS_PERCENTAGE;
				return true;
			}

			succesfuly = false;
			return false;
		}

		public bool IsFirstRound()
		{
			// True after construction or Reset until the first RoundDone.
			return m_finishedRounds == 0;
		}

		public bool IsLastLevel(LevelMode level)
		{
			// THIRD_LEVEL is the end of the GetNextLevel chain.
			return level == LevelMode.THIRD_LEVEL;
		}

		public SinusEquation GenerateLevel(LevelMode level)
		{
			return m_generator.GenerateLevel(level);
		}

		/// <summary>
		/// FIRST_LEVEL to THIRD_LEVEL have the same numbers that TranslateIntToLevel accepts.
		/// </summary>
		public enum LevelMode
		{
            LEARN_LEVEL = 0,
            FIRST_LEVEL = 1,
			SECOND_LEVEL = 2,
			THIRD_LEVEL = 3,
		}
	}

	public class SinusGenerator : SingletonBase<SinusGenerator>
	{
		/// <summary>
		/// Built at the end of the constructor; each of its four parameters carries a wide grid of
		/// values.
		/// </summary>
		public SinusEquation baseEquation;
		/// <summary>
		/// Templates that each vary a single parameter; GenerateLevel draws from them for both
		/// FIRST_LEVEL and SECOND_LEVEL.
		/// </summary>
		private List<PossibleLevel> m_firstLevels = new List<PossibleLevel>();
        /// <summary>
        /// Templates that each vary two parameters; GenerateLevel draws from them for THIRD_LEVEL.
        /// </summary>
        private List<PossibleLevel> m_secondLevels = new List<PossibleLevel>();

		public SinusGenerator()
		{
            // Both grids are 1.5, 2, 2.5, 3 and 3.5; the end value 4 is excluded because the loop
            // runs only while from < end.
            var values = GenerateFromToByStep(1.5f, 4f, 0.5f);
			var offsets = GenerateFromToByStep(1.5f, 4f, 0.5f);

			// Forty values from -4 to 3.8 in steps of 0.2, including 0.
			var phases = GenerateFromToByStep(-4, 4, 0.2f);

			// Each entry carries numerator and denominator text alongside its float value, and an
			// entry without a denominator counts as a whole number. The second group repeats the
			// first with negated values and the same text.
			var possiblePhases = new List<Fraction>();

			possiblePhases.Add(new Fraction("π", "8", (float)(Math.PI / 8)));
			possiblePhases.Add(new Fraction("π", "6", (float)(Math.PI / 6)));
			possiblePhases.Add(new Fraction("π", "4", (float)(Math.PI / 4)));
			possiblePhases.Add(new Fraction("π", "3", (float)(Math.PI / 3)));
			possiblePhases.Add(new Fraction("π", "2", (float)(Math.PI / 2)));
			possiblePhases.Add(new Fraction("π", (float)(Math.PI)));
			possiblePhases.Add(new Fraction("2π", "3", (float)(2 * Math.PI / 3)));
			possiblePhases.Add(new Fraction("2π", (float)(2 * Math.PI)));
			possiblePhases.Add(new Fraction("3π", "8", (float)(3 * Math.PI / 8)));
			possiblePhases.Add(new Fraction("3π", "4", (float)(3 * Math.PI / 4)));
			possiblePhases.Add(new Fraction("3π", "2", (float)(3 * Math.PI / 2)));
			possiblePhases.Add(new Fraction("3π", (float)(3 * Math.PI)));
            possiblePhases.Add(new Fraction("4π", "6", (float)(4 * Math.PI / 6)));
            possiblePhases.Add(new Fraction("4π", "3", (float)(4 * Math.PI / 3)));

            possiblePhases.Add(new Fraction("π", "8", (float)(-Math.PI / 8)));
            possiblePhases.Add(new Fraction("π", "6", (float)(-Math.PI / 6)));
            possiblePhases.Add(new Fraction("π", "4", (float)(-Math.PI / 4)));
            possiblePhases.Add(new Fraction("π", "3", (float)(-Math.PI / 3)));
            possiblePhases.Add(new Fraction("π", "2", (float)(-Math.PI / 2)));
            possiblePhases.Add(new Fraction("π", (float)(-Math.PI)));
            possiblePhases.Add(new Fraction("2π", "3", (float)(-2 * Math.PI / 3)));
            possiblePhases.Add(new Fraction("2π", (float)(-2 * Math.PI)));
            possiblePhases.Add(new Fraction("3π", "8", (float)(-3 * Math.PI / 8)));
            possiblePhases.Add(new Fraction("3π", "4", (float)(-3 * Math.PI / 4)));
            possiblePhases.Add(new Fraction("3π", "2", (float)(-3 * Math.PI / 2)));
            possiblePhases.Add(new Fraction("3π", (float)(-3 * Math.PI)));
            possiblePhases.Add(new Fraction("4π", "6", (float)(-4 * Math.PI / 6)));
            possiblePhases.Add(new Fraction("4π", "3", (float)(-4 * Math.PI / 3)));

            // Each template starts from PossibleLevel's defaults and replaces only the lists named
            // here, so the other parameters stay fixed at a = 1, b = 1, c = 0, d = 0.
            PossibleLevel level = new PossibleLevel();
            level.a = values;
            m_firstLevels.Add(level);

            level = new PossibleLevel();
            level.b = offsets;
            m_firstLevels.Add(level);

            level = new PossibleLevel();
            level.c = possiblePhases;
            m_firstLevels.Add(level);

            level = new PossibleLevel();
            level.d = phases;
            m_firstLevels.Add(level);

            // The two-parameter templates cover the pairs a-b, a-c, a-d, b-c and b-d, in that
            // order.
            level = new PossibleLevel();
            level.a = values;
            level.b = offsets;
            m_secondLevels.Add(level);

            level = new PossibleLevel();
            level.a = values;
            level.c = possiblePhases;
            m_secondLevels.Add(level);

            level = new PossibleLevel();
            level.a = values;
            level.d = phases;
            m_secondLevels.Add(level);

            level = new PossibleLevel();
            level.b = offsets;
            level.c = possiblePhases;
            m_secondLevels.Add(level);

            level = new PossibleLevel();
            level.b = offsets;
            level.d = phases;
            m_secondLevels.Add(level);

            // Grids for the default equation, each excluding its end value: a from 0 to 4.9 by
            // 0.1, b from 0 to 2.95 by 0.05, c from -1000 to 999.9 by 0.1 and d from -5 to 4.9 by
            // 0.1.
            var a = new ChangableValue("a", 1, GenerateFromToByStep(0, 5, 0.1f).ToArray());
            var b = new ChangableValue("b", 1, GenerateFromToByStep(0, 3, 0.05f).ToArray()); 
            var c = new ChangableValue("c", 0, GenerateFromToByStep(-1000f, 1000, 0.1f).ToArray());
            var d = new ChangableValue("d", 0, GenerateFromToByStep(-5, 5, 0.1f).ToArray());

            baseEquation = new SinusEquation(a, b, c, d);
		}

		/// <summary>
		/// Any mode without a case, LEARN_LEVEL included, throws ArgumentException.
		/// UnityEngine.Random.Range with int arguments excludes its maximum, so each drawn index is
		/// valid.
		/// </summary>
		public SinusEquation GenerateLevel(LevelManager.LevelMode levelMode)
		{
			switch (levelMode)
			{
				case LevelManager.LevelMode.FIRST_LEVEL :
					return m_firstLevels[UnityEngine.Random.Range(0, m_firstLevels.Count)].GenerateRandomSinus();

				case LevelManager.LevelMode.SECOND_LEVEL:
					return m_firstLevels[UnityEngine.Random.Range(0, m_firstLevels.Count)].GenerateRandomSinus();

                case LevelManager.LevelMode.THIRD_LEVEL:
					return m_secondLevels[UnityEngine.Random.Range(0, m_secondLevels.Count)].GenerateRandomSinus();
				default:
					throw new ArgumentException("Not implemented generator for " + levelMode.ToString());
			}
		}

        /// <summary>
        /// Each step rounds the running value to two decimals, which keeps float error from
        /// building up; from 1.5 by 0.5 to 4 gives 1.5, 2, 2.5, 3 and 3.5. Each value becomes a
        /// Fraction with no denominator.
        /// </summary>
        private List<Fraction> GenerateFromToByStep(float from, float end, float step)
		{
            var list = new List<Fraction>();

			for (; from < end; from = UnityEngine.Mathf.Round((from + step) * 100) / 100)
			{
                list.Add(new Fraction(from));
			}

			return list;
		}

		private void AddToList(List<float> list, float[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				list.Add(args[i]);
			}
		}

		private float[] MultipleEach(int multiplier, float[] args)
		{
			float[] result = new float[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				result[i] = args[i] * multiplier;
			}

			return result;
		}
	}

	/// <summary>
	/// The lists are assigned by reference, so several templates share the same List instance from
	/// the generator.
	/// </summary>
	public class PossibleLevel
	{
        public List<Fraction> a;
        public List<Fraction> b;
        public List<Fraction> c;
        public List<Fraction> d;

		public PossibleLevel()
		{
			SetDefaultValues();
		}

		/// <summary>
		/// Each list holds one value, so a parameter left at its default is always drawn as that
		/// value.
		/// </summary>
		public void SetDefaultValues()
		{
            a = new List<Fraction> {new Fraction(1)};
            b = new List<Fraction> {new Fraction(1)};
            c = new List<Fraction> {new Fraction(0)};
            d = new List<Fraction> {new Fraction(0)};
		}

		/// <summary>
		/// If all four draws hit the defaults a = 1, b = 1, c = 0, d = 0, it calls itself again.
		/// For the d-only template d is 0 in one draw out of 40, so about one call in forty
		/// repeats. Templates with an a, b or c list cannot hit all defaults, because those grids
		/// contain neither 1 nor 0.
		/// </summary>
		public SinusEquation GenerateRandomSinus()
		{
            var random = a[UnityEngine.Random.Range(0, a.Count)];
            ChangableValue aCurrent = new ChangableValue("a", random.value, new[] { random });
            random = b[UnityEngine.Random.Range(0, b.Count)];
            ChangableValue bCurrent = new ChangableValue("b", random.value, new[] { random });
            random = c[UnityEngine.Random.Range(0, c.Count)];
            ChangableValue cCurrent = new ChangableValue("c", random.value, new[] { random });
			random = d[UnityEngine.Random.Range(0, d.Count)];
            ChangableValue dCurrent = new ChangableValue("d", random.value, new[] { random });

            if (aCurrent.value == 1 && bCurrent.value == 1 && cCurrent.value == 0 && dCurrent.value == 0)
            {
                return GenerateRandomSinus();
            }

            return new SinusEquation(aCurrent, bCurrent, cCurrent, dCurrent);
		}

		/// <summary>
		/// Counts the parameters whose IsDefault returns true and returns this equation only when
		/// exactly two are default; otherwise it returns the result of GenerateRandomSinus.
		/// </summary>
		public SinusEquation GenerateRandomSinusWithTwoParams()
		{
            var random = a[UnityEngine.Random.Range(0, a.Count)];
            ChangableValue a1 = new ChangableValue("a", random.value, new[] { random });
            random = b[UnityEngine.Random.Range(0, b.Count)];
            ChangableValue b1 = new ChangableValue("b", random.value, new[] { random });
            random = c[UnityEngine.Random.Range(0, c.Count)];
            ChangableValue c1 = new ChangableValue("c", random.value, new[] { random });
            random = d[UnityEngine.Random.Range(0, d.Count)];
            ChangableValue d1 = new ChangableValue("d", random.value, new[] { random });

			int defaultCount = 0;
			defaultCount += a1.IsDefault() ? 1 : 0;
			defaultCount += b1.IsDefault() ? 1 : 0;
			defaultCount += c1.IsDefault() ? 1 : 0;
			defaultCount += d1.IsDefault() ? 1 : 0;

			if (defaultCount != 2)
			{
				return GenerateRandomSinus();
			}

			return new SinusEquation(a1, b1, c1, d1);
		}
	}
}
