using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A module of the 021–025 family: its icons and screens, only one of them on at a time.
	/// </summary>
	public abstract class AbstractGameController : MonoBehaviour, AiMIModule
	{
		public Texture2D moduleIcon;
		public Texture2D backIcon;
		public Texture2D settingsIcon;

		public GameObject playScreen;
		[SerializeField]
		protected GameObject chooseGameTypeScreen;
		[SerializeField]
		protected GameObject startScreen;
		[SerializeField]
		protected GameObject endScreen;

		public abstract int GetModuleId();
		public abstract string GetModuleName();
		public abstract Texture2D GetModuleIcon();
		public abstract int GetCategoryId();

		/// <summary>
		/// The first screen a module shows each time it is opened.
		/// </summary>
		protected abstract void PerfomInitialAction();

		protected void OnEnable()
		{
			PerfomInitialAction();
		}

		protected void OnDisable()
		{
			HideAllScreens();
		}

		public virtual void HideAllScreens()
		{
			foreach (GameObject screen in new[] { chooseGameTypeScreen, startScreen, playScreen, endScreen })
			{
				if (screen != null)
				{
					screen.SetActive(false);
				}
			}
		}

		public virtual void ShowPlayScreen()
		{
			Show(playScreen);
		}

		public void ShowStartScreen()
		{
			Show(startScreen);
		}

		public void ShowChooseGameTypeScreen()
		{
			Show(chooseGameTypeScreen);
		}

		public void ShowEndScreen()
		{
			Show(endScreen);
		}

		private void Show(GameObject screen)
		{
			HideAllScreens();
			screen.SetActive(true);
		}
	}
}
