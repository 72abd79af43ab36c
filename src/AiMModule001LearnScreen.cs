/*
 * Runs a card-matching exercise. Start fits a background sprite into the area under a 60 dp header
 * and builds eight card pairs; in each pair, the decimal card is dragged into the frame beside its
 * Roman card. GenerateCards picks distinct values from the current level's list and a random order
 * for the side slots, then instantiates and initialises the pairs. Update hides or shows the
 * sprites as the options or leaderboard overlay opens and closes. OnGUI draws the header buttons,
 * plus Next or Finish once every card is in place; Next moves to level 2 through SetCurrentLevel,
 * which rebuilds the cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiMModule001LearnScreen : MonoBehaviour {
	public Texture2D m_image_options;
	public Texture2D m_image_back;

	public GameObject m_background_sprite;
	public GameObject m_double_card_prefab;

	/// <summary>
	/// Eight pairs: three columns of 3, 3 and 2 cards, and one row of eight side slots.
	/// </summary>
	const float CARDS_COUNT_G = 8;

	private int m_current_level = 1;
	/// <summary>
	/// Level 1's list holds exactly eight values, so all of them are used and only their order
	/// varies; level 2 draws eight distinct values from its 31.
	/// </summary>
	private readonly int[] c_level1_values = { 1, 5, 10, 50, 100, 500, 1000, 15 };
	private readonly int[] c_level2_values = { 4, 7, 15, 19, 34, 40, 49, 51, 67, 76, 90, 99, 105, 125, 150, 167, 254, 400, 470, 490, 499, 504, 555, 761, 901, 999, 1055, 1400, 1572, 2500, 3241 };


	List<AiMModule001DoubleCard> m_double_cards = new List<AiMModule001DoubleCard>();

	// Use this for initialization
	void Start () {
		GetComponent<Camera> ().backgroundColor = AiMModule001Controller.GetSingleton().m_background_color;

		// Fits the sprite's aspect into the screen height minus 60 dp, narrowing to the width
		// minus 10 dp if it is too wide; e.g. aspect 2 on 1280×720 at 1 px per dp gives 1320 wide,
		// which exceeds 1270, so the size becomes 1270 × 635.
		float aspect = m_background_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.x / m_background_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		
		float height = Screen.height - AiMHelpers.ConvertDpToPx (60);
		float width = aspect * height;
		if (width > Screen.width - AiMHelpers.ConvertDpToPx (10)) {
			width = Screen.width - AiMHelpers.ConvertDpToPx (10);
			height = width / aspect;
		}

		Rect img_rect = new Rect (0.5f * Screen.width - 0.5f * width, 
		                          0.5f * AiMHelpers.ConvertDpToPx (60) + 0.5f * Screen.height - 0.5f * height, 
		                          width, height);

		// The rect's corners are flipped to bottom-origin y and taken to world space; their world
		// height divided by the sprite's height gives the scale, and the centre point gives the
		// position.
		Vector3 p1 = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (img_rect.xMin, Screen.height - img_rect.yMax, 0));
		Vector3 p2 = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (img_rect.xMax, Screen.height - img_rect.yMin, 0));
		Vector3 p3 = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (img_rect.center.x, Screen.height - img_rect.center.y, 0));

		float deltaX = (p2.y - p1.y) / m_background_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		
		m_background_sprite.transform.localScale = new Vector3 (deltaX, deltaX, 1.0f);
		m_background_sprite.transform.position = new Vector3 (p3.x, p3.y, 0.0f);

		GenerateCards ();
	}

	void OnEnable() {

	}

	void OnDisable() {

	}

	// Update is called once per frame
	void Update () {
		if (AiMCore.GetSingleton().IsOptionsScreenVisible()
		    || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			m_background_sprite.SetActive(false);
			// Cards and background are sprites, not GUI, so they must be hidden explicitly while
			// an overlay covers the screen.
			for (int i = 0; i < m_double_cards.Count; i++) {
				m_double_cards[i].gameObject.SetActive(false);
			}
			return;
		}


		if (Input.GetKeyUp(KeyCode.Escape)) {
			AiMModule001Controller.GetSingleton().ShowStartScreen();
		}

		m_background_sprite.SetActive(true);

		for (int i = 0; i < m_double_cards.Count; i++) {
			// Unity's object check skips cards whose objects were destroyed.
			if (m_double_cards[i]) {
				m_double_cards[i].gameObject.SetActive(true);
			}
		}
	}

	void OnGUI() {
		
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() 
		    || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			return;
		}

		float default_border = AiMHelpers.ConvertDpToPx (10);
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
		Rect textRect = new Rect (0.0f, default_border, Screen.width, AiMHelpers.ConvertDpToPx (40));
		string logo_game_name = AiMTranslator.Translate("Assign correct numbers");
		GUI.Label(textRect, logo_game_name, AiMCore.GetSingleton().m_basic_text_style);

		float pref_button_size = AiMHelpers.ConvertDpToPx(50);
		Rect options_button_rect = new Rect(Screen.width - 0.5f * default_border - pref_button_size, 0.5f * default_border, pref_button_size, pref_button_size);
		if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}

		Rect levels_button_rect = new Rect(0.5f * default_border, 0.5f * default_border, pref_button_size, pref_button_size);
		if (GUI.Button(levels_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMModule001Controller.GetSingleton().ShowStartScreen();
		}

		if (IsLevelFinished()) {
			Rect next_button_rect = new Rect(Screen.width - AiMHelpers.ConvertDpToPx(210), Screen.height - AiMHelpers.ConvertDpToPx(60), AiMHelpers.ConvertDpToPx(200), AiMHelpers.ConvertDpToPx(50));
			string text = AiMTranslator.Translate("Next");
			if (m_current_level == 2) {
				text = AiMTranslator.Translate("Finish");
			}
	    	if (GUI.Button(next_button_rect, text, AiMCore.GetSingleton().m_basic_button_style)) {
	    		if (m_current_level == 2) {
					AiMModule001Controller.GetSingleton().ShowStartScreen();
		    	} else {
		    		SetCurrentLevel(2);
		    	}
	    	}
		}
    }
		
	public void SetCurrentLevel(int level_id) {
		m_current_level = level_id;
		// Resets input axes and buttons for one frame before the new cards are built.
		Input.ResetInputAxes();
		GenerateCards ();
	}

	void GenerateCards() {
		for (int i = 0; i < m_double_cards.Count; i++) {
			Destroy(m_double_cards[i].gameObject);
		}
		m_double_cards.Clear ();

		// The card size fits four rows into the height minus 110 dp and eight cards into the width
		// minus 90 dp; e.g. 1280×720 at 1 px per dp gives min(152.5, 148.75) = 148.75.
		float card_size = Mathf.Min ((Screen.height - AiMHelpers.ConvertDpToPx (110)) / 4.0f, (Screen.width - AiMHelpers.ConvertDpToPx (90)) / 8.0f);
		float pref_border = AiMHelpers.ConvertDpToPx (10);

		System.Random rnd = new System.Random ();

		// Gives each card index a distinct random key. Iterating the sorted dictionary visits
		// indices in key order, so the second map gives each index its rank, a random permutation
		// of 0 to 7. E.g. keys 503, 12 and 870 for indices 0, 1 and 2 give ranks 1, 0 and 2.
		SortedDictionary<int, int> random_keys_to_index = new SortedDictionary<int, int> ();
		for (int i = 0; i < CARDS_COUNT_G; i++) {
			int random_key = rnd.Next(1, 100000);
			while (random_keys_to_index.ContainsKey(random_key)) {
				random_key = rnd.Next(1, 100000);
			}
			random_keys_to_index.Add (random_key, i);
		}
		SortedDictionary<int, int> sorted_keys_to_index = new SortedDictionary<int, int> ();
		{
			int index = 0;
			foreach(var item in random_keys_to_index) {
				sorted_keys_to_index.Add(item.Value, index);
				index++;
			}
		}

		List<int> values = new List<int> ();
		for (int i = 0; i < CARDS_COUNT_G; i++) {
			// Draws again until the value is not yet in the list, so the eight values are
			// distinct.
			if (m_current_level == 1) {
				bool exists = false;
				int random_id = 0;
				while (!exists) {
					random_id = rnd.Next(0, c_level1_values.Length);
					exists = true;
					for (int j = 0; j < values.Count; j++) {
						if (values[j] == c_level1_values[random_id]) {
							exists = false;
						}
					}
				}
				values.Add (c_level1_values[random_id]);
			} else if (m_current_level == 2) {
				bool exists = false;
				int random_id = 0;
				while (!exists) {
					random_id = rnd.Next(0, c_level2_values.Length);
					exists = true;
					for (int j = 0; j < values.Count; j++) {
						if (values[j] == c_level2_values[random_id]) {
							exists = false;
						}
					}
				}
				values.Add (c_level2_values[random_id]);
			}
		}

		for (int i = 0; i < CARDS_COUNT_G; i++) {
			// Indices 0–2, 3–5 and 6–7 form the left, middle and right columns; each position is
			// the Roman card's centre, and Init puts the frame to its right.
			float posX = 0.5f * Screen.width - 4 * pref_border - 2.5f * card_size;
			if (i > 2) {
				posX = 0.5f * Screen.width - 0.5f * pref_border - 0.5f * card_size;
			}
			if (i > 5) {
				posX = 0.5f * Screen.width + 3.5f * pref_border + 1.5f * card_size;
			}

			// Within a column, the k-th card's centre is 50 dp + (k+1) borders + (k+0.5) cards
			// from the top.
			float posY = AiMHelpers.ConvertDpToPx(50) + (i + 1) * pref_border + (i + 0.5f) * card_size;
			if (i > 2) {
				posY = AiMHelpers.ConvertDpToPx(50) + (i - 3 + 1) * pref_border + (i - 3 + 0.5f) * card_size;
			}
			if (i > 5) {
				posY = AiMHelpers.ConvertDpToPx(50) + (i - 6 + 1) * pref_border + (i - 6 + 0.5f) * card_size;
			}

			Vector2 sprite_pos = new Vector2(posX, posY);

			// The rank picks the side slot: x = centre − (3.5 − rank)(border + size), so ranks 0
			// to 7 spread evenly around the middle along the bottom edge.
			int row_id = sorted_keys_to_index[i];
			posX = 0.5f * Screen.width - (3.5f - row_id) * pref_border - (3.5f - row_id) * card_size;
			posY = Screen.height - pref_border - 0.5f * card_size;
			Vector2 sprite_side_pos = new Vector2(posX, posY);

			GameObject card = GameObject.Instantiate(m_double_card_prefab);
			int value = values[i];
			card.GetComponent<AiMModule001DoubleCard>().Init(value, GetComponent<Camera>(), card_size, sprite_pos, sprite_side_pos);
			// Setting the parent through transform.parent keeps the world position that Init
			// placed.
			card.transform.parent = transform;

			m_double_cards.Add (card.GetComponent<AiMModule001DoubleCard>());
		}
	}

	/// <summary>
	/// True only when every card is InPlace; an empty list also counts as finished.
	/// </summary>
	bool IsLevelFinished() {
		for (int i = 0; i < m_double_cards.Count; i++) {
			if (m_double_cards[i].GetState() != DoubleCardState.InPlace) {
				return false;
			}
		}
		return true;
	}
}
