using System.Collections.Generic;
using Shared021_025;

namespace Module032
{
	/// <summary>
	/// The current level and the catalogue of shapes: each a row of edge-joined triangles with its
	/// outline, and per level the fractions whose targets are whole and fit the network.
	/// </summary>
	public class LevelGenerator : SingletonBase<LevelGenerator>
	{
		public enum Level
		{
			FIRST, SECOND, THIRD
		}

		private readonly List<ShapeFractionGenerator> m_shapes = new List<ShapeFractionGenerator>();

		public Level currentLevel { get; set; }

		public LevelGenerator()
		{
			m_shapes.Add(new ShapeFractionGenerator(true)
				.AddPosition(3, 2, Side.LEFT, Side.MAIN)
				.AddPosition(4, 2, Side.RIGHT, Side.MAIN)
				.AddFractions(Level.FIRST, new FirstLevelFractions(9, 2))
				.AddFractions(Level.SECOND, new SecondLevelGenerator(9, 2))
				.AddFractions(Level.THIRD, new ThirdLevelGenerator(2, new[] { 1, 2 })));
			m_shapes.Add(new ShapeFractionGenerator(false)
				.AddPosition(3, 1, Side.LEFT, Side.MAIN)
				.AddPosition(4, 1, Side.MAIN)
				.AddPosition(5, 1, Side.RIGHT, Side.MAIN)
				.AddFractions(Level.FIRST, new FirstLevelFractions(9, 3))
				.AddFractions(Level.SECOND, new SecondLevelGenerator(7, 3))
				.AddFractions(Level.THIRD, new ThirdLevelGenerator(2, new[] { 1, 3 })));
			m_shapes.Add(new ShapeFractionGenerator(true)
				.AddPosition(2, 2, Side.LEFT, Side.MAIN)
				.AddPosition(3, 2, Side.MAIN)
				.AddPosition(4, 2, Side.MAIN)
				.AddPosition(5, 2, Side.RIGHT, Side.MAIN)
				.AddFractions(Level.FIRST, new FirstLevelFractions(9, 4))
				.AddFractions(Level.SECOND, new SecondLevelGenerator(9, 4))
				.AddFractions(Level.THIRD, new ThirdLevelGenerator(2, new[] { 1, 2 })));
		}

		/// <summary>
		/// The level buttons send 1–3.
		/// </summary>
		public static Level TranslateIntToLevel(int level)
		{
			return (Level)(level - 1);
		}

		public bool HasNextLevel()
		{
			return currentLevel < Level.THIRD;
		}

		public Level GetNextLevel()
		{
			return currentLevel + 1;
		}

		/// <summary>
		/// A random shape of the catalogue with a random fraction pair of the current level.
		/// </summary>
		public Shape GetLevelData()
		{
			ShapeFractionGenerator generator = m_shapes[UnityEngine.Random.Range(0, m_shapes.Count)];
			Fraction corresponding, draw;
			generator.GetRandomFractions(currentLevel, out corresponding, out draw);
			return new Shape(generator.positions, corresponding, draw, generator.requireEvenTriangleNetwork);
		}
	}

	/// <summary>
	/// The rounds and attempts of a level, and each level's score in percent.
	/// </summary>
	public class LevelManager : SingletonBase<LevelManager>
	{
		public const int ROUNDS_PER_LEVEL = 5;
		public const int ATTEMPTS_PER_ROUND = 2;

		private readonly Dictionary<int, float> m_score = new Dictionary<int, float>();
		private int m_round;
		private int m_attempt;
		private float m_levelPoints;

		public void NewLevel()
		{
			m_round = 0;
			m_attempt = 0;
			m_levelPoints = 0;
		}

		public void NextAttempt()
		{
			m_attempt++;
		}

		public bool HasNextAttempt()
		{
			return m_attempt < ATTEMPTS_PER_ROUND;
		}

		/// <summary>
		/// A round right at once scores 1, after a failure 0.5, and 0 once the solution was shown.
		/// </summary>
		public void SaveScoreForRound()
		{
			m_levelPoints += m_attempt == 0 ? 1 : m_attempt < ATTEMPTS_PER_ROUND ? 0.5f : 0;
		}

		public bool HasNextRound()
		{
			return m_round < ROUNDS_PER_LEVEL - 1;
		}

		public void NextRound()
		{
			m_round++;
			m_attempt = 0;
		}

		/// <summary>
		/// Stores the level's percentage under its number 1–3 and returns it.
		/// </summary>
		public float SaveScoreForLevel()
		{
			float percentage = m_levelPoints / ROUNDS_PER_LEVEL * 100;
			m_score[(int)LevelGenerator.Instance.currentLevel + 1] = percentage;
			return percentage;
		}

		public void ClearCurrentLevelScore()
		{
			m_score.Remove((int)LevelGenerator.Instance.currentLevel + 1);
		}

		public void ClearScore()
		{
			m_score.Clear();
		}

		public Dictionary<int, float> GetScore()
		{
			return m_score;
		}
	}
}
