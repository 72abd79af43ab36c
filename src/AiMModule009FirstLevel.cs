using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implementation of the first level; Uses math sequences
/// </summary>
public class AiMModule009FirstLevel: MonoBehaviour {

	// images for back and exit buttons	
	public Texture2D m_image_options;
	public Texture2D m_image_back;

    public Texture2D help_image;
	// sprite on the background of the level
	public GameObject m_table_sprite;
	// used to show if the user has selected the correct card from the possible ones that went to complete the sequence
    public GameObject m_good_mark;
	// used to show if the user has selected an incorrect card from the possible ones that went to complete the sequence
    public GameObject m_bad_mark;
	// prefab of the card slots;
    public GameObject card_slot_prefab;
	// prefab of the cards with positive values
    public GameObject card_positive_prefab;
	// prefab of the cards with negative values
    public GameObject card_negative_prefab;
	// prefab of the card slot that contains the card with higher value
    public GameObject m_red_card_slot_sprite;
	// sound to announce that the selected card is correct
	public GameObject good_sound;
    // sound to announce that the selected card is incorrect
    public GameObject bad_sound;
    public GameObject fanfare_sound;
    public GameObject handle_finish_canvas;
    public GameObject help_canvas;
	// internal structure to store the logical card slot
	struct CardSlot{
		// the gameobject containing the card slot
		public GameObject sprite;
		// the card slot position on the screen
		public Vector2 position;
	}
	// internal structure to store the logical card
	class Card{
		// the gameobject containing the card
		public GameObject sprite; 
		// the card position on the screen
		public Vector2 position; 
		// card value; will be used to check if the move was correct
		public int value;
	}
    private bool check_level;
	// the scale of the card slots; composition of width and height scale
	private float card_slot_scale;
	// the scale of the cards; composition of width and height scale
	private float card_scale;
	// the quotient(a) from an), where an = a1 * (a)^(n - 1), represents the constant
	private int quotient;
    private int first_element;
	// the index of the selected card in the array containing the cards used to complete the sequence
	private int selected_card;
	// the number of attempts a user has to complete the level
	private int attempts;
    // the lifetime of a level in seconds
    public int time;


    public GUIStyle text_style;

	// list to store the card slots which get created
	private List<CardSlot> m_cards_slots = new List<CardSlot>();
	// list to store the cards which are part of the sequence
	private List<Card> m_play_cards = new List<Card>();
	// list to store the cards which are the variants to be chosen
	private List<Card> m_cards_in_sequence = new List<Card>();
    // used to prevent users from clicking on cards when the correctness of a card is decided
    private bool click;

    private int current_level_game;
    private int current_score;

    #region AUTO_PLAY

    private void AutoPlay()
    {
        // The expected card is the term after the ones already placed, first_element *
        // quotient^count. For example, with first_element 2, quotient -3 and three placed cards it
        // is 2 * (-27) = -54. Mathf.Pow returns a float, so it is cast back to int before
        // multiplying.
        int nr_to_play=this.first_element*((int)Mathf.Pow(this.quotient, this.m_cards_in_sequence.Count));
        for (int i = 0; i < this.m_play_cards.Count; i++)
        {
            //search for the nr_to_play  in m_play_cards
            if (this.m_play_cards[i].value == nr_to_play)
            {
                // Picking the matching card runs the normal check. A correct pick clears
                // m_play_cards, so Count drops to 0 and the loop stops there.
                this.selected_card = i;
                this.CheckChoosenCard();
            }
            else
            {
                // Every card that does not match is hidden, so only the expected card stays
                // visible.
                this.m_play_cards[i].sprite.SetActive(false);
            }
        }
    }
    #endregion
    #region MECHANICS

