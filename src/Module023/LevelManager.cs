/*
 * Keeps the progress of a five-level game as one shared instance. SetCurrentLevel must come first:
 * it clears the round counter and the wrong attempts and gives that level a fresh score.
 * GenerateNextRound then asks that level's generator for each round in turn, and RoundComplete
 * records each round in the score table. IsLevelComplete reads the score's attempts, not the count
 * of rounds generated.
 */
using Shared021_025;

namespace Module023 {
	/// <summary>
	/// The five levels (First…FifthLevelGenerator, zero-based), the rounds of the current one and
	/// the score of each.
	/// </summary>
	public class LevelManager : SingletonBase<LevelManager> {

		public const int ROUNDS_PER_LEVEL = 5;

		public LevelScore[] scoreTable;
		public int wrongAttempts;

		private readonly AbstractLevelGenerator[] m_levels = {
			new FirstLevelGenerator(), new SecondLevelGenerator(), new ThirdLevelGenerator(), new FourthLevelGenerator(), new FifthLevelGenerator()
		};
		private int m_currentLevel;
		private int m_round;

		public LevelManager() {
			scoreTable = new LevelScore[m_levels.Length];
			for (int i = 0; i < m_levels.Length; i++) {
				scoreTable[i] = new LevelScore(i);
			}
		}

		/// <summary>
		/// Starts the level with no rounds and no score.
		/// </summary>
		public void SetCurrentLevel(int level, bool unused) {
			m_currentLevel = level;
			m_round = 0;
			wrongAttempts = 0;
			// A replayed level loses its earlier score here.
			scoreTable[level] = new LevelScore(level);
		}

		public void SetNextLevel() {
			// Call this only after HasNextLevel; from the last level, index 4, it would set level
			// 5, past both arrays.
			SetCurrentLevel(m_currentLevel + 1, false);
		}

		public bool HasNextLevel() {
			return m_currentLevel < m_levels.Length - 1;
		}

		public EquationValues GenerateNextRound() {
			// The first round passes 0, the next 1, and so on.
			EquationValues equation = m_levels[m_currentLevel].Generate(m_round);
			m_round++;
			// Wrong attempts are counted per round, so a new round clears them.
			wrongAttempts = 0;
			return equation;
		}

		/// <summary>
		/// Counts the round; a fill-in round that was right scores one.
		/// </summary>
		public void RoundComplete(bool correct, bool scoredByResult) {
			scoreTable[m_currentLevel].AddAttempt();
			if (correct && scoredByResult) {
				AddScore(1);
			}
		}

		public void AddScore(int score) {
			scoreTable[m_currentLevel].SetScore(scoreTable[m_currentLevel].levelScore + score);
		}

		public bool IsLevelComplete() {
			return scoreTable[m_currentLevel].attempts >= ROUNDS_PER_LEVEL;
		}

		public bool ConstainsTableWithSolustions() {
			return ConstainsTableWithSolustions(m_currentLevel);
		}

		public bool ConstainsTableWithSolustions(int level) {
			return m_levels[level].ContainsTableWithSolutions();
		}

		public bool HasHelperText() {
			return m_levels[m_currentLevel].ShowHelperText();
		}

		public bool HasLevelCountdown(out int countdown) {
			return m_levels[m_currentLevel].HasLevelCountdown(out countdown);
		}
	}
}
