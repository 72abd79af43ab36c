/*
 * Start screen whose button handler passes the chosen level id to GameController.ShowPlayScreen.
 */
using UnityEngine;
using Shared021_025;

namespace Module024
{
	public class StartScreen : BaseScreen
	{
		public void OnStartGameButtonClicked(int levelId)
		{
			GameController.Instance.ShowPlayScreen(levelId);
		}
	}
}
