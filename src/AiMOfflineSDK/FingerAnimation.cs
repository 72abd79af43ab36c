/*
 * Moves a finger object in a straight line from a start point to an end point at a fixed speed,
 * then runs an optional action and destroys itself. Callers make it with NewInstance, call
 * SetStartEnd and optionally SetCompleteAction, then StartAnimation.
 */
using System;
using UnityEngine;

namespace AiMOfflineSDK
{
	/// <summary>
	/// A finger that moves from a start to an end point in the world, runs its action there and
	/// removes itself.
	/// </summary>
	public class FingerAnimation : MonoBehaviour
	{
		private const float SPEED = 2;

		private Vector2 m_start;
		private Vector2 m_end;
		private Action m_completeAction;
		private bool m_running;

		public static FingerAnimation NewInstance(GameObject prefab, GameObject parent)
		{
			GameObject finger = Instantiate(prefab);
			finger.transform.SetParent(parent.transform, false);
			finger.SetActive(true);
			return finger.GetComponent<FingerAnimation>();
		}

		public void SetStartEnd(Vector2 start, Vector2 end)
		{
			m_start = start;
			m_end = end;
		}

		public void SetCompleteAction(Action action)
		{
			m_completeAction = action;
		}

		public void StartAnimation()
		{
			transform.position = m_start;
			m_running = true;
		}

		public void StopAnimation()
		{
			m_running = false;
		}

		private void Update()
		{
			if (!m_running)
			{
				return;
			}
			// MoveTowards never overshoots m_end, so the position lands exactly on it and the
			// equality test below can succeed; a 3-unit path takes 1.5 s at 2 units per second.
			transform.position = Vector2.MoveTowards(transform.position, m_end, SPEED * Time.deltaTime);
			if ((Vector2)transform.position == m_end)
			{
				m_running = false;
				if (m_completeAction != null)
				{
					m_completeAction();
				}
				Destroy(gameObject);
			}
		}
	}
}
