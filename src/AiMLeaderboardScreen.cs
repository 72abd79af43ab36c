/*
 * Overlay that shows a close button and a title naming the module chosen through SetModule. Escape
 * or the close button deactivates only this GameObject, so the screen underneath, which pauses
 * while this overlay is active, resumes.
 */
using UnityEngine;

public class AiMLeaderboardScreen : MonoBehaviour {

	public Texture2D m_image_close;
	
	// ---- ---- ---- ----
	
	private int m_module_id;
	
	// ---- ---- ---- ----
	
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			gameObject.SetActive (false);
		}
	
	}
	
	void OnGUI () {
		
		// ---- ---- ----
	
		float margin = AiMHelpers.ConvertDpToPx (10);
		
		// ---- ---- ----
		
		// button close
		
		float button_size = AiMHelpers.ConvertDpToPx (50);
		
		Rect close_rect = new Rect (Screen.width - 0.5f * margin - button_size, 0.5f * margin, button_size, button_size);
			
		if (GUI.Button (close_rect, m_image_close, AiMCore.GetSingleton().m_empty_button_style)) {
				
			gameObject.SetActive (false);
		}
		
		// ---- ---- ----
		AiMIModule[] allmodules = AiMCore.GetSingleton ().GetAllModules ();
		
		AiMIModule current_module = null; 
		
		// Scans all modules for the stored id. If none matches, only the close button is drawn.
		foreach (AiMIModule module in allmodules) {
			if (module.GetModuleId () == m_module_id) {
				
				current_module = module;
			}
		}
		
		if (current_module != null) {
			
			// text style for the title
			GUIStyle app_text_style = AiMCore.GetSingleton().m_basic_text_style;
			
			app_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (30);

			app_text_style.alignment = TextAnchor.MiddleCenter;
			
			// title
			
			Rect text_rect = new Rect (0, margin, Screen.width, AiMHelpers.ConvertDpToPx (50));
			
			string welcome_text = AiMTranslator.Translate ("Best score for ") + current_module.GetModuleName ();
			
			// m_basic_text_style is the same object as app_text_style, so the size and alignment
			// set above apply here.
			GUI.Label (text_rect, welcome_text, AiMCore.GetSingleton().m_basic_text_style);

		}
		
	}
	
	public void SetModule (int module_id) {
		
		m_module_id = module_id;
		
	}

}
