/*
 * Runs a card game round in which five slots hold an arithmetic sequence with two of its terms
 * face up, and the player draws from a fifteen-card face-down deck to find the value for the red
 * target slot. StartGame sizes the sprites and calls SetCurrentLevel. While check_level is set,
 * SetCurrentLevel builds the slots, the sequence and the deck in that order, because each step
 * reads what the one before it made. Update polls the cards for a selection and CheckChoosenCard
 * judges it. The ShowMark and ShowResult coroutines then animate the outcome and set
 * is_level_finished, which makes HandleFinishWindow advance the task counter or show the end
 * dialog. The click flag is cleared while an animation runs, and it gates the deck, back and
 * options buttons, the choice check and the countdown in DecreaseTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class AiMModule008SecondLevel : MonoBehaviour
{
    /// <summary>
    /// A playing card: its sprite, its centre in GUI screen coordinates and its number. The y
    /// coordinate is measured from the top, hence the Screen.height - y whenever the card is placed
    /// in the world.
    /// </summary>
    private class Card
    {
        public GameObject sprite;
        public Vector2 position;
        public int value;
    }

    /// <summary>
    /// Outline that a card sits in. It is a value type, so a copy read out of m_cards_slots shares
    /// the sprite reference but not the position.
    /// </summary>
    private struct CardSlot
    {
        public GameObject sprite;
        public Vector2 position;
    }
    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public Texture2D help_image;

    public GameObject m_table_sprite;

    public GameObject no_card_sign;

    public GameObject m_good_mark;
    public GameObject m_bad_mark;

    public GameObject card_slot_prefab;
    /// <summary>
    /// Sprite laid over the deck so the face-down stack shows a single back. It is created once in
    /// StartGame and shown only while current_play_card_index is not negative.
    /// </summary>
    private CardSlot back_of_card;

    public GameObject card_positive_prefab;
    public GameObject card_negative_prefab;

    public GameObject m_red_card_slot_sprite;
    private List<CardSlot> m_cards_slots = new List<CardSlot>();
    /// <summary>
    /// The face-down deck; cards are drawn from the end of the list, so index 14 goes first.
    /// </summary>
    private List<Card> m_play_cards = new List<Card>();
    /// <summary>
    /// The five sequence cards in slot order. After a correct choice, ShowMark appends the chosen
    /// card as a sixth entry, which ShowResult relies on.
    /// </summary>
    private List<Card> m_cards_in_sequence = new List<Card>();

    public GameObject good_sound;
    public GameObject bad_sound;
    public GameObject flip_card_sound;
    public GameObject fanfare_sound;

    public GameObject handle_finish_canvas;
    public GameObject help_canvas;

    /// <summary>
    /// When true, the next SetCurrentLevel call deals a fresh round. StartGame and
    /// HandleFinishWindow set it, and SetCurrentLevel clears it.
    /// </summary>
    private bool check_level = false;
    

    /// <summary>
    /// World scales for slots and cards, computed in StartGame from the screen height and the red
    /// slot sprite's size.
    /// </summary>
    private float card_slot_scale;
    private float card_scale;

    /// <summary>
    /// Common difference (never 0, within -10..10) and first term; term i is first_element + i *
    /// difference.
    /// </summary>
    private int difference = 0;
    private int first_element = 0;

    /// <summary>
    /// Index into m_play_cards of the card the player picked, or -1 for none.
    /// </summary>
    private int selected_card = -1;

    /// <summary>
    /// Tries left in the round, 3 when a round is dealt. Each wrong pick lowers it, and the points
    /// for a right pick depend on it.
    /// </summary>
    private int attempts = 0;
    /// <summary>
    /// Seconds left for the whole set of tasks, 300 at start, decremented by DecreaseTime.
    /// </summary>
    public int time = 0;
    public GUIStyle text_style;
    /// <summary>
    /// Input gate: false while ShowMark or ShowResult animates, true otherwise. DecreaseTime also
    /// stops counting while it is false.
    /// </summary>
    private bool click = false;

    /// <summary>
    /// Task counters, shown as n / 5, for level 2 and for any other level; both finish buttons
    /// reset them to 1.
    /// </summary>
    public int current_level_game_2 = 0;
    public int current_level_game_3 = 0;

    private int current_level = 0;
    private int current_score = 0;
    /// <summary>
    /// Slot index the player must fill: 0 on level 2, otherwise 1 to 4.
    /// </summary>
    private int correct_card = -1;
    
    /// <summary>
    /// Set by ShowResult when a round's animation ends; Update then calls HandleFinishWindow, which
    /// clears it.
    /// </summary>
    private bool is_level_finished = false;
    /// <summary>
    /// Index of the card the next deck tap draws. It starts at 14 and becomes -1 once all fifteen
    /// are drawn.
    /// </summary>
    private int current_play_card_index = 0;
    /// <summary>
    /// Counted seconds since the last draw or hint; at 10, Update starts the BlickCard hint.
    /// </summary>
    private int no_click_time = 0;
    

    /// <summary>
    /// Deck area in GUI coordinates (origin top-left): right part of the screen, lower third. As a
    /// field initialiser it uses the screen size at the moment the component is created.
    /// </summary>
    private Rect play_card_slot_rect = new Rect(0.65f * Screen.width, 0.6f * Screen.height, 0.25f * Screen.width, 0.33f * Screen.height);

    /// <summary>
    /// Reveals the whole sequence once attempts run out. Card i gets order (i+2)*3-2 and its labels
    /// one more, e.g. i=0 gets 4 and 5, just above its slot at 3. ShowMark with attempts at 0 goes
    /// straight to ShowResult and clears click, so Update does not call this again while the result
    /// shows.
    /// </summary>
    private void AutoPlay()
    {
        for(int i = 0; i < m_cards_in_sequence.Count; ++i)
        {
            m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 2) * 3 - 2;
            SetCardValue(m_cards_in_sequence[i], m_cards_in_sequence[i].value, (i + 2) * 3 - 1);
        }

        StopCoroutine(ShowMark(true, new Card()));
        StartCoroutine(ShowMark(true, new Card()));
    }

    /// <summary>
    /// Judges the card in selected_card against the hidden sequence term at correct_card, and does
    /// nothing while input is blocked or the finger hint is visible. A match animates the card into
    /// the red slot and destroys the rest of the deck; a miss flashes the bad mark and costs one
    /// attempt.
    /// </summary>
    private void CheckChoosenCard()
    {
        if (!click || help_canvas.transform.FindChild("FingerImage").gameObject.activeSelf)
            return;

        int correct_value = m_cards_in_sequence[correct_card].value;

        if (correct_value == m_play_cards[selected_card].value)
        {
            Card card = m_play_cards[selected_card];
            StopCoroutine(ShowMark(true, card));
            StartCoroutine(ShowMark(true, card));

            // Restarting the countdown by name stops the running instance first, so only one timer
            // ticks.
            StopCoroutine("DecreaseTime");
            StartCoroutine("DecreaseTime");


            // The chosen card's sprite is kept, because ShowMark moves it into the slot and adds
            // it to the sequence; only the other deck sprites are destroyed.
            for (int i = 0; i < m_play_cards.Count; ++i)
            {
                if (i != selected_card)
                    Destroy(m_play_cards[i].sprite);
            }

            m_play_cards.Clear();
        }
        else
        {
            StopCoroutine(ShowMark(false, new Card()));
            StartCoroutine(ShowMark(false, new Card()));

            StopCoroutine("DecreaseTime");
            StartCoroutine("DecreaseTime");

            // The decrement comes after ShowMark has started. That coroutine runs up to its first
            // yield at once, so it sees the attempt count from before the miss.
            selected_card = -1;
            --attempts;
        }
    }

    /// <summary>
    /// Linear search: true when any card already dealt into the deck carries value.
    /// </summary>
    private bool CheckPlayCards(int value)
    {
        for (int i = 0; i < m_play_cards.Count; ++i)
        {
            if (m_play_cards[i].value == value)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Instantiates the positive or negative card prefab by the sign of value (0 counts as
    /// positive), then parents it to this camera object and scales it. Value, position and labels
    /// are left to the caller.
    /// </summary>
    private Card CreateCard(int value)
    {
        Card card = new Card();

        if (value >= 0)
            card.sprite = Instantiate(card_positive_prefab);
        else
            card.sprite = Instantiate(card_negative_prefab);

        card.sprite.transform.parent = this.transform;
        card.sprite.transform.localScale = new Vector3(card_scale, card_scale, 1);

        return card;
    }

    /// <summary>
    /// The red prefab marks the target slot; every slot gets card_slot_scale.
    /// </summary>
    private CardSlot CreateCardSlot(bool red)
    {
        CardSlot card_slot = new CardSlot();

        if (red)
            card_slot.sprite = Instantiate(m_red_card_slot_sprite);
        else
            card_slot.sprite = Instantiate(card_slot_prefab);
        card_slot.sprite.transform.parent = this.transform;
        card_slot.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);

        return card_slot;
    }

    /// <summary>
    /// Lays out five slots in a diagonal staircase. Each step adds 0.1 of the screen height to the
    /// rect's top and 0.1 of the screen width to its width, so the centre moves 0.05 width right
    /// and 0.1 height down: slot 0 is centred at x 0.15w, slot 4 at x 0.35w. Slot i gets sorting
    /// order (i+1)*3, leaving room for its card and labels above it.
    /// </summary>
    private void CreateCardsSlots()
    {
        float x0 = 0f, y0 = 0f;
        // Slot height is a third of the screen less 65 dp.
        float height = (Screen.height - AiMHelpers.ConvertDpToPx(65)) / 3;

        for (int i = 0; i < 5; ++i)
        {
            CardSlot card_slot;
    
            if (i == correct_card)
                card_slot = CreateCardSlot(true);
            else
                card_slot = CreateCardSlot(false);

            Rect rect = new Rect(0.1f * Screen.width, Screen.height * 0.2f + y0 * Screen.height, (0.1f + x0) * Screen.width, height);

            card_slot.position = new Vector2(rect.center.x, rect.center.y);
            // The y coordinate is flipped because GUI rects count from the top and screen points
            // from the bottom.
            card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card_slot.position.x, Screen.height - card_slot.position.y, 0));
            card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 1) * 3;

            y0 += 0.1f;
            x0 += 0.1f;

            m_cards_slots.Add(card_slot);
        }
    }

    /// <summary>
    /// Deals the five sequence cards into the slots and picks the two shown face up. The others get
    /// sorting order -3, below every slot, until ShowResult or AutoPlay restacks them. On level 2
    /// the shown pair is slots 2-3 or 3-4 and slot 0 is the target. Otherwise neither shown card is
    /// the target and the two are never neighbours; e.g. with target 2 and index1 0, index2 can
    /// only be 3 or 4.
    /// </summary>
    private void CreateSequence()
    {
        int index1 = 0, index2 = 0;

        if (current_level == 2)
        {
            // Range with int arguments excludes the upper bound, so this yields 2 or 3.
            index1 = UnityEngine.Random.Range(2, 4);
            index2 = index1 + 1;
            correct_card = 0;
        }
        else
        {
            index1 = UnityEngine.Random.Range(0, 5);
            while (index1 == correct_card)
                index1 = UnityEngine.Random.Range(0, 5);

            index2 = UnityEngine.Random.Range(0, 5);
            while (index2 == index1 || index2 == correct_card || index2 - 1 == index1 || index2 + 1 == index1)
                index2 = UnityEngine.Random.Range(0, 5);
        }

        for (int i = 0; i < 5; ++i)
        {
            // Term i; with first_element 7 and difference -3 the cards read 7, 4, 1, -2, -5.
            int val = first_element + i * difference;

            Card card = CreateCard(val);
            card.position = m_cards_slots[i].position;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));

            int sortingOrder = 0;
            if (i == index1 || i == index2)
                sortingOrder = (i + 2) * 3 - 2;
            else
                sortingOrder = -3;

            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;

            // Labels sit one sorting order above their card.
            SetCardValue(card, val, sortingOrder + 1);

            card.value = val;
            m_cards_in_sequence.Add(card);
        }
    }

    /// <summary>
    /// Called by Update once a round ends or time reaches 0. It sets check_level so the next
    /// SetCurrentLevel deals again. It shows the dialog when the fifth task is done or time is up,
    /// with Continue enabled only for a passing score of at least 18 out of 45. The task test uses
    /// the counter before it is incremented below, so finishing task 5 opens the dialog while a
    /// fresh round is dealt behind it.
    /// </summary>
    private void HandleFinishWindow()
    {
        string message = "";
        check_level = true;

        bool finish_chapter = (current_level == 2 ? current_level_game_2 : current_level_game_3) == 5;    


        if (finish_chapter && current_score >= 18)
        {
            handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
            handle_finish_canvas.SetActive(true);

            message = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ");
            message += current_level + " !\n";
            message += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
        }
        else if (finish_chapter && current_score < 18)
        {
            handle_finish_canvas.SetActive(true);
            message = AiMTranslator.Translate("failed_finish_level") + current_level + " !\n";
            message += AiMTranslator.Translate("Score027") + current_score + "/45 !\n";
            message += string.Format(AiMTranslator.Translate("minimum_score"), 18);
        }


        // Running out of time replaces any message built above.
        if (time == 0)
        {
            handle_finish_canvas.SetActive(true);
            message = AiMTranslator.Translate("The time is up!") + "\n";
            message += AiMTranslator.Translate("failed_finish_level") + current_level + "!\n";
        }


        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = message;


        // A finished round advances the current level's task counter and at once deals the next
        // round.
        if (is_level_finished)
        {
            if (current_level == 2)
                current_level_game_2++;
            else
                current_level_game_3++;

            is_level_finished = false;

            SetCurrentLevel();
        }
    }

    /// <summary>
    /// Continue button handler. It resets the counters and the clock, and stores the score if it
    /// beats the saved one under key current_level + 1. It then moves from level 2 to level 3, or
    /// from any other level to the end screen.
    /// </summary>
    public void FinishButtonContinue()
    {
        current_level_game_2 = 1;
        current_level_game_3 = 1;
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        time = 300;
        attempts = 0;

        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), current_level + 1) < current_score)
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule008Controller.GetSingleton().GetModuleId(), (current_level + 1), current_score);
        }

        current_score = 0;

        if (current_level == 2)
        {
            current_level++;
            AiMModule008Controller.GetSingleton().ShowPlayScreen(this.current_level);
        }
        else
        {
            AiMModule008Controller.GetSingleton().ShowEndScreen();
        }

        is_level_finished = false;
        handle_finish_canvas.SetActive(false);
    }
    /// <summary>
    /// Replays the current level from task 1 with a zero score. HandleFinishWindow already set
    /// check_level, so SetCurrentLevel deals a new round and restores attempts to 3.
    /// </summary>
    public void FinishButtonAgain()
    {
        current_level_game_2 = 1;
        current_level_game_3 = 1;
		time = 300;
        current_score = 0;

        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        handle_finish_canvas.SetActive(false);
        SetCurrentLevel();
    }

    void OnDisable()
    {
        StopCoroutine("DecreaseTime");
    }

    /// <summary>
    /// Keeps a single countdown running only while the component is enabled.
    /// </summary>
    void OnEnable()
    {
        StopCoroutine("DecreaseTime");
        StartCoroutine("DecreaseTime");
    }

    /// <summary>
    /// Draws the options, help and back buttons and an invisible button over the deck, and draws
    /// nothing while an overlay is open.
    /// </summary>
    void OnGUI()
    {
        if (help_canvas.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            return;

        float padding = AiMHelpers.ConvertDpToPx(10);
        float imagesize = AiMHelpers.ConvertDpToPx(50);
        

        Rect buttonOptions = new Rect(Screen.width - 0.5f * padding - imagesize, 0.5f * padding, imagesize, imagesize);
        if (GUI.Button(buttonOptions, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            if (click)
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
            }
        }

        // The help button opens the help panel without checking click, so it also works during
        // animations.
        Rect buttonHelp = new Rect(0.5f * padding, Screen.height - 1f * padding - 2 * imagesize, imagesize, imagesize);
        if (GUI.Button(buttonHelp, help_image, AiMCore.GetSingleton().m_empty_button_style))
        {
            help_canvas.transform.FindChild("background").gameObject.SetActive(true);
        }

        Rect backbutton = new Rect(0.5f * padding, 0.5f * padding, imagesize, imagesize);
        if (GUI.Button(backbutton, m_image_back, AiMCore.GetSingleton().m_empty_button_style) && click)
        {
            AiMModule008Controller.GetSingleton().ShowStartScreen();
        }
        // Tapping the deck draws the top card while any remain.
        if (click && GUI.Button(play_card_slot_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style))
        {
            if (current_play_card_index >= 0)
            {
                StopCoroutine(MoveCardUp(m_play_cards[current_play_card_index]));
                StartCoroutine(MoveCardUp(m_play_cards[current_play_card_index]));
            }
            else
            {
                // With the deck empty, a tap resets it only when card 0 sits at the drawn-card
                // position, compared after truncation to int, i.e. once the last draw's animation
                // has finished. The cards then return face down and drawing restarts from index
                // 14.
                Rect rect = new Rect(0.65f * Screen.width, 0.3f * Screen.height, 0.25f * Screen.width, 0.33f * Screen.height);
                Vector2 position = new Vector2(rect.center.x, rect.center.y);

                if ((int)m_play_cards[0].position.y == (int)position.y)
                {
                    current_play_card_index = 14;
                    SetOriginalPosition();
                }
            }
        }       
    }

    /// <summary>
    /// Closes the help panel; Update and DecreaseTime resume once it is hidden.
    /// </summary>
    public void OKButton()
    {
        help_canvas.transform.FindChild("background").gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores value on the card and writes it to both TextMesh labels (children 0 and 1) with the
    /// given sorting order, which callers set one above the card sprite.
    /// </summary>
    private void SetCardValue(Card card, int value, int sortingOrder)
    {
        card.value = value;

        card.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value.ToString();
        card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;

        card.sprite.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = value.ToString();
        card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
    }

    /// <summary>
    /// Stacks every remaining deck card back at the deck centre with order 2*i, turning each half a
    /// revolution about x so it lies face down again.
    /// </summary>
    private void SetOriginalPosition()
    {
        
        int i = 0;
        foreach (Card card in m_play_cards)
        {     
            card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2 * i;

            i++;

            card.sprite.transform.Rotate(new Vector3(1f, 0f), 180f);
        }
    }

    /// <summary>
    /// Stops the sounds and, when check_level is set, deals a new round. It then calls Update
    /// directly so the HUD and card visibility refresh without waiting for the next frame.
    /// </summary>
    public void SetCurrentLevel()
    {
        bad_sound.GetComponent<AudioSource>().Stop();
        good_sound.GetComponent<AudioSource>().Stop();
        flip_card_sound.GetComponent<AudioSource>().Stop();

        if (check_level)
        {
            attempts = 3;


            click = true;
            check_level = false;

            StopCoroutine("DecreaseTime");
            StartCoroutine("DecreaseTime");

            // Draws a nonzero difference in -10..10.
            difference = UnityEngine.Random.Range(-10, 11);

            while (difference == 0)
                difference = UnityEngine.Random.Range(-10, 11);

            // Keeps all five terms within -50..49. For difference 10 the first term comes from
            // -50..9, so the last is at most 49; for -10 it comes from -10..49, so the last is at
            // least -50.
            if (difference > 0)
                first_element = UnityEngine.Random.Range(-50, 50 - 4 * difference);
            else
                first_element = UnityEngine.Random.Range(-50 - 4 * difference, 50);

            for (int i = 0; i < m_play_cards.Count; ++i)
                Destroy(m_play_cards[i].sprite);

            for (int i = 0; i < m_cards_in_sequence.Count; ++i)
                Destroy(m_cards_in_sequence[i].sprite);

            m_play_cards.Clear();
            m_cards_in_sequence.Clear();

            selected_card = -1;


            // Set before the slots are built, because CreateCardsSlots colours this slot red and
            // CreateSequence keeps it hidden.
            if (current_level == 2)
                correct_card = 0;
            else
                correct_card = UnityEngine.Random.Range(1, 5);

            for (int i = 0; i < m_cards_slots.Count; ++i)
                Destroy(m_cards_slots[i].sprite);

            m_cards_slots.Clear();

            // Order matters: the sequence reads slot positions and the deck reads the target
            // term's value.
            CreateCardsSlots();
            CreateSequence();
            SetPlayCards();
        }

        Update();
    }

    /// <summary>
    /// Deals fifteen face-down deck cards at the deck centre, with one random position given the
    /// target value. Every other card comes from target-10 to target+9. It is redrawn while it
    /// repeats a value already dealt (that test is skipped for target 0) or equals the target's
    /// negative; e.g. target 3 gives values in -7..12 except -3.
    /// </summary>
    private void SetPlayCards()
    {
        int correct_card_range = UnityEngine.Random.Range(0, 15);
        int val = 0;

        for (int i = 0; i < 15; ++i)
        {
            if (i == correct_card_range)
            {
                val = m_cards_in_sequence[correct_card].value;
            }
            else
            {
                val = UnityEngine.Random.Range(m_cards_in_sequence[correct_card].value - 10, m_cards_in_sequence[correct_card].value + 10);

                while((m_cards_in_sequence[correct_card].value != 0 && CheckPlayCards(val)) || val == -1 * m_cards_in_sequence[correct_card].value)
                    val = UnityEngine.Random.Range(m_cards_in_sequence[correct_card].value - 10, m_cards_in_sequence[correct_card].value + 10);
            }


            Card card = CreateCard(val);
            card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            // Card i sorts at 2*i with labels at 2*i+1, so card 14 is on top. The 180 degree turn
            // about x shows its back.
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2 * i;

            card.sprite.transform.Rotate(new Vector3(1f, 0f), 180f);

            SetCardValue(card, val, 2 * i + 1);

            card.value = val;
            m_play_cards.Add(card);
        }

        current_play_card_index = 14;

        back_of_card.position = new Vector2(play_card_slot_rect.center.x, play_card_slot_rect.center.y);
        back_of_card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(back_of_card.position.x, Screen.height - back_of_card.position.y, 0));
        // Order 70 keeps the back above every card in the stack. The no-card sign at order 5 is
        // shown in its place when the deck runs out.
        back_of_card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 70;

        no_card_sign.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(back_of_card.position.x, Screen.height - back_of_card.position.y, 0));
        no_card_sign.GetComponent<SpriteRenderer>().sortingOrder = 5;
    }

    /// <summary>
    /// Entry point for a level. It resets the flags and the 300-second clock, scales the UI and
    /// sprites to the screen, creates the deck's back sprite and deals the first round. Canvas
    /// panels are scaled against reference widths, e.g. 0.9 of a 1200-pixel screen over 600 gives
    /// 1.8.
    /// </summary>
    public void StartGame(int level_id)
    {
        current_level = level_id;

        is_level_finished = false;
        check_level = true;

        m_red_card_slot_sprite.SetActive(false);
        m_good_mark.SetActive(false);
        m_bad_mark.SetActive(false);

        time = 300;

        float scale = Screen.width * 0.9f / 600f;
        handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1f);
        help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1f);

        float scale_05 = Screen.width * 0.9f / 500f;
        help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(scale_05, scale_05, 1f);
        float scale_025 = Screen.width * 0.5f / 250f;
        help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(scale_025, scale_025, 1f);
        help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localScale = new Vector3(Screen.width * 0.8f / 600f, Screen.height * 0.5f / 200f, 1f);
        help_canvas.transform.FindChild("FingerImage").GetComponent<RectTransform>().localScale = new Vector3(Screen.width * 0.8f / 600f, Screen.height * 0.5f / 200f, 1f);

        m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        float height = (Screen.height - AiMHelpers.ConvertDpToPx(85)) / 3;
        // The world y returned for a point that many pixels above mid-screen is taken as the
        // slot's world height and divided by the red slot sprite's height to get the scale. The
        // card uses the same height less 2% of the screen so it fits inside a slot.
        Vector3 cardSlotDimension = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0f, 0.5f * Screen.height + height, 0f));
        card_slot_scale = cardSlotDimension.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        float card_height = (Screen.height - AiMHelpers.ConvertDpToPx(85)) / 3 - 0.02f * Screen.height;
        Vector3 cardDimension = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0f, 0.5f * Screen.height + card_height, 0f));
        card_scale = cardDimension.y / m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        Rect screenArea = new Rect(0, 0, Screen.width, Screen.height);
        // The table sprite is stretched separately in x and y by the same kind of conversion and
        // centred at the world origin.
        Vector3 imageDimension = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + screenArea.width, 0.5f * Screen.height + screenArea.height, 0f));
        float num_x = imageDimension.x / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float num_y = imageDimension.y / m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        m_table_sprite.transform.localScale = new Vector3(num_x, num_y, 1);
        m_table_sprite.transform.position = new Vector3(0, 0, 0);


        back_of_card.sprite = Instantiate(card_slot_prefab);
        back_of_card.sprite.transform.parent = this.transform;

        back_of_card.sprite.transform.localScale = new Vector3(card_slot_scale, card_slot_scale, 1);

        SetCurrentLevel();
    }

    /// <summary>
    /// While an overlay is open, it only refreshes translated texts and hides the cards and HUD.
    /// Otherwise it redraws the HUD, takes a selection from the cards and drives the round. It
    /// checks a pick while attempts remain, runs AutoPlay once they are gone, and hands over to
    /// HandleFinishWindow when the round or the time is over.
    /// </summary>
    void Update()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
        {
            string text = AiMTranslator.Translate("choose_correct_card_2") + "\n";
            text += string.Format(AiMTranslator.Translate("minimum_score"), 18)+"\n";
            text+= AiMTranslator.Translate("3_attempts_card") + "\n";

            help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = text;
            handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
            handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");

            back_of_card.sprite.SetActive(false);

            for (int i = 0; i < m_cards_slots.Count; ++i)
            {
                CardSlot card_slot = m_cards_slots[i];
                card_slot.sprite.SetActive(false);
            }

            for (int i = 0; i < m_play_cards.Count; ++i)
            {
                m_play_cards[i].sprite.SetActive(false);
            }

            for (int i = 0; i < m_cards_in_sequence.Count; ++i)
            {
                m_cards_in_sequence[i].sprite.SetActive(false);
            }
            
            help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(false);


            return;
        }
        else
        {
            help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(true);
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
            help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AiMModule008Controller.GetSingleton().ShowStartScreen();
        }

        m_table_sprite.SetActive(true);

        // Fanfare is audible only with sound on, a score above 18 and time left.
        fanfare_sound.GetComponent<AudioSource>().mute = !(AiMCore.GetSingleton().IsSoundEnabled() && current_score > 18 && time > 0);
        help_canvas.transform.FindChild("FirstElement").GetComponent<Text>().text = AiMTranslator.Translate("1st_elem");

        // After 10 counted idle seconds a hint animates the deck. BlickCard zeroes the counter on
        // its first step, so it starts only once.
        if (no_click_time == 10)
        {
            StopCoroutine(BlickCard());
            StartCoroutine(BlickCard());
        }

        string info = AiMTranslator.Translate("Task") + " ";
        if(current_level == 2)
            info = info + current_level_game_2.ToString() + " / 5";
        else
            info = info + current_level_game_3.ToString() + " / 5";
        // Time shows as minutes and two-digit seconds, e.g. 125 gives 2:05.
        info = info + "  -  " + AiMTranslator.Translate("Time: ") + (time / 60).ToString() + ":" + string.Format("{0:00}", time % 60);
        info = info + "  -  " + AiMTranslator.Translate("Score") + " : " + current_score + "\n";
        help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = info;

        // At zero attempts the line is hidden; one attempt has its own singular text.
        if (attempts == 0)
            help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
        else if (attempts == 1)
            help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = AiMTranslator.Translate("Remaining1");
        else
            help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("Remaining2"), attempts);

        if (current_play_card_index >= 0)
        {
            back_of_card.sprite.SetActive(true);
            no_card_sign.SetActive(false);
        }
        else
        {
            back_of_card.sprite.SetActive(false);
            no_card_sign.SetActive(true);
        }


        for (int i = 0; i < m_cards_slots.Count; ++i)
        {
            m_cards_slots[i].sprite.SetActive(true);
        }

        for (int i = 0; i < m_cards_in_sequence.Count; ++i)
            m_cards_in_sequence[i].sprite.SetActive(true);


        // Selection is read from each card's GUIText. A card marked "selected" becomes
        // selected_card, and every mark is reset to "not selected", so a pick is seen once; if
        // several are marked, the last one wins.
        for (int i = 0; i < m_play_cards.Count; ++i)
        {
            if (m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected")
                selected_card = i;
            m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
            m_play_cards[i].sprite.SetActive(true);
        }

        // HandleFinishWindow either opens the dialog, after which the overlay check above returns
        // early, or deals the next round and clears is_level_finished.
        if (is_level_finished || time == 0)
        {
            StopCoroutine("DecreaseTime");
            HandleFinishWindow();
        }

        if (is_level_finished)
            return;
        
        // With attempts left, a pick is judged only while input is enabled. With none left, the
        // timer stops and AutoPlay reveals the answer once the last ShowMark has turned click back
        // on.
        if (!is_level_finished && attempts > 0)
        {
            if (selected_card != -1 && click)
            {
                CheckChoosenCard();
            }
        }
        else
        {
            StopCoroutine("DecreaseTime");
            if (attempts == 0)
            {
                if (click)
                {
                    AutoPlay();
                }
            }
            else
            {
                // Any other count hides the deck cards.
                for (int i = 0; i < m_play_cards.Count; ++i)
                    m_play_cards[i].sprite.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Feedback coroutine for a pick. AutoPlay also calls it with attempts at 0, and then it goes
    /// straight to ShowResult. Otherwise the mark grows from scale 0.6 to 1.8 over 25 steps of 0.05
    /// s. A correct pick pulses and tints the score text while the card glides into the red slot; a
    /// wrong one does the same to the attempts text.
    /// </summary>
    IEnumerator ShowMark(bool good, Card card)
    {
        click = false;
        float distance_x = 0f, distance_y = 0f;
        Vector3 red_slot_pos = new Vector3(0, 0, 0);

        GameObject mark = m_good_mark;
        if (!good)
        {
            mark = m_bad_mark;
            if (AiMCore.GetSingleton().IsSoundEnabled()) bad_sound.GetComponent<AudioSource>().Play();
        }
        else if (attempts > 0)
        {
            if (AiMCore.GetSingleton().IsSoundEnabled() && attempts > 0) good_sound.GetComponent<AudioSource>().Play();

            // The card takes the sorting order of the sequence card at the target slot, so it
            // draws over that slot.
            red_slot_pos = m_cards_slots[correct_card].position;

            int order = (correct_card + 2) * 3 - 2;

            distance_x = Mathf.Abs(red_slot_pos.x - card.position.x);
            distance_y = Mathf.Abs(red_slot_pos.y - card.position.y);

            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = order;
            card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = order + 1;
            card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = order + 1;
        }

        mark.SetActive(true);

        if (attempts == 0)
        {
            mark.SetActive(false);
            StopCoroutine(ShowResult());
            StartCoroutine(ShowResult());
            yield break;
        }
        

        // Points are 9 with 3 attempts left, 6 with 2 and 3 with 1, so five tasks give at most 45.
        int new_score = current_score + (9 - (3 - attempts) * 3);
        mark.GetComponent<SpriteRenderer>().sortingOrder = 100;

        Vector3 score_text_scale = help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale;
        Vector3 attempts_text_scale = help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale;

        Vector3 original_score_text_scale = score_text_scale;
        Vector3 original_attempts_text_scale = attempts_text_scale;

        float score_diff = -score_text_scale.x / 25.0f;
        float attempts_diff = -attempts_text_scale.x / 25.0f;

        Color c = Color.white;
        
        for (int i = 0; i < 25; ++i)
        {
            if(good && attempts > 0)
            {
                // The score counts up one point every third step; steps 0, 3, ..., 24 give nine
                // increments, enough for the largest award.
                if (i % 3 == 0 && current_score < new_score)
                    current_score++;

                // Colour toggles every 5 steps (yellow at 0, 10 and 20, white at 5 and 15). The
                // scale change reverses at the same steps, so the text pulses.
                if (i % 5 == 0 && i % 2 == 0)
                    c = Color.yellow;

                if (i % 5 == 0 && i % 2 == 1)
                    c = Color.white;

                if (i % 5 == 0)
                    score_diff = -1f * score_diff;

                help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = c;
                help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_text_scale.x, score_text_scale.y, score_text_scale.z);
                score_text_scale = new Vector3(score_text_scale.x + score_diff, score_text_scale.y + score_diff, score_text_scale.z + score_diff);

                // Each step covers 4% of the initial gap, so 25 steps bring the card onto the slot
                // centre.
                if (red_slot_pos.x > card.position.x)
                    card.position.x += 0.04f * distance_x;
                else
                    card.position.x -= 0.04f * distance_x;

                if (red_slot_pos.y > card.position.y)
                    card.position.y += 0.04f * distance_y;
                else
                    card.position.y -= 0.04f * distance_y;

                card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            }
            else
            {
                if (i % 5 == 0 && i % 2 == 0)
                    c = Color.red;

                if (i % 5 == 0 && i % 2 == 1)
                    c = Color.white;

                if (i % 5 == 0)
                    attempts_diff = -1f * attempts_diff;

                help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = c;
                help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_text_scale.x, attempts_text_scale.y, attempts_text_scale.z);
                attempts_text_scale = new Vector3(attempts_text_scale.x + attempts_diff, attempts_text_scale.y + attempts_diff, attempts_text_scale.z + attempts_diff);
            }

            float diff_y = 0.6f + 0.05f * i;
            mark.transform.localScale = new Vector3(diff_y, diff_y, diff_y);

            yield return new WaitForSeconds(0.05f);
        }

        help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = Color.white;
        help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;

        help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = Color.white;
        help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;
       


        // A correct card becomes the sixth entry of m_cards_in_sequence, and ShowResult keeps
        // click off; after a miss, input is re-enabled here.
        if (good && attempts > 0)
        {
            card.position = new Vector2(red_slot_pos.x, red_slot_pos.y);
            m_cards_in_sequence.Add(card);
            StopCoroutine(ShowResult());
            StartCoroutine(ShowResult());
        }
        else
            click = true;

        selected_card = -1;
        mark.SetActive(false);

        m_good_mark.SetActive(false);
        m_bad_mark.SetActive(false);
    }

    /// <summary>
    /// Countdown started by name so callers can stop and restart it. Each second it removes one
    /// second and adds one idle second, but only when no dialog, help panel or options screen is
    /// open, input is enabled and time is left.
    /// </summary>
    IEnumerator DecreaseTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            if (!handle_finish_canvas.activeSelf && !help_canvas.transform.FindChild("background").gameObject.activeSelf && click && time > 0)
            {

                if (AiMCore.GetSingleton().IsOptionsScreenVisible())
                    continue;

                --time;

                ++no_click_time;
            }
            
        }
    }

    /// <summary>
    /// Reveals the full sequence. When no attempts are left it also shows the table's two children,
    /// one reading D = difference. After 5 - attempts seconds (2 s with 3 left, 5 s when all were
    /// used) it re-enables input and flags the round finished.
    /// </summary>
    IEnumerator ShowResult()
    {
        click = false;

        int good = 1;

        // good counts the trailing entries that are the player's card: 1 after a correct pick, 0
        // when the answer is revealed.
        if (attempts == 0)
        {
            m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
            m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
            good = 0;
        }
        else
        {
            m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
            m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        }

        for (int i = 0; i < m_cards_in_sequence.Count; ++i)
        {
            if (i < m_cards_in_sequence.Count - good)
            {
                m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = (i + 2) * 3 - 2;
                SetCardValue(m_cards_in_sequence[i], m_cards_in_sequence[i].value, (i + 2) * 3 - 1);
            }
            else
            {
                // The chosen card sorts one above the sequence card at the target slot, e.g.
                // target 1 puts that card at 7 and the chosen card at 8.
                m_cards_in_sequence[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = (correct_card + 2) * 3 + 1 - 2;
                SetCardValue(m_cards_in_sequence[i], m_cards_in_sequence[i].value, (correct_card + 2) * 3 + 1 - 1);
            }
        }

        

        m_table_sprite.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 99;
        m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "D = " + difference;
        m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;

        for (int i = 0; i < 1; ++i)
            yield return new WaitForSeconds(5 - attempts);


        m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
        m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);

        click = true;
        is_level_finished = true;
    }

    /// <summary>
    /// Draws a deck card: plays the flip sound, resets the idle count and decrements
    /// current_play_card_index. Over 25 steps of 0.01 s it slides the card up to the drawn position
    /// while turning it 7.1 degrees per step, 177.5 in total, to bring its face round. Sorting
    /// order 30 - 2*index puts later draws above earlier ones: the first draw (index 14) gets 2,
    /// the last (index 0) gets 30.
    /// </summary>
    IEnumerator MoveCardUp(Card card)
    {
        if (AiMCore.GetSingleton().IsSoundEnabled()) flip_card_sound.GetComponent<AudioSource>().Play();

        Rect card_slot_rect = new Rect(0.65f * Screen.width, 0.3f * Screen.height, 0.25f * Screen.width, 0.33f * Screen.height);
        Vector2 new_slot_pos = new Vector2(card_slot_rect.center.x, card_slot_rect.center.y);

        float distance_y = Mathf.Abs(new_slot_pos.y - card.position.y);

        no_click_time = 0;

        int sorting = 30 - current_play_card_index * 2;
        card.sprite.GetComponent<SpriteRenderer>().sortingOrder = sorting;
        SetCardValue(card, card.value, sorting + 1);

        current_play_card_index--;

        for (int i = 0; i < 25; ++i)
        {
            card.position.y -= 0.04f * distance_y;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            card.sprite.transform.Rotate(new Vector3(1f, 0f), 7.1f);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Idle hint: shows the finger image and, for up to 30 steps of 0.05 s, rocks it 12 degrees per
    /// step and pulses the deck back's scale, reversing direction every 5 steps. It stops early
    /// when a card is drawn, then restores the back's scale and hides the finger. CheckChoosenCard
    /// ignores picks while the finger is visible.
    /// </summary>
    IEnumerator BlickCard()
    {
        no_click_time = 0;
        float tmp = -1;

        Vector3 original_scale = back_of_card.sprite.transform.localScale;

        float scale = back_of_card.sprite.transform.localScale.x;

        GameObject finger = help_canvas.transform.FindChild("FingerImage").gameObject;

        finger.SetActive(true);

        int current_index = current_play_card_index;

        for (int i = 0; i < 30; ++i)
        {
            if (i % 5 == 0)
                tmp = tmp * (-1);

            if(current_index != current_play_card_index)
            {
                break;
            }

            finger.GetComponent<RectTransform>().Rotate(new Vector3(1f, 0f), 360f / 30f * tmp);

            scale = scale + 0.05f * tmp * (i % 5);

            back_of_card.sprite.transform.localScale = new Vector3(scale, scale, scale);

            yield return new WaitForSeconds(0.05f);
        }

        back_of_card.sprite.transform.localScale = original_scale;

        finger.GetComponent<RectTransform>().localRotation = new Quaternion(0, 0, 0, 0);

        finger.SetActive(false);
    }
}
