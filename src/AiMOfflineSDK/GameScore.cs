using Shared021_025;

namespace AiMOfflineSDK
{
	/// <summary>
	/// The points of the game being played.
	/// </summary>
	public class GameScore : SingletonBase<GameScore>
	{
		public int pointsScored;
	}
}
