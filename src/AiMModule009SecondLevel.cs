/*
 * Runs a round-based card puzzle: five slots laid out as a diagonal staircase hold a geometric
 * sequence first_element × quotient^i, with one slot drawn red and its term hidden and only two
 * other terms shown, while fifteen face-down deck cards carry the hidden value and distractors.
 * StartGame sizes the table, UI and card scales from the screen and calls SetCurrentLevel, which
 * rebuilds slots, sequence and deck in that order. OnGUI flips deck cards up, Update reads which
 * play card is marked selected and passes it to CheckChoosenCard, and the ShowMark and ShowResult
 * coroutines animate the verdict, award points and set is_level_finished. Update then calls
 * HandleFinishWindow, which advances a task counter and builds the next board, or opens the finish
 * window after five tasks or when the timer reaches zero. The shared click flag blocks input while
 * animations run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AiMModule009SecondLevel : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D help_image;
	public GameObject m_table_sprite;
	public GameObject no_card_sign;
	public GameObject m_good_mark;
	public GameObject m_bad_mark;
	public GameObject card_slot_prefab;
	/// <summary>
	/// Single deck-back sprite created in StartGame. It is a struct field, so assignments to
	/// back_of_card.sprite and back_of_card.position change this stored value directly.
	/// </summary>
	CardSlot back_of_card;
	public GameObject card_positive_prefab;
	public GameObject card_negative_prefab;
	public GameObject m_red_card_slot_sprite;
	public GameObject good_sound;
	public GameObject bad_sound;
	public GameObject flip_card_sound;
	public GameObject fanfare_sound;
	public GameObject handle_finish_canvas;
	public GameObject help_canvas;

	/// <summary>
	/// Reference type, so coroutines such as ShowMark and MoveCardUp can move a card taken from a
	/// list and the list sees the change. position is in GUI screen pixels with the origin at the
	/// top left.
	/// </summary>
	class Card
	{
		public GameObject sprite;
		public Vector2 position;
		public int value;
	}

	/// <summary>
	/// Value type: reading one from m_cards_slots yields a copy, but sprite is still the shared
	/// GameObject reference, so SetActive on the copy's sprite reaches the real object.
	/// </summary>
	struct CardSlot
	{
		public GameObject sprite;
		public Vector2 position;
	}

	/// <summary>
	/// Five slots indexed like the sequence; CreateSequence reads their positions by index.
	/// </summary>
	private List <CardSlot> m_cards_slots = new List<CardSlot>();
	/// <summary>
	/// The fifteen deck cards. Index 14 is dealt last and sits on top, and current_play_card_index
	/// counts down through them as they are flipped.
	/// </summary>
	private List <Card> m_play_cards = new List<Card>();
	/// <summary>
	/// The five sequence terms in slot order. After a correct answer ShowMark appends the chosen
	/// play card as a sixth entry, which ShowResult draws over the red slot.
	/// </summary>
	private List <Card> m_cards_in_sequence = new List<Card>();
	/// <summary>
	/// When true, the next SetCurrentLevel call builds a fresh board. StartGame and
	/// HandleFinishWindow set it, and SetCurrentLevel clears it.
	/// </summary>
	bool check_level;
	float card_slot_scale;
	float card_scale;
	/// <summary>
	/// Common ratio and first term, both drawn non-zero in SetCurrentLevel.
	/// </summary>
	int quotient;
	int first_element;
	/// <summary>
	/// Index into m_play_cards of the card Update found marked selected, or -1 for none.
	/// </summary>
	int selected_card;
	/// <summary>
	/// Tries left for the current task. A new board sets it to 3 and each wrong pick takes one; at
	/// 0 Update triggers AutoPlay.
	/// </summary>
	int attempts;
	/// <summary>
	/// Seconds left, starting at 300 and lowered once per second by DecreaseTime.
	/// </summary>
	public int time;
	public GUIStyle text_style;
	/// <summary>
	/// Input gate: ShowMark and ShowResult clear it while they animate, and OnGUI, Update and
	/// DecreaseTime act only while it is true.
	/// </summary>
	bool click;
	/// <summary>
	/// Per-level task counters, shown as "Task n / 5". HandleFinishWindow advances the one that
	/// matches current_level.
	/// </summary>
	public int current_level_game_2;
	public int current_level_game_3;
	/// <summary>
	/// Level id passed to StartGame. The code treats 2 specially and every other value with the
	/// level-3 rules.
	/// </summary>
	int current_level;
	int current_score;
	/// <summary>
	/// Index of the hidden term: 0 on level 2, 1 to 4 otherwise.
	/// </summary>
	int correct_card;
	bool is_level_finished;
	/// <summary>
	/// Index of the next deck card to flip. It is 14 with a full deck and -1 once all fifteen are
	/// face up.
	/// </summary>
	int current_play_card_index;
	/// <summary>
	/// Seconds counted by DecreaseTime since the last flip. At 10 Update starts the BlickCard hint,
	/// which resets it to 0.
	/// </summary>
	int no_click_time;
	
	/// <summary>
	/// GUI-space rectangle of the deck, with y measured from the top and centre at 0.775 of the
	/// width and 0.765 of the height. OnGUI uses it as the click area, and every deck card is
	/// stacked on its centre.
	/// </summary>
	Rect play_card_slot_rect = new Rect(0.65f * Screen.width,  0.6f * Screen.height, 0.25f * Screen.width,  0.33f * Screen.height);

	/// <summary>
	/// Reveals every sequence term once attempts run out. Term i gets sprite order (i+2)*3-2 and
	/// text one above, e.g. term 0 at 4/5 and term 4 at 16/17, each just above its own slot
	/// (3(i+1)) and below the next slot. ShowMark, entered with attempts at 0, hides the mark and
	/// runs ShowResult, and clearing click stops Update from calling this again.
	/// </summary>
	void AutoPlay()
	{
		for (int i = 0; i < m_cards_in_sequence.Count; i++)
		{
			m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 2) * 3 - 2;
			SetCardValue (m_cards_in_sequence[i], m_cards_in_sequence[i].value, (i + 2) * 3 - 1);
		}
		StopCoroutine(ShowMark (true, new Card()));
		StartCoroutine(ShowMark (true, new Card()));
	}

	void CheckChoosenCard()
	{
		// Picks are ignored while the help panel is open.
		if (help_canvas.transform.FindChild ("background").gameObject.activeSelf) {
			return;		
		}
			
		// The answer is the hidden sequence term at the red slot.
		int value = m_cards_in_sequence [correct_card].value;
		if (value == m_play_cards [selected_card].value) {
			
			// On a match the chosen card is kept so ShowMark can slide it into the red slot, and
			// every other deck card is destroyed.
			Card card = m_play_cards [selected_card];
			
			StopCoroutine (ShowMark (true, card));
			StartCoroutine (ShowMark (true, card));
			// DecreaseTime is always started and stopped by its string name, which lets
			// StopCoroutine("DecreaseTime") find the running instance before a fresh one starts.
			StopCoroutine ("DecreaseTime");
			StartCoroutine ("DecreaseTime");
			for (int i = 0; i < m_play_cards.Count; i++) {
				if (i != selected_card) {
					Destroy (m_play_cards [i].sprite);
				}
			}
			m_play_cards.Clear ();
		} else {
			// ShowMark starts before attempts is decremented, so its steps before the first yield
			// see the old count and its animation loop sees the new one. With one attempt left, a
			// wrong pick still plays the full red pulse and ends with click = true; Update then
			// finds attempts at 0 and calls AutoPlay.
			StopCoroutine (ShowMark (false, new Card ()));
			StartCoroutine (ShowMark (false, new Card ()));
			StopCoroutine ("DecreaseTime");
			StartCoroutine ("DecreaseTime");
			selected_card = -1;
			attempts--;
		}
	}

	/// <summary>
	/// Linear search of the deck for a value; SetPlayCards uses it to keep all fifteen values
	/// distinct.
	/// </summary>
	bool CheckPlayCards(int value)
	{
		for (int i = 0; i < m_play_cards.Count; i++)
		{
			if (m_play_cards[i].value == value)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The prefab is chosen by sign, with 0 counting as positive. The card is parented to this
	/// object and scaled by card_scale; value, position and ordering are left to the caller.
	/// </summary>
	Card CreateCard (int value)
	{
		Card card = new Card();

		if (value >= 0) {
			card.sprite = Instantiate (card_positive_prefab);
		}
		else {
			card.sprite = Instantiate (card_negative_prefab);
		}
		
		card.sprite.transform.parent = transform;
		card.sprite.transform.localScale = new Vector3 (card_scale, card_scale, 1.0f);
		return card;
	}

	CardSlot CreateCardSlot (bool red)
	{
		CardSlot card_slot = new CardSlot();
		// The red prefab marks the hidden term's slot.
		if (red) {
			card_slot.sprite = Instantiate (m_red_card_slot_sprite);
		} else {
			card_slot.sprite = Instantiate (card_slot_prefab);
		}
		card_slot.sprite.transform.parent = transform;
		card_slot.sprite.transform.localScale = new Vector3 (card_slot_scale, card_slot_scale, 1.0f);
		return card_slot;
	}

	/// <summary>
	/// Lays the five slots out as a staircase in GUI space. Slot i has rect x 0.1w, y 0.2h +
	/// 0.1i·h, width (0.1 + 0.1i)w and height (h − dp(65))/3, so the centre x runs 0.15w, 0.2w …
	/// 0.35w and each step drops 0.1h.
	/// </summary>
	void CreateCardsSlots()
	{
		float offset_y = 0.0f;
		float offset_x = 0.0f;        
		float height = (Screen.height - AiMHelpers.ConvertDpToPx(45.0f + 20.0f))/3;

		for (int i = 0; i < 5; i++)
		{
			CardSlot card_slot;
            if (i == correct_card) {
                card_slot = CreateCardSlot(true);
            } else {
                card_slot = CreateCardSlot(false);
            }
			Rect card_slot_rect = new Rect (0.1f * Screen.width, Screen.height * 0.2f + offset_y * Screen. height,  (0.1f + offset_x) * Screen.width,  height);

			card_slot.position = new Vector2 (card_slot_rect.center.x, card_slot_rect.center.y);
			// Screen y is flipped because the rect uses GUI coordinates with a top-left origin,
			// while ScreenToWorldPoint expects bottom-left. Every card position in this class is
			// converted the same way.
			card_slot.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint (new Vector3 (card_slot.position.x, Screen.height - card_slot.position.y, 0));
			// Orders 3, 6 … 15 put each slot above the previous slot's card.
			card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 1) * 3;
			offset_y += 0.1f;
			offset_x += 0.1f;
			
			m_cards_slots.Add (card_slot);
		}
	}

	/// <summary>
	/// Chooses which two terms are shown. On level 2 the hidden term is 0 and the shown pair is 2–3
	/// or 3–4, since Random.Range(2, 4) returns 2 or 3. Otherwise index1 and index2 avoid the
	/// hidden term and each other and are not adjacent. Checked case by case over hidden index 1–4
	/// and every index1, a valid index2 always remains, so the loops end.
	/// </summary>
	void CreateSequence()
	{
		int index1;
		int index2;
		if (current_level == 2) {
			index1 = Random.Range (2, 4);
			index2 = index1 + 1;
			correct_card = 0;	
		} else {
			index1 = Random.Range (0, 5);
			while (index1 == correct_card) {
				index1 = Random.Range (0, 5);
			}
			index2 = Random.Range (0, 5);
		
			while (index2 == index1 || index2 == correct_card || index2 - 1 == index1 || index2 + 1 == index1) {
				index2 = Random.Range (0, 5);
			}		
		}
		
		for (int i = 0; i < 5; i++)
		{

			// Term i is first_element × quotient^i; e.g. first 3 and quotient −2 give 3, −6, 12,
			// −24, 48. The largest magnitude is 9 × 5^4 = 5625.
			int value = first_element * (int)Mathf.Pow ((float)quotient, (float)(i));
			Card card = CreateCard (value);
			card.position = m_cards_slots [i].position;
			card.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint (new Vector3 (card.position.x, Screen.height - card.position.y, 0));
			int order = 0;
			// Shown terms get order (i+2)*3-2, one above slot i and below slot i+1. Hidden ones
			// get -3, below all five slots, with their text at -2.
			if (i == index1 || i == index2){
				order = (i + 2) * 3 - 2;
			} else {
				order = -3;
			}
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder = order;	
			SetCardValue (card, value, order + 1);
			card.value = value;
			m_cards_in_sequence.Add (card);
		}	
	}

	/// <summary>
	/// Called by Update when a task ends or time reaches 0. It always sets check_level so the next
	/// SetCurrentLevel builds a new board. It picks the finish-window text, and when a task was
	/// finished it advances that level's counter and starts the next board. For example, 20 points
	/// after task 5 gives the congratulation text with 20/45; 15 gives the failure text naming the
	/// minimum of 18.
	/// </summary>
	void HandleFinishWindow ()
	{
		string text = "";
		check_level = true;
		// The finish window opens when the played level's counter reaches 5. Its Continue button is
		// enabled only with at least 18 of the 45 points (5 tasks × 9).
		bool is_last_level = (current_level == 2 ? current_level_game_2 : current_level_game_3) == 5;
		if (is_last_level && current_score >= 18) {
			handle_finish_canvas.gameObject.transform.FindChild ("background").gameObject.transform.FindChild("Continue")
				.GetComponent<Button>().interactable = true;
			handle_finish_canvas.SetActive (true);
			text = AiMTranslator.Translate ("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ");
			text = text + current_level + " !\n";
			text = text + AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
		} else if (is_last_level && current_score < 18) {
			handle_finish_canvas.SetActive (true);			
			text = AiMTranslator.Translate ("failed_finish_level") + current_level + " !\n";
			text = text + AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
			text += string.Format (AiMTranslator.Translate ("minimum_score"), 18);
		} 
		
		// Running out of time replaces any text set above and opens the window whatever the task
		// counter.
		if (time == 0) {
			handle_finish_canvas.SetActive (true);
			text = AiMTranslator.Translate ("The time is up!") + "\n";
			text = text + AiMTranslator.Translate ("failed_finish_level") + current_level + "!\n";
		} 
		
		handle_finish_canvas.gameObject.transform.FindChild ("background").gameObject.transform.FindChild ("Text").
			GetComponent<Text> ().text = text;

		// The counter advances even when the finish window has just opened, so after the fifth
		// task it reads 6 until Continue or Again resets it to 1.
		if (is_level_finished) {
			if (current_level == 2) {
				current_level_game_2++;
			} else {
				current_level_game_3++;
			}
			is_level_finished = false;
			SetCurrentLevel ();
		}
	}

	/// <summary>
	/// Continue resets both task counters, the timer and attempts. It stores current_score as the
	/// best for (module id, current_level + 1) when it is higher. It then goes from level 2 to
	/// level 3 through ShowPlayScreen, or from any other level to the end screen.
	/// </summary>
	public void FinishButtonContinue ()
	{
		current_level_game_2 = 1;
		current_level_game_3 = 1;
		handle_finish_canvas.gameObject.transform.FindChild ("background").gameObject.transform.FindChild ("Continue")
			.GetComponent<Button>().interactable = false;
		time = 300;
		attempts = 0;
		
		if (AiMCore.GetSingleton ().GetUserData ()
			.GetScore (AiMModule009Controller.GetSingleton ().GetModuleId (), current_level + 1) < current_score) {
			AiMCore.GetSingleton ().GetUserData ()
				.SetScore (AiMModule009Controller.GetSingleton ().GetModuleId (), current_level + 1, current_score);
		}
		current_score = 0;
		if (current_level == 2) {
			current_level++;
			AiMModule009Controller.GetSingleton().ShowPlayScreen (current_level);		
		} else {
			AiMModule009Controller.GetSingleton ().ShowEndScreen ();
		}
		is_level_finished = false;
		handle_finish_canvas.SetActive (false);
	}

	/// <summary>
	/// HandleFinishWindow has already set check_level, so SetCurrentLevel draws a new sequence and
	/// attempts return to 3.
	/// </summary>
	public void FinishButtonAgain()
	{
		current_level_game_2 = 1;
		current_level_game_3 = 1;
		time = 300;
		current_score = 0;
		handle_finish_canvas.gameObject.transform.FindChild ("background").gameObject.transform.FindChild ("Continue")
			.GetComponent<Button>().interactable = false;
		handle_finish_canvas.SetActive (false);
		SetCurrentLevel();
	}
	
	void OnDisable()
	{
		// Stops the timer while the object is disabled; OnEnable restarts it fresh.
		StopCoroutine ("DecreaseTime");
	}

	void OnEnable ()
	{	
		StopCoroutine ("DecreaseTime");
		StartCoroutine ("DecreaseTime");
	}

	/// <summary>
	/// Immediate-mode buttons, drawn only while no help, finish, options or leaderboard screen is
	/// open. With p = dp(10) and s = dp(50), options sits at the top right and back at the top
	/// left, both acting only while click is true. Help sits 2s + p above the bottom left and
	/// always opens the help panel.
	/// </summary>
	void OnGUI ()
	{
		if (help_canvas.transform.FindChild ("background").gameObject.activeSelf ||
			handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() ||
			AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
			return;
		}

		float tempX = AiMHelpers.ConvertDpToPx(10.0f);
		float small_button_size = AiMHelpers.ConvertDpToPx(50.0f);

		Rect options_button_rect = new Rect(Screen.width - 0.5f*tempX - small_button_size, 0.5f*tempX,  small_button_size, small_button_size);
		if (GUI.Button (options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			if(click) {
				AiMCore.GetSingleton().ShowOptionsScreen();
			}
		}

		Rect help_button_rect = new Rect(0.5f*tempX, Screen.height - 1.0f*tempX - 2.0f*small_button_size, small_button_size, small_button_size);
		if (GUI.Button (help_button_rect, help_image, AiMCore.GetSingleton().m_empty_button_style)) {
			help_canvas.transform.FindChild ("background").gameObject.SetActive (true);
		}

		Rect back_button_rect = new Rect(0.5f*tempX,  0.5f*tempX, small_button_size, small_button_size);
		if(GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			if(click) {
				AiMModule009Controller.GetSingleton().ShowStartScreen();
			}
		}

		// The deck responds only while click is true. While cards remain, a click flips the top
		// one. Once all are face up, a click restacks the deck, but only after m_play_cards[0],
		// the last card flipped, has reached the upper slot. Its y is compared after truncating to
		// int, so small float differences from MoveCardUp's 25 steps do not matter unless they
		// cross a whole pixel.
		if (click && GUI.Button (play_card_slot_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style)) {
			if (current_play_card_index >= 0) {
				StopCoroutine (MoveCardUp (m_play_cards [current_play_card_index]));
				StartCoroutine (MoveCardUp (m_play_cards [current_play_card_index]));
			} else {
				Rect card_slot_rect = new Rect(0.65f * Screen.width, 0.3f * Screen.height, 0.25f * Screen.width,  0.33f * Screen.height);
				Vector2 new_slot_pos = new Vector2(card_slot_rect.center.x, card_slot_rect.center.y);
				if ((int)m_play_cards[0].position.y == (int)new_slot_pos.y) {
					current_play_card_index = 14;
					SetOriginalPosition();
				}
			}
		}
	}

	public void OKButton()
	{
		// Closing the panel lets Update, OnGUI and DecreaseTime resume.
		help_canvas.transform.FindChild ("background").gameObject.SetActive (false);
	}

	/// <summary>
	/// Writes the value into both TextMesh children (0 and 1) of the card sprite at the given
	/// order. Callers pass one above the card's own sprite order so the number is drawn over the
	/// card.
	/// </summary>
	private void SetCardValue(Card card, int value, int sortingOrder)
	{
		card.value = value;
		card.sprite.transform.GetChild (0).gameObject.GetComponent<TextMesh> ().text = value.ToString ();
		card.sprite.transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().sortingOrder = sortingOrder;
		card.sprite.transform.GetChild (1).gameObject.GetComponent<TextMesh> ().text = value.ToString ();
		card.sprite.transform.GetChild (1).gameObject.GetComponent<MeshRenderer> ().sortingOrder = sortingOrder;
	}

	/// <summary>
	/// Restacks every deck card on the deck centre with orders 0, 2 … 28 and turns it another 180°
	/// about x. MoveCardUp turned a face-down card (180°) by 177.5°, so this leaves it at 537.5°,
	/// which is 177.5°: nearly face down again.
	/// </summary>
	private void SetOriginalPosition ()
	{
		int i = 0;
		foreach (Card card in m_play_cards) {
			card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
			card.sprite.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (card.position.x, Screen.height - card.position.y, 0));
			card.sprite.GetComponent<SpriteRenderer> ().sortingOrder = 2 * i;
			i++;
			card.sprite.transform.Rotate(new Vector3(1.0f, 0.0f), 180.0f);
		}	
	}

	/// <summary>
	/// Stops the feedback sounds and, when check_level is set, builds a fresh task. The steps must
	/// run in this order: slots first, since CreateSequence reads their positions, then the
	/// sequence, since SetPlayCards reads the hidden term.
	/// </summary>
	public void SetCurrentLevel ()
	{
		bad_sound.GetComponent<AudioSource>().Stop();
		good_sound.GetComponent<AudioSource>().Stop();
		flip_card_sound.GetComponent<AudioSource> ().Stop ();
		if (check_level) {
			attempts = 3;
			click = true;
			check_level = false;
			
			StopCoroutine ("DecreaseTime");
			StartCoroutine ("DecreaseTime");
			
			// Random.Range with ints excludes the upper bound, so quotient is in −5…5 and
			// first_element in −9…9. Both are redrawn until non-zero, so no term is zero.
			quotient = Random.Range (-5, 6);
			while (quotient == 0) {
				quotient = Random.Range (-5, 6);
			}
			
			first_element = Random.Range (-9, 10);
			while (first_element == 0) {
				first_element = Random.Range (-9, 10);
			}
			
			for (int i = 0; i < m_play_cards.Count; i++) {
				Destroy (m_play_cards [i].sprite);
			}

			for (int i = 0; i < m_cards_in_sequence.Count; i++) {
				Destroy (m_cards_in_sequence [i].sprite);
			}
			
			m_play_cards.Clear ();
			m_cards_in_sequence.Clear ();
			selected_card = -1;
			// correct_card must be set before CreateCardsSlots, which colours that slot red.
			if (current_level == 2) {
				correct_card = 0;	
			} else {
				correct_card = Random.Range (1, 5);
			}
			
			for (int i = 0; i < m_cards_slots.Count; i++) {
				Destroy (m_cards_slots [i].sprite);
			}
			
			m_cards_slots.Clear ();
			
			CreateCardsSlots ();
			CreateSequence ();
			SetPlayCards ();
		}
		// Runs one Update pass at once so visibility and HUD text follow the new board without
		// waiting for the next frame.
		Update ();
	}

	/// <summary>
	/// Deals fifteen distinct face-down cards. Position correct_value_index gets the hidden term
	/// unless an earlier distractor already drew it. Distractors are drawn from [−50, 50) on level
	/// 2 and from 50 below to 49 above the hidden term otherwise, and redrawn while they repeat a
	/// dealt value or equal the hidden term's negative. So exactly one card carries the hidden
	/// term, and its negative never appears.
	/// </summary>
	void SetPlayCards ()
	{	
		int correct_value_index = Random.Range (0, 15);
		int value = 0;
		for (int i = 0; i < 15; i++) {
			value = m_cards_in_sequence [correct_card].value;

			if (i != correct_value_index || (i == correct_value_index && CheckPlayCards (value))) {
				if (current_level == 3) {
					value = Random.Range (m_cards_in_sequence [correct_card].value - 50, m_cards_in_sequence [correct_card].value + 50);
				} else {
					value = Random.Range (-50, 50);
				}
			}

			while (CheckPlayCards (value) || value == -1 * m_cards_in_sequence [correct_card].value) {
				// The redraw range is centred on the hidden term on both levels.
				value = Random.Range (m_cards_in_sequence [correct_card].value - 50, m_cards_in_sequence [correct_card].value + 50);
			}

			Card card = CreateCard (value);
			card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
			card.sprite.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (card.position.x, Screen.height - card.position.y, 0));
			// Card i gets order 2i and text 2i+1, so index 14 is on top; the 180° turn about x
			// shows its back.
			card.sprite.GetComponent<SpriteRenderer> ().sortingOrder = 2 * i;
			card.sprite.transform.Rotate(new Vector3(1.0f, 0.0f), 180.0f);
			SetCardValue (card, value, 2 * i + 1);
			card.value = value;

			m_play_cards.Add (card);
		}
		current_play_card_index = 14;
		// back_of_card, at order 70, covers the whole stack. no_card_sign sits below at order 5,
		// and Update shows it only when the deck is empty.
		this.back_of_card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
		this.back_of_card.sprite.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (back_of_card.position.x, Screen.height - back_of_card.position.y, 0));
		back_of_card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 70;
		no_card_sign.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (back_of_card.position.x, Screen.height - back_of_card.position.y, 0));
		no_card_sign.GetComponent<SpriteRenderer>().sortingOrder = 5;
	}

	/// <summary>
	/// Entry point for a level. It resets flags and timer and scales the finish and help panels to
	/// the screen width; on a 1200-pixel width they scale by 1200 × 0.9 / 600 = 1.8. It then sizes
	/// slots, cards and the table, creates the deck back and builds the first board.
	/// </summary>
	public void StartGame (int level_id)
	{
		current_level = level_id;
		is_level_finished = false;
		check_level = true;
		m_red_card_slot_sprite.SetActive (false);
		m_good_mark.SetActive (false);
		m_bad_mark.SetActive (false);
		time = 300;

		float scale = Screen.width * 0.9f / 600.0f;
		(handle_finish_canvas.transform.FindChild ("background").GetComponent<RectTransform> ()).localScale = new Vector3 (scale, scale, 1.0f);
		(help_canvas.transform.FindChild ("background").GetComponent<RectTransform> ()).localScale = new Vector3 (scale, scale, 1.0f);
		float scale1 = Screen.width * 0.9f / 500.0f;
		(help_canvas.transform.FindChild ("ScoreText").GetComponent<RectTransform> ()).localScale = new Vector3 (scale1, scale1, 1.0f);
		float scale2 = Screen.width * 0.5f / 250.0f;
		(help_canvas.transform.FindChild ("AttemptsText").GetComponent<RectTransform> ()).localScale = new Vector3 (scale2, scale2, 1.0f);
		(help_canvas.transform.FindChild ("FirstElement").GetComponent<RectTransform> ()).localScale = new Vector3((Screen.width*0.8f)/600.0f, (Screen.height*0.5f)/200.0f, 1f);
		(help_canvas.transform.FindChild ("FingerImage").GetComponent<RectTransform>()).localScale = new Vector3((Screen.width*0.8f)/600.0f, (Screen.height*0.5f)/200.0f, 1f);
		m_table_sprite.transform.GetChild (1).gameObject.SetActive (false);
		m_table_sprite.transform.GetChild (1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

		// Slot and card scales divide the world y of a point offset pixels above mid-screen by the
		// red slot sprite's height. Cards use an offset smaller by 2% of the screen height, so
		// they come out slightly smaller than slots.
		float offset_card_slot = (Screen.height - AiMHelpers.ConvertDpToPx(85.0f))/3;
		Vector3 world_card_slot_size = GetComponent<Camera> ().ScreenToWorldPoint (new  Vector3 (0, 0.5f * Screen.height + offset_card_slot, 0));
		card_slot_scale = world_card_slot_size.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		float offset_card = (Screen.height - AiMHelpers.ConvertDpToPx(85.0f))/3 - (0.02f * Screen.height);
		
		Vector3 world_card_size = GetComponent<Camera> ().ScreenToWorldPoint (new  Vector3 (0, 0.5f * Screen.height + offset_card, 0));
		card_scale = world_card_size.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		
		float img_ar = m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.x / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		
		float sh = Screen.height;
		float ww = img_ar * sh;
		
		if (ww < Screen.width) {
			ww = Screen.width;
			sh = ww / img_ar;
		}
		
		Rect bgsz = new Rect (0.0f, 0.0f, Screen.width, Screen.height);
		// Each table axis is scaled to the world point one full screen width and height beyond the
		// screen centre, divided by the sprite's size on that axis.
		Vector3 table_size = GetComponent<Camera> ().ScreenToWorldPoint (new  Vector3 (0.5f * Screen.width + bgsz.width, Screen.height*0.5f + bgsz.height, 0));
		float ms = table_size.x / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		float ms2 = table_size.y / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;

		m_table_sprite.transform.localScale = new Vector3(ms, ms2, 1f);
		m_table_sprite.transform.position = new Vector3 (0f , 0f, 0f);
		
		back_of_card.sprite = Instantiate (card_slot_prefab);				
		back_of_card.sprite.transform.parent = transform;
		back_of_card.sprite.transform.localScale = new Vector3 (card_slot_scale, card_slot_scale, 1.0f);
		SetCurrentLevel ();
	}

	/// <summary>
	/// While any overlay is open, refreshes the translated panel texts, hides all board sprites and
	/// HUD texts, and stops. Otherwise it refreshes the HUD, reads the player's selection, ends the
	/// task when needed, and passes control to CheckChoosenCard or AutoPlay.
	/// </summary>
	void Update ()
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()
			|| handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild ("background").gameObject.activeSelf) {
			string help_text = AiMTranslator.Translate ("choose_correct_card_2") + "\n";
			help_text = help_text + string.Format (AiMTranslator.Translate ("minimum_score"), 18) + "\n";
			help_text = help_text + AiMTranslator.Translate("3_attempts_card") + "\n";
			help_canvas.transform.FindChild ("background").FindChild ("Text").GetComponent<Text> ().text = help_text;
			handle_finish_canvas.transform.FindChild ("background").FindChild ("Continue").FindChild ("Text").GetComponent<Text> ().text = AiMTranslator.Translate ("Continue");
			handle_finish_canvas.transform.FindChild ("background").FindChild ("Again").FindChild ("Text").GetComponent<Text> ().text = AiMTranslator.Translate ("Again");
			back_of_card.sprite.SetActive (false);
			for (int i = 0; i < m_cards_slots.Count; i++) {
				CardSlot slot = m_cards_slots[i];
				slot.sprite.SetActive (false);		
			}
			for (int i = 0; i < m_play_cards.Count; i++) {				
				m_play_cards [i].sprite.SetActive (false);		
			}
			for (int i = 0; i < m_cards_in_sequence.Count; i++) {
				m_cards_in_sequence [i].sprite.SetActive (false);		
			}
			help_canvas.transform.FindChild ("AttemptsText").gameObject.SetActive(false);
			help_canvas.transform.FindChild ("ScoreText").gameObject.SetActive(false);
			help_canvas.transform.FindChild ("FirstElement").gameObject.SetActive(false);
			return;
		}
		help_canvas.transform.FindChild ("AttemptsText").gameObject.SetActive(true);
		help_canvas.transform.FindChild ("ScoreText").gameObject.SetActive(true);
		help_canvas.transform.FindChild ("FirstElement").gameObject.SetActive(true);
		if (Input.GetKeyUp (KeyCode.Escape)) {
			AiMModule009Controller.GetSingleton().ShowStartScreen();
		}
		
		m_table_sprite.SetActive (true);
		// The fanfare is unmuted only with sound on, time left and more than 18 points.
		if (AiMCore.GetSingleton().IsSoundEnabled() && current_score > 18 && time > 0) {
			fanfare_sound.GetComponent<AudioSource> ().mute = false;
		} else {
			fanfare_sound.GetComponent<AudioSource> ().mute = true;
		}

		help_canvas.transform.FindChild ("FirstElement").GetComponent<Text>().text = AiMTranslator.Translate("1st_elem");
		// no_click_time rises only while DecreaseTime ticks. Reaching exactly 10 starts the hint,
		// which sets it back to 0 at once, so the hint starts once per 10 idle seconds.
		if (no_click_time == 10) {
			StopCoroutine (BlickCard ());
			StartCoroutine (BlickCard ());
		}

		string text = AiMTranslator.Translate ("Task") + " ";
		if (current_level == 2) {
			text = text + current_level_game_2 + " / 5";
		} else {
			text = text + current_level_game_3 + " / 5";
		}
		// For example, time 125 shows as 2:05; {0:00} pads the seconds to two digits.
		text = text + "  -  " + AiMTranslator.Translate("Time: ") + (time / 60).ToString () + ":" + string.Format ("{0:00}", time % 60);
		text = text + "  -  " + AiMTranslator.Translate("Score") + " : " + current_score + "\n";
		help_canvas.transform.FindChild ("ScoreText").GetComponent<Text> ().text = text;
		if (attempts == 0) {
			help_canvas.transform.FindChild ("AttemptsText").gameObject.SetActive (false);
		} else if (attempts == 1) {
			help_canvas.transform.FindChild ("AttemptsText").GetComponent<Text> ().text = AiMTranslator.Translate ("Remaining1");
		} else {
			help_canvas.transform.FindChild ("AttemptsText").GetComponent<Text> ().text = string.Format(AiMTranslator.Translate("Remaining2"), attempts);
		}

		if (current_play_card_index >= 0) {
			back_of_card.sprite.SetActive (true);
			no_card_sign.SetActive(false);
		} else {
			back_of_card.sprite.SetActive (false);
			no_card_sign.SetActive(true);
		}
		
		for (int i = 0; i < m_cards_slots.Count; i++) {
			m_cards_slots [i].sprite.SetActive (true);		
		}

		for (int i = 0; i < m_cards_in_sequence.Count; i++) {
			m_cards_in_sequence [i].sprite.SetActive (true);
		}
		
		for (int i = 0; i < m_play_cards.Count; i++) {
			// A play card counts as selected when its GUIText reads "selected", and the last such
			// index wins. Every card is reset to "not selected", so each mark is read once.
			if (m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected") {
				selected_card = i;
			}
			m_play_cards [i].sprite.GetComponent<GUIText>().text = "not selected";
			m_play_cards [i].sprite.SetActive (true);
		}

		// This runs on every frame while time is 0, but once the finish canvas is active the
		// overlay branch above returns first.
		if (is_level_finished || time == 0) {
			StopCoroutine ("DecreaseTime");
			HandleFinishWindow ();	
		}
		if (is_level_finished) {
			return;
		}

		if (is_level_finished == false && attempts > 0) {
			if (selected_card != -1 && click) {
				CheckChoosenCard ();
			}
		} else {
			StopCoroutine ("DecreaseTime");
			if (attempts == 0 ) {
				if (click) {
					AutoPlay ();
				}
			} else {
				for (int i = 0; i < m_play_cards.Count; i++) {
					m_play_cards [i].sprite.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Animates the verdict over 25 steps of 0.05 s with click cleared. On a correct pick it moves
	/// the card to the red slot's layer and plays the good sound. On each step it adds a point,
	/// slides the card 4% of its start distance so it lands on the slot after 25 steps, and pulses
	/// the score text. On a wrong pick it plays the bad sound and pulses the attempts text red.
	/// </summary>
	IEnumerator ShowMark (bool good, Card card)
	{
		click = false;
		float distance_x = 0;
		float distance_y = 0;
		Vector3 red_slot_pos = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject mark = m_good_mark;
		if (!good) {
			mark = m_bad_mark;
			if (AiMCore.GetSingleton().IsSoundEnabled())
			{
				bad_sound.GetComponent<AudioSource> ().Play ();
			}
		}
		else if (attempts > 0){
			if (AiMCore.GetSingleton().IsSoundEnabled() && attempts > 0)
			{
				good_sound.GetComponent<AudioSource> ().Play ();
			}

			red_slot_pos = m_cards_slots [correct_card].position;
			int order = (correct_card + 2) * 3 - 2;
			distance_x = Mathf.Abs (red_slot_pos.x - card.position.x);
			distance_y = Mathf.Abs (red_slot_pos.y - card.position.y);
			card.sprite.GetComponent<SpriteRenderer> ().sortingOrder = order;
			card.sprite.transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().sortingOrder = order + 1;
			card.sprite.transform.GetChild (1).gameObject.GetComponent<MeshRenderer> ().sortingOrder = order + 1;
		}
		mark.SetActive (true);

		
		// With attempts at 0 this is reached only from AutoPlay. The mark is hidden at once and
		// ShowResult reveals the answer; click stays false until ShowResult sets it.
		if (attempts == 0) {
			mark.SetActive (false);
			StopCoroutine (ShowResult ());
			StartCoroutine (ShowResult ());	
			yield break;
		}
		// A correct pick earns 9, 6 or 3 points with 3, 2 or 1 attempts left. Steps 0, 3 … 24 give
		// nine chances to add one point, enough for the largest award.
		int new_score = current_score + (9 - (3 - attempts) * 3);
		mark.GetComponent<SpriteRenderer> ().sortingOrder = 100;
		
		Vector3 score_text_scale = help_canvas.transform.FindChild ("ScoreText").GetComponent<RectTransform>().localScale;
		Vector3 attempts_text_scale = help_canvas.transform.FindChild ("AttemptsText").GetComponent<RectTransform>().localScale;
		
		Vector3 original_score_text_scale = score_text_scale;
		Vector3 original_attempts_text_scale = attempts_text_scale;

		// The scale delta starts negative and flips at steps 0, 5, 10, 15 and 20, so the text
		// grows for five steps and shrinks for five; the stored originals restore it afterward.
		// The colour turns yellow or red at steps 0, 10 and 20 and white at 5 and 15.
		float score_diff = -score_text_scale.x / 25.0f;
		float attempts_diff = - attempts_text_scale.x / 25.0f;
	
		Color color = Color.white;

		for (int i = 0; i < 25; i++ ) {
			if (good && attempts > 0) {	
				if (i % 3 == 0 && current_score < new_score) {
					current_score++;
				}
				if (i %5 == 0 && i % 2 == 0) {
					color = Color.yellow;
				}
				if (i %5 == 0 && i % 2 == 1) {
					color = Color.white;
				}
				if (i %5 == 0) {
					score_diff = -1.0f * score_diff;
				}
				
				help_canvas.transform.FindChild ("ScoreText").GetComponent<Text> ().color = color;
				help_canvas.transform.FindChild ("ScoreText").GetComponent<RectTransform>().localScale = new Vector3 (score_text_scale.x, score_text_scale.y, score_text_scale.z);
				score_text_scale = new Vector3 (score_text_scale.x + score_diff, score_text_scale.y + score_diff, score_text_scale.z + score_diff);
				if (red_slot_pos.x > card.position.x) {
					card.position.x += 0.04f * distance_x;
				} else {
					card.position.x -= 0.04f * distance_x;
				}
				if (red_slot_pos.y > card.position.y) {
					card.position.y += 0.04f * distance_y;
				} else {
					card.position.y -= 0.04f * distance_y;
				}
				card.sprite.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (card.position.x, Screen.height - card.position.y, 0));
			} else {
				if (i %5 == 0 && i % 2 == 0) {
					color = Color.red;
				}
				if (i %5 == 0 && i % 2 == 1) {
					color = Color.white;
				}
				if (i %5 == 0) {
					attempts_diff = -1.0f * attempts_diff;
				}
				help_canvas.transform.FindChild ("AttemptsText").GetComponent<Text> ().color = color;
				help_canvas.transform.FindChild ("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3 (attempts_text_scale.x, attempts_text_scale.y, attempts_text_scale.z);
				attempts_text_scale = new Vector3 (attempts_text_scale.x + attempts_diff, attempts_text_scale.y + attempts_diff, attempts_text_scale.z + attempts_diff);
			}
			// The mark grows from 0.6 at step 0 to 1.8 at step 24.
			float scale = 0.6f + 0.05f * i;
			mark.transform.localScale = new Vector3 (scale, scale, scale);
			yield return new WaitForSeconds (0.05f);
		}
		help_canvas.transform.FindChild ("ScoreText").GetComponent<Text> ().color = Color.white;
		help_canvas.transform.FindChild ("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;
		help_canvas.transform.FindChild ("AttemptsText").GetComponent<Text> ().color = Color.white;
		help_canvas.transform.FindChild ("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;
		
		// The correct card becomes the sixth sequence entry, and ShowResult then re-layers the
		// board. After a wrong pick click is restored so play continues.
		if (good && attempts > 0) {
			card.position = red_slot_pos;
			m_cards_in_sequence.Add (card);
			StopCoroutine (ShowResult ());
			StartCoroutine (ShowResult ());
		} else {
			click = true;
		}
		selected_card = -1;
		mark.SetActive (false);
		m_good_mark.SetActive (false);
		m_bad_mark.SetActive (false);
		yield break;
	}

	/// <summary>
	/// Ticks once per second forever. time and no_click_time advance only while the finish, help
	/// and options screens are closed, click is true and time is positive, so animations and pauses
	/// cost no time and time stops at 0.
	/// </summary>
	IEnumerator DecreaseTime ()
	{
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
			if (!handle_finish_canvas.activeSelf && !help_canvas.transform.FindChild ("background").gameObject.activeSelf
				&& click && time > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible()) {
				time--;
				no_click_time++;
			}
		}
	}

	/// <summary>
	/// Ends a task. With attempts at 0 (good = 0) it shows the table's two child objects, and the
	/// text child is set to "Q = " plus the quotient; otherwise both stay hidden. When good is 1
	/// the sixth card goes to order (correct_card+2)*3−1, just above the hidden term in the same
	/// slot. After 5 − attempts seconds (5 s on a failure, 2 s with all three left) it sets click
	/// and is_level_finished so Update moves on.
	/// </summary>
	IEnumerator ShowResult()
	{
		click = false;
		int good = 1;
		if (attempts == 0) {
			m_table_sprite.transform.GetChild (0).gameObject.SetActive (true);
			m_table_sprite.transform.GetChild (1).gameObject.SetActive (true);
			good = 0;
		}
		else {
			m_table_sprite.transform.GetChild (0).gameObject.SetActive (false);
			m_table_sprite.transform.GetChild (1).gameObject.SetActive (false);
		}

		for (int i = 0; i < m_cards_in_sequence.Count; i++) {
			if (i < m_cards_in_sequence.Count - good) {
				m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer> ().sortingOrder = (i + 2) * 3 - 2;
				SetCardValue (m_cards_in_sequence[i], m_cards_in_sequence[i].value, (i + 2) * 3 - 1);
			} else {
				m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer> ().sortingOrder = (correct_card + 2) * 3 + 1 - 2;
				SetCardValue (m_cards_in_sequence[i], m_cards_in_sequence[i].value, (correct_card + 2) * 3 + 1 - 1);
			}
		}

		m_table_sprite.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 99;
		m_table_sprite.transform.GetChild (0).gameObject.GetComponent<TextMesh> ().text = "Q = " + quotient;
		m_table_sprite.transform.GetChild (0).gameObject.GetComponent<MeshRenderer> ().sortingOrder = 100;
		// The single-pass loop holds one wait.
		for (int i = 0; i < 1; i++) {
			yield return new WaitForSeconds((5 - attempts)*1.0f);
		}
		m_table_sprite.transform.GetChild (0).gameObject.SetActive (false);
		m_table_sprite.transform.GetChild (1).gameObject.SetActive (false);
		click = true;
		is_level_finished = true;
		yield break;
	}

	/// <summary>
	/// Flips the top deck card up and moves the index on before animating, so each click during the
	/// animation flips another card. The card gets order 30 − 2·index (2 for index 14, 30 for index
	/// 0), so later flips draw over earlier ones. Over 25 steps of 0.01 s it rises from the deck
	/// centre at 0.765h to 0.465h and turns 7.1° per step, 177.5° in all.
	/// </summary>
	IEnumerator MoveCardUp (Card card)
	{
		if (AiMCore.GetSingleton().IsSoundEnabled()) {
			flip_card_sound.GetComponent<AudioSource> ().Play ();
		}
		Rect card_slot_rect = new Rect(0.65f * Screen.width, 0.3f * Screen.height, 0.25f * Screen.width,  0.33f * Screen.height);
		Vector2 new_slot_pos = new Vector2 (card_slot_rect.center.x, card_slot_rect.center.y);
		float distance_y = Mathf.Abs (new_slot_pos.y - card.position.y);
		no_click_time = 0;
		int sorting = 30 - current_play_card_index * 2;
		card.sprite.GetComponent<SpriteRenderer> ().sortingOrder = sorting;
		SetCardValue (card, card.value, sorting + 1);
		current_play_card_index--;
		for (int i = 0; i < 25; i++ ) {
			card.position.y  -= 0.04f * distance_y;
			card.sprite.transform.position = GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (card.position.x, Screen.height - card.position.y, 0));
			card.sprite.transform.Rotate (new Vector3 (1.0f, 0.0f), 7.1f);
			yield return new WaitForSeconds (0.01f);
		}
	}

	/// <summary>
	/// Idle hint: shows the finger image, then for up to 30 steps of 0.05 s pulses the deck back's
	/// scale and rocks the finger 12° per step, reversing every five steps. The scale grows by 0,
	/// 0.05 … 0.2 (0.5 total) over five steps and shrinks by the same over the next five. It stops
	/// early once a card is flipped, then restores the scale and hides the finger.
	/// </summary>
	IEnumerator BlickCard ()
	{
		no_click_time = 0;
		float tmp = -1.0f;
		Vector3 original_scale = back_of_card.sprite.transform.localScale;
		float scale = back_of_card.sprite.transform.localScale.x;
		GameObject finger = help_canvas.transform.FindChild ("FingerImage").gameObject;
		finger.SetActive(true);

		int current_index = current_play_card_index;

		for (int i = 0; i < 30; i++) {
			if (i % 5 == 0)
				tmp *= -1.0f;
			if (current_index != current_play_card_index) {
				break;
			}
			finger.GetComponent<RectTransform>().Rotate (new Vector3 (1.0f, 0.0f), (4 * 3.0f) * tmp);
			scale += 0.05f * tmp * (i % 5);
			back_of_card.sprite.transform.localScale = new Vector3 (scale, scale, scale);
			yield return new WaitForSeconds (0.05f);
		}
		back_of_card.sprite.transform.localScale = original_scale;
		finger.GetComponent<RectTransform>().localRotation = new Quaternion (0.0f, 0.0f, 0.0f, 0.0f);
		finger.SetActive(false);
	}
}
