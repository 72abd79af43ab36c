/*
 * Turns a level button's integer id into a level and opens the play screen with it.
 */
namespace Module032
{
	public class StartScreen : BaseScreen
	{
		#region UI functions
		public void OnLevelButtonClicked(int levelId)
		{
			LevelGenerator.Level level = LevelGenerator.TranslateIntToLevel(levelId);
			GameController.Instance.ShowPlayScreen(level);
		}
		#endregion
	}
}