	/// <summary>
	/// check if the card choosen is correct
	/// </summary>
	private void CheckChoosenCard(){
        // Picks are ignored while the help panel is open.
        if (this.help_canvas.transform.FindChild("background").gameObject.activeSelf == true)
        {
            return;
        }
		// get the number which the check number should be ; thinking logically here about the sequences we can say that the current value is what the card should equal to
		int check_number = this.m_cards_in_sequence[this.m_cards_in_sequence.Count - 1].value * this.quotient;
		// if the user has selected the correct card
		if(check_number==this.m_play_cards[this.selected_card].value){
			// present the mark indicating that the card selected is correct
			Card card = this.m_play_cards[this.selected_card];
			this.StopCoroutine(ShowMark(true, card));
			this.StartCoroutine(ShowMark(true, card));
			this.StopCoroutine("DecreaseTime");
			this.StartCoroutine("DecreaseTime");
			// reset  already used attempts
			this.attempts=3;
			// destroy the other cards left that are part of the play set
			for(int i=0;i<this.m_play_cards.Count;i++)
				if(i!=this.selected_card){
					GameObject.Destroy(this.m_play_cards[i].sprite);
				}
			// clear the play set
			this.m_play_cards.Clear();
		}
		else{
			// present the mark indicating that the card selected is not correct
			this.StopCoroutine(ShowMark(false,new Card()));
			this.StartCoroutine(ShowMark(false,new Card()));
			this.StopCoroutine("DecreaseTime");
			this.StartCoroutine("DecreaseTime");
			// reset the selection; not deleting the cards because they will be needed for further checks this time
			this.selected_card=-1;
			// reduce the number of attempts left by 1
			this.attempts--;
		}
	}
	/// <summary>
	/// Function used to check if the value selected is already in the list containing the play values
	/// </summary>
	/// <param name="value">The value to be verified</param>
	/// <returns></returns>
	private bool CheckPlayCards(int value){
		// This is a linear search over at most nine cards.
		for(int i=0;i<this.m_play_cards.Count;i++)
			if(this.m_play_cards[i].value==value)
				return true;

		// no card found which indicates that the value toi be checked was never choosen previously
		return false;
	}
	/// <summary>
	/// Function used to create a card
	/// </summary>
	/// <param name="value">The integer value of the card</param>
	/// <returns>The logical structure of the card</returns>
    private Card CreateCard(int value)
    {
        Card card = new Card();
        // initialize the card gameobject
        if (value >= 0)
        {
            card.sprite = (GameObject)Instantiate(this.card_positive_prefab);
        }
        else
        {

            card.sprite = (GameObject)Instantiate(this.card_negative_prefab);
        }

		// Cards are parented to this camera object. Their scale is set locally after that.
		card.sprite.transform.parent = this.transform;
		card.sprite.transform.localScale = new Vector3(this.card_scale, this.card_scale,1);
        // return the logical representation of the card
		return card;
	}
	/// <summary>
	/// Function used to create a card slot
	/// </summary>
	/// <param name="red">Indicates if the card slot is red or not</param>
	/// <returns>The logical structure of the card slot</returns>
	private CardSlot CreateCardSlot(bool red){
		CardSlot slot;
		// initialize the gameobject
		slot = new CardSlot();
		if(red){
			slot.sprite = (GameObject)Instantiate(this.m_red_card_slot_sprite);
		}
		else{
			slot.sprite = (GameObject)Instantiate(this.card_slot_prefab);
		}
		// The slot is parented to the camera object in the same way as the cards.
		slot.sprite.transform.parent=this.transform;
        // scale the gameObject without having the scale visually affected by scaling the parent object
		slot.sprite.transform.localScale = new Vector3(this.card_slot_scale,this.card_slot_scale,1);
        // return the logical representation of the card slot
		return slot;
    }
	/// <summary>
	/// Function used to generate all the card slots on the screen
	/// </summary>
	private void CreateCardsSlots(){
		// x value used to dynamically display the cards on the screen
		float x_value=0;
		// y value used to dynamically display the cards on the screen
		float y_value=0;
		// The screen height minus an 85 dp band is split into three rows for the 3x3 choice grid.
		float height = (UnityEngine.Screen.height - AiMHelpers.ConvertDpToPx(85.0f)) / 3.0f;
		for(int i=1;i<=14;i++){
			CardSlot slot;
			// if it's not one of the last two cards
			if(i<13)
				// create a normal card slot
                slot = this.CreateCardSlot(false);
			else
				// the last two card slots are red
				slot = this.CreateCardSlot(true);

			// if the card is in the play set, the position is on the right side
			if(i<=9){
				Rect rect;
				// Columns start at 0.55, 0.70 and 0.85 of the screen width. Every third slot moves
				// down one row height plus 5 dp.
				rect = new Rect((0.55f+x_value)*Screen.width,AiMHelpers.ConvertDpToPx(70.0f)+y_value,0.1f*Screen.width,height);
				slot.position = new Vector2(rect.center.x,rect.center.y);
                // Rect coordinates run from the top of the screen, while ScreenToWorldPoint
                // expects y from the bottom, so y is flipped.
                slot.sprite.transform.position=this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(slot.position.x,Screen.height - slot.position.y,0));
                slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
                // update horizontal value
				x_value+=0.15f;
				// check if the end of row is reached
				if(i%3==0){
					// move down one row
                    y_value += height + AiMHelpers.ConvertDpToPx(5.0f);
					// restore horizontal coordinate to 0
					x_value=0;
				}
			}
			else{
				// decide which number is necessary to compute the sorting order
				int count_for_sorting = i;
				if (i >= 13)
				{
					// Sequence slots are i = 10 to 14. The two red ones get a larger step to sit
					// in front: i = 13 gives 13 + 5 = 18, minus 9 = 9, and i = 14 gives 24 - 9 =
					// 15. Normal slot i = 10 gives 1.
					count_for_sorting = i + 5 * (i - 12);
				}
				Rect rect;
				rect = new Rect(0.1f*Screen.width,Screen.height*0.2f+y_value*Screen.height,(0.1f+x_value)*Screen.width,height);
                slot.position = new Vector2(rect.center.x,rect.center.y);
                slot.sprite.transform.position=this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(slot.position.x,Screen.height - slot.position.y,0));
                slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = count_for_sorting - 9;
                y_value += 0.1f;
				x_value+=0.1f;
			}
            this.m_cards_slots.Add(slot);
            // After the nine choice slots, the offsets are reset so the sequence column starts
            // from its own origin.
            if(i==9)
			{
				y_value=0;
				x_value=0;
			}
		}
	}
	/// <summary>
	/// Function used to generate the inital sequence shown to the user
	/// </summary>
	private void CreateSequence(){
		int value_to_use = this.first_element;
		for(int i=0;i<3;i++){
			if(i>0){
				value_to_use *= this.quotient;
            }
            Card card = this.CreateCard(value_to_use);
            // Slots 9 to 13 in m_cards_slots hold the sequence. The three starting cards take 9,
            // 10 and 11, and the two cards the player places go to the red slots 12 and 13.
            card.position = this.m_cards_slots[9 + i].position;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x,Screen.height - card.position.y,0));
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 2);
            this.SetCardValue(card, value_to_use, i + 3);
			card.value = value_to_use;
			this.m_cards_in_sequence.Add(card);
        }
    }

    private void HandleFinishWindow()
    {
        string text = string.Empty;
        // check_level marks that a new sequence must be generated the next time SetCurrentLevel
        // runs.
        this.check_level = true;
        // current_level_game goes up once per completed task, so 6 means all five tasks are done.
        // 36 is the pass mark, and the same value appears in the help text.
        if (this.current_level_game == 6 && this.current_score >= 36)
        {
            this.handle_finish_canvas.SetActive(true);
            this.handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
            text = AiMTranslator.Translate("Congratulations") + "! " +
                   AiMTranslator.Translate("You finished Level ") + 1 + " !\n";
            text += AiMTranslator.Translate("Score027") + current_score + "/90 !\n";
        }
        else
        {
            if (this.current_level_game == 6 && current_score < 36)
            {
                this.handle_finish_canvas.SetActive(true);
                text = AiMTranslator.Translate("failed_finish_level") + 1 + " !\n";
                text += AiMTranslator.Translate("Score027") + current_score + "/90 !\n";
                text += string.Format(AiMTranslator.Translate("minimum_score"), 36);
            } 
        }

        // When time runs out, this text replaces any text set above.
        if (this.time == 0)
        {
            this.handle_finish_canvas.SetActive(true);
            text = AiMTranslator.Translate("The time is up!") + "\n";
            text = text + AiMTranslator.Translate("failed_finish_level") + 1 + " !\n";
        }
        this.handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = text;
    }

    public void FinishButtonContinue()
    {
        this.current_level_game = 1;
        this.time = 300;
        this.attempts = 0;
        // The score is written only when it beats the one already saved for this module under
        // index 2.
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule009Controller.GetSingleton().GetModuleId(), 2) < this.current_score)
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule009Controller.GetSingleton().GetModuleId(), 2, this.current_score);
        }
        this.handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        this.current_score = 0;
        this.handle_finish_canvas.SetActive(false);
        
        AiMModule009Controller.GetSingleton().ShowPlayScreen(2);

    }

    public void FinishButtonAgain()
    {
        this.current_level_game = 1;
        this.time = 300;
        this.current_score = 0;
        this.handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        this.handle_finish_canvas.SetActive(false);
        
        SetCurrentLevel();
    }

	/// <summary>
	/// Function used to check if the level is over
	/// </summary>
	/// <returns></returns>
	private bool IsLevelFinished(){
		// this will be used to check against the cards in the sequence list
		int value_to_check = this.first_element;
		// The level counts as finished only when all five cards match first_element * quotient^i
		// in order.
		if(this.m_cards_in_sequence.Count==5){
			for(int i=0;i<this.m_cards_in_sequence.Count;i++){
				if(this.m_cards_in_sequence[i].value!=value_to_check)
					return false;
				value_to_check*=this.quotient;
			}
			return true;
		}
		return false;
	}
    #endregion

    #region UNITY_CALLBACKS
    /// <summary>
    /// The timer is stopped while the level is disabled and restarted when it is enabled again.
    /// </summary>
    void OnDisable()
    {
        this.StopCoroutine("DecreaseTime");
    }
    void OnEnable()
    {
        this.StopCoroutine("DecreaseTime");
        this.StartCoroutine("DecreaseTime");
    }
    void OnGUI()
    {
        if (this.help_canvas.transform.FindChild("background").gameObject.activeSelf || this.handle_finish_canvas.activeSelf ||
            AiMCore.GetSingleton().IsOptionsScreenVisible() ||
            AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;
        float spacing = AiMHelpers.ConvertDpToPx(10.0f);
        float wh = AiMHelpers.ConvertDpToPx(50.0f);
        // draw the options button
        Rect optionsRect = new Rect(Screen.width - 0.5f * spacing - wh, 0.5f * spacing, wh, wh);
		
		if (GUI.Button(optionsRect, this.m_image_options, AiMCore.GetSingleton().m_empty_button_style) && this.click)
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }
		Rect helpRect = new Rect(0.5f*spacing, Screen.height - 1.0f * spacing - 2 * wh, wh, wh);

        if (GUI.Button(helpRect, this.help_image, AiMCore.GetSingleton().m_empty_button_style))
        {
            this.help_canvas.transform.FindChild("background").gameObject.SetActive(true);
        }
        // draw the back button
        Rect backRect = new Rect(0.5f * spacing, 0.5f * spacing, wh, wh);

        if (GUI.Button(backRect, this.m_image_back, AiMCore.GetSingleton().m_empty_button_style) && this.click)
        {
            AiMModule009Controller.GetSingleton().ShowStartScreen();
        }
    }

    public void OKButton()
    {
        this.help_canvas.transform.FindChild("background").gameObject.SetActive(false);
    }

    private void SetCardValue(Card card, int value, int sortingOrder)
    {
        card.value = value;
        card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value.ToString();
        card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
        card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = value.ToString();
        card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }
	public void SetCurrentLevel(){
        // Sounds from the previous task are stopped before the next task starts.
        this.bad_sound.GetComponent<AudioSource>().Stop();
        this.good_sound.GetComponent<AudioSource>().Stop();
        this.fanfare_sound.GetComponent<AudioSource>().Stop();

        if (this.check_level == true)
        {
            // reset possible attempts to previous value
            this.attempts = 3;
            // allow user input for the level
            this.click = true;
            this.check_level = false;
            // (Re)Start level timer
            this.StopCoroutine("DecreaseTime");
            this.StartCoroutine("DecreaseTime");
            // get constant value
            this.quotient = UnityEngine.Random.Range(-5, 6);
            // Random.Range with ints excludes its upper bound, so quotient falls in -5..5. Zero is
            // drawn again because it would make every later term 0.
            while (this.quotient == 0)
            {
                this.quotient = UnityEngine.Random.Range(-5, 6);
            }
            // get first element of the sequence
            this.first_element = UnityEngine.Random.Range(-9, 10);
            while (this.first_element == 0)
            {
                // get another value
                this.first_element = UnityEngine.Random.Range(-9, 10);
            }
            // destroy the old cards if they still remain
            for (int i = 0; i < this.m_play_cards.Count; i++)
            {
                GameObject.Destroy(this.m_play_cards[i].sprite);
            }
            for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
            {
                GameObject.Destroy(this.m_cards_in_sequence[i].sprite);
            }
            // clear any data from previous game
            this.m_play_cards.Clear();
            // clear any data from previous game
            this.m_cards_in_sequence.Clear();
            // clear any data from previous game
            this.selected_card = -1;
            // generate the inital sequence shown to the user
            this.CreateSequence();
            // generate the list of cards to be used to complete the sequence
            this.SetPlayCards();
        }
        // Update is called directly so the new layout and labels show in the same frame.
        this.Update();
    }
	/// <summary>
	/// Set the set of cards which serve as the decision makers in the current level
	/// </summary>
	private void SetPlayCards(){
		// set the index of that card which should be the correct one
		int correct_index = UnityEngine.Random.Range(0,9);
		int correct_value = 0;
		for(int i=0;i<9;i++){
			// The correct value is recomputed on each pass because the distractor branch
			// overwrites this variable.
			correct_value = this.m_cards_in_sequence[this.m_cards_in_sequence.Count - 1].value * this.quotient;
			// not the correct card, or the correct value was already used
            if (i!=correct_index || (i==correct_index && CheckPlayCards(correct_value))){
				// Distractors are drawn within about 50 of the correct value. The while loop keeps
				// drawing until no two cards in the set share a value.
				correct_value = UnityEngine.Random.Range (correct_value - 50 ,correct_value + 50);
			}
			// check if the number selected wasnt already generated
			while(CheckPlayCards(correct_value)){
				correct_value = UnityEngine.Random.Range (correct_value - 50 ,correct_value + 50);
			}

            Card card = this.CreateCard(correct_value);
            card.position = this.m_cards_slots[i].position;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y,0));
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
            this.SetCardValue(card, correct_value, 3);
            card.value = correct_value;
			this.m_play_cards.Add(card);
		}
	}

	// Use this for initialization
	void Start () {
        check_level = true;
        this.current_level_game = 1;
        this.time = 300;

		this.m_red_card_slot_sprite.SetActive(false);
		this.m_good_mark.SetActive(false);
		this.m_bad_mark.SetActive(false);

        // set end and help canvas scale
        float end_help_canvas_scale_update = (Screen.width * 0.9f) / 600.0f;
        this.handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(end_help_canvas_scale_update, end_help_canvas_scale_update, 1.0f);
        this.help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(end_help_canvas_scale_update, end_help_canvas_scale_update, 1.0f);
        
        // update hud scale
        float score_font_scale_update = (Screen.width * 0.9f) / 500.0f;
        this.help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_font_scale_update, score_font_scale_update, 1.0f);
        float attempts_font_scale_update = (Screen.width * 0.5f) / 250.0f;
        this.help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_font_scale_update, attempts_font_scale_update, 1.0f);
        this.help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localScale = new Vector3(Screen.width * 0.8f / 600.0f, Screen.height*0.5f/ 200.0f, 1.0f);
        this.help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width * 0.075f, Screen.height * -0.14f, 1.0f);

		// initialize
		this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        this.m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // position of the root vector for scaling card slots
        float height = (UnityEngine.Screen.height - AiMHelpers.ConvertDpToPx(85.0f))/ 3.0f;
        Vector3 converted_coordinates = new Vector3();
        
		converted_coordinates = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0,0.5f * UnityEngine.Screen.height + (height / 1.0f),0));
        // get the height in screen coordinates
        this.card_slot_scale = converted_coordinates.y/ this.m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        // Cards are made 2 % of the screen height shorter than the slots so the slot border stays
        // visible.
        height = (UnityEngine.Screen.height -  AiMHelpers.ConvertDpToPx(85.0f)) / 3.0f - 0.02f * UnityEngine.Screen.height;
        converted_coordinates = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * UnityEngine.Screen.height + (height / 1.0f), 0));
        // get the height in screen coordinates
        this.card_scale = converted_coordinates.y / this.m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// get the table aspect ratio in World Coordinates
        float table_aspect_ratio = this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// get the aspect ratio in Screen Coordinates
		float render_height = UnityEngine.Screen.height;
		float render_width = table_aspect_ratio * render_height;

		// The table keeps its aspect ratio. It is widened to the screen width when the
		// height-fitted width would be too narrow.
		if (render_width < UnityEngine.Screen.width)
		{
			render_width = UnityEngine.Screen.width;
			render_height = render_width / table_aspect_ratio;
		}
		Rect rect = new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		
		// The point used here is a full screen width and height beyond the centre, so the table is
		// scaled to twice the visible area.
		converted_coordinates = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f* UnityEngine.Screen.width + rect.width, 0.5f * UnityEngine.Screen.height +rect.height, 0));
		// update to match the renderable area
		float x_scale = converted_coordinates.x / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float y_scale = converted_coordinates.y / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		this.m_table_sprite.transform.localScale = new Vector3(x_scale, y_scale,1);
        
		this.m_table_sprite.transform.position= new Vector3(0,0,0);
		this.CreateCardsSlots();
		this.SetCurrentLevel();
    }
    void Update() {
        // While any overlay is shown, the board and HUD are hidden and the overlay labels are
        // translated again each frame.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || this.handle_finish_canvas.activeSelf || this.help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
        {
            string help_text = AiMTranslator.Translate("choose_correct_card_1") + "\n";
            help_text += string.Format(AiMTranslator.Translate("minimum_score"), 36) + "\n";
            help_text += AiMTranslator.Translate("3_attempts_card") + "\n";

            this.help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = help_text;
            this.handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Continue");
            this.handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Again");

            for (int i = 0; i < this.m_cards_slots.Count; i++)
            {
                CardSlot card_slot = this.m_cards_slots[i];
                card_slot.sprite.SetActive(false);
            }
            for (int i = 0; i < this.m_play_cards.Count; i++)
            {
                this.m_play_cards[i].sprite.SetActive(false);
            }
            for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
            {
                this.m_cards_in_sequence[i].sprite.SetActive(false);
            }

            this.help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
            this.help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
            this.help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(false);

            return;
        }

        this.help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(true);
        this.help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
        this.help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(true);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // go back to the menu screen
            AiMModule009Controller.GetSingleton().ShowStartScreen();
        }
        this.m_table_sprite.SetActive(true);
        // The fanfare plays only with sound on, a score above 36, and time remaining.
        this.fanfare_sound.GetComponent<AudioSource>().mute = !(AiMCore.GetSingleton().IsSoundEnabled() && this.current_score > 36 && time > 0);

        this.help_canvas.transform.FindChild("FirstElement").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("1st_elem");

        string text = AiMTranslator.Translate("Task") +" "+ this.current_level_game + " / 5" ;
        // Whole seconds are shown as m:ss. For example, 125 shows as 2:05.
        text += "  -  "+ AiMTranslator.Translate("Time: ") + (this.time / 60).ToString() + ":" +string.Format("{0:00}", this.time % 60);
        text += "  -  " + AiMTranslator.Translate("Score") + " : " + this.current_score + "\n";
        this.help_canvas.transform.FindChild("ScoreText").GetComponent<UnityEngine.UI.Text>().text = text;
        // update the attempts left string
        if (this.attempts == 0)
        {
            this.help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
        }
        else
        {
            if (this.attempts == 1)
                this.help_canvas.transform.FindChild("AttemptsText").GetComponent<UnityEngine.UI.Text>().text = AiMTranslator.Translate("Remaining1");
            else
                this.help_canvas.transform.FindChild("AttemptsText").GetComponent<UnityEngine.UI.Text>().text = string.Format(AiMTranslator.Translate("Remaining2"), this.attempts);
        }
        // make all the slots lit; the whole set starts uplit
        for (int i = 0; i < this.m_cards_slots.Count; i++)
        {
            // The last red slot stays hidden until four cards are in the sequence, so only the
            // next target slot is shown.
            if(i == this.m_cards_slots.Count - 1 && this.m_cards_in_sequence.Count < 4)
            {
                this.m_cards_slots[i].sprite.SetActive(false);
                break;
            }
            this.m_cards_slots[i].sprite.SetActive(true);
        }
        // make all cards in sequence lit; the whole set starts uplit
        for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
        {
            this.m_cards_in_sequence[i].sprite.SetActive(true);
        }
        // check for the cards to to update the selection
        for (int i = 0; i < this.m_play_cards.Count; i++)
        {
            // update the selection
            if (this.m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected"){
                this.selected_card = i;
            }
            // reinitialize card appearance as it shows only if the user can select a different card
            this.m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
            // check if map is showing
            if (!this.m_table_sprite.transform.GetChild(0).gameObject.activeSelf)
            {
                this.m_play_cards[i].sprite.SetActive(true);
            }
        }
        // Both end conditions are checked every frame, so the finish window is rebuilt on every
        // frame until an overlay hides the board.
        if (this.time == 0 || this.current_level_game == 6)
        {
            this.StopCoroutine("DecreaseTime");

            this.HandleFinishWindow();
        }
        // if the level is not over and the number of allowed attempts was not reached
        if (!this.IsLevelFinished() && this.attempts > 0)
        {
            // If the user has selected a card
            if (this.selected_card != -1 && this.click)
            {
                this.CheckChoosenCard();
            }

        }
        else{
			// stop update of the level timer
            this.StopCoroutine("DecreaseTime");
			// With no attempts left, the game plays the correct card itself and moves on.
			if (this.attempts == 0 ){
				if(this.click)
                {
                    this.AutoPlay();
                }
            }
			else{
				// make the play cards not lit or showing
				for(int i=0;i<this.m_play_cards.Count;i++)
					this.m_play_cards[i].sprite.SetActive(false);
			}
		}
    }
    #endregion
    #region COROUTINES
    /// <summary>
    /// Coroutine used to show if the user has selected the right card to complete the sequence
    /// </summary>
    /// <param name="good">True if the selected card is the correct next element of the sequence, otherwise false</param>
    /// <param name="card">The card to be animated for user experience</param>
    /// <returns></returns>
    IEnumerator ShowMark(bool good, Card card){
		// Input stays blocked until the animation ends. After that, click is turned back on at the
		// end of this coroutine, or by ShowResult if the sequence is complete.
		this.click = false;
		// distances used to move the card towards its slot
		float distance_x=0,distance_y=0;
		Vector3 red_slot_pos = new Vector3(0,0,0);
		GameObject mark =this.m_good_mark;
        if(!good){
            mark=this.m_bad_mark;
            if (AiMCore.GetSingleton().IsSoundEnabled())
            {
                bad_sound.GetComponent<AudioSource>().Play();
            }
        }
		else{
            if (AiMCore.GetSingleton().IsSoundEnabled() && this.attempts > 0)
            {
                good_sound.GetComponent<AudioSource>().Play();
            }
            // compute the distance to the center of the red card slot
            red_slot_pos = this.m_cards_slots[9+this.m_cards_in_sequence.Count].position;
			// get the sorting order of the slot
			int order = this.m_cards_slots[9+this.m_cards_in_sequence.Count].sprite.GetComponent<SpriteRenderer>().sortingOrder;
			// compute the distance to the center of the red card slot
			distance_x=Mathf.Abs(red_slot_pos.x - card.position.x);
			distance_y=Mathf.Abs(red_slot_pos.y - card.position.y);
			// update the sorting order of the card to be in the foreground
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder=order+1;
			card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = order+2;
			card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = order+2;
		}
		mark.SetActive(true);
		// With no attempts left the mark stays hidden. AutoPlay drives this path, and the score
		// gain is then 0.
		if(this.attempts==0){
			mark.SetActive(false);
		}
        
        // The score is taken before the first yield. CheckChoosenCard resets attempts to 3 only
        // after StartCoroutine returns, so this uses the attempts left at the moment of the pick.
        // That gives 3 left = 9 points, 2 = 6, 1 = 3 and 0 = 0.
        int new_score = this.current_score + (9 - ((3-this.attempts) * 3));

        // set the mark to appear in front of the map
        mark.GetComponent<SpriteRenderer>().sortingOrder=100;
        
        Vector3 score_text_scale = this.help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale;
        Vector3 attempts_text_scale = this.help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale;

        Vector3 original_score_text_scale = score_text_scale;
        Vector3 original_attempts_text_scale = attempts_text_scale;

        // The text scale pulses by 1/25 of its size, and the sign flips every 5 steps. The
        // original scales are stored so they can be restored after the loop.
        float score_diff = -score_text_scale.x / 25.0f;
        float attempts_diff = -attempts_text_scale.x/25.0f;
        // cycle to animate the mark
        Color diff_colour = Color.white;
        // There are 30 steps of 0.05 s, about 1.5 s in all. Each step moves the card 1/30 of its
        // distance, so it reaches the slot on the last step. The score rises by one every third
        // step, at most 10 times, which covers the largest gain of 9. The mark grows from 0.6 to
        // 2.05.
        for (int i = 0; i < 30; i++)
        {
            if (good)
            {
                if (this.attempts > 0)
                {
                    if (i % 3 == 0 && this.current_score < new_score)
                    {
                        this.current_score++;
                    }
                    // A step that is a multiple of 5 and even, such as 0, 10 or 20, turns the
                    // colour yellow. An odd multiple, such as 5, 15 or 25, turns it back to white.
                    if (i % 5 == 0 && i % 2 == 0)
                    {
                        diff_colour = Color.yellow;
                    }
                    if (i % 5 == 0 && i % 2 == 1)
                    {
                        diff_colour = Color.white;
                    }
                    if(i%5==0)
                        score_diff = -1.0f * score_diff;
                    this.help_canvas.transform.FindChild("ScoreText").GetComponent<UnityEngine.UI.Text>().color = diff_colour;
                    this.help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_text_scale.x, score_text_scale.y, score_text_scale.z);
                    score_text_scale = new Vector3(score_text_scale.x + score_diff, score_text_scale.y + score_diff, score_text_scale.z + score_diff);
                }
                // do the card translation
				if(red_slot_pos.x > card.position.x)
					card.position.x+= (0.03333333f*distance_x);
				else{
					card.position.x-= (0.03333333f*distance_x);
				}
					
				if(red_slot_pos.y > card.position.y)
					card.position.y+= (0.03333333f*distance_y);
				else{
					card.position.y-= (0.03333333f*distance_y);
				}
                card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y,1));
            }
            else
            {
                if (i % 5 == 0 && i % 2 == 0)
                {
                    diff_colour = Color.red;
                }
                if (i % 5 == 0 && i % 2 == 1)
                {
                    diff_colour = Color.white;
                }
                if (i % 5 == 0)
                    attempts_diff = -1.0f * attempts_diff;
                this.help_canvas.transform.FindChild("AttemptsText").GetComponent<UnityEngine.UI.Text>().color = diff_colour;
                this.help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_text_scale.x, attempts_text_scale.y, attempts_text_scale.z);
                attempts_text_scale = new Vector3(attempts_text_scale.x + attempts_diff, attempts_text_scale.y + attempts_diff, attempts_text_scale.z+attempts_diff);
            }
			// scale the mark
			float scale = 0.6f + 0.05f*i;
			mark.transform.localScale = new Vector3(scale,scale,scale);
			yield return new WaitForSeconds(0.05f);
		}

        this.help_canvas.transform.FindChild("ScoreText").GetComponent<UnityEngine.UI.Text>().color = Color.white;
        this.help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;
        this.help_canvas.transform.FindChild("AttemptsText").GetComponent<UnityEngine.UI.Text>().color = Color.white;
        this.help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;
        // The card joins the sequence only after the animation, so index 9 + Count above still
        // points at the target slot during the move.
        if (good)
        {
            // update the card position to make sure that it was correctly set up
            card.position = red_slot_pos;
            // add the card to the sequence
            this.m_cards_in_sequence.Add(card);
            // reset the play cards in a new sequence
            this.SetPlayCards();
        }

        if(this.IsLevelFinished() == true)
        {
            this.StopCoroutine(ShowResult());
            this.StartCoroutine(ShowResult());
        }
        else
        {
            this.click = true;
        }

        // reset data
        this.selected_card = -1;
        mark.SetActive(false);
        this.m_good_mark.SetActive(false);
        this.m_bad_mark.SetActive(false);
        yield break;
    }
	/// <summary>
	/// Coroutine used to hide the completed sequence and show the resulting constant value and a surprise image
	/// </summary>
	/// <returns></returns>
    IEnumerator ShowResult()
    {
		// put all play cards in hide mode
		for(int i=0;i<this.m_play_cards.Count;i++){
			this.m_play_cards[i].sprite.SetActive(false);
		}
        this.click = false;
        this.m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
        this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
		this.m_table_sprite.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder=99;
		this.m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "Q = "+this.quotient;
		this.m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder=100;
		// show it for some seconds
		for(int i=0;i<(1);i++)
		    yield return new WaitForSeconds(5-this.attempts);
        this.m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
        this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        this.click = true;
        // Moving to the next task rebuilds the level, because check_level is set just before
        // SetCurrentLevel.
        this.current_level_game++;
        this.check_level = true;
        this.SetCurrentLevel();
        yield break;
    }

    /// <summary>
    /// Coroutine used to perform a level countdown
    /// </summary>
    IEnumerator DecreaseTime(){
        while(true){
            yield return new WaitForSeconds(1.0f);
            // The countdown runs only while no finish, help or options screen is open and input is
            // allowed. It also stops at 0, so time never goes negative.
            if (this.handle_finish_canvas.activeSelf == false && this.help_canvas.transform.FindChild("background").gameObject.activeSelf == false && this.click && time > 0 && AiMCore.GetSingleton().IsOptionsScreenVisible() == false)
		        this.time--;
        }
	}
    #endregion
}
