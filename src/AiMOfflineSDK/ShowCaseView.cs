using System;
using UnityEngine;
using UnityEngine.UI;

namespace AiMOfflineSDK
{
	/// <summary>
	/// A spotlight over a uGUI element with a text; a tap hides it and runs its action once.
	/// </summary>
	public class ShowCaseView : MonoBehaviour
	{
		private Action m_completeAction;
		private float m_horizontalRadius;

		public static ShowCaseView NewInstance(GameObject prefab, GameObject parent)
		{
			GameObject showCase = Instantiate(prefab);
			showCase.transform.SetParent(parent.transform, false);
			return showCase.GetComponent<ShowCaseView>();
		}

		/// <summary>
		/// Centres the spotlight on the element.
		/// </summary>
		public void SetPosition(GameObject target)
		{
			transform.position = target.transform.position;
		}

		public void SetHorizontalRadius(float radius)
		{
			m_horizontalRadius = radius;
		}

		public void SetText(string key)
		{
			GetComponentInChildren<Text>().text = AiMTranslator.Translate(key);
		}

		public void SetCompleteAction(Action action)
		{
			m_completeAction = action;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		private void Update()
		{
			if (!Input.GetMouseButtonDown(0))
			{
				return;
			}
			Action action = m_completeAction;
			m_completeAction = null;
			Hide();
			if (action != null)
			{
				action();
			}
		}
	}
}
