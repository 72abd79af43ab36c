/*
 * Shows a horizontal, swipeable carousel of category images and opens the module list for the one
 * tapped. Update turns swipes into a selected index and glides the view center toward that index's
 * slot at a fixed speed. OnGUI places each image relative to the view center, draws the selected
 * one full size and the rest shrunk, and accepts a tap only on the selected image once it is
 * exactly centered. Both methods do nothing while the options overlay is visible.
 */
using UnityEngine;

public class AiMCategoriesScreen : MonoBehaviour
{
	public Texture2D[] m_categories_textures;

	public Texture2D m_image_options;
	
	// ---- ---- ---- ----
	
	private int m_current_item;
	
	private float m_current_view_center;
	
	private float m_item_size;
	
	private float m_gap_between_items;
	
	private float m_swipe_speed = 1500.0f;

	private AiMSwipeDetector m_swipe_detector = new AiMSwipeDetector ();
	
	// ---- ---- ---- ----
	
	void Start ()
	{
		m_current_item = 0;
		
		m_current_view_center = 0.5f * Screen.width;
		
		// Example: a screen 720 px high at 160 dpi gives min(620, 576) = 576 px per item.
		m_item_size = Mathf.Min (Screen.height - (int) AiMHelpers.ConvertDpToPx (100), 0.8f * Screen.height);
		
		m_gap_between_items = (int) AiMHelpers.ConvertDpToPx (30);
	}

	void Update ()
	{
		if (AiMCore.GetSingleton ().IsOptionsScreenVisible ()) {
			return;
		}
		
		m_swipe_detector.Update ();
		
		if (m_swipe_detector.IsSwipeLeft ()) {
			if (m_current_item > 0) {
				m_current_item--;
			}
		}
		
		if (m_swipe_detector.IsSwipeRight ()) {
			if (m_current_item < m_categories_textures.Length - 1) {
				m_current_item++;
			}
		}
		
		float desired_center = 0.5f * Screen.width + m_current_item * (m_item_size + m_gap_between_items);
		
		float x_offset = Time.deltaTime * AiMHelpers.ConvertDpToPx (m_swipe_speed);
		
		// At 160 dpi and 50 fps the center moves about 0.02 * 1500.5 ≈ 30 px per frame. Once it is
		// within 0.6 of a step it snaps exactly onto the target, which the exact-equality tap
		// check in OnGUI relies on.
		if (Mathf.Abs (desired_center - m_current_view_center) > 0.6f * x_offset) {
			m_current_view_center = m_current_view_center + x_offset * Mathf.Sign (desired_center - m_current_view_center);
		} else {
			m_current_view_center = desired_center;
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
		
		GUIStyle app_text_style = AiMCore.GetSingleton ().m_basic_text_style;
		
		app_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (36);
		
		app_text_style.alignment = TextAnchor.MiddleCenter;
		
		Rect text_rect = new Rect (0, margin, Screen.width, AiMHelpers.ConvertDpToPx (50));
		
		GUI.Label (text_rect, AiMTranslator.Translate ("Choose your category"), app_text_style);

		// ---- ---- ----

		for (int i = 0; i < m_categories_textures.Length; i++) {

			// The x is the item's slot offset minus the view center. When the center equals the
			// selected slot, that item's left edge is Screen.width/2 - size/2, so it sits
			// centered.
			Rect image_rect = new Rect (0.5f * Screen.width + i * (m_item_size + m_gap_between_items) - m_current_view_center + 0.5f * Screen.width - 0.5f * m_item_size, 0.5f * (Screen.height - AiMHelpers.ConvertDpToPx (70)) + AiMHelpers.ConvertDpToPx (60) - 0.5f * m_item_size, m_item_size, m_item_size);

			if (i == m_current_item) {
				GUI.DrawTexture (image_rect, m_categories_textures [i], ScaleMode.ScaleToFit);

				// ---- ---- ----

				if (Event.current.type == EventType.Repaint) {
					// mouse or touch input

					if (m_swipe_detector.IsClick ()) {
						// Touch y is flipped because touch coordinates start at the bottom of the
						// screen and GUI coordinates start at the top.
						if (image_rect.Contains (new Vector2 (Input.touches [0].position.x, Screen.height - Input.touches [0].position.y))) {
							// tapped button

							float desired_center = 0.5f * Screen.width + m_current_item * (m_item_size + m_gap_between_items);

							// Taps made during the glide are ignored. Category ids are the texture
							// index plus one, and passing true resets the module list to its first
							// item.
							if (desired_center == m_current_view_center) {
								// centered only
	
								AiMCore.GetSingleton ().ShowChooseModuleScreen (m_current_item + 1, true);
							}
						}
					}
				}

			} else {
				float scale = 0.9f;
	
				// Other items shrink to 90% around the same center, and the label drawn below
				// follows this smaller rect.
				image_rect = new Rect (image_rect.center.x - 0.5f * scale * image_rect.width, image_rect.center.y - 0.5f * scale * image_rect.height, scale * image_rect.width, scale * image_rect.height);
	
				GUI.DrawTexture (image_rect, m_categories_textures [i], ScaleMode.ScaleToFit);
			}

			// ---- ---- ----

			string image_text = GetCategoryName (i + 1);
	
			Rect label_rect = new Rect (image_rect.x, image_rect.yMax - AiMHelpers.ConvertDpToPx (55), image_rect.width, AiMHelpers.ConvertDpToPx (55));
	
			AiMCore.GetSingleton().m_item_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx (42);
			
			AiMCore.GetSingleton().m_item_text_style.contentOffset = new Vector2(20, 10.0f);
			
			GUI.Label (label_rect, image_text, AiMCore.GetSingleton().m_item_text_style);

		}
		
		// ---- ---- ----
	
		float options_size = AiMHelpers.ConvertDpToPx (50);
			
		Rect options_rect = new Rect (Screen.width - 0.5f * margin - options_size, 0.5f * margin, options_size, options_size);
			
		if (GUI.Button (options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}

	}

	// ---- ---- ---- ----
	
	string GetCategoryName (int categoru_id)
	{
		// Maps the 1-based ids passed by OnGUI to translated names; any other id yields an empty
		// label.
		if (categoru_id == 1) {
			return AiMTranslator.Translate ("Numbers");
		} else if (categoru_id == 2) {
			return AiMTranslator.Translate ("Functions");
		} else if (categoru_id == 3) {
			return AiMTranslator.Translate ("Geometry");
		} else if (categoru_id == 4) {
			return AiMTranslator.Translate ("Chance");
		} else if (categoru_id == 5) {
			return AiMTranslator.Translate ("Logic");
		}
		
		return string.Empty;
	}


}
