namespace Shared021_025
{
	/// <summary>
	/// One instance of T, made on first use.
	/// </summary>
	public class SingletonBase<T> where T : class, new()
	{
		private static T m_instance;

		public static T Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new T();
				}
				return m_instance;
			}
		}
	}
}
