/*
 * Runs a card puzzle in which the player completes an arithmetic sequence. A random nonzero step
 * and a start value are drawn, the first three terms are dealt in an overlapping fan, and nine
 * candidate cards fill a 3x3 grid with the next term always among them. Update reads which
 * candidate's GUIText says "selected" and CheckChoosenCard compares its printed number with the
 * next term: a match animates the card onto the fan and deals nine new candidates, while a miss
 * costs one of three attempts. The `click` flag, cleared and restored by ShowMark, blocks input
 * during the animation. A 90-second timer runs in DecreaseTime, and the round ends at five correct
 * terms or when attempts or time reach zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AiMModule008PlayScreen : MonoBehaviour {
    /// <summary>
    /// Position is in screen pixels measured from the top edge; every placement converts it to
    /// world space with Screen.height - y.
    /// </summary>
    private struct Card {
	public GameObject sprite;
	public Vector2 position;
	public int value;
    };
    
    private struct CardSlot {
	public GameObject sprite;
	public Vector2 position;
    };

    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public GameObject m_table_sprite;
    public GameObject m_good_mark;
    public GameObject m_card_slot_prefab;
    public GameObject m_card_heart_prefab;
    public GameObject m_card_diamond_prefab;
    public GameObject m_card_club_prefab;
    public GameObject m_card_spade_prefab;
    public GameObject m_red_card_slot_sprite;

    /// <summary>
    /// True until the first SetCurrentLevel call has dealt the round, so later calls only reset
    /// attempts.
    /// </summary>
    private bool check_level;
    private int current_level;
    private CardSlot m_red_card_slot;
    private List<CardSlot> m_cards_slots = new List<CardSlot>();
    private List<Card> m_play_cards = new List<Card>();
    private List<Card> m_cards_in_sequence = new List<Card>();
    private float card_slot_scale;
    private float card_scale;
    /// <summary>
    /// Step of the sequence, from -10 to 10 but never 0; term i is first_element + i * difference.
    /// </summary>
    private int difference;
    private int first_element;
    /// <summary>
    /// Index into m_play_cards of the card being checked, or -1 when none is pending.
    /// </summary>
    private int selected_card;
    private int attempts;
    /// <summary>
    /// Remaining seconds, counted down by DecreaseTime.
    /// </summary>
    private int time;

    public GUIStyle text_style;
    /// <summary>
    /// False while ShowMark animates; Update then discards any selection.
    /// </summary>
    private bool click;

    void OnDisable() {
	// Stopping by name works only because every start also passes the string name.
	StopCoroutine("DecreaseTime");
    }

    void Start() {
	check_level = true;
	m_red_card_slot = new CardSlot();
	
	// Both scales divide the world y of a point above screen centre by the red slot sprite's
	// height, so cards (28%) come out slightly smaller than slots (30%).
	float red_card_slot_scaled_height = 0.3f*Screen.height;
	Vector3 screen_point_red_card_slot = this.gameObject.GetComponent<Camera>().
	    ScreenToWorldPoint(new Vector3(0, 0.5f*Screen.height + red_card_slot_scaled_height, 0));
	card_slot_scale = screen_point_red_card_slot.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
	
	float card_scaled_height = 0.28f*Screen.height;
	Vector3 screen_point_card = this.gameObject.GetComponent<Camera>().
	    ScreenToWorldPoint(new Vector3(0, 0.5f*Screen.height + card_scaled_height, 0));
	card_scale = screen_point_card.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
	
	// current_level is still 0 here; the first call does the full deal because check_level was
	// just set.
	SetCurrentLevel(current_level);
	//---- table
	float aspect_ratio = m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x /
	    m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
	float height = Screen.height;
	float width = aspect_ratio * height;
	
	if (width < Screen.width) {
	    width = Screen.width;
	    height = width / aspect_ratio;
	}
	
	// The table is stretched by the world point at (1.5 width, 1.5 height) divided by its sprite
	// size, then centred at the world origin.
	Rect table_position = new Rect(0, 0, Screen.width, Screen.height);
	Vector3 screen_point = this.gameObject.GetComponent<Camera>().
	    ScreenToWorldPoint(new Vector3(0.5f*Screen.width + table_position.width, 
					   0.5f*Screen.height + table_position.height, 0));
	
	float scale_x = screen_point.x /
	    m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
	float scale_y = screen_point.y /
	    m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
	
	m_table_sprite.transform.localScale = new Vector3(scale_x, scale_y, 1);
	m_table_sprite.transform.position = new Vector3(0,0,0);
    }

    void Update () {
	//open Options screen
	if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
	{
	    // While an overlay screen is open, every game sprite is hidden and no input is read.
	    m_table_sprite.SetActive(false);
	    for (int i = 0; i < m_cards_slots.Count; i++) {
		m_cards_slots[i].sprite.SetActive(false);
	    }
	    for (int i = 0; i < m_play_cards.Count; i++) {
		m_play_cards[i].sprite.SetActive(false);    
	    }
	    for (int i = 0; i < m_cards_in_sequence.Count; i++) {
		m_cards_in_sequence[i].sprite.SetActive(false);
	    }
	    m_red_card_slot.sprite.SetActive(false);
	    return;
	}
	//escape
	else if(Input.GetKeyUp(KeyCode.Escape)) {
	    AiMModule008Controller.GetSingleton().ShowStartScreen();
	}
	// During the mark animation, clicks are cleared back to "not selected" so they cannot queue a
	// second check.
	if (click == false) {
	    for (int i = 0; i < m_play_cards.Count; i++) {
		m_play_cards[i].sprite.SetActive(true);
		m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected"; 
	    }
	    return;
	}

	//---- table
	m_table_sprite.SetActive(true);
	for (int i = 0; i < m_cards_slots.Count; i++) {
	    m_cards_slots[i].sprite.SetActive(true);
	}

	// If several cards read "selected", the highest index wins; all are reset so a selection is
	// consumed once.
	for (int i = 0; i < m_play_cards.Count; i++) {
	    if (m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected") {
		selected_card = i;
	    }
	    m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
	    m_play_cards[i].sprite.SetActive(true);
	}

	for (int i = 0; i < m_cards_in_sequence.Count; i++) {
	    m_cards_in_sequence[i].sprite.SetActive(true);
	}
	
	// With no pending choice the red slot is placed where the next term goes; otherwise the choice
	// is judged.
	if (IsLevelFinished() == false && attempts > 0 && time > 0) {
	    if (selected_card == -1) {
		SetRedCardSlot();
		m_red_card_slot.sprite.SetActive(true);
	    }
	    else {
		CheckChoosenCard();
	    }
	}
	else {
	    // The round is over (five terms, no attempts or no time): stop the timer and hide the
	    // pickable cards.
	    StopCoroutine("DecreaseTime");
	    m_red_card_slot.sprite.SetActive(false);
	    for (int i = 0; i < m_play_cards.Count; i++) {
		m_play_cards[i].sprite.SetActive(false);
	    }
	}
    }

    void CheckChoosenCard() {
	// Expected next term as text, e.g. first_element 10, difference 3 and three cards placed gives
	// "19"; the comparison is against the card's printed text.
	string val = (first_element + m_cards_in_sequence.Count * difference).ToString();
	if (val == m_play_cards[selected_card].sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text) {
	    Card m_play_card = m_play_cards[selected_card];
	    StopCoroutine(ShowMark(true, m_play_card));
	    // ShowMark runs synchronously up to its first yield, so the card is already added to the
	    // sequence and click is false before the deal below.
	    StartCoroutine(ShowMark(true, m_play_card));

	    StopCoroutine("DecreaseTime");
	    // Restarting the timer coroutine does not reset `time`; it only restarts the one-second
	    // wait.
	    StartCoroutine("DecreaseTime");

	    for (int i = 0; i < m_play_cards.Count; i++) {
		if (i != selected_card) {
		    Destroy(m_play_cards[i].sprite);
		}
	    }
	    // The chosen card's sprite survives because it now belongs to the sequence; the others are
	    // destroyed.
	    m_play_cards.Clear();
	    SetCards(1);
	}
	else {
	    // A wrong pick leaves the candidates in place and only shows the remaining-attempts
	    // message.
	    attempts--;
	    StopCoroutine(ShowMark(false, new Card()));
	    StartCoroutine(ShowMark(false, new Card()));

	    StopCoroutine("DecreaseTime");
	    StartCoroutine("DecreaseTime");
	}
    }

    public void SetCurrentLevel(int level_id) {
	// Attempts reset on every call, but the deal below happens only once because check_level is
	// cleared.
	attempts = 3;
	current_level = level_id;
	if (check_level) {
	    click = true;
	    check_level = false;
	    time = 90;
	    StopCoroutine("DecreaseTime");
	    StartCoroutine("DecreaseTime");
	    // Random.Range with ints excludes the upper bound, so the step is drawn from -10..10 and
	    // redrawn while 0.
	    difference =  Random.Range(-10, 11);
	    while (difference == 0) {
		difference =  Random.Range(-10, 11);
	    }
	    if (difference > 0) {
		// Bounds keep all five terms inside -50..49; e.g. difference 3 gives a start in -50..34,
		// so the fifth term is at most 46.
		first_element = Random.Range(-50, 50 - 5*difference);
	    }
	    else {
		// For a negative step the start is raised instead; e.g. difference -4 gives a start in
		// -30..49 and a fifth term of at least -46.
		first_element = Random.Range(-50 - 5*difference, 50);
	    }
	    for (int i = 0; i < m_play_cards.Count; i++) {
		Destroy(m_play_cards[i].sprite);
	    }
	    for (int i = 0; i < m_cards_in_sequence.Count; i++) {
		Destroy(m_cards_in_sequence[i].sprite);
	    }
	    for (int i = 0; i < m_cards_slots.Count; i++) {
		Destroy(m_cards_slots[i].sprite);
	    }
	    m_play_cards.Clear();
	    m_cards_slots.Clear();
	    m_cards_in_sequence.Clear();
	    selected_card = -1;
	    SetCards(1);
	}
	// Runs one Update pass at once so the red slot and card visibility match the new state.
	Update();
    }

    IEnumerator DecreaseTime() {	
	while (true) {
	    yield return new WaitForSeconds(1);
	    // Time stands still while the options screen is open; the loop runs until stopped by name.
	    if (time > 0 && AiMCore.GetSingleton().IsOptionsScreenVisible() == false) {
		time--;
	    }
	}
    }

    void SetCards(int level) {
	float offset_x = 0;
	float offset_y = 0;
	
	if (level == 1) {
	    // After the first correct pick the sequence has four or more cards and the grid slots
	    // already exist, so only nine new cards are made, reusing slot positions 0-8.
	    if (m_cards_in_sequence.Count > 3) {
		for (int i = 0; i < 9; i++) {
		    Card card = CreateCard();
		    card.position = m_cards_slots[i].position;
		    card.sprite.transform.position = this.gameObject.GetComponent<Camera>().
			ScreenToWorldPoint(new Vector3(card.
						       position.x,
						       Screen.height - card.
						       position.y, 0));
		    // New candidates draw above the newest sequence card, with their numbers one order
		    // higher.
		    int order = m_cards_in_sequence[m_cards_in_sequence.Count - 1].sprite.GetComponent<SpriteRenderer>().sortingOrder + 1;
		    card.sprite.GetComponent<SpriteRenderer>().sortingOrder = order;
		    int val = Random.Range(-50, 51);
		    // Redraws until no existing candidate shows the same number, so the grid has no
		    // duplicate values.
		    while (CheckPlayCards(val)) {
			val = Random.Range(-50, 51);
		    }
		    SetCardValue(card, val, order + 1);
		    card.value = val;
		    m_play_cards.Add(card);
		}
	    }
	    else if (m_cards_in_sequence.Count < 5) {
		// Initial deal: steps 1-9 build the grid, steps 10-12 build the first three sequence
		// terms, and step 13 hits the break once three terms exist.
		for (int i = 1; i <= 13; i++) {
		    if (i > 9 && m_cards_in_sequence.Count >= 3) {
			break;
		    }
		    Card card = CreateCard();
		    CardSlot card_slot = CreateCardSlot();
		    
		    if (i <= 9) {
			// Grid cell centres land at 0.55, 0.70 and 0.85 of the width and 0.225, 0.525 and
			// 0.825 of the height from the top.
			Rect card_place = new Rect((0.5f + offset_x) * Screen.width, (0.1f + offset_y) * Screen.height, 0.1f * Screen.width, 0.25f * Screen.height);
			card_slot.position = new Vector2(card_place.center.x, card_place.center.y);
			card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().
			    ScreenToWorldPoint(new Vector3(card_slot.position.x,
							   Screen.height - card_slot.position.y, 0));
			card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
			
			card.position = card_slot.position;
			card.sprite.transform.position = this.gameObject.GetComponent<Camera>().
			    ScreenToWorldPoint(new Vector3(card.position.x,
							   Screen.height - card.position.y, 0));
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
			int val = Random.Range(-50, 51);
			while (CheckPlayCards(val)) {
			    val = Random.Range(-50, 51);
			}
			SetCardValue(card, val, 3);
			card.value = val;
			m_cards_slots.Add(card_slot);
			m_play_cards.Add(card);
			offset_x += 0.15f;
			// After every third card, move to the next row and back to the first column.
			if (i % 3 == 0) {
			    offset_y += 0.3f;
			    offset_x = 0;
			}
		    }
		    else if (m_cards_in_sequence.Count < 3) {
			// The fan's centres step by 0.05 width and 0.1 height: (0.15, 0.375), (0.20, 0.475)
			// and (0.25, 0.575) of the screen.
			Rect card_place = new Rect(0.1f*Screen.width, (0.25f + offset_y) * Screen.height, (0.1f + offset_x) * Screen.width, 0.25f * Screen.height);
			card_slot.position = new Vector2(card_place.center.x, card_place.center.y);
			card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().
			    ScreenToWorldPoint(new Vector3(card_slot.position.x,
							   Screen.height - card_slot.position.y, 0));
			// Sorting order grows with the index so each later term is drawn over the one before.
			card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = m_cards_in_sequence.Count + 1;
			
			card.position = card_slot.position;
			card.sprite.transform.position = this.gameObject.GetComponent<Camera>().
			    ScreenToWorldPoint(new Vector3(card.position.x,
							   Screen.height - card.position.y, 0));
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder = m_cards_in_sequence.Count + 1;
			int val = first_element + m_cards_in_sequence.Count * difference;
			
			SetCardValue(card, val, m_cards_in_sequence.Count + 2);
			card.value = val;
			offset_y += 0.1f;
			offset_x += 0.1f;
			m_cards_slots.Add(card_slot);
			m_cards_in_sequence.Add(card);
		    }
		    // Resets offsets so the fan starts from its own origin after the grid is done.
		    if (i == 9) {
			offset_y = 0;
			offset_x = 0;
		    }
		}
	    }
	    // Guarantees a solvable deal: if no candidate shows the next term, a random candidate's
	    // text is overwritten with it.
	    if (CheckPlayCards(first_element + m_cards_in_sequence.Count * difference) == false) {
		int index = Random.Range(0, m_play_cards.Count);
		SetCardValue(m_play_cards[index], first_element + m_cards_in_sequence.Count * difference, 7);
	    }
	}
    }

    bool IsLevelFinished() {
	// Finished only with exactly five sequence cards whose printed numbers all match first_element
	// + i * difference.
	if (m_cards_in_sequence.Count == 5) {
	    for (int i = 0; i < m_cards_in_sequence.Count; i++) {
		if (m_cards_in_sequence[i].sprite.transform.GetChild(0).
		    gameObject.GetComponent<TextMesh>().text !=
		    (first_element + i * difference).ToString()) {
		    return false;
		}
	    }
	    return true;
	}
	return false;
    }

    Card CreateCard() {
	Card card = new Card();
	// Picks one of four suit prefabs uniformly; the suit is cosmetic.
	int type = Random.Range(0, 4);
	if (type == 0) {
	    card.sprite = Instantiate(m_card_heart_prefab) as GameObject;
	}
	else if (type == 1) {
	    card.sprite = Instantiate(m_card_diamond_prefab) as GameObject;
	}
	else if (type == 2) {
	    card.sprite = Instantiate(m_card_club_prefab) as GameObject;
	}
	else {
	    card.sprite = Instantiate(m_card_spade_prefab) as GameObject;
	}
	
	card.sprite.transform.parent = this.transform;	
	card.sprite.transform.localScale = new Vector3(card_scale, card_scale, 1);
	return card;
    }

    CardSlot CreateCardSlot() {
	CardSlot card_slot = new CardSlot();
	card_slot.sprite = Instantiate(m_card_slot_prefab) as GameObject;
	card_slot.sprite.transform.parent = this.transform;
	card_slot.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);
	return card_slot;
    }

    void SetRedCardSlot() {
	m_red_card_slot.sprite = m_red_card_slot_sprite;
	m_red_card_slot.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);
	
	// Same geometry as the fan in SetCards, so the slot marks the next position; with three cards
	// placed its centre is (0.30, 0.675) of the screen.
	Rect card_place = new Rect(0.1f*Screen.width, (0.25f + 0.1f*m_cards_in_sequence.Count) * Screen.height, (0.1f + 0.1f*m_cards_in_sequence.Count) * Screen.width, 0.25f * Screen.height);
	m_red_card_slot.position = new Vector2(card_place.center.x, card_place.center.y);
	m_red_card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().
	    ScreenToWorldPoint(new Vector3(m_red_card_slot.position.x,
					    Screen.height - m_red_card_slot.position.y, 0));
	
	// Order 15 keeps the slot above the fan but below a moving card at 16.
	m_red_card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 15;
    }

    IEnumerator ShowMark(bool good, Card card) {
	// Cleared before the first yield, so input is blocked as soon as StartCoroutine returns.
	click = false;
	int order = 0;
	float distance_x = 0;
	float distance_y = 0;
	GameObject mark = m_good_mark;
	if (good == false) {
	    mark.SetActive(false);
	    // Child 0 of the table is the message text; it is shown only for wrong picks.
	    m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
	}
	else {
	    distance_x = Mathf.Abs(m_red_card_slot.position.x - card.position.x);
	    distance_y = Mathf.Abs(m_red_card_slot.position.y - card.position.y);
	    // The card's final order is one above the current last term, computed before the card is
	    // added; during the move it is raised to 16 and its numbers to 17.
	    order = m_cards_in_sequence[m_cards_in_sequence.Count - 1].sprite.GetComponent<SpriteRenderer>().sortingOrder + 1;
	    card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 16;
	    card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 17;
	    card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = 17;
	    m_cards_in_sequence.Add(card);
	    m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
	    mark.SetActive(true);
	}
	
	string text = AiMTranslator.Translate("Remaining ");
	text += attempts;
	text += AiMTranslator.Translate(" attempts!");
	m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = text;
	m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
	mark.GetComponent<SpriteRenderer>().sortingOrder = 10;
	
	int tmp = 0;
	Vector3 origin_text = m_table_sprite.transform.GetChild(0).gameObject.transform.localScale;
	float scale_text = origin_text.x;
	//--moved card BEGIN--
	Vector3 origin_red = m_red_card_slot.position;
	//--moved card END--
	for (int i = 0; i < 24; i++) {
	    // Over 24 steps of 0.05 s (about 1.2 s) the mark grows from 0.6 to 1.75 scale.
	    float scale = 0.6f + 0.05f*i;
	    scale_text = scale_text + 0.001f;
	    // tmp increases every fourth step, so the message colour switches between black and yellow
	    // every four frames.
	    if (i % 4 == 0) {
		tmp++;
	    }
	    if (tmp % 2 == 0) {
		m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(scale_text, scale_text, scale_text);
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.yellow;
	    }
	    else {
		m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(scale_text, scale_text, scale_text);
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.black;
	    }
	    
	    //Move - BEGIN
	    if (good) {
		// Each step moves the card 4% of its starting distance toward the red slot, covering 96%
		// after 24 steps.
		if (m_red_card_slot.position.x > card.position.x) {
		    card.position.x += 0.04f*distance_x;
		}
		else {
		    card.position.x -= 0.04f*distance_x;
		}
		if (m_red_card_slot.position.y > card.position.y) {
		    card.position.y += 0.04f*distance_y;
		}
		else {
		    card.position.y -= 0.04f*distance_y;
		}

		card.sprite.transform.position = this.gameObject.GetComponent<Camera>().
		    ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 1));
	    }
	    //Move - END
	    mark.transform.localScale = new Vector3(scale, scale, scale);
	    yield return new WaitForSeconds(0.05f);
	}
	
	// The message text's x/y scale is restored to its original values, with z set to 1.
	m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(origin_text.x, origin_text.y, 1);
	if (good) {
	    card.sprite.GetComponent<SpriteRenderer>().sortingOrder = order;
	    //--moved card BEGIN--
	    card.position = origin_red;
	    //--moved card END--
	}
	// Clearing the pending choice and restoring click lets Update place the red slot and accept
	// the next pick.
	selected_card = -1;
	mark.SetActive(false);
	m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
	m_good_mark.SetActive(false);
	click = true;
    }

    void SetCardValue(Card card, int value, int sortingOrder) {
	card.value = value;
	// Both corner labels (children 0 and 1) show the value; matching and duplicate checks read
	// child 0's text.
	card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value.ToString();
	card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
	card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = value.ToString();
	card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

    bool CheckPlayCards(int value) {
	for (int i = 0; i < m_play_cards.Count; i++) {
	    // Compares text, not the stored value field, so overwritten numbers are found too.
	    if (m_play_cards[i].sprite.transform.GetChild(0).
		gameObject.GetComponent<TextMesh>().text == value.ToString()) {
		return true;
	    }
	}
	return false;
    }

    Vector2 SetMovedCardPosition(Vector2 card) {
	float x;
	float y;
	if (card.x > m_red_card_slot.position.x) {
	    x = card.x - 0.01f;
	}
	else {
	    x = card.x + 0.01f;
	}
	if (card.y > m_red_card_slot.position.y) {
	    y = card.y + 0.01f;
	}
	else {
	    y = card.y - 0.01f;
	}
	return new Vector2(x, y);
    }

    //GUI---
    void OnGUI() {
	//open Options screen
	if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
	    return;

	// Sizes are given in dp and converted to pixels so the layout scales with screen density.
	float offset = AiMHelpers.ConvertDpToPx(10f);
	
	text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(20);
	text_style.alignment = TextAnchor.UpperCenter;
        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(24);
        AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;

        Rect label_pos = new Rect(0, offset, Screen.width, AiMHelpers.ConvertDpToPx(28));
	string text = "Level 1";
	// The label always reads "Level 1" regardless of current_level, followed by the remaining
	// seconds.
	text = text + " - " + AiMTranslator.Translate("Time: ") + time + "\n";
        GUI.Label(label_pos, text, text_style);

        //options
        float button_size = AiMHelpers.ConvertDpToPx(50);
        // The options button sits in the top-right corner and the back button in the top-left,
        // each half an offset from the edges.
        Rect options_position = new Rect(Screen.width - 0.5f*offset - button_size, 0.5f*offset, button_size, button_size);
        if (GUI.Button(options_position, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
	    AiMCore.GetSingleton().ShowOptionsScreen();
        }
	
	Rect back_position = new Rect(0.5f*offset, 0.5f*offset, button_size, button_size);
        if (GUI.Button(back_position, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
	    AiMModule008Controller.GetSingleton().ShowStartScreen();
        }
    }
}
