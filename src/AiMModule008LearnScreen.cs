/*
 * Runs a five-task game: three overlapping cards show consecutive terms of an arithmetic sequence
 * with a random nonzero difference, and the player picks a guess from -10 to 10 that
 * CheckChoosenDifference judges. Start sizes the table, canvases and cards from the screen, and
 * SetCurrentLevel builds a task. When Update sees is_level_finished, HandleFinishWindow moves to
 * the next task or, after task 5, shows the result. ShowMark animates the verdict and adds points
 * while click is false, which holds back the finish check and the options and back buttons.
 * DecreaseTime counts time down each second while no overlay is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AiMModule008LearnScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D help_image;
	public GameObject m_table_sprite;
	public GameObject m_good_mark;
	public GameObject m_bad_mark;
	public GameObject card_slot_prefab;
	public GameObject card_positive_prefab;
	public GameObject card_negative_prefab;
	public Texture2D m_image_up;
	public Texture2D m_image_down;
	public GameObject good_sound;
	public GameObject bad_sound;
	public GameObject fanfare_sound;
	public GameObject hit_button;
	public GameObject handle_finish_canvas;
	public GameObject help_canvas;
	/// <summary>
	/// When true, the next SetCurrentLevel call rolls a new sequence and rebuilds the cards.
	/// HandleFinishWindow sets it and SetCurrentLevel clears it, so any calls in between only
	/// refresh the screen.
	/// </summary>
	private bool check_level;
	/// <summary>
	/// World scale for slot sprites, set in Start so that a slot's height is a third of the screen
	/// height after an 85 dp margin.
	/// </summary>
	private float card_slot_scale;
	/// <summary>
	/// Like card_slot_scale but 2% of the screen height smaller, so each card fits inside its slot.
	/// </summary>
	private float card_scale;
	/// <summary>
	/// The true common difference of the current sequence: never zero, from -10 to 10.
	/// </summary>
	private int difference;
	private int first_element;
	/// <summary>
	/// Guesses left in the current task. SetCurrentLevel sets 3, each wrong guess takes one, and
	/// ShowMark turns what is left into points.
	/// </summary>
	private int attempts;
	/// <summary>
	/// Seconds remaining. The finish buttons reset it to 180 and DecreaseTime stops it at zero.
	/// </summary>
	public int time;
	public GUIStyle text_style;
	/// <summary>
	/// False while ShowMark runs. It gates the finish check in Update and the options and back
	/// buttons in OnGUI.
	/// </summary>
	private bool click;
	private int current_score;
	private bool is_level_finished;
	/// <summary>
	/// The player's guess, reset to 0 for each task and kept between -10 and 10 by
	/// IncreaseDifference and DecreaseDifference.
	/// </summary>
	private int choosen_difference;
	/// <summary>
	/// Task number shown as "n / 5". HandleFinishWindow stops advancing it at 5.
	/// </summary>
	private int current_level_game;
	/// <summary>
	/// Empty frame a card sits in. Its position is in GUI coordinates, with y measured from the top
	/// of the screen.
	/// </summary>
	private struct CardSlot
	{
		public GameObject sprite;
		public Vector2 position;
	}
	private class Card
	{
		public GameObject sprite;
		public Vector2 position;
		public int value;
	}
	private List<CardSlot> m_cards_slots = new List<CardSlot>();
	private List<Card> m_cards_in_sequence = new List<Card>();
	/// <summary>
	/// Picks whether ShowMark pulses the score text (true) or the attempts text; it is reset to
	/// true when the animation ends.
	/// </summary>
	private bool good = true;
	/// <summary>
	/// Ignored while help is open. A correct guess gives anim 0; otherwise one attempt is used. A
	/// guess of the right size but the wrong sign gives anim 1, a miss that leaves no attempts
	/// gives anim 2, and any other miss gives anim 3. For example, difference 4 with guess -4 gives
	/// anim 1. Anims 0 to 2 end the task, while anim 3 lets the player try again.
	/// </summary>
	public void CheckChoosenDifference()
	{		
		if(help_canvas.transform.FindChild("background").gameObject.activeSelf)
			return;

		int anim;
		if(difference == choosen_difference)
		{
			anim = 0;
		}
		else
		{
			attempts -= 1;
			if(difference == -1 * choosen_difference)
				anim = 1;
			else
			{
				if(attempts == 0)
					anim = 2;
				else 
					anim = 3;
			}
		}
		StopCoroutine(ShowMark(anim));
		StartCoroutine(ShowMark(anim));
		// Restarting the countdown makes its next tick come a full second after the guess.
		StopCoroutine("DecreaseTime");
		StartCoroutine("DecreaseTime");
		// ShowMark has already set click to false, so Update acts on this flag only after the
		// animation ends.
		if(anim < 3)
			is_level_finished = true;
	}
	/// <summary>
	/// Uses the negative prefab for values below zero and the positive one otherwise, so zero
	/// counts as positive. The caller places the card and writes its number.
	/// </summary>
	private Card CreateCard(int value)
	{
		Card card = new Card();

		if(value >= 0)
		{
			card.sprite = (GameObject) Instantiate(card_positive_prefab);
		}
		else
		{
			card.sprite = (GameObject) Instantiate(card_negative_prefab);
		}

		card.sprite.transform.parent = this.transform;
		card.sprite.transform.localScale = new Vector3(card_scale,card_scale,1.0f);
	
		return card;
	}
	/// <summary>
	/// Builds one slot sprite under this object at the slot scale; CreateCardsSlots positions it.
	/// </summary>
	private CardSlot CreateCardSlot()
	{
		CardSlot slot;

		slot = new CardSlot();
		slot.sprite = (GameObject) Instantiate(card_slot_prefab);
		
		slot.sprite.transform.parent = this.transform;
		slot.sprite.transform.localScale = new Vector3(card_slot_scale,card_slot_scale,1.0f);

		return slot;
	}
	/// <summary>
	/// Lays the three slots out as a staircase. Slot i's rect starts at 0.1 of the width and is
	/// (0.1 + 0.1i) of it wide, so the centres fall at 0.15, 0.20 and 0.25 of the width. The tops
	/// step from 0.2 to 0.3 to 0.4 of the height. On a screen 1000 px wide, the centre x values are
	/// 150, 200 and 250.
	/// </summary>
	private void CreateCardsSlots()
	{
		float x_interval = 0;
		float y_interval = 0;
		float card_height = (Screen.height - AiMHelpers.ConvertDpToPx(65)) / 3;
		for(int i = 0; i < 3; i ++)
		{
			CardSlot slot = CreateCardSlot();
			Rect slot_rect = new Rect(0.1f * Screen.width, Screen.height * 0.2f + y_interval * Screen.height, (0.1f + x_interval) * Screen.width, card_height);
			slot.position = new Vector2(slot_rect.center.x, slot_rect.center.y);
			// Positions are stored with y from the top, so y is flipped to Unity's bottom-up
			// screen space before converting to world space.
			slot.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(slot.position.x, Screen.height - slot.position.y, 0));
			
			// Slots get sorting orders 3, 6 and 9, cards get 4, 7 and 10, and card numbers get 5,
			// 8 and 11. Each later slot therefore covers the card behind it, while every card
			// stays above its own slot.
			slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 1) * 3;
			y_interval += 0.1f;
			x_interval += 0.1f;
			m_cards_slots.Add(slot);
		}
	}
	
	/// <summary>
	/// Must run after CreateCardsSlots, since card i copies slot i's position. The card list was
	/// just cleared, so Count runs 0, 1, 2 and the values are first, first + d and first + 2d. For
	/// example, first 7 with d = -3 gives 7, 4, 1.
	/// </summary>
	private void CreateSequence()
	{
		int value;

		for(int i = 0; i < 3; i ++)
		{
			value = first_element + m_cards_in_sequence.Count * difference;
			
			Card card = CreateCard(value);
			card.position = m_cards_slots[i].position;

			card.sprite.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
			
			int sorting_order = (i + 2) * 3 - 2;
			card.sprite.GetComponent<SpriteRenderer>().sortingOrder = sorting_order;
			SetCardValue(card, value, sorting_order + 1);
			card.value = value;
			m_cards_in_sequence.Add(card);
		}		
		
	}
	
	/// <summary>
	/// Update calls this every frame while a task is finished or time is zero. After task 5 it
	/// opens the finish window: with 18 or more of the possible 45 points (five tasks at 9 at most)
	/// it shows a pass text and enables Continue; otherwise it shows a fail text with the minimum.
	/// If time is zero, the message is replaced by a time-up text. Before task 5, a finished task
	/// moves on to the next one.
	/// </summary>
	private void HandleFinishWindow()
	{
		string message = string.Empty;
		
		// Set first, so that the SetCurrentLevel call below and later ones from the finish buttons
		// roll a new sequence.
		check_level = true;
		if(current_level_game == 5 && current_score >= 18)
		{
			handle_finish_canvas.SetActive(true);
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
			message = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ") +  "Learn !\n";	
			message += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
		}
		else	if(current_level_game == 5 && current_score < 18)
		{
			handle_finish_canvas.SetActive(true);
			message += AiMTranslator.Translate("failed_finish_level") + "1 !\n";	
			message += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
			message += string.Format(AiMTranslator.Translate("minimum_score"), 18);
		}
		if(time == 0 )
		{
			handle_finish_canvas.SetActive(true);
			message = AiMTranslator.Translate("The time is up!");
			message += AiMTranslator.Translate("failed_finish_level") + "1 !\n";	
		}
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = message;
		// is_level_finished is cleared before SetCurrentLevel, because the Update call inside it
		// would otherwise come straight back here.
		if(is_level_finished && current_level_game < 5)			
		{
			current_level_game ++;
			is_level_finished = false;
			SetCurrentLevel();
		}
	}
	
	/// <summary>
	/// Keeps the higher of the stored score and this round's score under this module's id and entry
	/// 1. It then clears the round state and returns to the start screen. Continue is made
	/// non-interactive, so only a later pass can enable it.
	/// </summary>
	public void FinishButtonContinue()
	{
		current_level_game = 0;
		time = 180;
		attempts = 0;     
		if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 1 ) < current_score)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 1, current_score);
		}	
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
		current_score = 0;
		handle_finish_canvas.SetActive(false);
		help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);
		AiMModule008Controller.GetSingleton().ShowStartScreen();
	}
	
	/// <summary>
	/// Restarts from task 1 with 180 seconds and no score. check_level is already true from
	/// HandleFinishWindow, so SetCurrentLevel rolls a fresh sequence and resets attempts.
	/// </summary>
	public void FinishButtonAgain()
	{
		current_level_game = 1;
		is_level_finished = false;
		time = 180;
		current_score = 0;
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
		handle_finish_canvas.SetActive(false);
		help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);
		SetCurrentLevel();
	}
	private void OnDisable()
	{
		StopCoroutine("DecreaseTime");
	}
	/// <summary>
	/// Stopping by name before starting keeps at most one countdown running.
	/// </summary>
	private void OnEnable()
	{
		StopCoroutine("DecreaseTime");
		StartCoroutine("DecreaseTime");
	}
	/// <summary>
	/// Options and back also require click, so they do nothing during ShowMark. Help works at any
	/// time, and its open background pauses the timer and hides the cards in Update.
	/// </summary>
	private void OnGUI()
	{
		// verify if other window is visible and cut the interaction with previous window
		if(help_canvas.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf ||
		   AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		   return;

		float offset = AiMHelpers.ConvertDpToPx(10);
		float screenSide = AiMHelpers.ConvertDpToPx(50);
		
		Rect optionsButtonRect = new Rect(Screen.width - 0.5f * offset - screenSide, 0.5f * offset, screenSide, screenSide); 
		if(GUI.Button(optionsButtonRect, m_image_options, AiMCore.GetSingleton().m_empty_button_style) && click)
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
		Rect helpButtonRect = new Rect(0.5f * offset, Screen.height -  1f * offset - 2f * screenSide, screenSide, screenSide); 
		if(GUI.Button(helpButtonRect, help_image, AiMCore.GetSingleton().m_empty_button_style ))
		{
			help_canvas.transform.FindChild("background").gameObject.SetActive(true);
		}
		Rect backButtonRect = new Rect(0.5f * offset, 0.5f * offset, screenSide, screenSide);
		if(GUI.Button(backButtonRect, m_image_back, AiMCore.GetSingleton().m_empty_button_style) && click)
		{
			AiMModule008Controller.GetSingleton().ShowStartScreen();
		}
	}
	/// <summary>
	/// Closes the help panel and shows the guess control again.
	/// </summary>
	public void OKButton()
	{
		help_canvas.transform.FindChild("background").gameObject.SetActive(false);
		help_canvas.gameObject.transform.FindChild("QuotientController").gameObject.SetActive(true);
	}
	/// <summary>
	/// Writes the number into both text children of the card and gives them the sorting order
	/// passed in, which is one above the card sprite.
	/// </summary>
	private void SetCardValue(Card card, int value, int sortingOrder)
	{
		card.value = value;
		card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value + "";
		card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
		card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = value + "";
		card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
	}

	/// <summary>
	/// Called from Start, the finish buttons and HandleFinishWindow. Without check_level it only
	/// runs Update to refresh the screen. With it, it resets attempts and the guess, restarts the
	/// countdown, rolls a difference and a first term, destroys the old cards and slots, and builds
	/// new ones.
	/// </summary>
	public void SetCurrentLevel()
	{
		if(check_level)
		{
			attempts = 3;
			click = true;
			check_level = false;
			StopCoroutine("DecreaseTime");
			StartCoroutine("DecreaseTime");
			choosen_difference = 0;
			// Random.Range with int bounds excludes the upper bound, so this gives -10 to 10; the
			// loop rejects 0.
			difference = Random.Range(-10, 11);
			while(difference == 0)
				difference = Random.Range(-10, 11);
			// The first term is bounded so that first_element + 4 * difference stays within -50 to
			// 49. With difference 10, the first term lies in -50 to 9; with difference -10, it
			// lies in -10 to 49.
			if(difference > 0)
				first_element = Random.Range(-50, 50 - 4 * difference);
			else
				first_element = Random.Range(-50 -4 * difference, 50);
			
			for(int i = 0; i < m_cards_in_sequence.Count; i ++)
			{
				Destroy(m_cards_in_sequence[i].sprite);
			}
			m_cards_in_sequence.Clear();
			for(int i = 0; i < m_cards_slots.Count; i ++)
			{
				Destroy(m_cards_slots[i].sprite);
			}
			m_cards_slots.Clear();
			
			// Slots are built before the sequence because each card copies its slot's position.
			CreateCardsSlots();
			CreateSequence();
		}

		Update();
	}
	
	/// <summary>
	/// Caps the guess at 10, the largest possible difference.
	/// </summary>
	public void IncreaseDifference()
	{
		if(choosen_difference == 10) return;
		choosen_difference ++;
	}
	
	/// <summary>
	/// Floors the guess at -10, the smallest possible difference.
	/// </summary>
	public void DecreaseDifference()
	{
		if(choosen_difference == - 10) return;
		choosen_difference --;
	}

	// Use this for initialization
	public void Start ()
	{
		// Set so that the SetCurrentLevel call at the end builds the first task.
		check_level = true;
		current_level_game = 1;
		m_good_mark.SetActive(false);
		m_bad_mark.SetActive(false);

		// Panels are scaled as if they were 600 units wide so they span 90% of the screen width.
		// For example, a 1200 px wide screen gives a scale of 1.8.
		float window_scale = Screen.width * 0.9f / 600;
		handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(window_scale, window_scale, 1);
		help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(window_scale, window_scale, 1);

		float score_text_scale = Screen.width * 0.9f / 500;
		help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_text_scale, score_text_scale, 1);

		float attempts_text_scale = Screen.width * 0.5f / 250;
		help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_text_scale, attempts_text_scale, 1);

		help_canvas.transform.FindChild("QuotientController").GetComponent<RectTransform>().localScale = new Vector3(Screen.width  * 0.15f / 100, Screen.height * 0.25f / 100, 1);
		help_canvas.transform.FindChild("QuotientController").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width * 0.15f, 0, 0);
		help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localScale = new Vector3(Screen.width * 0.8f / 600, Screen.height * 0.5f /200, 1);
		help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width * 0.075f, Screen.height * -0.14f, 1);
		m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
		m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

		// The world y of a point card_slot_height above the screen centre is taken as the slot's
		// world height. Dividing it by the slot sprite's height gives the scale.
		float card_slot_height = (Screen.height - AiMHelpers.ConvertDpToPx(85)) / 3;
		Vector3 card_slot_size = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + card_slot_height, 0));
		card_slot_scale = card_slot_size.y / card_slot_prefab.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

		// This also divides by the slot prefab's sprite height, so cards are scaled against the
		// same reference height as slots.
		float card_height = (Screen.height - AiMHelpers.ConvertDpToPx(85)) / 3 - 0.02f * Screen.height;
		Vector3 card_size = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + card_height, 0));
		card_scale = card_size.y / card_slot_prefab.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

		// RESIZES THE TABLE TO FIT THE CURRENT RESOLUTION
		float sprite_ratio = m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float h = Screen.height;
		float w = sprite_ratio * h;
			
		if(w < Screen.width)
		{
			w = Screen.width;
			h = w / sprite_ratio;
		}

		Rect final_size = new Rect(0,0,Screen.width, Screen.height);

		// The world point one full screen width and height past the centre sets the scale. x and y
		// are scaled separately, so the table stretches over the screen without keeping its aspect
		// ratio.
		Vector3 scale = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + final_size.width, 0.5f * Screen.height + final_size.height, 0));
		float img_scale_x =  scale.x / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float img_scale_y = scale.y / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

		m_table_sprite.transform.localScale = new Vector3(img_scale_x, img_scale_y, 1);
		m_table_sprite.transform.position = new Vector3(0,0,0);

		SetCurrentLevel();
	}

	/// <summary>
	/// Runs every frame and is also called from SetCurrentLevel. While options, leaderboard, finish
	/// window or help is open, it writes the translated help and button texts and hides the cards
	/// and HUD; otherwise it shows them. It then refreshes the guess, clock, score and attempts
	/// texts. Once click is true, it hands a finished task or an expired timer to
	/// HandleFinishWindow.
	/// </summary>
	private void Update()
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() 
		   || handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
		{
			string message = AiMTranslator.Translate("choose_difference") + "\n";
			message += string.Format(AiMTranslator.Translate("minimum_score"), 18) + "\n";
			message += AiMTranslator.Translate("3_attempts_task") + "\n";
			help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = message;
			handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");
			for(int i = 0; i < m_cards_slots.Count; i ++)
			{
				CardSlot card_slot = m_cards_slots[i];
				card_slot.sprite.SetActive(false);
			}
			for(int i = 0; i < m_cards_in_sequence.Count; i ++)
				m_cards_in_sequence[i].sprite.SetActive(false);

			help_canvas.transform.FindChild("QuotientController").gameObject.SetActive(false);
			help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
			help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(false);
		}
		else	
		{
			for(int i = 0; i < m_cards_slots.Count; i ++)
			{
				CardSlot card_slot = m_cards_slots[i];
				card_slot.sprite.SetActive(true);
			}
			for(int i = 0; i < m_cards_in_sequence.Count; i ++)
				m_cards_in_sequence[i].sprite.SetActive(true);

			// The guess control returns only when the table text is empty and no mark shows, so it
			// stays hidden during ShowMark.
			if(m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text == string.Empty && 
			   !m_good_mark.activeSelf && !m_bad_mark.activeSelf)
			{
				help_canvas.transform.FindChild("QuotientController").gameObject.SetActive(true);
			}
			help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(true);
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
			help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(true);
		}
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AiMModule008Controller.GetSingleton().ShowStartScreen();
		}
		m_table_sprite.SetActive(true);

		help_canvas.transform.FindChild("QuotientController").FindChild("Quotient").GetComponent<Text>().text = choosen_difference + "";
		hit_button.GetComponent<AudioSource>().mute = !AiMCore.GetSingleton().IsSoundEnabled();
		// The fanfare is audible only with sound on, more than 18 points, and time left.
		fanfare_sound.GetComponent<AudioSource>().mute = !(AiMCore.GetSingleton().IsSoundEnabled() && current_score > 18 && time > 0);

		help_canvas.transform.FindChild("FirstElement").GetComponent<Text>().text = AiMTranslator.Translate("1st_elem");
		string final_text = AiMTranslator.Translate("Task") +  " " + current_level_game + " / 5";
		// For example, 125 seconds shows as 2:05.
		final_text += "  -  " + AiMTranslator.Translate("Time: ") + (time / 60) + ":" + string.Format("{0:00}", time % 60);
		final_text += "  -  " + AiMTranslator.Translate("Score") +  " : " + current_score +"\n";

		help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = final_text;

		// At zero attempts the text is hidden; one attempt and several attempts use separate
		// translations.
		if(attempts == 0)			
			help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
		else if(attempts == 1)		
			help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = AiMTranslator.Translate("Remaining1");
		else 
			help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("Remaining2"), attempts);
		
		if(click)
		{
			if( is_level_finished || time == 0)
			{
				StopCoroutine("DecreaseTime");
				HandleFinishWindow();
			}
		}
	}
	
	/// <summary>
	/// Runs 30 steps of 0.05 s for anims 0 and 3 (1.5 s), or 0.1 s for anims 1 and 2 (3 s). Anim 3
	/// shows the bad mark with a sound. Anim 1 writes a wrong-sign text on the table, and anim 2
	/// writes the true difference there. Anims 0 and 1 count the score up; anims 2 and 3 pulse the
	/// attempts text instead.
	/// </summary>
	private IEnumerator ShowMark(int anim) // anim == 0 -> good , anim == 1 -> ops , anim == 2 -> bad 
	{		
		click = false;
		good = anim < 2 ? true : false;
		help_canvas.transform.FindChild("QuotientController").gameObject.SetActive(false);
		// For anims 1 and 2, mark stays the good mark but hidden; it is still scaled in the loop.
		GameObject mark = m_good_mark;
		 
		string text = string.Empty;
		float wait = 0.05f;
		
		if(anim == 0)
		{
			mark.SetActive(true);
			m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
			if(AiMCore.GetSingleton().IsSoundEnabled())
				good_sound.GetComponent<AudioSource>().Play();
		}
		else if(anim == 3)
		{
			mark = m_bad_mark;
			mark.SetActive(true);
			m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
			if(AiMCore.GetSingleton().IsSoundEnabled())
				bad_sound.GetComponent<AudioSource>().Play();
		}
		else if(anim == 1)
		{
			wait = 0.1f;
			text = AiMTranslator.Translate("bad_sign"); 
			m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.7f, 0.3f, 0.3f);	
			m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
			m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
			mark.SetActive(false);
			if(AiMCore.GetSingleton().IsSoundEnabled())
				bad_sound.GetComponent<AudioSource>().Play();
		}
		else if(anim == 2)
		{
			wait = 0.1f;
			text = "D = " + difference;
			m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);		
			m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
			m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
			mark.SetActive(false);
			if(AiMCore.GetSingleton().IsSoundEnabled())
				bad_sound.GetComponent<AudioSource>().Play();
		}
		// Points depend on the attempts left after this guess: 3 give 9, 2 give 6, 1 gives 3, and
		// 0 gives nothing. A correct first guess keeps 3 attempts and earns 9. A wrong-sign first
		// guess leaves 2 and still earns 6.
		int new_score = current_score + (9 - (3 - attempts) * 3);// 9, 6, 3
		m_table_sprite.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 99;
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = text;
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;
		mark.GetComponent<SpriteRenderer>().sortingOrder = 100;
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().color = Color.red;
		
		Vector3 scoreLocalScale = help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale;
		Vector3 attemptsLocalScale = help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale;
		Vector3 original_score_text_scale = scoreLocalScale;
		Vector3 original_attempts_text_scale = attemptsLocalScale;
		// Each step changes the text scale by 1/25 of its starting size. The sign flips at every
		// fifth step and first turns positive at step 0, so the text grows for five steps, then
		// shrinks for five.
		float score_diff = -1.0f * scoreLocalScale.x / 25.0f;
		float attempts_diff = -1.0f * attemptsLocalScale.x / 25.0f;

		
		Color c = Color.white;
		for(int i = 0; i < 30; i ++)
		{
			if(good)
			{
				if(attempts > 0)
				{
					// The score rises by one every third step, at most ten times in 30 steps,
					// which covers the 9-point maximum.
					if(i % 3 == 0 && current_score < new_score)
					{
						current_score ++;
					}
					// The text turns yellow at steps 0, 10 and 20, and back to white at 5, 15 and
					// 25.
					if(i % 5 == 0 && i % 2 == 0)
						c = Color.yellow;
					if(i % 5 == 0 && i % 2 == 1)
						c = Color.white;
					if(i % 5 == 0)
						score_diff *= -1;
					help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = c;
					help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(scoreLocalScale.x, scoreLocalScale.y, scoreLocalScale.z);
					scoreLocalScale = new Vector3(scoreLocalScale.x + score_diff, scoreLocalScale.y + score_diff, scoreLocalScale.z + score_diff);
				}
			}
			else
			{
				// Attempts are pulsed only if some remain; at zero, only the mark scaling and the
				// waits run.
				if(attempts > 0)
				{
					if(i % 5 == 0 && i % 2 == 0)
						c = Color.red;
					if(i % 5 == 0 && i % 2 == 1)
						c = Color.white;
					if(i % 5 == 0)
						attempts_diff *= -1;
					help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = c;
					help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attemptsLocalScale.x, attemptsLocalScale.y, attemptsLocalScale.z);
					attemptsLocalScale = new Vector3(attemptsLocalScale.x + attempts_diff, attemptsLocalScale.y + attempts_diff, attemptsLocalScale.z + attempts_diff);
				}
			}
			// The mark grows from 0.6 at step 0 to 2.05 at step 29.
			float scale = 0.6f + 0.05f * i;
			mark.transform.localScale = new Vector3(scale, scale, scale);
			yield return new WaitForSeconds(wait);
		}
		
		// Restores the text colours and scales and hides the marks. Setting click last lets Update
		// finish the task and re-enables the buttons.
		mark.SetActive(false);
		m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
		m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
		m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = string.Empty;
		help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = Color.white;
		help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;

		help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = Color.white;
		help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;

		help_canvas.transform.FindChild("QuotientController").gameObject.SetActive(true);
		m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
		m_good_mark.SetActive(false);
		m_bad_mark.SetActive(false);
		click = true;
		good = true;
		yield break;
	}
	/// <summary>
	/// Loops forever with a one-second wait. Time drops only while it is above zero and the finish
	/// window, help and options are all closed, so it stops at 0.
	/// </summary>
	IEnumerator DecreaseTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			if(!handle_finish_canvas.activeSelf && !help_canvas.transform.FindChild("background").gameObject.activeSelf &&
			   time > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible())
				time --;
		}
	}
}
