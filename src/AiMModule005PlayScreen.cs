/*
 * Runs one play screen of a seat-arrangement puzzle. Coloured figures are dragged from a 2x2 grid
 * on the left into the seats of a bus sprite. Each full arrangement that obeys the level's rule
 * and was not found before is collected, until the level's required count is reached or the
 * per-level countdown hits zero. SetCurrentLevel starts a level by resetting the collected
 * combinations, the countdown coroutine and, for level 6, a random rule, then calls GenerateItems.
 * Update handles the first touch, reads the seats into a code string, validates it and rebuilds
 * the figures; OnGUI draws the header, the found combinations and, once CheckLevelFinish is true,
 * the finish window. Positions are kept in GUI pixels (origin top-left, y down) and flipped before
 * every camera conversion.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class AiMModule005PlayScreen : MonoBehaviour
{
    /// <summary>
    /// Rule drawn at random for level 6, relating the figure with code m_l6_x_code (X) to the one
    /// with m_l6_y_code (Y); Update checks it against the seat string, and CheckLevelFinish uses it
    /// to pick how many combinations complete the level.
    /// </summary>
    public enum Level6Type { X_NOT_NEXT_TO_Y=0, X_MAX_2_FROM_Y=1, X_IS_IN_FRONT_OF_Y=2, X_IS_RIGHT_BEHIND_Y=3 };

    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public GameObject m_bus3_sprite;
    public GameObject m_bus4_sprite;
    public GameObject m_blue_boy_sprite;
    public GameObject m_red_boy_sprite;
    public GameObject m_green_boy_sprite;
    public GameObject m_explosion_sprite;
    public GameObject m_yellow_boy_sprite;

    public Texture2D m_icon_square_red;
    public Texture2D m_icon_square_green;
    public Texture2D m_icon_square_blue;
    public Texture2D m_icon_square_yellow;

    public AudioSource m_success_audio;
    public AudioSource m_failure_audio;
    public AudioSource m_fanfare_audio;
    /// <summary>
    /// Level number 1 to 6; it selects the bus sprite, the seat count, the figure set, the
    /// validation rules and the completion count.
    /// </summary>
    private int m_current_level = 1;
    /// <summary>
    /// Bus area in GUI pixels, set once in Awake; the seat positions, the snap radius and the bus
    /// explosion position are all derived from it.
    /// </summary>
    private Rect m_bus_rect;
    /// <summary>
    /// Seconds left on the countdown, decremented by DecreaseScore; the value left when the level
    /// is finished becomes its score, and reaching zero ends the level as failed.
    /// </summary>
    private int m_current_score = 0;
    /// <summary>
    /// Seat centres in GUI pixels, rebuilt by GenerateItems: three for level 1, four otherwise,
    /// with the highest index being the rightmost seat.
    /// </summary>
    private List<Vector2> m_drag_targets = new List<Vector2>();
    private Rect m_finish_window_rect;
    private Level6Type m_l6_type;
    /// <summary>
    /// One-letter colour codes for X and Y in level 6; SetCurrentLevel redraws them so that they
    /// always differ.
    /// </summary>
    private string m_l6_x_code = "R";
    private string m_l6_y_code = "G";
    /// <summary>
    /// Figure width in pixels, 12.2% of the screen width, used both for the grid layout and for the
    /// scale of every figure sprite.
    /// </summary>
    private int m_item_width;
    private List<DragableItem> m_items = new List<DragableItem>();
    /// <summary>
    /// Seat strings found so far in this level, in the order they were found; the list index
    /// decides where GetCollectedCombinationRect draws each one. Level 1 strings keep a trailing
    /// space for the absent fourth seat.
    /// </summary>
    private List<string> m_collected_combinations = new List<string>();

    /// <summary>
    /// One draggable figure. Both positions are GUI pixel centres; snapped_target is a seat index,
    /// or -1 while unseated; px_width and px_height form the hit box used when a touch begins.
    /// </summary>
    private class DragableItem {
        public GameObject sprite;
        public Vector2 start_position;
        public Vector2 current_position;
        public int snapped_target;
        public bool dragging;
        public string code;
        public int px_width;
        public int px_height;
    }

    /// <summary>
    /// Sizes the bus to fill the area below the 100 dp header, then shrinks it if its width would
    /// exceed 75% of the screen minus 10 dp, keeping the sprite's aspect ratio. For example, a
    /// 1000x600 screen at 1 px per dp with a 2:1 sprite gives height 500 and width 1000. That
    /// exceeds 740, so the width becomes 740 and the height 370. The rect is centred at x 625, the
    /// middle of the right three quarters, and at y 350, the middle of the area under the header.
    /// </summary>
    void Awake() {
        m_item_width = (int)(0.122f * Screen.width);
        m_finish_window_rect = new Rect(
            0.5f * Screen.width - AiMHelpers.ConvertDpToPx(250), 
            0.5f * Screen.height - AiMHelpers.ConvertDpToPx(120), 
            AiMHelpers.ConvertDpToPx(400), AiMHelpers.ConvertDpToPx(240));

        float rel_bus_width = m_bus3_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_bus3_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        float bus_height = Screen.height - AiMHelpers.ConvertDpToPx(100);
        float bus_width = rel_bus_width * bus_height;
        if (bus_width > 0.75f * Screen.width - AiMHelpers.ConvertDpToPx(10)) {
            bus_width = 0.75f * Screen.width - AiMHelpers.ConvertDpToPx(10);
            bus_height = bus_width / rel_bus_width;
        }
        m_bus_rect = new Rect(
            0.625f * Screen.width - 0.5f * bus_width, 
            0.5f * Screen.height + 0.5f * AiMHelpers.ConvertDpToPx(100) - 0.5f * bus_height,
            bus_width, bus_height);

        // GUI y grows downward while screen y grows upward, so yMax is the bottom edge and is
        // flipped with Screen.height; the two corners give the bus's height in world units.
        Vector3 tl_point = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_bus_rect.xMin, Screen.height - m_bus_rect.yMax, 0));
        Vector3 br_point = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_bus_rect.xMax, Screen.height - m_bus_rect.yMin, 0));
        Vector3 center = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_bus_rect.center.x, Screen.height - m_bus_rect.center.y, 0));

        // The world height divided by the sprite's unscaled height gives a uniform scale; both bus
        // sprites get the same scale and centre, so whichever one Update shows fills m_bus_rect.
        float bus_scale = (br_point.y - tl_point.y) / m_bus3_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        m_bus3_sprite.transform.localScale = new Vector3(bus_scale, bus_scale, 1);
        m_bus3_sprite.transform.position = new Vector3(center.x, center.y, 0);

        m_bus4_sprite.transform.localScale = new Vector3(bus_scale, bus_scale, 1);
        m_bus4_sprite.transform.position = new Vector3(center.x, center.y, 0);

    }

    /// <summary>
    /// The figure and explosion objects in the scene act as templates for Instantiate and
    /// PlayExplosion, so the originals are hidden; CreateItem activates each copy itself.
    /// </summary>
    void Start() {
        m_blue_boy_sprite.SetActive(false);
        m_red_boy_sprite.SetActive(false);
        m_green_boy_sprite.SetActive(false);
        m_yellow_boy_sprite.SetActive(false);
        m_explosion_sprite.SetActive(false);
    }

    void OnEnable() {
    }

    /// <summary>
    /// Stopping by name matches only because SetCurrentLevel starts DecreaseScore with the string
    /// overload; the next SetCurrentLevel call restarts it.
    /// </summary>
    void OnDisable() {
        StopCoroutine("DecreaseScore");
        m_explosion_sprite.SetActive(false);
    }

    /// <summary>
    /// Each frame runs in a fixed order: touch drag handling, reading the seats into a string, rule
    /// checks, the duplicate check and collection, then placing the figure sprites from their GUI
    /// positions. While the options or leaderboard overlay is shown, every sprite is hidden and the
    /// method returns early, so no input is processed.
    /// </summary>
    void Update () {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) {
            m_bus3_sprite.SetActive(false);
            m_bus4_sprite.SetActive(false);
            for (int i = 0; i < m_items.Count; i++) {
                m_items[i].sprite.SetActive(false);
            }
            m_explosion_sprite.SetActive(false);
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape)) {
            AiMModule005Controller.GetSingleton().ShowStartScreen();
        }

        // Level 1 shows the three-seat bus and all later levels the four-seat one, matching the
        // seat count GenerateItems builds.
        if (m_current_level == 1) {
            m_bus3_sprite.SetActive(true);
            m_bus4_sprite.SetActive(false);
        } else {
            m_bus3_sprite.SetActive(false);
            m_bus4_sprite.SetActive(true);
        }

        for (int i = 0; i < m_items.Count; i++) {
            m_items[i].sprite.SetActive(true);
        }

        // Only the first touch is read. Input stops once the level is finished, so the completing
        // arrangement stays in its seats under the finish window.
        if (Input.touchCount > 0 && !CheckLevelFinish()) {
            Touch touch = Input.touches[0];

            // A new touch cancels any leftover drag and picks the first figure, in list order,
            // whose box contains the touch, with the touch y flipped into GUI space. In level 5
            // the four figures of one colour share a start position, so the earliest in the list
            // is taken. Picking a figure frees its seat and raises its sorting order above the
            // seated figures.
            if (touch.phase == TouchPhase.Began) {
                for (int i = 0; i < m_items.Count; i++) {
                    if (m_items[i].dragging) {
                        m_items[i].dragging = false;
                    }
                    if (Mathf.Abs(touch.position.x - m_items[i].current_position.x) < 0.5f * m_items[i].px_width && 
                        Mathf.Abs(Screen.height - touch.position.y - m_items[i].current_position.y) < 0.5f * m_items[i].px_height) {

                        m_items[i].snapped_target = -1;
                        m_items[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = 3;
                        m_items[i].dragging = true;
                        break;
                    }
                }
            }

            if (touch.phase == TouchPhase.Moved) {
                for (int i = 0; i < m_items.Count; i++) {
                    if (m_items[i].dragging) {
                        m_items[i].current_position = new Vector2(touch.position.x, Screen.height - touch.position.y);
                        break;
                    }
                }
            }

            // On release, seats held by other figures are marked as taken first. The dragged
            // figure's own seat was cleared when the touch began, so it can drop back where it
            // was.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                List<bool> target_occupied = new List<bool>();
                for (int i = 0; i < m_drag_targets.Count; i++) {
                    target_occupied.Add(false);
                }
                for (int i = 0; i < m_items.Count; i++) {
                    if (m_items[i].snapped_target > -1) {
                        target_occupied[m_items[i].snapped_target] = true;
                    }
                }
                for (int i = 0; i < m_items.Count; i++) {
                    if (m_items[i].dragging) {
                        for (int j = 0; j < m_drag_targets.Count; j++) {
                            if (target_occupied[j]) {
                                continue;
                            }
                            // The snap radius is 5.8% of the bus width, about 43 px for a 740 px
                            // bus.
                            if (Vector2.Distance(m_items[i].current_position, m_drag_targets[j]) < 0.058f * m_bus_rect.width) {
                                // Level 2 fixes the red figure to seat 3. Red dropped elsewhere,
                                // or another colour dropped there, plays the failure sound and
                                // leaves the figure unseated, so it returns to its start position
                                // below.
                                if (m_current_level == 2 &&
                                    ((m_items[i].code.Equals("R") && j != 3) ||
                                     (!m_items[i].code.Equals("R") && j == 3))) {
                                    if (AiMCore.GetSingleton().IsSoundEnabled()) {
                                        m_failure_audio.Play();
                                    }
                                    break;
                                }
                                m_items[i].current_position = m_drag_targets[j];
                                m_items[i].snapped_target = j;
                                m_items[i].sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
                            }
                        }
                        // A figure that found no free seat within range goes back to its grid
                        // position.
                        if (m_items[i].snapped_target < 0) {
                            m_items[i].current_position = m_items[i].start_position;
                        }
                        m_items[i].dragging = false;
                        break;
                    }
                }
            }
        }

        // The seats start as spaces, and each seated figure writes the first letter of its code at
        // its seat index. Level 1 checks only its three seats, so a full level 1 result looks like
        // "RGB " with a trailing space; later levels need all four seats filled. Any empty seat
        // clears the string, and the checks below treat an empty string as nothing to evaluate.
        StringBuilder res = new StringBuilder("    ");
        for (int i = 0; i < m_items.Count; i++) {
            if (m_items[i].snapped_target == -1)
                continue;
            res[m_items[i].snapped_target] = m_items[i].code.ToCharArray()[0];
        }
        if (res.ToString().Substring(0, 3).Contains(" ") && m_current_level==1) {
            res = new StringBuilder(string.Empty);
        }
        if (res.ToString().Contains(" ") && m_current_level > 1) {
            res = new StringBuilder(string.Empty);
        }

        bool wrong_combination = false;
        // Level 2 repeats the seat 3 rule on the completed string.
        if (res.Length > 0 && m_current_level==2 && res[3] != 'R') {
            wrong_combination = true;
        }
        // Level 4 requires every red figure to sit next to the blue one. For example, "RBGY"
        // passes, while "RGBY" fails because seat 0 is red and seat 1 is green. Of the 24 orders
        // of four colours, 12 pass, which is the count CheckLevelFinish expects.
        if (res.Length > 0 && m_current_level==4) {
            if (res[0] == 'R' && res[1] != 'B') {
                wrong_combination = true;
            }
            if (res[1] == 'R' && res[0] != 'B' && res[2] != 'B') {
                wrong_combination = true;
            }
            if (res[2] == 'R' && res[1] != 'B' && res[3] != 'B') {
                wrong_combination = true;
            }
            if (res[3] == 'R' && res[2] != 'B') {
                wrong_combination = true;
            }
        }
        // Level 6 starts as wrong and is cleared when the placement satisfies the chosen rule.
        // Each colour appears exactly once in this level, so the loops find the single seat of X
        // and the single seat of Y.
        if (res.Length > 0 && m_current_level==6) {
            // Passes when Y sits at a lower seat index than X; exactly half of the 24 orders, 12,
            // do so.
            if (m_l6_type == Level6Type.X_IS_IN_FRONT_OF_Y) {
                wrong_combination = true;
                for (int i = 0; i < 4; i++) {
                    if (res[i] == m_l6_x_code[0]) {
                        for (int j = 0; j < i; j++) {
                            if (res[j] == m_l6_y_code[0]) {
                                wrong_combination = false;
                            }
                        }
                    }
                }
            }

            // Passes when X sits at seat i and Y at seat i+1, for example X at 1 and Y at 2; six
            // orders qualify.
            if (m_l6_type == Level6Type.X_IS_RIGHT_BEHIND_Y) {
                wrong_combination = true;
                for (int i = 0; i < 3; i++) {
                    if ((res[i] == m_l6_x_code[0]) && (res[i+1] == m_l6_y_code[0])) {
                        wrong_combination = false;
                    }
                }
            }

            // Passes when the two seat indices differ by less than 3. Only X and Y at opposite
            // ends (seats 0 and 3) fail, which leaves 20 orders.
            if (m_l6_type == Level6Type.X_MAX_2_FROM_Y) {
                wrong_combination = true;
                for (int i = 0; i < 4; i++) {
                    if (res[i] == m_l6_x_code[0]) {
                        for (int j = 0; j < 4; j++) {
                            if (res[j] == m_l6_y_code[0] && Mathf.Abs(i-j) < 3) {
                                wrong_combination = false;
                            }
                        }
                    }
                }
            }

            // Passes when the seat indices differ by more than 1, that is, when X and Y are not
            // adjacent; 12 orders qualify.
            if (m_l6_type == Level6Type.X_NOT_NEXT_TO_Y) {
                wrong_combination = true;
                for (int i = 0; i < 4; i++) {
                    if (res[i] == m_l6_x_code[0]) {
                        for (int j = 0; j < 4; j++) {
                             if (res[j] == m_l6_y_code[0] && Mathf.Abs(i-j) > 1) {
                                wrong_combination = false;
                            }
                        }
                    }
                }
            }
        }

        // A rejected full arrangement explodes over the bus centre. All figures are then rebuilt
        // at their start positions, which empties the seats for the next try.
        if (wrong_combination && res.Length > 0 && !CheckLevelFinish()) {
            res = new StringBuilder(string.Empty);
            StartCoroutine(PlayExplosion(m_bus_rect.center, m_explosion_sprite));
            if (AiMCore.GetSingleton().IsSoundEnabled()) {
                m_failure_audio.Play();
            }
            GenerateItems();
        }

        // A full, valid arrangement is compared with those already found. A repeat explodes over
        // its earlier slot and is discarded. A new one is added and explodes at its new slot. Then
        // either the figures are reset for the next search or, when it completes the level, the
        // fanfare plays and the figures stay seated.
        if (res.Length > 0 && !CheckLevelFinish()) {
            int old_i = -1;
            for (int i = 0; i < m_collected_combinations.Count; i++) {
                if (m_collected_combinations[i].Equals(res.ToString())) {
                    old_i = i;
                }
            }

            if (old_i > -1) {
                Rect pos = GetCollectedCombinationRect(old_i);
                StartCoroutine(PlayExplosion(pos.center, m_explosion_sprite));
                if (AiMCore.GetSingleton().IsSoundEnabled()) {
                    m_failure_audio.Play();
                }
                GenerateItems();
            } else {
                Rect pos = GetCollectedCombinationRect(m_collected_combinations.Count);
                StartCoroutine(PlayExplosion(pos.center, m_explosion_sprite));
                m_collected_combinations.Add(res.ToString());

                if (!CheckLevelFinish()) {
                    if (AiMCore.GetSingleton().IsSoundEnabled()) {
                        m_success_audio.Play();
                    }
                    GenerateItems();
                } else {
                    if (AiMCore.GetSingleton().IsSoundEnabled()) {
                        m_fanfare_audio.Play();
                    }
                }
            }
        }

        // The world x of a point m_item_width pixels right of the screen centre is used as the
        // figure's world width; this holds when the screen centre maps to world x 0. Dividing by
        // the template sprite's width gives one scale for all figures.
        Vector3 px_item_size = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + m_item_width, 0, 0));
        float item_scale = px_item_size.x / m_blue_boy_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        for (int i = 0; i < m_items.Count; i++) {
            m_items[i].sprite.transform.localScale = new Vector3(item_scale, item_scale, 1);

            Vector3 world_point = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(
                new Vector3(m_items[i].current_position.x, Screen.height - m_items[i].current_position.y, 0));
            m_items[i].sprite.transform.position = world_point;
        }
    }

    /// <summary>
    /// Draws the header (level number, remaining seconds and the level text), the options and back
    /// buttons, and the found combinations as rows of coloured squares. Nothing is drawn while an
    /// overlay screen is visible.
    /// </summary>
    void OnGUI() {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;

        float px_margin = AiMHelpers.ConvertDpToPx(10);

        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(24);
        AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;

        Rect score_lbl_rect = new Rect(0, px_margin, Screen.width, AiMHelpers.ConvertDpToPx(28));
        string score_text = "Level " + m_current_level.ToString();
        score_text += " - " + AiMTranslator.Translate("Time: ") + m_current_score.ToString() + "\n";
        GUI.Label(score_lbl_rect, score_text, AiMCore.GetSingleton().m_basic_text_style);

        string desc_text = PrepareCurrentLevelDescText();

        score_lbl_rect = new Rect(0, px_margin + AiMHelpers.ConvertDpToPx(24), 
            Screen.width, AiMHelpers.ConvertDpToPx(20));
        AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(16);
        GUI.Label(score_lbl_rect, desc_text, AiMCore.GetSingleton().m_basic_text_style);

        float size = AiMHelpers.ConvertDpToPx(50);
        Rect btn_rect = new Rect(Screen.width - 0.5f * px_margin - size, 0.5f * px_margin, size, size);
        if (GUI.Button(btn_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        btn_rect = new Rect(0.5f * px_margin, 0.5f * px_margin, size, size);
        if (GUI.Button(btn_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
            AiMModule005Controller.GetSingleton().ShowStartScreen();
        }

        // Each character of a stored string becomes a square icon in its slot. Characters other
        // than R, G, B and Y, such as level 1's trailing space, leave a gap.
        for (int i = 0; i < m_collected_combinations.Count; i++) {
            Rect target_rect = GetCollectedCombinationRect(i);
            for (int j = 0; j < m_collected_combinations[i].Length; j++) {
                Rect item_rect = new Rect(target_rect.x + j * target_rect.height, target_rect.y, target_rect.height, target_rect.height);
                Texture2D img = null;
                if (m_collected_combinations[i][j].Equals('R')) {
                    img = m_icon_square_red;
                }
                if (m_collected_combinations[i][j].Equals('G')) {
                    img = m_icon_square_green;
                }
                if (m_collected_combinations[i][j].Equals('B')) {
                    img = m_icon_square_blue;
                }
                if (m_collected_combinations[i][j].Equals('Y')) {
                    img = m_icon_square_yellow;
                }
                if (img != null) {
                    GUI.DrawTexture(item_rect, img, ScaleMode.ScaleToFit);
                }
            }
        }

        // Finishing stops the countdown, so the remaining seconds are frozen as the score that
        // HandleFinishWindow shows and saves; the rect the window returns is stored back every
        // frame.
        if (CheckLevelFinish()) {
            StopCoroutine("DecreaseScore");
            m_finish_window_rect = GUI.ModalWindow(0, m_finish_window_rect, HandleFinishWindow, string.Empty);
        }
    }

    /// <summary>
    /// Returns the translated instruction for the current level, or an empty string for level
    /// numbers outside 1 to 6. For level 6 it fills the chosen rule's format string with the
    /// translated names of X and Y.
    /// </summary>
    private string PrepareCurrentLevelDescText() {
        string desc_text = string.Empty;
        if (m_current_level == 1) {
            desc_text = AiMTranslator.Translate("STRM005_LEVEL1");
        }
        else if (m_current_level == 2) {
            desc_text = AiMTranslator.Translate("STRM005_LEVEL2");
        }
        else if (m_current_level == 3) {
            desc_text = AiMTranslator.Translate("STRM005_LEVEL3");
        }
        else if (m_current_level == 4) {
            desc_text = AiMTranslator.Translate("STRM005_LEVEL4");
        }
        else if (m_current_level == 5) {
            desc_text = AiMTranslator.Translate("STRM005_LEVEL5");
        }
        else if (m_current_level == 6) {
            string x_before = string.Empty;
            if (m_l6_x_code == "R") { x_before = AiMTranslator.Translate("red"); }
            else if (m_l6_x_code == "G") { x_before = AiMTranslator.Translate("green"); }
            else if (m_l6_x_code == "B") { x_before = AiMTranslator.Translate("blue"); }
            else if (m_l6_x_code == "Y") { x_before = AiMTranslator.Translate("yellow"); }
            string x_after = string.Empty;
            if (m_l6_y_code == "R") { x_after = AiMTranslator.Translate("red"); }
            else if (m_l6_y_code == "G") { x_after = AiMTranslator.Translate("green"); }
            else if (m_l6_y_code == "B") { x_after = AiMTranslator.Translate("blue"); }
            else if (m_l6_y_code == "Y") { x_after = AiMTranslator.Translate("yellow"); }

            // For the "sk" language the ending of the Y colour word is changed to suit the rule's
            // phrasing. For the front and behind rules "m" is appended; for the other two the last
            // letter is replaced by "ého", which needs a non-empty translation.
            if (AiMCore.GetSingleton().GetCurrentLanguage() == "sk") {
                if (m_l6_type == Level6Type.X_IS_IN_FRONT_OF_Y || m_l6_type == Level6Type.X_IS_RIGHT_BEHIND_Y) {
                    x_after = x_after + "m";
                }
                if (m_l6_type == Level6Type.X_MAX_2_FROM_Y || m_l6_type == Level6Type.X_NOT_NEXT_TO_Y) {
                    x_after = x_after.Substring(0, x_after.Length-1) + "ého";
                }
            }

            if (m_l6_type == Level6Type.X_IS_IN_FRONT_OF_Y) {
                desc_text = string.Format(AiMTranslator.Translate("STRM005_LEVEL6_OPTION1"), x_before, x_after);
            }
            if (m_l6_type == Level6Type.X_IS_RIGHT_BEHIND_Y) {
                desc_text = string.Format(AiMTranslator.Translate("STRM005_LEVEL6_OPTION2"), x_before, x_after);
            }
            if (m_l6_type == Level6Type.X_MAX_2_FROM_Y) {
                desc_text = string.Format(AiMTranslator.Translate("STRM005_LEVEL6_OPTION3"), x_before, x_after);
            }
            if (m_l6_type == Level6Type.X_NOT_NEXT_TO_Y) {
                desc_text = string.Format(AiMTranslator.Translate("STRM005_LEVEL6_OPTION4"), x_before, x_after);
            }
        }
        return desc_text;
    }

    /// <summary>
    /// Starts or restarts a level. It clears the found combinations, restarts the countdown with a
    /// per-level time budget (100 seconds for level numbers outside 1 to 6), draws the level 6
    /// rule, counts the attempt and lays out fresh figures. The countdown starts before the budget
    /// is set, but its first decrement waits one second, so it always sees the new value.
    /// </summary>
    public void SetCurrentLevel(int level_id) {
        m_current_level = level_id;
        m_collected_combinations.Clear();

        StopCoroutine("DecreaseScore");
        StartCoroutine("DecreaseScore");
        m_current_score = 100;
        if (m_current_level == 1) {
            m_current_score = 50;
        } else if (m_current_level == 2) {
            m_current_score = 60;
        } else if (m_current_level == 3) {
            m_current_score = 260;
        } else if (m_current_level == 4) {
            m_current_score = 130;
        } else if (m_current_level == 5) {
            m_current_score = 140;
        } else if (m_current_level == 6) {
            m_current_score = 220;
        }

        if (m_current_level == 6) {
            // Y is redrawn until it differs from X; Random.Range with integer bounds excludes 4,
            // so the indices run from 0 to 3.
            string codes = "RGBY";
            m_l6_x_code = codes[UnityEngine.Random.Range(0, 4)].ToString();
            m_l6_y_code = codes[UnityEngine.Random.Range(0, 4)].ToString();
            while (m_l6_x_code == m_l6_y_code) {
                m_l6_y_code = codes[UnityEngine.Random.Range(0, 4)].ToString();
            }
            int type_rnd = UnityEngine.Random.Range(0, 4);
            if (type_rnd == 0) {
                m_l6_type = Level6Type.X_IS_IN_FRONT_OF_Y;
            } else if (type_rnd == 1) {
                m_l6_type = Level6Type.X_IS_RIGHT_BEHIND_Y;
            } else if (type_rnd == 2) {
                m_l6_type = Level6Type.X_MAX_2_FROM_Y;
            } else {
                m_l6_type = Level6Type.X_NOT_NEXT_TO_Y;
            }
        }

		// Plays are counted under score key 100 + level, apart from the best time that
		// HandleFinishWindow stores under the plain level number.
		int cnt_played = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 100 + level_id);
        AiMCore.GetSingleton().GetUserData().SetScore(AiMModule005Controller.GetSingleton().GetModuleId(), 100 + level_id, cnt_played + 1);

        // GenerateItems must run after the level is assigned, since the seat count and the figure
        // set depend on it.
        GenerateItems();
    }

    /// <summary>
    /// Returns true once the level's required number of distinct combinations is found or the
    /// countdown reaches zero. Each count equals the number of valid arrangements: 3! = 6 for level
    /// 1, 6 for level 2 with red fixed in seat 3, 24 orders of four colours for level 3, 12 for
    /// level 4, and 2^4 = 16 red/blue patterns for level 5. For level 6 the count depends on the
    /// rule.
    /// </summary>
    private bool CheckLevelFinish() {
        if ((m_current_level == 1 && m_collected_combinations.Count == 6) || 
            (m_current_level == 2 && m_collected_combinations.Count == 6) || 
            (m_current_level == 3 && m_collected_combinations.Count == 24) ||
            (m_current_level == 4 && m_collected_combinations.Count == 12) ||
            (m_current_level == 5 && m_collected_combinations.Count == 16) ||
            (m_current_score < 1)) {
            return true;
        } else if (m_current_level == 6) {
            if (m_l6_type == Level6Type.X_IS_IN_FRONT_OF_Y && m_collected_combinations.Count == 12) {
                return true;
            }
            if (m_l6_type == Level6Type.X_IS_RIGHT_BEHIND_Y && m_collected_combinations.Count == 6) {
                return true;
            }
            if (m_l6_type == Level6Type.X_MAX_2_FROM_Y && m_collected_combinations.Count == 20) {
                return true;
            }
            if (m_l6_type == Level6Type.X_NOT_NEXT_TO_Y && m_collected_combinations.Count == 12) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Destroys the previous figure copies and rebuilds the seats and figures, which also clears
    /// every seat. Seat positions are fractions of m_bus_rect. Levels above 1 add a seat on the
    /// left as index 0, so the rightmost seat is index 2 in level 1 and index 3 otherwise. Level 5
    /// gets four red and four blue figures, so any seat can take either colour.
    /// </summary>
    private void GenerateItems() {
        for (int i = 0; i < m_items.Count; i++) {
            Destroy(m_items[i].sprite);
        }
        m_items.Clear();
        m_drag_targets.Clear();

        if (m_current_level > 1) {
            m_drag_targets.Add(new Vector2(m_bus_rect.x + 0.234f * m_bus_rect.width, m_bus_rect.y + 0.391f * m_bus_rect.height));
        }
        m_drag_targets.Add(new Vector2(m_bus_rect.x + 0.391f * m_bus_rect.width, m_bus_rect.y + 0.398f * m_bus_rect.height));
        m_drag_targets.Add(new Vector2(m_bus_rect.x + 0.548f * m_bus_rect.width, m_bus_rect.y + 0.398f * m_bus_rect.height));
        m_drag_targets.Add(new Vector2(m_bus_rect.x + 0.702f * m_bus_rect.width, m_bus_rect.y + 0.391f * m_bus_rect.height));

        if (m_current_level == 1) {
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("G"));
            m_items.Add(CreateItem("B"));
        } else if (m_current_level == 5) {
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("B"));
            m_items.Add(CreateItem("B"));
            m_items.Add(CreateItem("B"));
            m_items.Add(CreateItem("B"));
        } else {
            m_items.Add(CreateItem("R"));
            m_items.Add(CreateItem("G"));
            m_items.Add(CreateItem("B"));
            m_items.Add(CreateItem("Y"));
        }
    }

    /// <summary>
    /// Clones the template sprite for the colour and places it in a 2x2 grid centred in the left
    /// 30% of the screen, below the 100 dp header: R top-left, G top-right, B bottom-left, Y
    /// bottom-right. For example, on a 1000 px wide screen m_item_width is 122 and the side margin
    /// is 0.5 × (300 − 244) = 28, so red's centre x is 89 and green's is 211. A code other than R,
    /// G, B or Y leaves sprite null, and the SetActive call below then throws.
    /// </summary>
    private DragableItem CreateItem(string color_code) {
        DragableItem ret_item = new DragableItem();

        float item_margin_x = 0.5f * (0.3f * Screen.width - 2 * m_item_width);
        float item_width = m_item_width;
        float item_height = (item_width * m_blue_boy_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y) / m_blue_boy_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float item_margin_y = 0.5f * (Screen.height - AiMHelpers.ConvertDpToPx(100) - 2 * item_height);

        if (color_code.Equals("R")) {
            ret_item.start_position = ret_item.current_position = new Vector2(item_margin_x + 0.5f * m_item_width, AiMHelpers.ConvertDpToPx(100) + item_margin_y + 0.5f * item_height);
            ret_item.sprite = GameObject.Instantiate(m_red_boy_sprite);
        } else if (color_code.Equals("G")) {
            ret_item.start_position = ret_item.current_position = new Vector2(item_margin_x + 1.5f * m_item_width, AiMHelpers.ConvertDpToPx(100) + item_margin_y + 0.5f * item_height);
            ret_item.sprite = GameObject.Instantiate(m_green_boy_sprite);
        } else if (color_code.Equals("B")) {
            ret_item.start_position = ret_item.current_position = new Vector2(item_margin_x + 0.5f * m_item_width, AiMHelpers.ConvertDpToPx(100) + item_margin_y + 1.5f * item_height);
            ret_item.sprite = GameObject.Instantiate(m_blue_boy_sprite);
        } else if (color_code.Equals("Y")) {
            ret_item.start_position = ret_item.current_position = new Vector2(item_margin_x + 1.5f * m_item_width, AiMHelpers.ConvertDpToPx(100) + item_margin_y + 1.5f * item_height);
            ret_item.sprite = GameObject.Instantiate(m_yellow_boy_sprite);
        }

        ret_item.code = color_code;
        ret_item.snapped_target = -1;
        ret_item.dragging = false;
        ret_item.sprite.SetActive(true);
        ret_item.sprite.transform.parent = this.transform;
        ret_item.px_width = m_item_width;
        // The hit box height follows the sprite's aspect ratio at m_item_width.
        ret_item.px_height = (int)item_height;

        return ret_item;
    }

    /// <summary>
    /// Gives the slot for the i-th found combination: four squares wide, in rows of n slots just
    /// above the 100 dp header line. Indices 12 and up go to a second row above the first, which
    /// level 3's 24 combinations need. The square size is each slot's share of the width, capped at
    /// 22 dp. For example, at 1000 px wide and 1 px per dp, with n = 12 and 6 px margins, size is
    /// min((1000 − 78) / 12 / 4, 22) = 19.2, so slot 2 starts at x = 171.6, y = 74.8.
    /// </summary>
    private Rect GetCollectedCombinationRect(int i) {
        float margin = AiMHelpers.ConvertDpToPx(6);
        int n = 12;
        if (m_current_level == 1 || m_current_level == 2) {
            margin = AiMHelpers.ConvertDpToPx(12);
            n = 6;
        }
        float size = Mathf.Min((Screen.width - (n + 1) * margin) / n / 4, AiMHelpers.ConvertDpToPx(22));
        if (i < 12)
            return new Rect(margin * (i + 1) + 4 * size * i, AiMHelpers.ConvertDpToPx(100) - margin - size, 4 * size, size);
        return new Rect(margin * (i - 12 + 1) + 4 * size * (i - 12), AiMHelpers.ConvertDpToPx(100) - 2 * margin - 2 * size, 4 * size, size);
    }

    /// <summary>
    /// Moves the shared explosion sprite to a GUI-pixel position and scales it to 80 dp wide, using
    /// the same screen-centre conversion as the figures. It shows the sprite for 1.5 seconds and
    /// then hides it. Every call moves m_explosion_sprite, so a new explosion relocates one that is
    /// still showing.
    /// </summary>
    private System.Collections.IEnumerator PlayExplosion(Vector2 pos, GameObject explosion_object) {
        Vector3 explosion_world = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(pos.x, Screen.height - pos.y, 0));
        m_explosion_sprite.transform.position = explosion_world;
        float explosion_size = AiMHelpers.ConvertDpToPx(80);
        Vector3 explosion_width_world = this.gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + explosion_size, 0, 0));
        float explosion_scale = explosion_width_world.x / m_explosion_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        m_explosion_sprite.transform.localScale = new Vector3(explosion_scale, explosion_scale, 1);
        m_explosion_sprite.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        m_explosion_sprite.SetActive(false);
    }

    /// <summary>
    /// Counts down once per second for as long as it runs. It pauses while the options screen is
    /// shown and stops at zero, which makes CheckLevelFinish report the level as finished.
    /// </summary>
    private System.Collections.IEnumerator DecreaseScore() {
        while (true) {
            yield return new WaitForSeconds(1.0f);
            if (m_current_score > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible()) {
                m_current_score--;
            }
        }
    }

    /// <summary>
    /// Draws the finish dialog. With time left it shows congratulations, and the button stores the
    /// remaining seconds as the level's best score if they are higher. It then moves to the next
    /// level or, after level 6, to the end screen. With no time left, the button restarts the same
    /// level.
    /// </summary>
    private void HandleFinishWindow(int windowID) {
        string info_text = string.Empty;
        string action_text = string.Empty;

        if (m_current_score > 0) {
            info_text = AiMTranslator.Translate("CONGRATULATIONS") + "\n";
            info_text += AiMTranslator.Translate("You finished Level ") + m_current_level.ToString() + ".\n";
            info_text += string.Format(AiMTranslator.Translate("You found all {0} combinations."), m_collected_combinations.Count) + "\n";
            action_text = AiMTranslator.Translate("Continue");
        } else {
            info_text = string.Format(AiMTranslator.Translate("You failed to finish \nLevel {0} in time."), m_current_level) + "\n";
            action_text = AiMTranslator.Translate("Again");
        }

        AiMCore.GetSingleton().m_item_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(30);
        // The text style is shared through AiMCore, so its alignment is saved before this label
        // and restored after it.
        TextAnchor prev_alignment = AiMCore.GetSingleton().m_item_text_style.alignment;
        AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.MiddleCenter;
        Rect desc_lbl_rect = new Rect(0, 0, m_finish_window_rect.width, m_finish_window_rect.height);
        GUI.Label(desc_lbl_rect, info_text, AiMCore.GetSingleton().m_item_text_style);
        AiMCore.GetSingleton().m_item_text_style.alignment = prev_alignment;

        Rect close_btn_rect = new Rect(0, desc_lbl_rect.height - AiMHelpers.ConvertDpToPx(55), 
            0.6f*desc_lbl_rect.width, AiMHelpers.ConvertDpToPx(50));
        // Centres the button horizontally, keeping it 55 dp above the bottom of the window.
        close_btn_rect.center = new Vector2(desc_lbl_rect.center.x, close_btn_rect.center.y);
        if (GUI.Button(close_btn_rect, action_text, AiMCore.GetSingleton().m_basic_button_style)) {
            if (m_current_score > 0) {
                if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule005Controller.GetSingleton().GetModuleId(), m_current_level) < m_current_score) {
					AiMCore.GetSingleton().GetUserData().SetScore(AiMModule005Controller.GetSingleton().GetModuleId(), m_current_level, m_current_score);
                }
                if (m_current_level >= 6) {
                    AiMModule005Controller.GetSingleton().ShowEndScreen();
                }
                else {
                    SetCurrentLevel(m_current_level + 1);
                }
            } else {
                SetCurrentLevel(m_current_level);
            }
        }
    }

}
