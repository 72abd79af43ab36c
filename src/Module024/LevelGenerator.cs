using System.Collections.Generic;
using Shared021_025;

namespace Module024
{
	/// <summary>
	/// The active level generators, numbered from 0 (First shown as "Teach", Second, Fourth).
	/// </summary>
	public class LevelGenerator : SingletonBase<LevelGenerator>
	{
		private readonly List<AbstractLevelGenerator> m_levels = new List<AbstractLevelGenerator>();

		public LevelGenerator()
		{
			foreach (AbstractLevelGenerator level in new AbstractLevelGenerator[] { new FirstLevelGenerator(), new SecondLevelGenerator(), new ThirdLevelGenerator(), new FourthLevelGenerator() })
			{
				if (level.IsActive())
				{
					m_levels.Add(level);
				}
			}
		}

		public int LevelCount
		{
			get { return m_levels.Count; }
		}

		public string Hint(int level)
		{
			return m_levels[level].Hint();
		}

		public int Attempts(int level)
		{
			return m_levels[level].Attempts();
		}

		public Level GenerateLevel(int level)
		{
			return m_levels[level].GetRandomLevel();
		}

		/// <summary>
		/// The chart takes part in every level that shows one.
		/// </summary>
		public bool IsChartElementActive(int level)
		{
			return true;
		}
	}

	/// <summary>
	/// The current level and round, and each finished level's score.
	/// </summary>
	public class ScoreManager : SingletonBase<ScoreManager>
	{
		public const int ROUNDS_PER_LEVEL = 5;

		public int currentLevel;
		public int currentRound;
		public int currentLevelScore;

		private readonly Dictionary<int, int> m_scoreTable = new Dictionary<int, int>();

		public void ResetScoreTable()
		{
			m_scoreTable.Clear();
		}

		public bool HasNextRound()
		{
			return currentRound < ROUNDS_PER_LEVEL;
		}

		public bool HasNextLevel()
		{
			return currentLevel < LevelGenerator.Instance.LevelCount - 1;
		}

		public void SaveScore()
		{
			m_scoreTable[currentLevel] = currentLevelScore;
		}

		public Dictionary<int, int> GetScore()
		{
			return m_scoreTable;
		}
	}

	/// <summary>
	/// Random true formulas m (±x±r) (±x±s): m is ±1, the roots whole within ±5 and not both 0.
	/// </summary>
	public class FormulaGenerator : SingletonBase<FormulaGenerator>
	{
		public Formula GetRandomFormula(params Formula[] excluded)
		{
			while (true)
			{
				int m = RandomSign(), firstX = RandomSign(), secondX = RandomSign();
				int firstRoot = UnityEngine.Random.Range(-5, 6), secondRoot = UnityEngine.Random.Range(-5, 6);
				if (firstRoot == 0 && secondRoot == 0)
				{
					continue;
				}
				if (secondRoot == 0)
				{
					// Rendered "(x+3)-x" or "-(x+3) -x" misreads; with the zero root first it reads "x(x+3)" or " -x(x+3)".
					secondRoot = firstRoot;
					firstRoot = 0;
				}
				string text = m + " " + Parentheses(firstX, firstRoot) + " " + Parentheses(secondX, secondRoot);
				Formula formula = new Formula(x => m * (firstX * x + firstRoot) * (secondX * x + secondRoot), text);
				bool taken = false;
				foreach (Formula other in excluded)
				{
					taken |= other.GetRepresentation() == formula.GetRepresentation();
				}
				if (!taken)
				{
					return formula;
				}
			}
		}

		private static int RandomSign()
		{
			return UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
		}

		private static string Parentheses(int x, int root)
		{
			return "(" + (x > 0 ? "x" : "-x") + (root < 0 ? "-" : "+") + System.Math.Abs(root) + ")";
		}
	}
}
