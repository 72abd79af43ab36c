/*
 * Start menu: opens the learning screen, or selects the level for the given type through
 * LevelManager and then opens the play screen.
 */
using UnityEngine;

namespace Module023 {
	public class StartScreen : BaseScreen {
		
		public void OnLearnModeButtonClicked() {
			GameController.Instance.ShowLearnScreen ();
		}

		public void OnStarButtonClicked(int levelType) {
			LevelManager.Instance.SetCurrentLevel(levelType, false);
			GameController.Instance.ShowPlayScreen ();
		}
	}
}
