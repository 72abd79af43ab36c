/*
 * Runs one screen of a sequence game in which three cards show a geometric sequence built from a
 * random nonzero first element and ratio, and the player picks the ratio with up and down
 * controls. Start sizes the UI and background, then SetCurrentLevel draws a new puzzle.
 * CheckChoosenQuotient grades a pick and starts the ShowMark animation, which adds to the score.
 * Update refreshes the HUD each frame and, once a task is decided or time runs out and no
 * animation is playing, calls HandleFinishWindow to move to the next of five tasks or show the
 * final result. DecreaseTime counts the shared time down once a second while no overlay is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AiMModule009LearnScreen : MonoBehaviour {

    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public Texture2D help_image;
    public GameObject m_table_sprite;
    public GameObject m_good_mark;
    public GameObject m_bad_mark;
    public GameObject card_slot_prefab;
    public GameObject card_positive_prefab;
    public GameObject card_negative_prefab;


    //------------------------------------------------------------------------

    private bool check_level;
    /// <summary>
    /// Three slot backgrounds, rebuilt by SetCurrentLevel; CreateSequence reads their positions by
    /// index, so slots must exist before cards are made.
    /// </summary>
    private List<CardSlot> m_cards_slots = new List<CardSlot>();
		/// <summary>
		/// The three cards of the current puzzle, destroyed and rebuilt together with the slots for
		/// each new task.
		/// </summary>
		private List<Card> m_cards_in_sequence = new List<Card>();

    /// <summary>
    /// Set by ShowMark: true for a correct ratio or a sign-only miss, which animate the score;
    /// false otherwise, which animates the attempts label.
    /// </summary>
    private bool good = true;
    private float card_slot_scale;
    private float card_scale;

		/// <summary>
		/// Hidden ratio of the sequence, in -5..5 without 0.
		/// </summary>
		private int quotient;
		/// <summary>
		/// First card value, in -9..9 without 0, so no card value is ever zero.
		/// </summary>
		private int first_element;
		/// <summary>
		/// Tries left in the current task: 3 at the start, decremented by each wrong pick in
		/// CheckChoosenQuotient.
		/// </summary>
		private int attempts;
    /// <summary>
    /// Seconds left, shared by all five tasks; DecreaseTime counts it down and reaching 0 ends the
    /// game.
    /// </summary>
    public int time;

    public Texture2D m_image_up;
    public Texture2D m_image_down;
    public GUIStyle text_style;
    public GameObject good_sound;
    public GameObject bad_sound;
    public GameObject fanfare_sound;
    public GameObject hit_button;

    public GameObject handle_finish_canvas;
    public GameObject help_canvas;

    /// <summary>
    /// False while ShowMark is animating; blocks the options and back buttons and keeps Update from
    /// finishing a task before the animation ends.
    /// </summary>
    bool click;

    private int current_score;
    /// <summary>
    /// Set once a task is decided (right, sign-only miss, or out of tries); Update uses it to call
    /// HandleFinishWindow.
    /// </summary>
    private bool is_level_finished;
    /// <summary>
    /// Ratio currently picked by the player, kept in -5..5 and never 0 by IncreaseQuotient and
    /// DecreaseQuotient.
    /// </summary>
    private int choosen_quotient;
    /// <summary>
    /// Task counter shown as N / 5; HandleFinishWindow only shows final results at 5.
    /// </summary>
    private int current_level_game;


    //------------------------------------------------------------------------
			
		public void CheckChoosenQuotient ()
		{	
			
			
			// Picks are ignored while the help panel is open.
			if(help_canvas.transform.FindChild("background").gameObject.activeSelf){
				return;
			}

			// anim codes: 0 right, 1 right size but wrong sign, 2 wrong with no tries left, 3
			// wrong with tries left. Any miss costs a try first; e.g. quotient -3 and pick 3 gives
			// 1, which still ends the task, while a wrong pick on the third try takes attempts to
			// 0 and gives 2.
			int anim;
			if(quotient == choosen_quotient){
				anim = 0;//good
			}else{
				attempts--;
				if(quotient == -1*choosen_quotient){
					anim = 1;//bad
				}else{
					if(attempts == 0){
						anim = 2;// ended - bad
					}else{
						anim = 3;//bad -> wait for another try
					}
				}
			}

			StopCoroutine (ShowMark (anim));
			StartCoroutine (ShowMark (anim));
			// Restarts the countdown by name; the string form is what lets the StopCoroutine calls
			// elsewhere find it.
			StopCoroutine ("DecreaseTime");
			StartCoroutine ("DecreaseTime");

			// Only anim 3 leaves the task open for another try.
			if(anim != 3){
				is_level_finished = true;
			}
		}

		/// <summary>
		/// Builds a card from the positive or negative prefab by sign and parents it to this
		/// camera's object at card_scale; the caller places it and sets its value.
		/// </summary>
		private Card CreateCard(int value){
			Card card = new Card ();
			if(value >= 0){
				card.sprite = Instantiate (card_positive_prefab);
			}else{
				card.sprite = Instantiate (card_negative_prefab);
			}
			card.sprite.transform.parent = transform;
			card.sprite.transform.localScale = new Vector3 (card_scale, card_scale, 1);
			return card;
		}

		/// <summary>
		/// Builds a slot from the slot prefab at card_slot_scale; the caller places it.
		/// </summary>
		private CardSlot CreateCardSlot ()
		{
		    CardSlot cardSlot = new CardSlot ();
		    cardSlot.sprite = Instantiate (card_slot_prefab);

		    cardSlot.sprite.transform.parent = transform;
		    cardSlot.sprite.transform.localScale = new Vector3 (card_slot_scale, card_slot_scale, 1);
		    return cardSlot;
		}

		/// <summary>
		/// Places three slots in a staircase: each one 10% of screen height lower and 10% of screen
		/// width wider than the last, all starting 10% from the left edge.
		/// </summary>
		private void CreateCardsSlots(){
			float width = 0f;
			float posY = 0f;
			float size = (Screen.height - AiMHelpers.ConvertDpToPx(65f)) / 3;

			for (int i = 0; i < 3; i++) {
				CardSlot m_card = CreateCardSlot ();
				// Worked example on a 1000-px-wide screen: widths are 100, 200 and 300 px, so
				// centers fall at x = 150, 200 and 250, with tops at 0.2, 0.3 and 0.4 of the
				// height.
				Rect r = new Rect (0.1f * Screen.width, Screen.height * 0.2f + posY * Screen.height,(0.1f + width) * Screen.width, size);
				
				m_card.position = new Vector2 (r.center.x, r.center.y);
		        // The rect uses top-down GUI coordinates, so y is flipped before converting to
		        // world space.
		        m_card.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 (m_card.position.x, Screen.height - m_card.position.y, 0));

				SpriteRenderer spriterenderer = m_card.sprite.GetComponent<SpriteRenderer>();
						// Slot sorting orders are 3, 6 and 9, leaving room for the cards in
						// between.
						spriterenderer.sortingOrder = (i+1)*3;

				posY += 0.1f;
				width += 0.1f;
				m_cards_slots.Add (m_card);
			}
		}

		/// <summary>
		/// Fills the slots with first_element, first_element*q and first_element*q*q; e.g. first -3
		/// with quotient 2 gives -3, -6, -12.
		/// </summary>
		private void CreateSequence(){
			
			int val = first_element;
			for (int i = 0; i < 3; i++) {//-15 -> 15
				if(i > 0){
					val = val*quotient;
				}
				Card card = CreateCard (val);
				card.position = m_cards_slots [i].position;
				card.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 (card.position.x, Screen.height - card.position.y, 0));

				SpriteRenderer spriterenderer = card.sprite.GetComponent<SpriteRenderer>();
				// Card orders are 4, 7 and 10, with their text one higher, so card i sits above
				// its own slot (3i+3) but under the next slot (3i+6), keeping the staircase
				// overlap consistent.
				int numberlevel = (i + 2)*3 - 2;
				spriterenderer.sortingOrder = numberlevel;
				SetCardValue(card, val, numberlevel +1);

				card.value = val;
				m_cards_in_sequence.Add (card);
			}
		}

		/// <summary>
		/// Sets check_level so SetCurrentLevel will build a new puzzle, shows the result panel on
		/// task 5 or when time is up, then advances to the next task if the current one was
		/// decided.
		/// </summary>
		private void HandleFinishWindow(){
			
	
			string text = string.Empty;
      check_level = true;

      /* 5th state of the game module */
      if (current_level_game == 5 && current_score >= 18) {
          // Task 5 with at least 18 of the possible 45 points (9 per task) passes and unlocks
          // Continue; below 18 the panel shows a failure message with the minimum.
          handle_finish_canvas.SetActive(true);

          /* enable Continue of the FinishCanvas */
          handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;

          text = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ")+ "Learn !\n";
          text += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
      } else if (current_level_game == 5 && current_score < 18) {
          /* FinishCanvas */
          handle_finish_canvas.SetActive(true);

          /* text of the FinishCanvas */
          text = AiMTranslator.Translate("failed_finish_level") + "1 !\n";
          text += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
          text += string.Format(AiMTranslator.Translate("minimum_score"), 18);
      }


      // Running out of time replaces any task-5 text, since it is assigned afterwards.
      if (time == 0) {
          /* FinishCanvas */
          handle_finish_canvas.SetActive(true);

          /* text of the FinishCanvas */
          text = AiMTranslator.Translate("The time is up!");
          text = text + AiMTranslator.Translate("failed_finish_level") + "1 !\n";
      }

      // Written on every call, so on tasks 1 to 4 with time left the label gets an empty string.
      handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = text;

			// At task 5 the flag stays set, so while the panel is up Update keeps calling this
			// method every frame and re-showing it.
			if(is_level_finished){
				if(current_level_game < 5){
					current_level_game++;
          is_level_finished = false;
          SetCurrentLevel();
				}
      }
		}

    /* this button in the progress window continues the level */
    public void FinishButtonContinue () {
        /* all the level was passed*/
        current_level_game = 0;

        /* set the level's settings */
        time = 180;
        // Zero attempts keeps AttemptsText hidden; is_level_finished stays set from task 5, so the
        // next Update run with click set advances the counter from 0 to task 1.
        attempts = 0;

        // Stores the score for level 1 of this module only when it beats the saved one.
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule009Controller.GetSingleton().GetModuleId(), 1) < current_score)
          AiMCore.GetSingleton().GetUserData().SetScore(AiMModule009Controller.GetSingleton().GetModuleId(), 1, current_score);

        /* disable Continue of the FinishCanvas */
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;

        /* reset your score */
        current_score = 0;

        /* hide the FinishCanvas */
        handle_finish_canvas.SetActive(false);

        /* activate the quotient controller to choose a quotient */
        help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);

        AiMModule009Controller.GetSingleton().ShowStartScreen();
    }

    /* this button in the window progress continue the level from the beggining */
    public void FinishButtonAgain () {
        /* all the level was passed*/
        current_level_game = 0;
        // With the counter at 0 and the flag set, the Update that SetCurrentLevel calls runs
        // HandleFinishWindow, which moves to task 1 and builds a puzzle again; check_level is
        // still set from HandleFinishWindow.
        is_level_finished = true;

        /* set the level's settings */
        time = 180;

        /* reset your score */
        current_score = 0;

        /* disable Continue of the FinishCanvas */
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;

        /* hide the FinishCanvas */
        handle_finish_canvas.SetActive(false);

        /* activate the quotient controller to choose a quotient */
        help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);

        SetCurrentLevel();
    }

    /// <summary>
    /// Stops the countdown while the screen is hidden; OnEnable restarts it.
    /// </summary>
    void OnDisable() {
        StopCoroutine ("DecreaseTime");
    }

    void OnEnable() {
        StopCoroutine ("DecreaseTime");
        StartCoroutine ("DecreaseTime");
    }


		/// <summary>
		/// Draws the options, help and back buttons with immediate-mode GUI, skipped while the help
		/// panel, result panel, options or leaderboard is showing.
		/// </summary>
		private void OnGUI ()
		{
			if(help_canvas.transform.FindChild("background").gameObject.activeSelf ||
                handle_finish_canvas.activeSelf || AiMCore.GetSingleton ().IsOptionsScreenVisible() ||
                AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
				return;
			}

			float device_margin = AiMHelpers.ConvertDpToPx (10);
			float device_size = AiMHelpers.ConvertDpToPx (50);

			// Options goes top-right, half a margin in from both edges; help sits bottom-left, two
			// button heights plus a margin above the bottom; back is top-left.
			Rect rect_button_options = new Rect (Screen.width - 0.5f * device_margin - device_size, 0.5f * device_margin, device_size, device_size);
			// Options and back also need click, so they do nothing during the mark animation; help
			// works at any time.
			if (GUI.Button(rect_button_options, m_image_options, AiMCore.GetSingleton().m_empty_button_style) && click)
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
			}

		Rect rect_button_help = new Rect (0.5f * device_margin, Screen.height - 1f* device_margin - 2*device_size , device_size, device_size);

		if (GUI.Button(rect_button_help, help_image, AiMCore.GetSingleton().m_empty_button_style))
		{
                help_canvas.transform.FindChild("background").gameObject.SetActive(true);
		}
    
     Rect rect_button_back = new Rect (0.5f * device_margin, 0.5f * device_margin, device_size, device_size);

    if (GUI.Button(rect_button_back, m_image_back, AiMCore.GetSingleton().m_empty_button_style)&& click)
    {
            AiMModule009Controller.GetSingleton().ShowStartScreen();
    }
			
		}

    /* when the Ok Button in the alert window is pressed, this function is called */
    public void OKButton() {
			help_canvas.transform.FindChild("background").gameObject.SetActive(false);
			help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);
    }

			/// <summary>
			/// Both TextMesh children of the card get the same number and the same sorting order,
			/// one above the card sprite.
			/// </summary>
			private void SetCardValue(Card card, int value, int sortingOrder){
				card.value = value;
		
				card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh> ().text = value.ToString();
				card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
				card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh> ().text = value.ToString();
				card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
			}

			/// <summary>
			/// Builds a new puzzle only when check_level is set (by Start or HandleFinishWindow),
			/// so repeated calls within a task leave it alone; it then runs Update once so labels
			/// and card visibility match without waiting a frame.
			/// </summary>
			public void SetCurrentLevel(){
				if(check_level){
					attempts = 3;
					click = true;
					check_level = false;
          StopCoroutine("DecreaseTime");
          StartCoroutine("DecreaseTime");
          // The pick starts at 1 for each new task.
          choosen_quotient = 1;
					
					// Integer Random.Range excludes the upper bound, so this draws -5..5 and
					// redraws 0; the first element likewise comes from -9..9.
					quotient = Random.Range (-5, 6);
          while(quotient == 0){
              quotient = Random.Range (-5, 6);
          }

					first_element = Random.Range (-9, 10);
          while(first_element == 0){
              first_element = Random.Range (-9, 10);
          }
					
					//destroi as cartas que estavam na tela anteriormente
					for (int i = 0; i < m_cards_in_sequence.Count; i++) {
								// Old cards and slots are destroyed before new ones are made, so
								// each task shows exactly three of each.
								Destroy(m_cards_in_sequence [i].sprite);
					}
					m_cards_in_sequence.Clear();


					for (int j = 0; j < m_cards_slots.Count; j++) {
								Destroy(m_cards_slots [j].sprite);
					}
					m_cards_slots.Clear();

					CreateCardsSlots ();
					CreateSequence ();
				}
				Update();
			}


			public void IncreaseQuotient ()
			{
				if(choosen_quotient == 5){
					return;
				}
				// Stops at 5 and jumps from -1 straight to 1, so 0 is never picked.
				choosen_quotient +=  1;
        if(choosen_quotient == 0){
            choosen_quotient = 1;
        }
			}

		public void DecreaseQuotient ()
		{
			if(choosen_quotient == -5){
				return;
			}
			// Mirror of IncreaseQuotient: stops at -5 and jumps from 1 straight to -1.
			choosen_quotient +=  -1;
      if(choosen_quotient == 0){
        choosen_quotient = -1;
      }
		}


		/// <summary>
		/// Sets task 1, scales panels and HUD against the screen width, sizes cards and the table
		/// background, then builds the first puzzle.
		/// </summary>
		public void Start(){
				check_level = true;
				current_level_game = 1;
				m_good_mark.SetActive(false);
				m_bad_mark.SetActive(false);

				// Panels are scaled from a 600-unit design width to 90% of the screen; e.g. a
				// 1200-px screen gives 1.8.
				float scale = (Screen.width * 0.9f) / 600f;
				handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
				help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);

				scale = (Screen.width * 0.9f) / 500f;
				help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);

				scale = (Screen.width * 0.5f) / 250f;
				help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
				
				
				//quotient indicator
				help_canvas.transform.FindChild("QuotientController").GetComponent<RectTransform>().localScale = new Vector3((Screen.width*0.15f)/100f, (Screen.height*0.25f)/100f, 1);
				help_canvas.transform.FindChild("QuotientController").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width*0.15f, 0, 0);
				
				//first element indicator
				help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localScale = new Vector3((Screen.width*0.8f)/600f, (Screen.height*0.5f)/200f, 1);
				help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width * 0.075f, Screen.height * -0.14f, 1);

				// Child 1 is the sprite ShowMark shows behind child 0's text; it starts hidden at
				// 0.3 scale.
				m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
				m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

				//config card slot size
				float size = (Screen.height - AiMHelpers.ConvertDpToPx (85f)) / 3;
				// Converts a point size pixels above mid-screen to world space and divides its y
				// by the slot sprite's height, so a slot's world height equals that y, which is
				// size in world units when the camera is centered on y = 0.
				Vector3 pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 (0, 0.5f * Screen.height + size , 0));
				card_slot_scale = pos.y / card_slot_prefab.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;

				//config positive card
				size = (Screen.height - AiMHelpers.ConvertDpToPx (85f)) / 3 - (0.02f * Screen.height);
				Vector3 pos2 = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 (0, 0.5f * Screen.height + size , 0));
				// Measured against the same slot sprite but 2% of screen height shorter, so cards
				// come out slightly smaller than their slots.
				card_scale = pos2.y / card_slot_prefab.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;

				float screenRatio = m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.x / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
				float scaleValueY = Screen.height;
				float scaleValueX = screenRatio * scaleValueY;
        if (scaleValueX < Screen.width)
        {
					scaleValueX = Screen.width;
					scaleValueY = scaleValueX / screenRatio;
				}
				
				Rect textureRect = new Rect (0f, 0f, Screen.width, Screen.height);
				// For a camera centered on the origin, the point one full width and height past
				// the screen center maps to the view's world width and height, so the table
				// stretches to fill the view.
				Vector3 backgroundScale = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f*Screen.width + textureRect.width, 0.5f*Screen.height + textureRect.height, 0));
				float scaleX = backgroundScale.x / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
				float scaleY = backgroundScale.y / m_table_sprite.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
				m_table_sprite.transform.localScale = new Vector3 (scaleX, scaleY, 1);
				m_table_sprite.transform.position = new Vector3 (0, 0, 0);

				SetCurrentLevel();
		}


			/// <summary>
			/// While an overlay is up, hides cards and HUD and refreshes help and button texts;
			/// otherwise shows them. It then updates the ratio, timer, score and attempts labels
			/// and hands decided tasks to HandleFinishWindow.
			/// </summary>
			private void Update () {

			if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
			    AiMCore.GetSingleton().IsLeaderboardScreenVisible() ||
			    handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
			{
		      string helptext = AiMTranslator.Translate("choose_quotient") + "\n";
		          helptext += string.Format(AiMTranslator.Translate("minimum_score"), 18) + "\n";
		          helptext += AiMTranslator.Translate("3_attempts_task") + "\n";
		      help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = helptext;

		      handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
		      handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");

				for (int i = 0; i < m_cards_slots.Count; i++) {
					CardSlot m_card = m_cards_slots [i];
					m_card.sprite.SetActive (false);
				}

				for (int i = 0; i < m_cards_in_sequence.Count; i++) {
					m_cards_in_sequence[i].sprite.SetActive (false);
				}

        help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(false);
        help_canvas.gameObject.transform.FindChild("AttemptsText").gameObject.SetActive(false);
        help_canvas.gameObject.transform.FindChild("ScoreText").gameObject.SetActive(false);
        help_canvas.gameObject.transform.FindChild("FirstElement").gameObject.SetActive(false);

			} else {
				for (int i = 0; i < m_cards_slots.Count; i++) {
					CardSlot m_card = m_cards_slots [i];
					m_card.sprite.SetActive (true);
				}

				for (int i = 0; i < m_cards_in_sequence.Count; i++) {
					m_cards_in_sequence[i].sprite.SetActive (true);
				}

				// The quotient control reappears only when the table message is empty and no mark
				// is showing, which is the state ShowMark leaves behind.
				if( (m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text == string.Empty)  &&
					!m_good_mark.activeSelf && !m_bad_mark.activeSelf){
                    help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);
				}

        help_canvas.gameObject.transform.FindChild("AttemptsText").gameObject.SetActive(true);
        help_canvas.gameObject.transform.FindChild("ScoreText").gameObject.SetActive(true);
        help_canvas.gameObject.transform.FindChild("FirstElement").gameObject.SetActive(true);
			}

			if (Input.GetKeyUp(KeyCode.Escape))
			{
					AiMModule009Controller.GetSingleton().ShowStartScreen();
			}

			m_table_sprite.SetActive(true);

      help_canvas.gameObject.transform.FindChild("QuotientController").FindChild("Quotient").GetComponent<Text>().text = choosen_quotient.ToString();

      hit_button.GetComponent<AudioSource>().mute =! AiMCore.GetSingleton().IsSoundEnabled();
      // The fanfare is audible only with sound on, a score above 18 and time remaining.
      fanfare_sound.GetComponent<AudioSource>().mute =! (AiMCore.GetSingleton().IsSoundEnabled() && current_score > 18 && time > 0);

      help_canvas.transform.FindChild("FirstElement").GetComponent<Text>().text = AiMTranslator.Translate("1st_elem");


			string texto = AiMTranslator.Translate("Task") + " " + current_level_game + " / 5";
				   // Time is shown as m:ss; e.g. 125 becomes 2:05.
				   texto += "  -  "+ AiMTranslator.Translate("Time: ") + (time/60).ToString() + ":" + string.Format("{0:00}", time%60);
				   texto += "  -  "+ AiMTranslator.Translate("Score") +" : "+ current_score + "\n";
				   help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = texto;


				   // At 0 tries the attempts label is hidden; 1 uses a singular text, and more
				   // uses a formatted count.
				   if(attempts == 0){
  				   help_canvas.gameObject.transform.FindChild("AttemptsText").gameObject.SetActive(false);
           }else if(attempts == 1){
				   		 help_canvas.gameObject.transform.FindChild("AttemptsText").GetComponent<Text>().text = AiMTranslator.Translate("Remaining1");
				}else{
				   		 help_canvas.gameObject.transform.FindChild("AttemptsText").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("Remaining2"), attempts) ;
				}

		if(click){//if it is possible to click the in the arrows
				// The countdown is stopped before finishing, so time does not move while the
				// result is handled.
				if((is_level_finished || time == 0)){
						StopCoroutine("DecreaseTime");
						HandleFinishWindow();
				}
			}

		}

		/// <summary>
		/// Plays the feedback for one graded pick over 30 steps: 0.05 s each for a correct pick or
		/// a retry (1.5 s), and 0.1 s for the two task-ending misses (3 s).
		/// </summary>
		private IEnumerator ShowMark(int anim){
				click = false;//CANT CLICK ANYMORE
				good = true;
				// anim 0 and 1 count as good and animate the score; 2 and 3 animate the attempts
				// label.
				if(anim >= 2){
					good = false;
				}
				help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(false);//hide controller
				GameObject m_mark = m_good_mark;
				string m_text = string.Empty;

				float wait_value = 0.05f;
				
				if(anim == 0){//GOOD
					m_mark.SetActive(true);
					m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);

          if (AiMCore.GetSingleton().IsSoundEnabled()) {
              good_sound.GetComponent<AudioSource>().Play();
          }
				}else if(anim == 3){//bad and wait
					m_mark = m_bad_mark;
					m_mark.SetActive(true);
					m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);

          if (AiMCore.GetSingleton().IsSoundEnabled()) {
              bad_sound.GetComponent<AudioSource>().Play();
          }
				}else if(anim == 1){//just bad
					// A sign-only miss shows the bad_sign text on the table over a wider sprite,
					// while the mark object stays hidden.
					wait_value = 0.1f;
					m_text = AiMTranslator.Translate("bad_sign");
					m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.7f, 0.3f, 0.3f);
					m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
					m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
					m_mark.SetActive(false);
          if (AiMCore.GetSingleton().IsSoundEnabled()) {
              bad_sound.GetComponent<AudioSource>().Play();
          }
				}else{//no attempts left
					wait_value = 0.1f;
						// Out of tries, the table reveals the actual ratio.
						m_text = "Q = " + quotient;
					m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
					m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
					m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
					m_mark.SetActive(false);
          if (AiMCore.GetSingleton().IsSoundEnabled()) {
              bad_sound.GetComponent<AudioSource>().Play();
          }
				}
				

				// Points depend on tries left, already decremented for a miss: 3 gives +9, 2 gives
				// +6 and 1 gives +3; a sign-only miss on the first try leaves 2, so +6.
				int new_score = current_score + (9 - 3*(3-(attempts)));
				m_table_sprite.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 99;
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh> ().text = m_text;
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
				m_mark.GetComponent<SpriteRenderer> ().sortingOrder = 100;
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.red;

				Vector3 score_text_scale = help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale;
				Vector3 attempts_text_scale = help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale;

				Vector3 original_score_text_scale = score_text_scale;
				Vector3 original_attempts_text_scale = attempts_text_scale;

				float score_diff = -score_text_scale.x / 25f;
				float attempts_diff = -attempts_text_scale.x / 25f;
				Color col = Color.white;
				for (int i = 0; i < 30; i++) {
					if(good){
							if(attempts > 0){
                    // The score rises by one every third step, at most 10 times in 30 steps, which
                    // covers the largest award of 9; nothing is added once attempts is 0.
                    if (i % 3 == 0&& current_score < new_score) {
                        current_score++;
                    }
                    if (i % 5 == 0 && i % 2 == 0) {
                        col = Color.yellow;
                    }
                    if (i % 5 == 0 && i % 2 == 1) {
                        col = Color.white;
                    }

                    // At each multiple of 5 the color switches (yellow on 0, 10 and 20, white on
                    // 5, 15 and 25) and the size step flips sign, so the label grows for five
                    // steps and then shrinks for five.
                    if (i % 5 == 0) {
                        score_diff = -1f * score_diff;
                    }

                    help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = col;
                    help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_text_scale.x, score_text_scale.y, score_text_scale.z);
                    score_text_scale = new Vector3(score_text_scale.x + score_diff, score_text_scale.y + score_diff, score_text_scale.z + score_diff);
				        }
					}else{
						// On a retry the attempts label pulses red the same way; with no tries
						// left nothing pulses.
						if(attempts > 0){
							if (i % 5 == 0 && i % 2 == 0) {
									col = Color.red;
							}
							if (i % 5 == 0 && i % 2 == 1) {
									col = Color.white;
							}

							if (i % 5 == 0) {
									attempts_diff = -1f * attempts_diff;
							}

							help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = col;
							help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_text_scale.x, attempts_text_scale.y, attempts_text_scale.z);
							attempts_text_scale = new Vector3(attempts_text_scale.x + attempts_diff, attempts_text_scale.y + attempts_diff, attempts_text_scale.z + attempts_diff);
						}
					}

					// The mark grows from 0.6 to 2.05 over the 30 steps.
					float scale = 0.6f + 0.05f*i;
					m_mark.transform.localScale = new Vector3(scale, scale, scale);

					yield return new WaitForSeconds(wait_value);
				}
				
				// Restores everything the animation changed, including the saved label scales,
				// then sets click so Update may finish the task.
				m_mark.SetActive(false);
				m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
				m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
				m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh> ().text = string.Empty;
				help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = Color.white;
				help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;
				help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = Color.white;
				help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;

				help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);//displays the controller again

				m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
				m_good_mark.SetActive(false);
				m_bad_mark.SetActive(false);
				click = true;//it's possible to click again
				good = true;
				yield break;
			}

			/// <summary>
			/// Ticks time down once a second while no result panel, help panel or options screen is
			/// open, never going below 0; it loops until stopped by name.
			/// </summary>
			private IEnumerator DecreaseTime(){
				
				while (true) {
					yield return new WaitForSeconds (1.0f);
					if (!handle_finish_canvas.activeSelf && (!help_canvas.transform.FindChild("background").gameObject.activeSelf && time > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible())) {
						time--;
					}
				}
			}
/// <summary>
/// Holds a card's object, its screen-space center and its number.
/// </summary>
private class Card {
		public GameObject sprite;
		public Vector2 position;
    public int value;
	}

	/// <summary>
	/// As a struct, a CardSlot is copied into and out of the list, which is why CreateCardsSlots
	/// fills it in before adding it.
	/// </summary>
	private struct CardSlot {
		public GameObject sprite;
		public Vector2 position;
	}
}
