/*
 * Holds one level's number, score and attempt count. The score starts at 0 and is replaced by
 * SetScore; attempts rise by one on each AddAttempt.
 */
using UnityEngine;

namespace Module023 {
    public class LevelScore {

		public  LevelScore(int _levelNumber) {
			levelNumber = _levelNumber;
			levelScore = 0;
			attempts = 0;
		}

		public int levelNumber {
			get; 
			private set; 
		}

		public int levelScore {
			get; 
			private set; 
		}

		public int attempts {
			get; 
			private set; 
		}

		public void AddAttempt() {
			attempts++;
		}

		public void SetScore(int _levelScore) {
			levelScore = _levelScore;
		}

	}
}
