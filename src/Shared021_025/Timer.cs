using System;
using System.Collections;
using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A coroutine body that waits, runs the action, and again while repeat is set; stop it with StopCoroutine.
	/// </summary>
	public static class Timer
	{
		public static IEnumerator Start(float seconds, bool repeat, Action action)
		{
			do
			{
				yield return new WaitForSeconds(seconds);
				action();
			}
			while (repeat);
		}
	}
}
