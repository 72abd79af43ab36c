using UnityEngine;

/// <summary>
/// An object that updates only while CoreHelper allows it and is told when that changes.
/// </summary>
public abstract class AbstractController : MonoBehaviour
{
	private bool m_enabled = true;

	protected virtual void Start()
	{
	}

	private void Update()
	{
		bool enabled = CoreHelper.CanPerformUpdateAction();
		if (enabled != m_enabled)
		{
			m_enabled = enabled;
			OnChangeEnableState(enabled);
		}
		if (enabled)
		{
			OnEnabledUpdate();
		}
	}

	protected virtual void OnEnabledUpdate()
	{
	}

	protected virtual void OnChangeEnableState(bool enabled)
	{
	}
}
