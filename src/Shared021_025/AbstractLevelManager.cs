namespace Shared021_025
{
	/// <summary>
	/// Keeps the level data a module prepares.
	/// </summary>
	public abstract class AbstractLevelManager<T>
	{
		protected T[] m_levels;

		protected void SetLevelData()
		{
			m_levels = PrepareLevelData();
		}

		protected abstract T[] PrepareLevelData();

		protected abstract AiMIModule GetModule();
	}
}
