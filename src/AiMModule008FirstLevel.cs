/*
 * Runs one round of an arithmetic-sequence card game: each task shows the first three terms of a
 * random sequence, and the player picks the next two terms from a 3x3 grid of nine candidate
 * cards. Start sizes the UI and builds fourteen card slots, then SetCurrentLevel deals a task.
 * Update polls the card selection every frame and passes it to CheckChoosenCard, which starts the
 * ShowMark animation; that animation scores the pick, moves a correct card into the sequence and
 * deals new candidates. The shared click flag blocks input while animations run, and DecreaseTime
 * counts down the time field. After task 5, or when time reaches zero, HandleFinishWindow opens
 * the result dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Must sit on a GameObject that also carries a Camera, because every slot and card is placed
/// through that Camera's ScreenToWorldPoint.
/// </summary>
public class AiMModule008FirstLevel : MonoBehaviour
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
    public GameObject m_red_card_slot_sprite;

    public GameObject good_sound;
    public GameObject bad_sound;
    public GameObject fanfare_sound;

    public GameObject handle_finish_canvas;
    public GameObject help_canvas;

    /// <summary>
    /// When true, the next SetCurrentLevel call builds a new task. Start, ShowResult and
    /// HandleFinishWindow set it, and SetCurrentLevel clears it once the task is dealt.
    /// </summary>
    private bool check_level;
    /// <summary>
    /// Uniform scales computed once in Start, from the red slot sprite's height, for slot sprites
    /// and card sprites.
    /// </summary>
    private float card_slot_scale;
    private float card_scale;

    /// <summary>
    /// The task's sequence is first_element + k * difference for k = 0..4.
    /// </summary>
    private int difference;
    private int first_element;

    /// <summary>
    /// Index into m_play_cards of the card waiting to be judged, or -1 when no card is pending.
    /// </summary>
    private int selected_card;
    /// <summary>
    /// Wrong picks left for the current term, from 3 down to 0. It also sets the points for a
    /// correct pick: 9, 6 or 3 with 3, 2 or 1 left.
    /// </summary>
    private int attempts;

    /// <summary>
    /// Remaining time in seconds. 300 is five minutes, and the HUD shows it as m:ss.
    /// </summary>
    public int time;

    public GUIStyle text_style;
    
    /// <summary>
    /// Input gate. It is false while ShowMark or ShowResult animates, so Update ignores selections,
    /// the OnGUI buttons do nothing and DecreaseTime pauses.
    /// </summary>
    private bool click;

    /// <summary>
    /// Task number from 1 to 5. The value 6 means all five tasks are done and the finish window
    /// opens.
    /// </summary>
    private int current_level_game;
    /// <summary>
    /// Points in this round. Each task gives at most 2 × 9, so five tasks give at most 90, and 36
    /// is the pass mark.
    /// </summary>
    private int current_score;

    /// <summary>
    /// Card positions are GUI-style screen pixels with y measured from the top, which is why each
    /// conversion passes Screen.height - y to ScreenToWorldPoint.
    /// </summary>
    private class Card
    {
        public GameObject sprite;

        public Vector2 position;

        public int value;

    }

    /// <summary>
    /// CardSlot is a struct, so list entries are copies. Position is set before Add, and SetActive
    /// on a copy still works because sprite refers to the same GameObject.
    /// </summary>
    private struct CardSlot
    {
        public GameObject sprite;
        public Vector2 position;
    }

    /// <summary>
    /// Fourteen slots: indices 0-8 form the 3x3 answer grid, and 9-13 hold the five sequence terms,
    /// with 12 and 13 being the red slots for the terms still to find.
    /// </summary>
    private List<CardSlot> m_cards_slots = new List<CardSlot>();
    /// <summary>
    /// The nine candidates currently dealt. The list is rebuilt after every correct pick.
    /// </summary>
    private List<Card> m_play_cards = new List<Card>();
    /// <summary>
    /// Terms placed so far: 3 after dealing, 5 when the task is solved.
    /// </summary>
    private List<Card> m_cards_in_sequence = new List<Card>();

    /// <summary>
    /// Update calls this once all attempts are used. It finds the card holding the expected term,
    /// submits it through CheckChoosenCard and hides the cards it passes. CheckChoosenCard destroys
    /// the other cards and clears the list, so the loop ends right after the match. ShowMark then
    /// runs with attempts at 0, which gives no points, no sound and no visible mark.
    /// </summary>
    void AutoPlay()
    {
        // Expected next term. For example, first_element 4, difference -3 and three placed terms
        // give 4 + 3 * (-3) = -5.
        int value = this.first_element + this.m_cards_in_sequence.Count * this.difference;
        for (int i = 0; i < this.m_play_cards.Count; i++)
        {
            if (this.m_play_cards[i].value == value)
            {
                this.selected_card = i;
                this.CheckChoosenCard();
            }
            else
            {
                this.m_play_cards[i].sprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Judges card selected_card against the expected next term. Does nothing while the help dialog
    /// is open.
    /// </summary>
    void CheckChoosenCard()
    {
        if (help_canvas.transform.FindChild("background").gameObject.activeSelf)
        {
            return;
        }
        int value = this.first_element + this.m_cards_in_sequence.Count * this.difference;
        if (value == this.m_play_cards[this.selected_card].value)
        {
            Card good_card = this.m_play_cards[this.selected_card];
            StopCoroutine(this.ShowMark(true, good_card));
            // StartCoroutine runs ShowMark up to its first yield straight away, so ShowMark reads
            // attempts before the reset below and scores the pick from that value.
            StartCoroutine(this.ShowMark(true, good_card));
            StopCoroutine("DecreaseTime");
            // Restarting the timer coroutine by name also restarts its one-second wait.
            StartCoroutine("DecreaseTime");
            // A correct pick restores three attempts for the next term.
            this.attempts = 3;
            // Every other candidate is destroyed. The chosen card is kept; ShowMark slides it into
            // the sequence and then deals new candidates.
            for (int i = 0; i < this.m_play_cards.Count; i++)
            {
                if (i != this.selected_card)
                {
                    Destroy(this.m_play_cards[i].sprite);
                }
            }
            this.m_play_cards.Clear();
        }
        else
        {
            StopCoroutine(this.ShowMark(false, new Card()));
            StartCoroutine(this.ShowMark(false, new Card()));
            StopCoroutine("DecreaseTime");
            StartCoroutine("DecreaseTime");
            // Clearing the selection keeps Update from judging the same wrong card again on the
            // next frame.
            this.selected_card = -1;
            // When this reaches 0, Update calls AutoPlay once the bad-mark animation has
            // re-enabled click.
            this.attempts--;
        }
    }

    /// <summary>
    /// Linear scan that SetPlayCards uses to keep all nine candidate values distinct.
    /// </summary>
    bool CheckPlayCards(int value)
    {
        for (int i = 0; i < this.m_play_cards.Count; i++)
        {
            if (this.m_play_cards[i].value == value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the prefab by sign, with zero counting as positive, then parents the clone under this
    /// object and applies card_scale. Callers set position, sorting order and value.
    /// </summary>
    Card CreateCard(int value)
    {
        Card card = new Card();
        if (value >= 0)
        {
            card.sprite = (GameObject)Instantiate(this.card_positive_prefab);
        }
        else
        {
            card.sprite = (GameObject)Instantiate(this.card_negative_prefab);
        }
        card.sprite.transform.parent = base.transform;
        card.sprite.transform.localScale = new Vector3(this.card_scale, this.card_scale, 1);
        return card;
    }

    /// <summary>
    /// The red variant marks the positions of terms the player still has to find.
    /// </summary>
    CardSlot CreateCardSlot(bool red)
    {
        CardSlot cs = new CardSlot();
        if (red)
        {
            cs.sprite = (GameObject)Instantiate(this.m_red_card_slot_sprite);
        }
        else
        {
            cs.sprite = (GameObject)Instantiate(this.card_slot_prefab);
        }
        cs.sprite.transform.parent = base.transform;
        cs.sprite.transform.localScale = new Vector3(this.card_slot_scale, this.card_slot_scale, 1);
        return cs;
    }
    /// <summary>
    /// Builds the 14 slots in order and turns each GUI-space rectangle centre into a world
    /// position. Each row is (Screen.height - 85dp) / 3 tall.
    /// </summary>
    void CreateCardsSlots()
    {
        float offset_x = 0.0f;
        float offset_y = 0.0f;
        float height = (Screen.height - AiMHelpers.ConvertDpToPx(85)) / 3;

        for (int i = 1; i <= 14; i++)
        {
            CardSlot new_card_slot;
            // Loop values i = 13 and 14 become indices 12 and 13, the two red slots.
            if (i < 13)
            {
                new_card_slot = this.CreateCardSlot(false);
            }
            else
            {
                new_card_slot = this.CreateCardSlot(true);
            }
            // Grid slots: columns at 0.55, 0.70 and 0.85 of screen width, each 0.1 of width wide,
            // with the top row 70dp from the top. After every third slot the next row starts one
            // row height plus 5dp lower.
            if (i <= 9)
            {
                Rect card_slot = new Rect((0.55f + offset_x) * Screen.width, AiMHelpers.ConvertDpToPx(70f) + offset_y, (0.1f * Screen.width), height);
                new_card_slot.position = new Vector2(card_slot.center.x, card_slot.center.y);
                new_card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_card_slot.position.x, Screen.height - new_card_slot.position.y, 0));
                new_card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
                offset_x += 0.15f;
                if (i % 3 == 0)
                {
                    offset_y += height + AiMHelpers.ConvertDpToPx(5);
                    offset_x = 0;
                }
            }
            else
            {
                // Sorting order is z - 9. Slots 10-12 get 1, 2 and 3, while slots 13 and 14 are
                // pushed to z = 18 and 24, giving 9 and 15. Cards moved onto the red slots
                // therefore draw above the earlier terms.
                int z = i;
                if (i >= 13)
                {
                    z = i + 5 * (i - 12);
                }
                // Sequence slots step diagonally. Each offset grows by 0.1, so every centre sits
                // 0.1 of screen height lower, and the rect widens by 0.1 of width, moving the
                // centre 0.05 of width right. The first centre is at x = 0.15 × width.
                Rect card_slot = new Rect(0.1f * Screen.width, Screen.height * 0.2f + offset_y * Screen.height, (0.1f + offset_x) * Screen.width, height);
                new_card_slot.position = new Vector2(card_slot.center.x, card_slot.center.y);
                new_card_slot.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(new_card_slot.position.x, Screen.height - new_card_slot.position.y, 0));
                new_card_slot.sprite.GetComponent<SpriteRenderer>().sortingOrder = z - 9;
                offset_y += 0.1f;
                offset_x += 0.1f;
            }
            this.m_cards_slots.Add(new_card_slot);
            // Offsets are reset so the sequence slots start from their own origin rather than the
            // grid's.
            if (i == 9)
            {
                offset_y = 0.0f;
                offset_x = 0.0f;
            }
        }
    }

    /// <summary>
    /// Places the first three terms in slots 9-11. Sprite orders are 2-4 and text orders 3-5, so
    /// each card overlaps the one before it.
    /// </summary>
    void CreateSequence()
    {
        for (int i = 0; i < 3; i++)
        {
            // Count grows on each pass, so the three values are first, first + d and first + 2d.
            int value = this.first_element + this.m_cards_in_sequence.Count * this.difference;
            Card card = this.CreateCard(value);
            card.position = this.m_cards_slots[9 + i].position;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = i + 2;
            this.SetCardValue(card, value, i + 3);
            card.value = value;
            this.m_cards_in_sequence.Add(card);
        }
    }

    /// <summary>
    /// Builds the finish dialog text. If task 6 is reached with a score of at least 36, the round
    /// passes and Continue is enabled. Below 36 it fails and shows the minimum score. Running out
    /// of time replaces the text with a time-up message in either case. Setting check_level lets
    /// FinishButtonAgain deal a fresh task.
    /// </summary>
    void HandleFinishWindow()
    {
        string text = string.Empty;
        check_level = true;
        if (current_level_game == 6 && current_score >= 36)
        {
            handle_finish_canvas.SetActive(true);
            handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
            text = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ") + "1" + " !" + "\n";
            text = text + AiMTranslator.Translate("Score027") + (this.current_score) + "/90" + " !" + "\n";
        }
        else if (current_level_game == 6 && current_score < 36)
        {
            handle_finish_canvas.SetActive(true);
            text = AiMTranslator.Translate("failed_finish_level") + "1" + " !" + "\n";
            text = text + AiMTranslator.Translate("Score027") + (this.current_score) + "/90" + " !" + "\n";
            text += string.Format(AiMTranslator.Translate("minimum_score"), 36);
        }
        if (time == 0)
        {
            handle_finish_canvas.SetActive(true);
            text = AiMTranslator.Translate("The time is up!") + "\n";
            text += AiMTranslator.Translate("failed_finish_level") + "1" + " !" + "\n";
        }
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Continue button. Stores the round's score under the module id and index 2 when it beats the
    /// stored value, resets the round state and hands over through ShowPlayScreen(2).
    /// </summary>
    public void FinishButtonContinue()
    {
        this.current_level_game = 1;
        this.time = 300;
        this.attempts = 0;
        if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 2) < this.current_score)
        {
            AiMCore.GetSingleton().GetUserData().SetScore(AiMModule008Controller.GetSingleton().GetModuleId(), 2, this.current_score);
        }
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        this.current_score = 0;
        handle_finish_canvas.SetActive(false);
        AiMModule008Controller.GetSingleton().ShowPlayScreen(2);
    }

    /// <summary>
    /// Again button. Resets the round and deals a new task through SetCurrentLevel, which builds it
    /// because HandleFinishWindow already set check_level.
    /// </summary>
    public void FinishButtonAgain()
    {
        this.current_level_game = 1;
        this.time = 300;
        this.current_score = 0;
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
        handle_finish_canvas.SetActive(false);
        SetCurrentLevel();
    }

    /// <summary>
    /// True only when all five terms are placed and each equals first_element + i * difference.
    /// </summary>
    bool IsLevelFinished()
    {
        if (this.m_cards_in_sequence.Count == 5)
        {
            for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
            {
                if (this.m_cards_in_sequence[i].value != this.first_element + i * this.difference)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The timer coroutine runs only while the component is enabled. OnEnable restarts it by name.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("DecreaseTime");
    }

    void OnEnable()
    {
        StopCoroutine("DecreaseTime");
        StartCoroutine("DecreaseTime");
    }

    /// <summary>
    /// Immediate-mode buttons: options at top right, help at bottom left and back at top left, each
    /// 50dp square with 5dp margins. They are hidden while any overlay is open, and presses are
    /// ignored while click is false.
    /// </summary>
    void OnGUI()
    {
        if (help_canvas.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
        {
            return;
        }
        float offset = AiMHelpers.ConvertDpToPx(10);
        float button_size = AiMHelpers.ConvertDpToPx(50);
        Rect button_options = new Rect(Screen.width - offset / 2 - button_size, offset / 2, button_size, button_size);
        if (GUI.Button(button_options, this.m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            if (this.click)
            {
                AiMCore.GetSingleton().ShowOptionsScreen();
            }
        }

        // The help button sits one margin plus two button heights above the bottom edge.
        Rect button_help = new Rect(offset / 2f, Screen.height - 1f * offset - 2 * button_size, button_size, button_size);
        if (GUI.Button(button_help, this.help_image, AiMCore.GetSingleton().m_empty_button_style))
        {
            if (this.click)
            {
                help_canvas.transform.FindChild("background").gameObject.SetActive(true);
            }
        }

        Rect button_back = new Rect(offset / 2, offset / 2, button_size, button_size);
        if (GUI.Button(button_back, this.m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            if (this.click)
            {
                AiMModule008Controller.GetSingleton().ShowStartScreen();
            }
        }
    }

    /// <summary>
    /// Closes the help dialog. Update then restores the game view on the next frame.
    /// </summary>
    public void OKButton()
    {
        help_canvas.transform.FindChild("background").gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the value into both TextMesh children and gives them the same sorting order, which
    /// callers set one above the card sprite.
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
    /// Stops all sounds. When check_level is set, it deals a new task: three attempts, input
    /// enabled, timer restarted, a new random difference and first term, old cards destroyed, three
    /// terms placed and nine candidates dealt. Update is called at the end to refresh the screen at
    /// once.
    /// </summary>
    public void SetCurrentLevel()
    {
        this.bad_sound.GetComponent<AudioSource>().Stop();
        this.good_sound.GetComponent<AudioSource>().Stop();
        this.fanfare_sound.GetComponent<AudioSource>().Stop();
        
        if (this.check_level)
        {
            this.attempts = 3;
            this.click = true;
            this.check_level = false;
            StopCoroutine("DecreaseTime");
            StartCoroutine("DecreaseTime");
            
            // Integer Random.Range excludes its maximum, so difference falls in -10..10. The loop
            // rejects 0.
            this.difference = Random.Range(-10, 11);
            while (this.difference == 0)
            {
                this.difference = Random.Range(-10, 11);
            }
            // These ranges keep all five terms in [-50, 50). With difference 10, first is in [-50,
            // 10), so the last term, first + 40, stays below 50. With difference -10, first is in
            // [-10, 50), so the last term is at least -50.
            if (this.difference > 0)
            {
                this.first_element = Random.Range(-50, 50 - 4 * this.difference);
            }
            else
            {
                this.first_element = Random.Range(-50 - 4 * this.difference, 50);
            }
            
            for (int i = 0; i < this.m_play_cards.Count; i++)
            {
                Destroy(this.m_play_cards[i].sprite);
            }
            for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
            {
                Destroy(this.m_cards_in_sequence[i].sprite);
            }
            
            this.m_play_cards.Clear();
            this.m_cards_in_sequence.Clear();
            
            this.selected_card = -1;
            CreateSequence();
            SetPlayCards();
        }
        Update();
    }

    /// <summary>
    /// Deals nine candidates into grid slots 0-8. pos is the slot meant for the expected term;
    /// every other slot gets a value in [expected - 10, expected + 9]. Any duplicate is rerolled
    /// around its own current value until it is unique. All nine values therefore differ, and the
    /// expected value appears exactly once: at pos, or at an earlier slot whose random value
    /// already matched it.
    /// </summary>
    void SetPlayCards()
    {
        int pos = Random.Range(0, 9);
        for (int i = 0; i < 9; i++)
        {
            int value = this.first_element + this.m_cards_in_sequence.Count * this.difference;
            if (i != pos)
            {
                value = Random.Range(value - 10, value + 10);
            }
            while (this.CheckPlayCards(value))
            {
                value = Random.Range(value - 10, value + 10);
            }
            Card card = this.CreateCard(value);
            card.position = this.m_cards_slots[i].position;
            card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 0));
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = 2;
            this.SetCardValue(card, value, 3);
            card.value = value;
            this.m_play_cards.Add(card);
        }
    }

    /// <summary>
    /// One-time setup. Scales the dialogs to the screen width, computes sprite scales, stretches
    /// the table, builds the slots and deals the first task.
    /// </summary>
    void Start()
    {
        this.check_level = true;
        this.current_level_game = 1;
        this.time = 300;
        
        // The red slot template is hidden. Clones of an inactive object start inactive, and Update
        // activates them.
        this.m_red_card_slot_sprite.SetActive(false);
        this.m_good_mark.SetActive(false);
        this.m_bad_mark.SetActive(false);

        // Dialog backgrounds scale with width. On a 1200 px wide screen the scale is 1200 × 0.9 /
        // 600 = 1.8.
        float scale = Screen.width * 0.9f / 600;
        handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
        
        help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
        
        scale = Screen.width * 0.9f / 500;
        help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);
        
        scale = Screen.width * 0.5f / 250;
        help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, 1);

        help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localScale = new Vector3(Screen.width * 0.8f / 600, Screen.height * 0.5f / 200, 1);
        help_canvas.transform.FindChild("FirstElement").GetComponent<RectTransform>().localPosition = new Vector3(Screen.width * 0.075f, Screen.height * (-0.14f), 1);

        // Table child 1 is the overlay that ShowResult shows behind the difference text.
        this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        this.m_table_sprite.transform.GetChild(1).gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

        // card_slot_scale is the world-space y of a point one row height above the screen centre,
        // divided by the red slot sprite's height. Cards use the row height minus 2% of screen
        // height, so they come out slightly smaller than their slots.
        float h = (Screen.height - AiMHelpers.ConvertDpToPx(85f)) / 3;
        Vector3 red_card_slot_scale = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0f, 0.5f * Screen.height + h, 0f));
        this.card_slot_scale = red_card_slot_scale.y / this.m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        h = (Screen.height - AiMHelpers.ConvertDpToPx(85f)) / 3 - 0.02f * Screen.height;
        Vector3 new_card_scale = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0f, 0.5f * Screen.height + h, 0f));
        this.card_scale = new_card_scale.y / this.m_red_card_slot_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        float factor = this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        float screen_height = Screen.height;
        float screen_width = factor * screen_height;
        
        if (screen_width < Screen.width)
        {
            screen_width = Screen.width;
            screen_height = screen_width / factor;
        }
        
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        // The table's scale on each axis is the world position of a point one screen width and
        // height past the centre, divided by the sprite size. This stretches x and y
        // independently.
        Vector3 table_scale = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + rect.width, 0.5f * Screen.height + rect.height, 0f));
        float new_pixels_per_unit_x = table_scale.x / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float new_pixels_per_unit_y = table_scale.y / this.m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        this.m_table_sprite.transform.localScale = new Vector3(new_pixels_per_unit_x, new_pixels_per_unit_y, 1);
        this.m_table_sprite.transform.position = new Vector3(0, 0, 0);

        CreateCardsSlots();
        SetCurrentLevel();
    }

    /// <summary>
    /// Runs every frame. While an overlay is open, it refreshes the translated dialog texts and
    /// hides the board. Otherwise it draws the HUD, shows slots and cards, and reads the selection.
    /// It then checks for the end of the round and either judges the pick, auto-plays after three
    /// misses, or hides the candidates once the task is solved.
    /// </summary>
    void Update()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
        {
            string text = AiMTranslator.Translate("choose_correct_card_1") + "\n";
            text += string.Format(AiMTranslator.Translate("minimum_score"), 36) + "\n";
            text += AiMTranslator.Translate("3_attempts_card") + "\n";
            help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = text;
            handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
            handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");

            for (int i = 0; i < this.m_cards_slots.Count; i++)
            {
                CardSlot new_card_slot = this.m_cards_slots[i];
                new_card_slot.sprite.SetActive(false);
            }
            for (int i = 0; i < this.m_play_cards.Count; i++)
            {
                this.m_play_cards[i].sprite.SetActive(false);
            }
            for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
            {
                this.m_cards_in_sequence[i].sprite.SetActive(false);
            }

            help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(false);

            return;
        }
        help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(true);
        help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
        help_canvas.transform.FindChild("FirstElement").gameObject.SetActive(true);

        // Escape returns to the start screen.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AiMModule008Controller.GetSingleton().ShowStartScreen();
        }
        this.m_table_sprite.SetActive(true);
        // The fanfare is unmuted only with sound on, a score above 36 and time left.
        this.fanfare_sound.GetComponent<AudioSource>().mute = !(AiMCore.GetSingleton().IsSoundEnabled() && current_score > 36 && this.time > 0);


        help_canvas.transform.FindChild("FirstElement").GetComponent<Text>().text = AiMTranslator.Translate("1st_elem");
        string text2 = AiMTranslator.Translate("Task") + " " + current_level_game + " / 5";
        // For example, time 125 displays as "2:05".
        text2 += "  -  " + AiMTranslator.Translate("Time: ") + (time / 60) + ":" + string.Format("{0:00}", time % 60);
        text2 += "  -  " + AiMTranslator.Translate("Score") + " : " + current_score + "\n";
        help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = text2;

        // The attempts line is hidden at 0 and uses a single-attempt text at 1.
        if (this.attempts == 0)
        {
            help_canvas.transform.FindChild("AttemptsText").gameObject.SetActive(false);
        }
        else if (attempts == 1)
        {
            help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = AiMTranslator.Translate("Remaining1");
        }
        else
        {
            help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("Remaining2"), attempts);
        }

        for (int i = 0; i < m_cards_slots.Count; i++)
        {
            // The last red slot, index 13, stays hidden until four terms are placed, so only one
            // target slot shows at a time.
            if (i == m_cards_slots.Count - 1 && m_cards_in_sequence.Count < 4)
            {
                this.m_cards_slots[i].sprite.SetActive(false);
                break;
            }
            this.m_cards_slots[i].sprite.SetActive(true);
        }

        for (int i = 0; i < this.m_cards_in_sequence.Count; i++)
        {
            this.m_cards_in_sequence[i].sprite.SetActive(true);
        }
        // A card counts as chosen when its GUIText reads "selected". Every marker is then reset to
        // "not selected", so each selection is read only once. Candidates stay hidden while table
        // child 0, the difference display, is active.
        for (int i = 0; i < this.m_play_cards.Count; i++)
        {
            if (this.m_play_cards[i].sprite.GetComponent<GUIText>().text == "selected")
            {
                this.selected_card = i;
            }
            this.m_play_cards[i].sprite.GetComponent<GUIText>().text = "not selected";
            if (!this.m_table_sprite.transform.GetChild(0).gameObject.activeSelf)
            {
                this.m_play_cards[i].sprite.SetActive(true);
            }
        }
        // Stops the timer and opens the finish window. From the next frame on, the open canvas
        // makes Update return early.
        if (this.time == 0 || this.current_level_game == 6)
        {
            StopCoroutine("DecreaseTime");
            this.HandleFinishWindow();
        }
        // A selection is judged only while the task is unsolved, attempts remain and click is
        // true.
        if (!IsLevelFinished() && this.attempts > 0)
        {
            if (this.selected_card != -1 && this.click)
            {
                CheckChoosenCard();
            }
        }
        else
        {
            StopCoroutine("DecreaseTime");
            // At 0 attempts, AutoPlay runs once the bad-mark animation has set click again.
            // Otherwise the task is solved, and the fresh candidates ShowMark dealt stay hidden
            // until ShowResult moves on.
            if (attempts == 0)
            {
                if (this.click)
                {
                    this.AutoPlay();
                }
            }
            else
            {
                for (int i = 0; i < this.m_play_cards.Count; i++)
                {
                    this.m_play_cards[i].sprite.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A 30-step animation, 0.05 s per step (about 1.5 s), that holds click false. On a good pick
    /// the card slides to slot 9 + count, the score counts up and its text pulses yellow. On a bad
    /// pick the attempts text pulses red. The mark grows from scale 0.6 to 2.05. Afterwards a good
    /// card joins the sequence and new candidates are dealt. A solved task then starts ShowResult;
    /// otherwise input is re-enabled.
    /// </summary>
    IEnumerator ShowMark(bool good, Card card)
    {
        this.click = false;
        float distance_x = 0;
        float distance_y = 0;
        Vector3 red_slot_pos = new Vector3();
        GameObject mark = this.m_good_mark;
        if (!good)
        {
            mark = this.m_bad_mark;
            if (AiMCore.GetSingleton().IsSoundEnabled())
            {
                this.bad_sound.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            if (AiMCore.GetSingleton().IsSoundEnabled() && this.attempts > 0)
            {
                this.good_sound.GetComponent<AudioSource>().Play();
            }
            // The target is slot 12 for the fourth term and slot 13 for the fifth. The card sprite
            // sorts one above that slot and its text two above.
            red_slot_pos = this.m_cards_slots[9 + this.m_cards_in_sequence.Count].position;
            int new_order = this.m_cards_slots[9 + this.m_cards_in_sequence.Count].sprite.GetComponent<SpriteRenderer>().sortingOrder;
            distance_x = Mathf.Abs(red_slot_pos.x - card.position.x);
            distance_y = Mathf.Abs(red_slot_pos.y - card.position.y);
            card.sprite.GetComponent<SpriteRenderer>().sortingOrder = new_order + 1;
            card.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = new_order + 2;
            card.sprite.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = new_order + 2;
        }
        mark.SetActive(true);
        // Only AutoPlay reaches here with attempts at 0, and in that case the mark stays hidden.
        if (this.attempts == 0)
        {
            mark.SetActive(false);
        }
        // Points are 9 - (3 - attempts) × 3, which gives 9, 6, 3 or 0 for 3 to 0 attempts left.
        // attempts is read here before CheckChoosenCard resets it.
        int new_score = this.current_score + (9 - ((3 - this.attempts) * 3));
        mark.GetComponent<SpriteRenderer>().sortingOrder = 100;
        Vector3 score_text_scale = help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale;
        Vector3 attempts_text_scale = help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale;
        Vector3 original_score_text_scale = score_text_scale;
        Vector3 original_attempts_text_scale = attempts_text_scale;
        // The pulse step is 1/25 of the text scale. Its sign flips every 5 steps, starting at i =
        // 0, so the text grows for 5 steps and shrinks for 5.
        float score_diff = (-score_text_scale.x)/25;
        float attempts_diff = (- attempts_text_scale.x) / 25;
        Color c = Color.white;
        for (int i = 0; i < 30; i++)
        {
            if (good)
            {
                if (this.attempts > 0) { 
                    // The score rises by 1 every third step. That allows up to 10 increments in 30
                    // steps, enough for the maximum of 9.
                    if (i % 3 == 0 && this.current_score < new_score)
                    {
                        this.current_score++;
                    }
                    if (i % 5 == 0 && i % 2 == 0)
                    {
                        c = Color.yellow;
                    }
                    if (i % 5 == 0 && i % 2 == 1)
                    {
                        c = Color.white;
                    }
                    if (i % 5 == 0)
                    {
                        score_diff = -1.0f * score_diff;
                    }
                    help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = c;
                    help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_text_scale.x, score_text_scale.y, score_text_scale.z);
                    score_text_scale = new Vector3(score_text_scale.x + score_diff, score_text_scale.y + score_diff, score_text_scale.z + score_diff);
                }
                // Each step moves the card 1/30 of the initial distance toward the target on each
                // axis. After 30 steps it arrives, and its position is snapped exactly below.
                if (red_slot_pos.x > card.position.x)
                {
                    card.position.x += (1.0f / 30) * distance_x;
                }
                else
                {
                    card.position.x -= (1.0f / 30) * distance_x;
                }
                if (red_slot_pos.y > card.position.y)
                {
                    card.position.y += (1.0f / 30) * distance_y;
                }
                else
                {
                    card.position.y -= (1.0f / 30) * distance_y;
                }
                card.sprite.transform.position = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(card.position.x, Screen.height - card.position.y, 1));
            }
            else
            {
                if (i % 5 == 0 && i % 2 == 0)
                {
                    c = Color.red;
                }
                if (i % 5 == 0 && i % 2 == 1)
                {
                    c = Color.white;
                }
                if (i % 5 == 0)
                {
                    attempts_diff = -1.0f * attempts_diff;
                }
                help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = c;
                help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = new Vector3(attempts_text_scale.x, attempts_text_scale.y, attempts_text_scale.z);
                attempts_text_scale = new Vector3(attempts_text_scale.x + attempts_diff, attempts_text_scale.y + attempts_diff, attempts_text_scale.z + attempts_diff);
            }
            float factor = 0.6f + 0.05f * i;
            mark.transform.localScale = new Vector3(factor, factor, factor);
            yield return new WaitForSeconds(0.05f);
        }

        // Restores the colours and original scales changed by the pulse.
        help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().color = Color.white;
        help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = original_score_text_scale;
        help_canvas.transform.FindChild("AttemptsText").GetComponent<Text>().color = Color.white;
        help_canvas.transform.FindChild("AttemptsText").GetComponent<RectTransform>().localScale = original_attempts_text_scale;

        if (good)
        {
            card.position = red_slot_pos;
            this.m_cards_in_sequence.Add(card);
            this.SetPlayCards();
        }
        // A solved task hands control to ShowResult, which keeps click false until the next task
        // is dealt.
        if (this.IsLevelFinished())
        {
            StopCoroutine(this.ShowResult());
            StartCoroutine(this.ShowResult());
        }
        else
        {
            this.click = true;
        }

        // Clears the pending selection and hides both marks.
        this.selected_card = -1;
        mark.SetActive(false);
        this.m_good_mark.SetActive(false);
        this.m_bad_mark.SetActive(false);
    }

    /// <summary>
    /// Hides the candidates and shows the difference on the table, for example "D = 7". It waits 5
    /// - attempts seconds; the correct pick has already reset attempts to 3, so this is normally 2
    /// s. It then advances the task number and deals the next task.
    /// </summary>
    IEnumerator ShowResult()
    {
        for (int i = 0; i < this.m_play_cards.Count; i++) {
            this.m_play_cards[i].sprite.SetActive(false);
        }
        this.click = false;
        this.m_table_sprite.transform.GetChild(0).gameObject.SetActive(true);
        this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(true);
        this.m_table_sprite.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().sortingOrder = 99;
        this.m_table_sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = "D = " + this.difference;
        this.m_table_sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 100;

        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(5- this.attempts);
        }
        this.m_table_sprite.transform.GetChild(0).gameObject.SetActive(false);
        this.m_table_sprite.transform.GetChild(1).gameObject.SetActive(false);
        this.click = true;
        this.current_level_game++;
        this.check_level = true;
        SetCurrentLevel();
    }

    /// <summary>
    /// Once a second, subtracts 1 from time unless a dialog or the options screen is open, input is
    /// blocked or time is already 0. Time therefore pauses during animations and never goes below
    /// 0.
    /// </summary>
    IEnumerator DecreaseTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!handle_finish_canvas.activeSelf && !help_canvas.transform.FindChild("background").gameObject.activeSelf && this.click && this.time > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                this.time--;
            }
        }
    }
}
