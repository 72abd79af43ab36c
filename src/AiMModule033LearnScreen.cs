/*
 * Runs a card-matching exercise on the camera object: eight cards, paired two by two, are first
 * shown in their correct pairs in two columns of four slots. After the help panel is closed, they
 * slide to shuffled side positions, and the player drags them back so every row pairs matching
 * cards. SetCurrentLevel builds slots, signs and rules, and lays the cards out. OKButton starts
 * MussRules, which sets level_started and animates the cards out. Update then handles dragging and
 * checks each frame whether the level is finished. rules_list index, Slot.rule_id and the shared
 * index field tie a card to the slot it sits in.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AiMModule033LearnScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D help_image;
	public GameObject m_table_sprite;
	public GameObject m_good_mark;
	public GameObject m_bad_mark;
	public GameObject good_sound;
	public GameObject bad_sound;
	public GameObject fanfare_sound;
	public GameObject handle_finish_canvas;
	public GameObject help_canvas;
	public GameObject rules;
	public GameObject log_border;
	public GameObject equal;
	public GameObject equivalence;

	/// <summary>
	/// Card currently under the mouse; it is null when nothing is being dragged. The index field
	/// holds its position in rules_list, or -1, and CheckSlotsIndexes reads it.
	/// </summary>
	private GameObject draged;
	private bool level_started = false;
	/// <summary>
	/// Four slots per column; list position 0 is the bottom row and 3 the top.
	/// </summary>
	private List<Slot> slots_left = new List<Slot>();
	private List<Slot> slots_right = new List<Slot>();
	private List<GameObject> signs = new List<GameObject>();
	private int index = -1;
	private List<Rule> rules_list = new List<Rule>();

	private class Slot
	{
		public GameObject game_object;
		/// <summary>
		/// Index into rules_list of the card in this slot, not the card's pair id, or -1 when
		/// empty.
		/// </summary>
		public int rule_id;
	}

	private class Rule
	{
		public GameObject game_object;
		/// <summary>
		/// Pair number from 1 to 4; children 0 and 1 get 1, children 2 and 3 get 2, and so on.
		/// </summary>
		public int id;
		/// <summary>
		/// Shuffled side position a card returns to when dropped outside a slot or mismatched.
		/// </summary>
		public Vector3 startPos;
	}

	private void CreateSlotsForRules()
	{
		CreateSlots (slots_left, 0.35f);
		CreateSlots (slots_right, 0.65f);

		// Signs sit at x 0.5 with y at 0.15, 0.35, 0.55 and 0.75 of screen height, the same rows
		// as the slots. The last, top one is the equivalence sign.
		float y = 0.0f;
		for (int i = 0; i < 4; i++) {
			GameObject sign;
			if (i == 3) {
				sign = (GameObject)Instantiate (equivalence);
			} else {
				sign = (GameObject)Instantiate (equal);
			}
			sign.transform.parent = transform;
			sign.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (0.5f * Screen.width, (y + 0.15f) * Screen.height, 0.0f));
			sign.gameObject.SetActive (true);
			signs.Add (sign);

			y += 0.2f;
		}

	}

	private void CreateRules()
	{
		int id = 0;
		// Takes the first eight children of rules in order. The id rises on every even i, so each
		// consecutive pair of children shares an id.
		for (int i = 0; i < 8; ++i) {
			if (i % 2 == 0) {
				++id;
			}
			Rule rule = new Rule ();
			rule.game_object = rules.transform.GetChild (i).gameObject;
			rule.id = id;
			rules_list.Add (rule);
		}

		SetStartPositions ();

	}

	private void SetStartPositions()
	{
		float y = 0.0f;
		float x = 0.15f;
		List<int> indexes = new List<int>();
		int i = 0;
		// The first four start positions go in the left column at x 0.15 and the next four in the
		// right column at x 0.85, each with rows stepping 0.2 from 0.15.
		while (i < 8) {
			if (i == 4) {
				x = 0.85f;
				y = 0.0f;
			}
			Vector2 new_pos = (Vector2)GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (x * Screen.width, (y + 0.15f) * Screen.height));
			// Redraws until it hits an unused rules_list index, so each card gets exactly one
			// distinct position.
			int index = UnityEngine.Random.Range (0, 8);
			while (indexes.Contains(index)) {
				index = UnityEngine.Random.Range (0, 8);
			}
			indexes.Add (index);
			rules_list [index].startPos = (Vector3)new_pos;
			y += 0.2f;

			++i;
		}
	}

	private void CreateSlots(List<Slot> go_list, float x_pos)
	{
		float y = 0.0f;
		for (int i = 0; i < 4; i++) {
			Slot slot = new Slot ();
			GameObject fill_obj = (GameObject)Instantiate (log_border);
			fill_obj.transform.parent = transform;
			fill_obj.GetComponent<SpriteRenderer>().sortingOrder = 1;
			// Column x and row y are fractions of the screen, turned into world space through this
			// camera.
			Vector3 new_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(x_pos * Screen.width, (y + 0.15f) * Screen.height, 0.0f));
			fill_obj.transform.position = new_pos;
			fill_obj.gameObject.SetActive(true);
			slot.game_object = fill_obj;
			slot.rule_id = -1;
			go_list.Add(slot);
			y += 0.2f;
		}
	}

	private void SetLearnPositions()
	{
		int coefLeft = 3;
		int coefRight = 3;
		// Even-indexed cards fill the left column and odd-indexed cards the right, both from the
		// top row (3) downward. Cards 0 and 1 therefore sit together in the top, equivalence row,
		// and each row shows one matching pair.
		for (int i = 0; i < 8; ++i) {
			if (i % 2 == 0) {
				rules_list [i].game_object.transform.position = slots_left [coefLeft].game_object.transform.position;
				coefLeft--;
			} else {
				rules_list [i].game_object.transform.position = slots_right [coefRight].game_object.transform.position;
				coefRight--;
			}
		}
	}

	private void HandleFinishWindow()
	{
		String text = String.Empty;

		handle_finish_canvas.SetActive(true);
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
		text = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ") + "Learn !\n";
		// Stores the score for this module through the shared user data, with the fixed arguments
		// 1 and 4.
		AiMCore.GetSingleton ().GetUserData ().SetScore (AiMModule033Controller.GetSingleton ().GetModuleId (), 1, 4);
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = text;

	}

	public void FinishButtonContinue()
	{
		// Emptying the slot lists makes Update skip dragging and makes IsLevelFinished return
		// false, so the finish window is no longer reopened every frame.
		slots_left.Clear ();
		slots_right.Clear ();
		handle_finish_canvas.SetActive(false);
		AiMModule033Controller.GetSingleton().ShowStartScreen();
	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
	}

	void OnGUI()
	{
		// No buttons are drawn while the help panel, finish window, options or leaderboard are up.
		if (help_canvas.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			return;


		// Button size and margin are given in dp and converted to pixels, so they keep their
		// physical size across screen densities.
		float fMargin = AiMHelpers.ConvertDpToPx(10.0f);
		float fSize = AiMHelpers.ConvertDpToPx(50.0f);

		Rect optionsButtonRect = new Rect(Screen.width - 0.5f * fMargin - fSize, 0.5f * fMargin, fSize, fSize);
		if (GUI.Button(optionsButtonRect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}

		// This rectangle, second from the right, draws help_image and reopens the help panel.
		Rect backButtonRect = new Rect(Screen.width - 0.5f * fMargin - fSize * 2.0f, 0.5f * fMargin, fSize, fSize);
		if (GUI.Button(backButtonRect, help_image, AiMCore.GetSingleton().m_empty_button_style)) {
			help_canvas.transform.FindChild ("background").gameObject.SetActive (true);
		}

		// This rectangle, top-left, draws m_image_back and returns to the start screen.
		Rect help_button_rect = new Rect(0.5f * fMargin, 0.5f * fMargin, fSize, fSize);
		if (GUI.Button(help_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMModule033Controller.GetSingleton().ShowStartScreen();
		}
	}

	/// <summary>
	/// The shuffle animation only starts while level_started is still false, so closing help later
	/// in play does not restart it.
	/// </summary>
	public void OKButton()
	{
		help_canvas.transform.FindChild ("background").gameObject.SetActive(false);
		if (!level_started)
			StartCoroutine (MussRules ());
	}

	/// <summary>
	/// Sprites are scaled before any copies are instantiated, so slots and signs inherit the scaled
	/// size.
	/// </summary>
	public void SetCurrentLevel()
	{
		ScaleObject (m_table_sprite, new Rect (0.0f, 0.0f, (float)Screen.width, (float)Screen.height));
		m_table_sprite.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);

		ScaleObject (log_border, new Rect(0.0f, 0.0f, Screen.width * 0.2f, Screen.height * 0.17f));
		ScaleObject (equivalence, new Rect(0.0f, 0.0f, Screen.width * 0.05f, Screen.height * 0.1f));
		ScaleObject (equal, new Rect(0.0f, 0.0f, Screen.width * 0.05f, Screen.height * 0.1f));
		foreach (Transform item in rules.transform)
		{
			ScaleObject (item.gameObject, new Rect(0f, 0f, Screen.width * 0.18f, Screen.height * 0.13f), true);
		}
		help_canvas.transform.FindChild ("background").gameObject.SetActive (true);
		level_started = false;

		CreateSlotsForRules ();
		CreateRules ();
		SetLearnPositions ();

		// Calls Update directly, so the help-panel visibility rules hide the freshly built board
		// at once.
		Update ();
	}

	public void Start()
	{
		m_good_mark.SetActive(false);
		m_bad_mark.SetActive(false);
		// The UI panels are scaled against a width of 600 units covering 90% of the screen; on a
		// 1200-pixel screen the scale is 1.8.
		float scale_to_pixels = Screen.width * 0.9f / 600.0f;
		((RectTransform)handle_finish_canvas.transform.FindChild ("background").GetComponent<RectTransform> ()).localScale = new Vector3 (scale_to_pixels, scale_to_pixels, 1);
		((RectTransform)help_canvas.transform.FindChild ("background").GetComponent<RectTransform> ()).localScale = new Vector3 (scale_to_pixels, scale_to_pixels, 1);
		SetCurrentLevel();
	}

	/// <summary>
	/// Sets the sprite's scale so it covers back_rect's pixel size. With aspect set, it fits within
	/// the box while keeping the sprite's proportions.
	/// </summary>
	private void ScaleObject(GameObject go, Rect back_rect, bool aspect = false)
	{
		float width = back_rect.width;
		float heigth = back_rect.height;

		if (aspect) {
			// Fits to width first and falls back to height. For example, in a 180 by 78 pixel box
			// a 2:1 sprite would need 90 pixels of height, so it is clamped to 78 high and 156
			// wide.
			heigth = width * go.GetComponent<SpriteRenderer>().sprite.bounds.size.y / go.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
			if (heigth > back_rect.height) {
				heigth = back_rect.height;
				width = heigth * go.GetComponent<SpriteRenderer>().sprite.bounds.size.x / go.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
			}
		}
	
		// Offsets from the screen centre, so the returned point equals the world-space size only
		// when the camera is centred on the world origin.
		Vector3 new_size = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + width, 0.5f * Screen.height + heigth, 0.0f));
	
		float kx = new_size.x / (go.GetComponent<SpriteRenderer>().sprite.bounds.size.x);
		float ky = new_size.y / (go.GetComponent<SpriteRenderer>().sprite.bounds.size.y);
		go.transform.localScale = new Vector3(kx, ky, 1.0f);
	}

	void Update()
	{
		// While any overlay is shown, the cards, slots and signs are hidden so they neither draw
		// over the panels nor take clicks.
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
			AiMCore.GetSingleton().IsLeaderboardScreenVisible() ||
			handle_finish_canvas.activeSelf ||
		    help_canvas.gameObject.transform.FindChild ("background").gameObject.activeSelf
		)
		{
			help_canvas.transform.FindChild ("background").FindChild ("Text").GetComponent<Text> ().text = AiMTranslator.Translate ("logi_learn_help");
			rules.SetActive (false);
			for (int i = 0; i < slots_left.Count; ++i) {
				slots_left[i].game_object.SetActive (false);
			}
			for (int i = 0; i < slots_right.Count; ++i) {
				slots_right[i].game_object.SetActive (false);
			}

			for (int i = 0; i < signs.Count; ++i) {
				signs[i].SetActive (false);
			}
		} 
		else
		{
			rules.SetActive (true);
			for (int i = 0; i < slots_left.Count; ++i) {
				slots_left[i].game_object.SetActive (true);
			}
			for (int i = 0; i < slots_right.Count; ++i) {
				slots_right[i].game_object.SetActive (true);
			}

			for (int i = 0; i < signs.Count; ++i) {
				signs[i].SetActive (true);
			}
		}

			
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			AiMModule033Controller.GetSingleton().ShowStartScreen();
		}

		m_table_sprite.SetActive(true);
		this.fanfare_sound.GetComponent<AudioSource>().mute = !AiMCore.GetSingleton().IsSoundEnabled();
		// Dragging is ignored until MussRules has shuffled the cards and while no slots exist.
		if (!level_started || slots_left.Count == 0)
			return;
		
		Vector3 click = (Vector3)GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);
		
		if (Input.GetMouseButtonDown (0) && draged == null) {
			// A zero-direction ray only reports the collider under the cursor point; only objects
			// tagged LogRule can be picked up.
			RaycastHit2D hit = Physics2D.Raycast (click, Vector2.zero);
			if (hit.collider != null) {
				if (hit.transform.gameObject.tag == "LogRule") {
					draged = hit.transform.gameObject;
					for (int i = 0; i < 8; ++i) {
						if (draged == rules_list[i].game_object) {
							index = i;
							break;
						}
					}
				}
			}
		}

		if (Input.GetMouseButtonUp (0) && draged != null) {
			bool fill_slot = false;
			for (int i = 0; i < 4; ++i) {
				if (slots_left[i].rule_id == -1 && (slots_left [i].game_object.GetComponent<SpriteRenderer> ().bounds.Intersects (draged.GetComponent<SpriteRenderer> ().bounds))) {
					// The top row, 3, accepts any card, but cards 0 and 1 may only go there. Cards
					// are checked against the left slot first, then the right slot of each row.
					if (i == 3 || (index != 1 && index != 0)) {
					// Clears the slot the card occupied before, so a moved card never stays
					// registered in two places.
					CheckSlotsIndexes ();
					draged.transform.position = slots_left [i].game_object.transform.position;
					slots_left [i].rule_id = index;
					fill_slot = true;
					}
				}else if(slots_right[i].rule_id == -1 && (slots_right [i].game_object.GetComponent<SpriteRenderer> ().bounds.Intersects (draged.GetComponent<SpriteRenderer> ().bounds))) {
					if (i == 3 || (index != 1 && index != 0)) {
					CheckSlotsIndexes ();
					draged.transform.position = slots_right [i].game_object.transform.position;
					slots_right [i].rule_id = index;
					fill_slot = true;
					}
				}
			}
			// A card dropped outside any free slot it may use goes back to its shuffled start
			// position and is removed from any slot.
			if (!fill_slot) {
				draged.transform.position = rules_list [index].startPos;
				CheckSlotsIndexes ();
			}
			// The dragged card draws at sorting order 10 so it stays above the others, then drops
			// back to 5.
			rules_list[index].game_object.GetComponent<SpriteRenderer> ().sortingOrder = 5;
			draged = null;
			index = -1;
		}
		if (draged != null) {
			draged.transform.position = click;
		}
		if (index != -1) {
			rules_list [index].game_object.GetComponent<SpriteRenderer> ().sortingOrder = 10;
		}
		// Runs every frame; a full board with mismatches is partly reset right away.
		if (IsLevelFinished ()) {
			HandleFinishWindow ();
		}
	}

	private void CheckSlotsIndexes()
	{
		for (int i = 0; i < 4; ++i) {
			if (slots_right[i].rule_id == index) {
				slots_right[i].rule_id = -1;
			} else if (slots_left[i].rule_id == index) {
				slots_left[i].rule_id = -1;
			}
		}
	}

	/// <summary>
	/// Returns false while any slot is empty. Once all eight are filled, every row whose two cards
	/// have different pair ids has both cards sent back to their start positions and its slots
	/// emptied. For example, cards 2 and 5 (ids 2 and 3) in one row both return.
	/// </summary>
	private bool IsLevelFinished()
	{
		if (slots_left.Count == 0)
			return false;
		for (int i = 0; i < 4; ++i) {
			if (slots_left [i].rule_id == -1 || slots_right [i].rule_id == -1) {
				return false;
			}
		}

		bool result = true;
		for (int i = 0; i < 4; ++i) {
			if (rules_list [slots_left [i].rule_id].id != rules_list [slots_right [i].rule_id].id) {
				rules_list[slots_left[i].rule_id].game_object.transform.position = rules_list [slots_left [i].rule_id].startPos;
				rules_list[slots_right[i].rule_id].game_object.transform.position = rules_list [slots_right [i].rule_id].startPos;
				slots_left[i].rule_id = -1;
				slots_right[i].rule_id = -1;
				result = false;
			}
		}

		return result;
	}

	private IEnumerator MussRules()
	{
		// The four-second pause gives the player time to see the correct pairs before they
		// scatter.
		yield return new WaitForSeconds (4.0f);
		this.level_started = true;
		List<int> indexes = new List<int> ();
		for (int i = 0; i < 8; ++i) {
			StartCoroutine (MoveObject (rules_list[i].game_object, rules_list[i].startPos));
		}
		indexes.Clear ();
	}
	
	/// <summary>
	/// Moves go toward new_pos in 20 steps of 5% of the starting distance per axis, 0.05 seconds
	/// apart, covering the full distance in about one second.
	/// </summary>
	private IEnumerator MoveObject(GameObject go, Vector2 new_pos)
	{
		float distance_x = Mathf.Abs (new_pos.x - go.transform.position.x);
		float distance_y = Mathf.Abs (new_pos.y - go.transform.position.y);
		Vector2 position = (Vector2)go.transform.position;
		for (int i = 0; i < 20; ++i) {
			// Stops as soon as something else has moved the object since the last step, for
			// example the player grabbing the card mid-flight.
			if ((Vector2)go.transform.position != position)
				yield break;
			if (new_pos.x > position.x) {
				position.x += 0.05f * distance_x;
			} else {
				position.x -= 0.05f * distance_x;
			}
			if (new_pos.y > position.y) {
				position.y += 0.05f * distance_y;
			} else {
				position.y -= 0.05f * distance_y;
			}
			go.transform.position = (Vector3)position;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
}
