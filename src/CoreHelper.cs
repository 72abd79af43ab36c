using System.Collections.Generic;

/// <summary>
/// Helpers the 021–025 modules share: whether updates may run, and an in-place shuffle.
/// </summary>
public static class CoreHelper
{
	/// <summary>
	/// Updates run while neither the options nor the leaderboard overlay is open.
	/// </summary>
	public static bool CanPerformUpdateAction()
	{
		return !AiMCore.GetSingleton().IsOptionsScreenVisible() && !AiMCore.GetSingleton().IsLeaderboardScreenVisible();
	}

	/// <summary>
	/// Shuffles the list in place (Fisher–Yates with Unity's random).
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = list[i];
			list[i] = list[j];
			list[j] = value;
		}
	}
}
