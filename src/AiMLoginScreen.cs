using UnityEngine;

public class AiMLoginScreen : MonoBehaviour
{
	public Texture2D m_logo_aim;
	
	public Texture2D m_image_options;

	// ---- ---- ---- ----

	private string m_username = string.Empty;
	
	private string m_password = string.Empty;
	
	private bool m_remember = false;

	private Rect m_progress_window_rect;

	// ---- ---- ---- ----

	void Start ()
	{
		m_progress_window_rect = new Rect (0.5f * Screen.width - AiMHelpers.ConvertDpToPx (250), 0.5f * Screen.height - AiMHelpers.ConvertDpToPx (60), AiMHelpers.ConvertDpToPx (500), AiMHelpers.ConvertDpToPx (120));
	}
	
	void Update ()
	{
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible ()) {
			return;
		}

	}
	
	void OnEnable() {
		
		// Reset UI
		
		if (AiMCore.GetSingleton().GetUserData().IsRemembered ()) {
			
			m_username = AiMCore.GetSingleton().GetUserData().GetUsername();
			
			m_remember = AiMCore.GetSingleton().GetUserData().IsRemembered();
			
			m_password = "dummypass";
			
		} else {
			
			m_username = string.Empty;
			
			m_password = string.Empty;
			
			m_remember = false;
		}
		
	}

	void OnGUI ()
	{
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible ()) {
			return;
		}
		
		// ---- ---- ----
	
		float margin = AiMHelpers.ConvertDpToPx (10);
		
		// ---- ---- ----
		
		// logo aim
		
		float logo_width = 0.4f * Screen.width;
	
		float logo_height = m_logo_aim.height * logo_width / m_logo_aim.width;

		Rect logo_rect = new Rect (0.5f * Screen.width - 0.5f * logo_width, margin, logo_width, logo_height);

		GUI.DrawTexture (logo_rect, m_logo_aim, ScaleMode.ScaleToFit);

		// ---- ---- ----
		
		// text field - username
		
		Rect username_rect = new Rect (0.5f * Screen.width - AiMHelpers.ConvertDpToPx (125), logo_height + 3 * margin, AiMHelpers.ConvertDpToPx (250), AiMHelpers.ConvertDpToPx (60));
		
		m_username = GUI.TextField (username_rect, m_username, AiMCore.GetSingleton().m_textfield_style);

		// text field - password
		
		Rect password_rect = new Rect (0.5f * Screen.width - AiMHelpers.ConvertDpToPx (125),  logo_height + 3 * margin + AiMHelpers.ConvertDpToPx (60) + margin, AiMHelpers.ConvertDpToPx (250), AiMHelpers.ConvertDpToPx (60));
		
		m_password = GUI.PasswordField (password_rect, m_password, "*" [0], AiMCore.GetSingleton().m_textfield_style);

		// ---- ---- ----
		
		// checkbox (remember me)
		
		AiMCore.GetSingleton().m_toggle_style.fontSize = (int) AiMHelpers.ConvertDpToPx (22);
		
		AiMCore.GetSingleton().m_toggle_style.contentOffset = new Vector2 (AiMHelpers.ConvertDpToPx (32), 6);
		
		Rect toggle_rect = new Rect (0.5f * Screen.width + AiMHelpers.ConvertDpToPx (140), logo_height + 5 * margin, AiMHelpers.ConvertDpToPx (30), AiMHelpers.ConvertDpToPx (30));

		m_remember = GUI.Toggle (toggle_rect, m_remember, AiMTranslator.Translate ("Remember Me"), AiMCore.GetSingleton ().m_toggle_style);
		
		// ---- ---- ----

		float button_width = Mathf.Min (0.3f * Screen.width, AiMHelpers.ConvertDpToPx (250));
		
		float button_height = AiMHelpers.ConvertDpToPx (60);
	
		// login button

		Rect login_rect = new Rect (0.5f * Screen.width - 1.5f * button_width - margin, Screen.height - 2 * margin - button_height, button_width, button_height);
		
		// not implemented / not tested
		GUI.enabled = false;
		
		if (GUI.Button (login_rect, AiMTranslator.Translate("Login"), AiMCore.GetSingleton().m_basic_button_style)) {
		
			AiMCore.GetSingleton().GetUserData().Login(m_username, AiMHelpers.ComputeSHA1Hash(m_password), m_remember);
		
		}
		
		GUI.enabled = true;
		
		// guest button
		
		Rect guest_rect = new Rect (0.5f * Screen.width - 0.5f * button_width, Screen.height - 2 * margin - button_height, button_width, button_height);
		
		if (GUI.Button (guest_rect, AiMTranslator.Translate("Guest Enter"), AiMCore.GetSingleton().m_basic_button_style)) {

			AiMCore.GetSingleton().GetUserData().Login(string.Empty, string.Empty, false);
		}

		// signin button
		
		Rect signin_rect = new Rect (0.5f * Screen.width + 0.5f * button_width + margin, Screen.height - 2 * margin - button_height, button_width, button_height);
		
		// not implemented
		GUI.enabled = false;
		
		if (GUI.Button (signin_rect, AiMTranslator.Translate("Sign In"), AiMCore.GetSingleton().m_basic_button_style)) {
			#if UNITY_WINRT
			#else
			Application.OpenURL("http://www.learning-portal.example/");
			#endif
		}
		
		GUI.enabled = true;

		// ---- ---- ----
	
		float options_size = AiMHelpers.ConvertDpToPx (50);
			
		Rect options_rect = new Rect (Screen.width - 0.5f * margin - options_size, 0.5f * margin, options_size, options_size);
			
		if (GUI.Button (options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
		
		
		// ---- ---- ----
		
		if (AiMCore.GetSingleton ().GetUserData().IsLogging() || AiMCore.GetSingleton ().GetUserData().GetLoginError().Length > 0) {
			
			m_progress_window_rect = GUI.Window (0, m_progress_window_rect, ProgressWindowProc, string.Empty);
			
		}

	}

	private void ProgressWindowProc(int windowID) {
		
		string text = AiMTranslator.Translate ("Logging in ...");
		
		if (AiMCore.GetSingleton ().GetUserData().GetLoginError().Length > 0) {
			
			text = AiMCore.GetSingleton ().GetUserData().GetLoginError();
		}
		
		AiMCore.GetSingleton().m_item_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (32);
			
		TextAnchor orig_alignment = AiMCore.GetSingleton().m_item_text_style.alignment;
			
		AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.MiddleCenter;
				
		GUI.Label(new Rect(0, 0, m_progress_window_rect.width, m_progress_window_rect.height), text, AiMCore.GetSingleton().m_item_text_style);

		AiMCore.GetSingleton().m_item_text_style.alignment = orig_alignment;
	}

}
