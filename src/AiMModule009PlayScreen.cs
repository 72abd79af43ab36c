/*
 * Runs a number-sequence card puzzle: three face-up cards show the start of an arithmetic
 * sequence, a 3x3 grid offers nine candidate cards, and the player must pick the card with the
 * next term until five terms are laid out. Start sizes the board and cards from the screen, then
 * SetCurrentLevel draws the sequence and SetCards deals the cards. Each frame, Update reads which
 * candidate is marked "selected" and hands it to CheckChoosenCard. A correct pick starts ShowMark,
 * which moves that card into the sequence, after which the other candidates are destroyed and nine
 * new ones are dealt; a wrong pick costs an attempt. The click flag is cleared while ShowMark
 * animates so Update skips its checks, and DecreaseTime counts the timer that OnGUI shows beside
 * the options and back buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiMModule009PlayScreen : MonoBehaviour
{
	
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
	/// A dealt card: its instantiated object, its position in screen pixels measured from the top
	/// edge (turned into Screen.height minus y before ScreenToWorldPoint), and its number.
	/// </summary>
	struct Card
    {
		public GameObject sprite;
		public Vector2 position;
		public int value;
    };

	struct CardSlot
    {
		public GameObject sprite;
		public Vector2 position;
    };
	/// <summary>
	/// Slots created by SetCards: indices 0 to 8 are the 3x3 grid in row order, and later entries
	/// are the slots under the sequence cards; new candidates are placed on indices 0 to 8.
	/// </summary>
	List<CardSlot> m_cards_slots = new List<CardSlot>();
	List<Card> m_play_cards = new List<Card>();
	/// <summary>
	/// The sequence laid out so far; its count is the index of the term the player must find next.
	/// </summary>
	List<Card> m_cards_in_sequence = new List<Card>();
	/// <summary>
	/// Set true only in Start; lets SetCurrentLevel build a round once and then clears itself, so
	/// later calls only reset attempts and the level id.
	/// </summary>
	bool check_level;
	int current_level;
	CardSlot m_red_card_slot;
	float card_slot_scale;
	float card_scale;
	/// <summary>
	/// difference is never 0, and first_element is drawn so all five terms stay within -50 to 49.
	/// </summary>
	int difference;
	int first_element;
	/// <summary>
	/// Index into m_play_cards of the picked card, or -1 when no pick is pending.
	/// </summary>
	int selected_card;
	int attempts;
	int time;
	public GUIStyle text_style;
	/// <summary>
	/// False while ShowMark runs; Update then skips selection, so one pick is not evaluated twice.
	/// </summary>
	private bool click;

	/// <summary>
	/// The timer is started by name, so it is stopped by name here too.
	/// </summary>
	private void OnDisable()
	{	
		StopCoroutine("DecreaseTime");
    }
	void Start()
	{
		check_level = true;
		m_red_card_slot = new CardSlot();
		// Scale factors: the world y of the point 30% of the screen height above the centre,
		// divided by the slot sprite's height; cards use 28%, so they come out slightly smaller
		// than slots.
		float distance_from_bottom = 0.3f * Screen.height;
        Vector3 red_card_slot_center = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 0.5f * Screen.height + distance_from_bottom, 0.0f));
        card_slot_scale = red_card_slot_center.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		distance_from_bottom = 0.28f * Screen.height;
        red_card_slot_center = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 0.5f * Screen.height + distance_from_bottom, 0.0f));
        card_scale = red_card_slot_center.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// Runs before the board setup below; current_level holds whatever was set before Start, 0
		// by default.
		SetCurrentLevel(current_level);
		//Board sprite
		float whRatio = m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float width = Screen.height;
		float height = whRatio * width;

		if (height < Screen.width)
		{
			height = Screen.width;
			width = height / whRatio;
		}

		Rect viewport = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		// The point one full screen width and height to the right of and above the centre; when
		// the camera is centred on the origin, its world x and y equal the visible world width and
		// height, so dividing by the sprite size stretches the board over the screen.
		Vector3 target = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + viewport.width , 0.5f * Screen.height +  viewport.height, 0.0f));
		float vw = target.x / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float vh = target.y / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		
		m_table_sprite.transform.localScale = new Vector3(vw, vh, 1.0f);
		m_table_sprite.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update()
	{
		// While an overlay screen is open, the board, slots and cards are hidden and no input is
		// handled this frame.
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			//Hide board
			m_table_sprite.SetActive(false);
			//Hide slots
			for(int i = 0; i < m_cards_slots.Count; i++)
			{
				m_cards_slots[i].sprite.SetActive(false);
			}
			//Hide play cards
			for(int i = 0; i < m_play_cards.Count; i++)
			{
				m_play_cards[i].sprite.SetActive(false);
			}
			//Hide sequence cards
			for(int i = 0; i < m_cards_in_sequence.Count; i++)
			{
				m_cards_in_sequence[i].sprite.SetActive(false);
			}
			//Hide red slot
			m_red_card_slot.sprite.SetActive(false);

			return;
		}
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AiMModule009Controller.GetSingleton().ShowStartScreen();
		}

		// During the ShowMark animation the candidates stay visible, but any new selection is
		// cleared before it can be read.
		if(click == false )
		{
			for(int i = 0; i < m_play_cards.Count; i++)
			{
				m_play_cards[i].sprite.SetActive(true);
				m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
			}
			return;
		}
			
		m_table_sprite.SetActive(true);
	
		for(int i = 0; i < m_cards_slots.Count; i++)
		{
			m_cards_slots[i].sprite.SetActive(true);
		}

		// A candidate whose GUIText reads "selected" becomes the pick, and every label is reset so
		// the same tap is read once; if several are marked, the highest index wins.
		for(int i = 0; i < m_play_cards.Count; i++)
		{
			if(m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected")
			{
				selected_card = i;
			}
			
			m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
			m_play_cards[i].sprite.SetActive(true);
		}

		for(int i = 0; i < m_cards_in_sequence.Count; i++)
		{
			m_cards_in_sequence[i].sprite.SetActive(true);
		}	
        // With no pick, the red slot marks where the next term goes; with a pick, the answer is
        // checked.
        if(IsLevelFinished() == false)
        {
			if(selected_card == -1)
			{
				SetRedCardSlot();
				m_red_card_slot.sprite.SetActive(true);
			}
			else if(selected_card != -1)
			{		
				CheckChoosenCard();
			}
        }
        else
        {
			// Once five correct terms are laid out, the clock stops and the candidates and red
			// slot are hidden.
			StopCoroutine("DecreaseTime");
			m_red_card_slot.sprite.SetActive(false);
			for(int i = 0; i < m_play_cards.Count; i++)
			{
				m_play_cards[i].sprite.SetActive(false);
			}
        }
	}

	void CheckChoosenCard()
	{	
		// The expected next term: first_element 3, difference -4 and three cards laid out give 3 +
		// 3 * -4 = -9, compared as the string "-9" against the card's child-0 label.
		string value = (first_element + m_cards_in_sequence.Count * difference).ToString();
		if(value == m_play_cards[selected_card].sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text )
		{
			// ShowMark runs up to its first yield here, appending the card to m_cards_in_sequence
			// and clearing click, so SetCards below already sees the longer sequence and deals a
			// fresh grid.
			Card temp_card = m_play_cards[selected_card];
			StopCoroutine(ShowMark(true ,temp_card));
			StartCoroutine(ShowMark(true, temp_card));
			// Restarting DecreaseTime leaves time unchanged and only restarts its one-second wait.
			StopCoroutine("DecreaseTime");
			StartCoroutine("DecreaseTime");
			// The chosen card is kept because it now belongs to the sequence; the rest are
			// destroyed before the list is cleared.
			for(int i = 0; i < m_play_cards.Count; i++)
			{
				if(i != selected_card)
				{
					Destroy(m_play_cards[i].sprite);	
				}     
			}
			m_play_cards.Clear();
            SetCards(1);   
		}
		else
		{
			// A wrong pick costs one attempt and shows the attempts text instead of the mark.
			attempts--;
			StopCoroutine(ShowMark(false , new Card()));
			StartCoroutine(ShowMark(false ,new Card()));
			StopCoroutine("DecreaseTime");
			StartCoroutine("DecreaseTime");
		}
	}

	public void SetCurrentLevel(int level_id)
	{
		// attempts is reset on every call, even when the round is not rebuilt.
		attempts = 3;
		current_level = level_id;

		if(check_level == true)
		{
			click = true;
			check_level = false;
			time = 90;
			StopCoroutine("DecreaseTime");
			StartCoroutine("DecreaseTime");
			// Random.Range with ints excludes the upper bound, so difference is -10 to 10, redrawn
			// until nonzero.
			difference = Random.Range(-10, 11);
			while (difference == 0)
			{
				difference = Random.Range(-10, 11);
			}

			// first_element keeps every term up to first_element + 4 * difference inside -50 to
			// 49: difference 7 allows -50 to 14, so the last term is at most 42; difference -7
			// allows -15 to 49, so the last term is at least -43.
			if (difference > 0)
			{
				first_element = Random.Range(-50, 50 - 5*difference);
			}
			else 
			{
				first_element = Random.Range(-50 - 5*difference, 50);
			}

			// Objects from any earlier round are destroyed before the lists are emptied.
			for(int i = 0; i < m_play_cards.Count; i++)
			{
				Destroy(m_play_cards[i].sprite);
			}

			for(int i = 0; i < m_cards_in_sequence.Count; i++)
			{
				Destroy(m_cards_in_sequence[i].sprite);
			}
			
			for(int i = 0; i < m_cards_slots.Count; i++)
			{
				Destroy(m_cards_slots[i].sprite);
			}
			m_play_cards.Clear();
			m_cards_slots.Clear();
			m_cards_in_sequence.Clear();
			selected_card = -1;
			SetCards(1);
		}
		// Runs one frame's logic at once, so the red slot and sprites are set without waiting for
		// the next frame.
		Update();
	}
	/// <summary>
	/// Counts time down once a second until 0, pausing while the options screen is open; the loop
	/// never ends by itself and is stopped by name.
	/// </summary>
	IEnumerator DecreaseTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			if(time > 0 && AiMCore.GetSingleton().IsOptionsScreenVisible() == false)
			{
				time--;
			}
		}
	}

	/// <summary>
	/// Deals cards; only level 1 is handled. Fewer than four sequence cards takes the first-deal
	/// branch that lays out the grid and the three opening terms, while four or more deals nine new
	/// candidates onto the grid slots.
	/// </summary>
	void SetCards(int level)
	{
		float x_offset = 0.0f;
		float y_offset = 0.0f;
		if(level == 1)
		{
			if(m_cards_in_sequence.Count > 3)
			{	
				// Each new candidate sits on grid slot i and draws above the newest sequence card,
				// with its numbers one order higher still.
				for(int i = 0; i < 9; i++)
				{
					var new_card = CreateCard();
					new_card.position = m_cards_slots[i].position;
					new_card.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_card.position.x, Screen.height - new_card.position.y, 0.0f));
					int last_sorting_order = m_cards_in_sequence[m_cards_in_sequence.Count - 1].sprite.GetComponent<SpriteRenderer>().sortingOrder + 1;
					new_card.sprite.GetComponent<SpriteRenderer>().sortingOrder = last_sorting_order;
					// Candidate numbers run from -50 to 50 and are redrawn until no existing
					// candidate shows the same one.
					int value = Random.Range(-50, 51);
					while(CheckPlayCards(value) == true)
					{
						value = Random.Range(-50, 51);
					}
					SetCardValue(new_card, value, last_sorting_order + 1);
					new_card.value = value;				
					m_play_cards.Add(new_card);
				}
			}
			else if (m_cards_in_sequence.Count < 5)
			{
				// Steps 1 to 9 build the grid and steps 10 to 12 the three opening terms; step 13
				// stops once three terms exist, before any object is made.
				for(int i = 1; i <=13 ; i++)
				{
					if (i > 9 && m_cards_in_sequence.Count >= 3)
					{
						break;
					}
					var new_card = CreateCard();
					var new_slot = CreateCardSlot();
					if( i <= 9)
					{
						// Grid centres fall at 55%, 70% and 85% of the width and at 22.5%, 52.5%
						// and 82.5% of the height from the top; x_offset resets and y_offset grows
						// by 0.3 after every third card.
						Rect slot_frame = new Rect(Screen.width * (0.5f + x_offset), Screen.height *  (0.1f + y_offset), Screen.width * 0.1f, Screen.height * 0.25f);
						new_slot.position = new Vector2(slot_frame.center.x, slot_frame.center.y);
						new_slot.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_slot.position.x, Screen.height - new_slot.position.y, 0.0f));
						new_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
						new_card.position = new_slot.position;
						new_card.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_card.position.x, Screen.height - new_card.position.y, 0.0f));
						new_card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
						int value = Random.Range(-50, 51);
						while(CheckPlayCards(value) == true)
						{
							value = Random.Range(-50, 51);
						}
						SetCardValue(new_card, value, 3);
						new_card.value = value;
						m_cards_slots.Add(new_slot);
						m_play_cards.Add(new_card);

						x_offset += 0.15f;
						if (i % 3 == 0)
						{
							y_offset += 0.3f;
							x_offset = 0;
						}
					}
					else if(m_cards_in_sequence.Count < 3)
					{
						// Opening terms cascade: for term c the centre is at (0.15 + 0.05c) of the
						// width and (0.375 + 0.1c) of the height, so c = 2 gives 25% and 57.5%,
						// and each later term draws above the one before.
						Rect slot_frame = new Rect(Screen.width * 0.1f, Screen.height *  (0.25f + y_offset), Screen.width * (0.1f + x_offset), Screen.height * 0.25f);
						new_slot.position = new Vector2(slot_frame.center.x , slot_frame.center.y);
						new_slot.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_slot.position.x, Screen.height - new_slot.position.y, 0.0f));
						new_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = m_cards_in_sequence.Count + 1;
						new_card.position = new_slot.position;
						new_card.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_card.position.x, Screen.height - new_card.position.y, 0.0f));
						new_card.sprite.GetComponent<SpriteRenderer>().sortingOrder = m_cards_in_sequence.Count + 1;

						int value = first_element + m_cards_in_sequence.Count * difference;
						SetCardValue(new_card, value, m_cards_in_sequence.Count + 2);
						new_card.value = value;
						y_offset += 0.1f;
						x_offset += 0.1f;
						m_cards_slots.Add(new_slot);
						m_cards_in_sequence.Add(new_card);
					}

					// Offsets reset after the grid so the sequence cascade starts from zero.
					if (i == 9)
					{
						y_offset = 0;
						x_offset = 0;
					}
				}
			}

			// Makes sure the answer is dealt: if no candidate shows the next term, a random
			// candidate's labels are overwritten with it at sort order 7.
			if(!CheckPlayCards(first_element + m_cards_in_sequence.Count * difference))
            {
				int changeCard = Random.Range(0, m_play_cards.Count);
				SetCardValue(m_play_cards[changeCard], first_element + m_cards_in_sequence.Count * difference, 7);
            }
        }
	}

	/// <summary>
	/// The level counts as finished only with exactly five sequence cards whose labels match
	/// first_element + i * difference for each i.
	/// </summary>
	bool IsLevelFinished()
	{
		if(m_cards_in_sequence.Count == 5)
        {
            for(int i = 0; i < m_cards_in_sequence.Count; i++)
            {
                if(m_cards_in_sequence[i].sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text != (first_element + i * difference).ToString())
                {
                    return false;
                }
            }

            return true;
        }

        return false;
	}

	/// <summary>
	/// Instantiates one of the four suit prefabs at random, parents it to this camera object and
	/// applies card_scale; the caller sets its position and number.
	/// </summary>
	Card CreateCard()
    {
        var card = new Card();
        int type = Random.Range(0, 4);
        if (type == 0)
        {
            card.sprite = Instantiate(m_card_heart_prefab);
        }
        else if (type == 1)
        {
            card.sprite = Instantiate(m_card_diamond_prefab);
        }
        else if (type == 2)
        {
            card.sprite = Instantiate(m_card_club_prefab);
        }
        else
        {
            card.sprite = Instantiate(m_card_spade_prefab);
        }
        card.sprite.transform.parent = transform;
		card.sprite.transform.localScale = new Vector3(card_scale, card_scale, 1);
    
      return card;
    }

    /// <summary>
    /// Instantiates a slot, parents it here and applies card_slot_scale.
    /// </summary>
    CardSlot CreateCardSlot()
    {
        var card = new CardSlot();
        card.sprite = Instantiate(m_card_slot_prefab);
        card.sprite.transform.parent = transform;
		card.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);
    return card;
    }	

	/// <summary>
	/// Places the scene's red slot where the next term goes, using the same cascade as the opening
	/// terms with c = m_cards_in_sequence.Count: with three terms it centres at 30% of the width
	/// and 67.5% of the height from the top, drawn at order 15 above the cards.
	/// </summary>
	void SetRedCardSlot()
    {
        m_red_card_slot.sprite = m_red_card_slot_sprite;
		m_red_card_slot.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);
		Rect slot_frame = new Rect(0.1f * Screen.width, Screen.height *  (0.25f + 0.1f * m_cards_in_sequence.Count), Screen.width * (0.1f + 0.1f * m_cards_in_sequence.Count), Screen.height * 0.25f);
		m_red_card_slot.position = new Vector2(slot_frame.center.x, slot_frame.center.y);
		m_red_card_slot.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_red_card_slot.position.x, Screen.height - m_red_card_slot.position.y, 0.0f));
		m_red_card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 15;
    }

    /// <summary>
    /// Feedback animation of 24 steps of 0.05 s (about 1.2 s), during which click is false.
    /// </summary>
    IEnumerator ShowMark(bool good, Card card)
    {
		click = false;
		int order = 0;
		float distance_x = 0.0f;
		float distance_y = 0.0f;
		GameObject mark = m_good_mark;
		// A wrong pick shows the board's first child, the attempts text, and no mark.
		if (!good)
		{
			mark.SetActive(false);
			m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			// A right pick records the card's distance from the red slot, lifts it to order 16
			// with its labels at 17 so it slides over everything, and appends it to the sequence
			// before the first yield.
			distance_x  = Mathf.Abs(m_red_card_slot.position.x - card.position.x);
			distance_y  = Mathf.Abs(m_red_card_slot.position.y - card.position.y);
			order = m_cards_in_sequence[m_cards_in_sequence.Count - 1].sprite.GetComponent<SpriteRenderer>().sortingOrder + 1;
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 16;
            card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 17;
            card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = 17;
            m_cards_in_sequence.Add(card);
        	m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
			mark.SetActive(true);
		}
		// The text is built on both paths but is only visible after a wrong pick.
		string text = AiMTranslator.Translate("Remaining ");
		text += attempts.ToString();
		text += AiMTranslator.Translate(" attempts!");
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = text;
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
		mark.GetComponent<SpriteRenderer>().sortingOrder = 10;
		int temp = 0;
		Vector3 origin_text = m_table_sprite.transform.GetChild(0).gameObject.transform.localScale;
		float scale_text = origin_text.x;
		Vector3 origin_red = (Vector3)m_red_card_slot.position;
		for(int i = 0; i < 24; i++)
		{
			// The mark grows from 0.6 to 1.75; temp rises every fourth step, so the text
			// alternates between black and yellow in blocks of four steps while growing by 0.001
			// per step.
			float scale = 0.6f + 0.05f*i;
			scale_text += 0.001f;
			if(i % 4 == 0)
			{
				temp++;
			}
			if(temp % 2 == 0)
			{
				m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(scale_text, scale_text, scale_text);
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.yellow;
			}
			else
			{
				m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(scale_text, scale_text, scale_text);
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.black;
			}
	
			if(good)
			{
			  	// Each step moves the card 4% of the starting distance toward the red slot on each
			  	// axis, so after 24 steps it has covered 96%; z 1 places it one world unit from
			  	// the camera.
			  	if(m_red_card_slot.position.x > card.position.x)
			  	{
			  		card.position.x += 0.04f*distance_x;
			  	}
				else
				{
					card.position.x -= 0.04f*distance_x;
				}

			  	if(m_red_card_slot.position.y > card.position.y)
			  	{
			  		card.position.y += 0.04f*distance_y;
			  	}
				else
				{
					card.position.y -= 0.04f*distance_y;
				}
				card.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 1.0f));
			  	
			}
			mark.transform.localScale = new Vector3(scale, scale, scale);      
			yield return new WaitForSeconds(0.05f);
		}
		// Afterwards the text scale is restored, a moved card drops to the order just above the
		// previous last term, the pick is cleared and click is set so Update resumes.
		m_table_sprite.transform.GetChild(0).gameObject.transform.localScale = new Vector3(origin_text.x, origin_text.y, 1);
		if(good)
		{
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder = order;
			card.position = (Vector2)origin_red;
		}
        
		selected_card = -1;
		mark.SetActive(false);
		m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
		m_good_mark.SetActive(false);
		click = true;
	}

	/// <summary>
	/// Writes the number into both child TextMesh labels and sets their sort order; the child-0
	/// text is what the checks in this class compare.
	/// </summary>
	void SetCardValue(Card card, int value, int sortingOrder)
    {
      card.value = value;
      card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value.ToString();
      card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
      card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = value.ToString();
      card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

	/// <summary>
	/// True if any current candidate's child-0 label shows value; false for an empty list.
	/// </summary>
	bool CheckPlayCards(int value)
	{
		for(int i = 0; i < m_play_cards.Count; i++)
		{
			if(m_play_cards[i].sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text == value.ToString())
            {
                return true;
            }
		}

		return false;
	}

	/// <summary>
	/// Returns the position with x stepped 0.01 toward the red slot's x and y stepped 0.01 away
	/// from its y; (5, 5) with the slot at (10, 2) gives (5.01, 5.01).
	/// </summary>
	Vector2 SetMovedCardPosition(Vector2 card)
  	{
	    float temp = card.x;
	    if(temp > m_red_card_slot.position.x)
	    {	   
	      temp -= 0.01f;
	    }
	    else
	    {
	      temp += 0.01f;
	    }

	    float temp1 = card.y;
	    if(temp1 > m_red_card_slot.position.y)
	    {
	      temp1 += 0.01f;
	    }
	    else
	    {
	      temp1 -= 0.01f;
	    }
	    return new Vector2(temp, temp1);
  	}
    /// <summary>
    /// Draws the level and time header and two icon buttons, all sized in dp; nothing is drawn
    /// while an overlay screen is open.
    /// </summary>
    void OnGUI()
	{
	  if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
	  {
	    return;
	  }
	
	  
	  float size_space = AiMHelpers.ConvertDpToPx(10.0f);	
      text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(20.0f);
	  text_style.alignment = TextAnchor.UpperCenter;
      // Also changes the shared basic text style held by AiMCore.
      AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(24.0f);
      AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;

	  Rect level_frame = new Rect(0, size_space, Screen.width, AiMHelpers.ConvertDpToPx(28.0f));
	  string text = "Level 1";
	  text += " - " + AiMTranslator.Translate("Time: ") +  time.ToString() + "\n";
	  GUI.Label(level_frame, text, text_style);
	  float button_size = AiMHelpers.ConvertDpToPx(50.0f);
	  // The options button sits at the top-right and the back button at the top-left, each inset
	  // by half the spacing.
	  Rect quit_frame = new Rect((Screen.width - (0.5f * size_space) - button_size), (0.5f * size_space), button_size, button_size);
	  if(GUI.Button(quit_frame, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
	  {
		AiMCore.GetSingleton().ShowOptionsScreen();
	  }

	  Rect back_frame = new Rect((0.5f * size_space), (0.5f * size_space), button_size, button_size);	  
	  if(GUI.Button(back_frame, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
	  {
	      AiMModule009Controller.GetSingleton().ShowStartScreen();
	  }
	}
}
