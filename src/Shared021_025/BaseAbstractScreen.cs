/*
 * Draws the shared IMGUI header of a module screen: each OnGUI frame it first hands the body to
 * OnMyGUI or OnMyDisabledGUI, then draws the module name across the top and the optional back,
 * settings and info buttons. Subclasses supply the text style changes, the module and whether each
 * icon button appears. Start copies the core's basic text style before the subclass adjusts it.
 * Escape in Update and the back button both lead to OnBackAction. While
 * CoreHelper.CanPerformUpdateAction is false, only the disabled GUI is drawn and no header
 * appears.
 */
using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A screen of the 021–025 family: the module name, the back, settings and info buttons, and
	/// the screen's own GUI, all paused while an overlay is open.
	/// </summary>
	public abstract class BaseAbstractScreen : MonoBehaviour
	{
		/// <summary>
		/// Subclasses clear this to draw OnMyDisabledGUI instead of OnMyGUI; the header below is
		/// drawn either way.
		/// </summary>
		protected bool shouldShowCanvas = true;

		private GUIStyle m_textStyle;

		protected abstract void SetTextStyleAttributes(GUIStyle textStyle);
		protected abstract bool ShouldShowBackButton(out Texture2D icon);
		protected abstract bool ShouldShowSettingsButton(out Texture2D icon);
		protected abstract AiMIModule GetModule();

		protected virtual void Start()
		{
			// The GUIStyle copy constructor keeps SetTextStyleAttributes from changing the core's
			// shared style.
			m_textStyle = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);
			SetTextStyleAttributes(m_textStyle);
		}

		protected virtual void Update()
		{
			if (CoreHelper.CanPerformUpdateAction() && Input.GetKeyUp(KeyCode.Escape))
			{
				OnBackAction();
			}
		}

		protected virtual void OnGUI()
		{
			if (!CoreHelper.CanPerformUpdateAction())
			{
				OnMyDisabledGUI();
				return;
			}
			if (shouldShowCanvas)
			{
				OnMyGUI();
			}
			else
			{
				OnMyDisabledGUI();
			}

			float margin = GetDefaultBorderSize();
			float size = AiMHelpers.ConvertDpToPx(50);
			// m_textStyle is set only in Start, so an OnGUI call before Start skips the title but
			// still draws the buttons.
			if (m_textStyle != null)
			{
				GUI.Label(new Rect(0, 0.5f * margin, Screen.width, size), GetModule().GetModuleName(), m_textStyle);
			}
			Texture2D icon;
			// The && short-circuits, so the button is only created and clicked when the subclass
			// returns true; the same icon variable is then reused for the settings button.
			if (ShouldShowBackButton(out icon) && GUI.Button(new Rect(0.5f * margin, 0.5f * margin, size, size), icon, AiMCore.GetSingleton().m_empty_button_style))
			{
				OnBackAction();
			}
			if (ShouldShowSettingsButton(out icon) && GUI.Button(new Rect(Screen.width - 0.5f * margin - size, 0.5f * margin, size, size), icon, AiMCore.GetSingleton().m_empty_button_style))
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
			}
			// The info button sits one button-width left of the settings slot: with width 1000,
			// margin 10 and size 50, settings spans x 945–995 and info spans 890–940, leaving a 5
			// px gap.
			if (IsInfoButtonVisible() && GUI.Button(new Rect(Screen.width - margin - 2 * size, 0.5f * margin, size, size), "i", AiMCore.GetSingleton().m_basic_button_style))
			{
				ShowInfoScreen();
			}
		}

		protected virtual void OnMyGUI()
		{
		}

		protected virtual void OnMyDisabledGUI()
		{
		}

		/// <summary>
		/// Back goes to the choose-module screen of the module's category.
		/// </summary>
		protected virtual void OnBackAction()
		{
			AiMCore.GetSingleton().ShowChooseModuleScreen(GetModule().GetCategoryId(), false);
		}

		protected virtual bool IsInfoButtonVisible()
		{
			return false;
		}

		public virtual void ShowInfoScreen()
		{
		}

		protected float GetPercentageFromWidth(float percentage)
		{
			return Screen.width * percentage / 100;
		}

		protected float GetPercentageFromHeight(float percentage)
		{
			return Screen.height * percentage / 100;
		}

		/// <summary>
		/// A rect from screen percentages, in GUI coordinates (y down).
		/// </summary>
		protected Rect RectByPercentage(float left, float top, float right, float bottom)
		{
			// Example: (10, 20, 90, 80) on a 1000×500 screen gives x 100, y 100, width 800, height
			// 200.
			return Rect.MinMaxRect(GetPercentageFromWidth(left), GetPercentageFromHeight(top), GetPercentageFromWidth(right), GetPercentageFromHeight(bottom));
		}

		protected float GetDefaultBorderSize()
		{
			return AiMHelpers.ConvertDpToPx(10);
		}
	}
}
