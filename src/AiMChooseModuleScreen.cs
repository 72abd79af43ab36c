/*
 * Shows the modules of one category as a swipeable carousel and launches the module the user taps.
 * AiMCore sets the category through SetCategoryId before activating this screen. OnGUI then walks
 * the core's module list, skips null entries and modules of other categories, and lays out the
 * rest by their running index against the view center, as the categories carousel does. Update
 * turns swipes into a selected index and glides the view toward it. OnGUI, which alone counts the
 * matching modules, pulls the index back into range after drawing. Escape and the back button
 * return to categories, and everything pauses while the options or leaderboard overlay is shown.
 */
using UnityEngine;

public class AiMChooseModuleScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	
	public Texture2D m_image_back;
	
	// ---- ---- ---- ----
	
	private int m_current_item;
	
	private float m_current_view_center;
	
	private float m_item_size;
	
	private float m_gap_between_items;
	
	private float m_swipe_speed = 1500.0f;

	private AiMSwipeDetector m_swipe_detector = new AiMSwipeDetector ();
	
	/// <summary>
	/// Stays at category 1 until SetCategoryId is called.
	/// </summary>
	private int m_category_id = 1 ;
	
	// ---- ---- ---- ----
	
	void Start ()
	{
		m_current_item = 0;
		
		m_current_view_center = 0.5f * Screen.width;
		
		m_item_size = Mathf.Min (Screen.height - (int) AiMHelpers.ConvertDpToPx (125), 0.75f * Screen.height);
		
		m_gap_between_items = (int) AiMHelpers.ConvertDpToPx (30);
	}

	void Update ()
	{
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
			return;
		}
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
			AiMCore.GetSingleton ().ShowCategoriesScreen ();
		}
		
		m_swipe_detector.Update ();

        if (m_swipe_detector.IsSwipeLeft ()) {
			if (m_current_item > 0) {
				m_current_item--;
			}
		}
		
		// The index is not clamped here, because the number of matching modules is only counted in
		// OnGUI; any overshoot is corrected there after the draw loop.
		if (m_swipe_detector.IsSwipeRight ()) {
			m_current_item++;
		}

		float desired_center = 0.5f * Screen.width + m_current_item * (m_item_size + m_gap_between_items);
		
		float x_offset = Time.deltaTime * AiMHelpers.ConvertDpToPx (m_swipe_speed);
		
		if (Mathf.Abs (desired_center - m_current_view_center) > 0.6f * x_offset) {
			m_current_view_center = m_current_view_center + x_offset * Mathf.Sign (desired_center - m_current_view_center);
		} else {
			m_current_view_center = desired_center;
		}

	}
	
	void OnGUI ()
	{
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ()) {
			return;
		}
		
		// ---- ---- ----
		
		float margin = AiMHelpers.ConvertDpToPx (10);
	
		// ---- ---- ----

		GUIStyle app_text_style = AiMCore.GetSingleton ().m_basic_text_style;
		
		app_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (35);
		
		app_text_style.alignment = TextAnchor.UpperCenter;
		
		Rect text_rect = new Rect (0, margin, Screen.width, AiMHelpers.ConvertDpToPx (50));
		
		GUI.Label (text_rect, AiMTranslator.Translate ("Choose your game"), app_text_style);
		
		// ---- ---- ----

		AiMIModule[] all_modules = AiMCore.GetSingleton ().GetAllModules ();

		// current_idx counts only matching modules, so it is the carousel position.
		// current_module_id stays 0 when no module is selected, and ShowLeaderboardScreen ignores
		// that value.
		int current_idx = 0;
		
		int current_module_id = 0;

		for (int i = 0; i < all_modules.Length; i++) {
			
			if (all_modules [i] == null) {
				continue;
			}
			
			if (all_modules [i].GetCategoryId () != m_category_id) {
				continue;
			}
			
			Rect image_rect = new Rect (0.5f * Screen.width + current_idx * (m_item_size + m_gap_between_items) - m_current_view_center + 0.5f * Screen.width - 0.5f * m_item_size, 0.5f * (Screen.height - AiMHelpers.ConvertDpToPx (120)) + AiMHelpers.ConvertDpToPx (60) - 0.5f * m_item_size, m_item_size, m_item_size);
			
			if (current_idx == m_current_item) {
				current_module_id = all_modules [i].GetModuleId ();

				GUI.DrawTexture (image_rect, all_modules [i].GetModuleIcon (), ScaleMode.ScaleToFit);
				
				// ---- ---- ----
				
				if (Event.current.type == EventType.Repaint) {
					// mouse or touch input

					if (m_swipe_detector.IsClick ()) {
						// Touch y is flipped into GUI coordinates. The tap only counts once the
						// view has snapped exactly onto the selected slot.
						if (image_rect.Contains (new Vector2 (Input.touches [0].position.x, Screen.height - Input.touches [0].position.y))) {
							// tapped button

							float desired_center = 0.5f * Screen.width + m_current_item * (m_item_size + m_gap_between_items);

							if (desired_center == m_current_view_center) {
								// centered only
	
								AiMCore.GetSingleton ().ShowModule (current_module_id);
							}
						}
					}
				}

			} else {
				float scale = 0.9f;
	
				image_rect = new Rect (image_rect.center.x - 0.5f * scale * image_rect.width, image_rect.center.y - 0.5f * scale * image_rect.height, scale * image_rect.width, scale * image_rect.height);
	
				GUI.DrawTexture (image_rect, all_modules [i].GetModuleIcon (), ScaleMode.ScaleToFit);
			}

			// ---- ---- ----

			string image_text = all_modules [i].GetModuleName ();
	
			Rect label_rect = new Rect (image_rect.x, image_rect.yMax - AiMHelpers.ConvertDpToPx (40), image_rect.width, AiMHelpers.ConvertDpToPx (40));
	
			AiMCore.GetSingleton().m_item_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (22);
			
			AiMCore.GetSingleton().m_item_text_style.contentOffset = new Vector2(16, -2);

			GUI.Label (label_rect, image_text, AiMCore.GetSingleton().m_item_text_style);
			
			current_idx++;
		}
		
		// After the loop, current_idx holds the match count. For example, with 3 modules and the
		// index swiped to 3, it becomes 2 and the view jumps straight there without gliding. With
		// no matches it becomes -1, which the next check resets to 0.
		if (m_current_item >= current_idx) {
			m_current_item = current_idx - 1;
			m_current_view_center = 0.5f * Screen.width + m_current_item * (m_item_size + m_gap_between_items);
		}
		
		if (m_current_item < 0) {
			m_current_item = 0;
			m_current_view_center = 0.5f * Screen.width;
		}

		// ---- ---- ----

		Rect view_button_rect = new Rect (0.5f * Screen.width - AiMHelpers.ConvertDpToPx (140), Screen.height - margin - AiMHelpers.ConvertDpToPx (45), AiMHelpers.ConvertDpToPx (280), AiMHelpers.ConvertDpToPx (45));
		
		// The leaderboard button is drawn disabled, so its click branch does not run. GUI.enabled
		// is restored afterwards so the buttons that follow stay active.
		GUI.enabled = false;
		
		if (GUI.Button (view_button_rect, AiMTranslator.Translate("View Leaderboard"), AiMCore.GetSingleton().m_basic_button_style)) {
			AiMCore.GetSingleton ().ShowLeaderboardScreen (current_module_id);
		}
		
		GUI.enabled = true;
		
		// ---- ---- ----
	
		float options_size = AiMHelpers.ConvertDpToPx (50);
			
		Rect options_rect = new Rect (Screen.width - 0.5f * margin - options_size, 0.5f * margin, options_size, options_size);
		
		
		if (GUI.Button (options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
		
		// ---- ---- ----
	
		Rect back_rect = new Rect (0.5f * margin, 0.5f * margin, options_size, options_size);
			
		if (GUI.Button (back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowCategoriesScreen();
		}

	}

	/// <summary>
	/// With reset_focus false, the current index and view position are kept, and OnGUI then clamps
	/// them to the new category's module count.
	/// </summary>
	public void SetCategoryId (int category_id, bool reset_focus)
	{
		m_category_id = category_id;
		
		if (reset_focus) {
		
			m_current_item = 0;
		
			m_current_view_center = 0.5f * Screen.width;
			
		}
	}
}
