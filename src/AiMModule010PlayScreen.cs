using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;



/** @brief Contains the gameplay logic for module 10 in which players select and drag grannies towards
 * finish line, depending on the faces of the dice thrown.
 */
public class AiMModule010PlayScreen : MonoBehaviour
{
    //@cond doxygen_suppress


    private class Granny // Contains data of a single granny. Used for initial and runtime purposes.
    {
        public int id; //!< The id of this granny.

        public GameObject sprite; //!< Sprite of this granny.
        public float start_position;
    }

    // Below are all public member variables.
    public GUIStyle text_style;

    /// Images (textures) which are used for Options, Back and Tutorial.
    public Texture2D m_image_options, m_image_back, help_image;

    /// The background board sprite.
    public GameObject m_track_sprite;

    public GameObject athleticstrack_6_bg, athleticstrack_12_bg, athleticstrack_18_bg, green_simulator_rectangle;

    // The granny sprite, sound and all the canvases used in this scene.
    public GameObject granny_head, fanfare_sound, handle_finish_canvas, help_canvas, granny_canvas;

    private List<Granny> grannies = new List<Granny>(); //!< This constitutes of all grannies contained at the simulation.
    private List<GameObject> green_simulator_rectangles = new List<GameObject>();
    private int current_score; //!< Current score of the user.
    private int current_level; //!< Current level the user is playing in.
    public GameObject granny; //!< Granny sprite which can be dragged by the user.
    private float finish_line;
    private int simulate_level = -1; // The level the user has selected to be run by the simulation. -1 if not run by simulation.
    private int selected_granny; //!< The granny the user has selected.
    public GameObject dice; //!< Dice sprite which player can throw.
    private List<GameObject> dices = new List<GameObject>(); //!< The dices displayed to the user, depending on the level.

    public Texture2D throw_image, auto_throw_image; //!< Textures fo the animated buttons which initiate dice throw. (Auto and manual)

    private bool auto_throw = true; //!< Boolean value to represent the state of dice throw (auto or manual).

    private Touch start_touch;
    private bool running_simulation = false;
    private Coroutine run_routine; //!< The running Run, stopped before another starts or the level changes.

    /// @endcond


    /** @brief Activate the correct athletics track sprite corresponding to level id.
     */
    private void ActivateAthleticsTrack(int level_id)
    {
        athleticstrack_6_bg.SetActive(false);
        athleticstrack_12_bg.SetActive(false);
        athleticstrack_18_bg.SetActive(false);
        GameObject[] track_list = new GameObject[] { athleticstrack_6_bg, athleticstrack_12_bg, athleticstrack_18_bg };
        for (int i = 1; i <= 3; i++)
        {
            if (level_id == i) track_list[i - 1].SetActive(true);
        }
    }

    /** @brief Populates the grannies and dice lists with created grannies and dices. 
     */
    private void CreateGrannies()
    {
        ClearLevel();

        // resize dice to proper size
        ScaleObject(dice.transform.GetChild(0).gameObject, 0.1f * Screen.height, 0.1f * Screen.height);
        dice.transform.GetChild(0).gameObject.transform.localScale = new Vector3(1, 1, 1);
        Vector3 dice_position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.95f * Screen.width, 0.65f * Screen.height, 0));
        float dice_width = dice.transform.GetChild(0).gameObject.transform.localScale.x * 1.5f;
        // Level 4 is the simulator, which uses up to three dice; levels 1..3 use that many dice.
        int j = current_level == 4 ? 3 : current_level;
        for (int k = 0; k < j; k++)
        {
            GameObject dice_instance = (GameObject)GameObject.Instantiate(dice);
            dice_instance.transform.parent = transform;
            dice_instance.transform.localPosition = new Vector3(dice_position.x, dice_position.y - (k * dice_width), 0);
            dice_instance.transform.localScale = dice.transform.GetChild(0).gameObject.transform.localScale;
            dice_instance.SetActive(true);
            dices.Add(dice_instance);
        }

        float granny_backup_width = granny.GetComponent<SpriteRenderer>().sprite.bounds.size.x / granny.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        float granny_backup_height = Screen.height;
        float granny_backup_height_comperation = granny_backup_width * granny_backup_height;

        // Reset some variables of granny to default initial values. These variables have been altered during the last run.
        granny.GetComponent<AiMModule010GrannyController>().finish = false;

        // One step is a twentieth of the span between 90% and 20% of screen height, which is the
        // distance a runner covers in twenty hits.
        granny.GetComponent<AiMModule010GrannyController>().one_step = Vector2.Distance(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.9f * Screen.height, 0)), GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.2f * Screen.height, 0))) / 20;

        granny.GetComponent<AiMModule010GrannyController>().granny_canvas = granny_canvas;
        granny.GetComponent<AiMModule010GrannyController>().finish_line = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.13f * Screen.height, 0)).y;

        granny.GetComponent<AiMModule010GrannyController>().clickable = true;
        // If the sprite stretched to full screen height would be narrower than the screen, it is
        // fitted to the screen width instead, and the height is adjusted to keep the aspect ratio.
        if (granny_backup_height_comperation < Screen.width)
        {
            granny_backup_height_comperation = Screen.width;
            granny_backup_height = granny_backup_height_comperation / granny_backup_width;
        }

        // level variables
        Rect athletics_track_size = new Rect(0, 0, 0, 0); //!< Size of the board.
        Vector2 start_pos = new Vector3(0, 0, 0); //!< Start position of grannies.
        float spacing = 0; //!< Space between the grannies.
        float width = 0;

        // simulate_level is checked too, because in simulator mode current_level is 4 and would
        // match none of these layouts.
        if (current_level == 1 || simulate_level == 1)
        {
            athletics_track_size = new Rect(0, 0, Screen.width * 0.13f, Screen.height * 0.2f);
            start_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.18f * Screen.width, 0.85f * Screen.height, 0));
            spacing = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 0.37f, 0, 0)).x;
            width = Vector2.Distance(new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.1f * Screen.width, 0, 0)).x, 0), new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.9f * Screen.width, 0, 0)).x, 0)) / 6f;
        }
        if (current_level == 2 || simulate_level == 2)
        {
            athletics_track_size = new Rect(0, 0, Screen.width * 0.06f, Screen.height * 0.1f);
            start_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.135f * Screen.width, 0.8f * Screen.height, 0));
            spacing = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 0.433f, 0, 0)).x;
            width = Vector2.Distance(new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.1f * Screen.width, 0, 0)).x, 0), new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.9f * Screen.width, 0, 0)).x, 0)) / 12f;
        }
        if (current_level == 3 || simulate_level == 3)
        {
            athletics_track_size = new Rect(0, 0, Screen.width * 0.03f, Screen.height * 0.07f);
            start_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.123f * Screen.width, 0.85f * Screen.height, 0));
            spacing = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 0.4555f, 0, 0)).x;
            width = Vector2.Distance(new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.1f * Screen.width, 0, 0)).x, 0), new Vector2(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.9f * Screen.width, 0, 0)).x, 0)) / 18f;
        }

        // Scale is taken from the world x of a screen point offset from the centre by the track
        // size, so a bigger level has a smaller runner sprite.
        Vector3 granny_bounds = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + athletics_track_size.width, 0.5f * Screen.height + athletics_track_size.height, 0));
        float granny_scale = granny_bounds.x / granny.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        granny.transform.localScale = new Vector3(granny_scale, granny_scale, 1);

        granny_bounds = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + athletics_track_size.width, 0.5f * Screen.height + athletics_track_size.height, 0));
        granny_scale = granny_bounds.x / granny_head.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        granny_head.transform.localScale = new Vector3(granny_scale, granny_scale, 1);

        int grannies_count;
        if (simulate_level != -1)
        {
            grannies_count = simulate_level * 6;
            // Unused dice are hidden, e.g. simulation level 1 keeps only dice[0] of the three made
            // for level 4. This assumes three dice exist, which holds when current_level is 4.
            for (int i = simulate_level; i < 3; i++) dices[i].SetActive(false);
        }
        else
        {
            grannies_count = current_level * 6;
        }

        // Runner ids start at 1, while list indices start at 0; the dice sum minus one maps onto
        // the index.
        for (int i = 0; i < grannies_count; i++)
        {
            Granny granny = new Granny();

            if (simulate_level != -1)
            {
                granny.sprite = (GameObject)GameObject.Instantiate(granny_head);
            }
            else
            {
                granny.sprite = (GameObject)GameObject.Instantiate(this.granny);
            }

            granny.id = i + 1;

            GameObject simulator_rect = (GameObject)GameObject.Instantiate(green_simulator_rectangle);
            // Runners are laid out from start_pos in steps of spacing along x, all on one starting
            // row.
            Vector3 pos = new Vector3(start_pos.x - (i * spacing), start_pos.y, 0);
            simulator_rect.transform.position = pos;
            // The bar starts with zero height and gets taller only through hits in RunSimulation.
            simulator_rect.transform.localScale = new Vector3(width, 0, 0);
            simulator_rect.transform.parent = transform;
            simulator_rect.SetActive(true);

            granny.sprite.transform.position = pos;
            granny.sprite.transform.parent = transform;
            granny.sprite.SetActive(true);

            granny.start_position = start_pos.y;
            green_simulator_rectangles.Add(simulator_rect);
            grannies.Add(granny);
        }
    }

    /** @brief Destroys all grannies and dices to clear the level and prepare it for the next level.
     */
    private void ClearLevel()
    {
        // green_simulator_rectangles and grannies are filled together, one entry each, so one
        // index covers both lists.
        for (int i = 0; i < grannies.Count; i++)
        {
            Destroy(grannies[i].sprite);
            Destroy(green_simulator_rectangles[i]);
        }
        for (int i = 0; i < dices.Count; i++) Destroy(dices[i]);

        green_simulator_rectangles.Clear();
        grannies.Clear();
        dices.Clear();
    }

    /** @brief Scale a given OBJECT to a proper CUSTOM size.
     */
    private void ScaleObject(GameObject go, float go_width_custom, float go_height_custom)
    {
        Rect go_backup_size = new Rect(0, 0, go_width_custom, go_height_custom);

        Vector3 go_bounds = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + go_backup_size.width, 0.5f * Screen.height + go_backup_size.height, 0));

        float go_scale_width = go_bounds.x / go.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float go_scale_height = go_bounds.y / go.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        go.transform.localScale = new Vector3(go_scale_width, go_scale_height, 1);
    }

    /** @brief Handles the next windows and score sharing, if the level is finished. 
     */
    private void HandleFinishWindow()
    {
        // deactivate grannies etc.
        for (int i = 0; i < grannies.Count; i++)
        {
            grannies[i].sprite.SetActive(false);
            green_simulator_rectangles[i].SetActive(false);
        }

        // update text & buttons
        handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
        handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");

        // Continue is allowed only with a score above 10; IsLevelFinished can also enable it when
        // the chosen runner wins.
        if (current_score > 10) { handle_finish_canvas.transform.FindChild("background").FindChild("Continue").GetComponent<Button>().interactable = true; }
        else { handle_finish_canvas.transform.FindChild("background").FindChild("Continue").GetComponent<Button>().interactable = false; }

        handle_finish_canvas.SetActive(true); // activate it
    }

    /** @brief Handles what happens when "CONTINUE" button is pressed at FINISH screen.
     */
    public void FinishButtonContinue()
    {
        // if local score is larger than registered one within user context, register it
        if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule010Controller.GetSingleton().GetModuleId(), current_level) < current_score) AiMCore.GetSingleton().GetUserData().SetScore(AiMModule010Controller.GetSingleton().GetModuleId(), current_level, current_score);

        // deselect selected granny, if any.
        if (simulate_level == -1) // if not run by simulation
        {
            for (int i = 0; i < grannies.Count; i++)
            {
                grannies[i].sprite.GetComponent<Animator>().SetBool("selected", false);
            }
        }
        selected_granny = -1;
        handle_finish_canvas.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false; // make it !interactable
        current_score = 0;
        handle_finish_canvas.SetActive(false); // deactivate FINISH window

        // Level 3 is the last played level, so continuing from it returns to the start screen.
        if (current_level == 3) { AiMModule010Controller.GetSingleton().ShowStartScreen(); }
        else SetCurrentLevel(current_level + 1);
    }

    /** @brief Handles what happens when "Again" button is pressed at FINISH screen.
     */
    public void FinishButtonAgain()
    {
        // deselect selected granny, if any.
        if (simulate_level == -1) // if not run by simulation
        {
            for (int i = 0; i < grannies.Count; i++)
            {
                grannies[i].sprite.GetComponent<Animator>().SetBool("selected", false);
            }
        }
        selected_granny = -1;
        current_score = 0;
        handle_finish_canvas.SetActive(false); // deactivate FINISH window
        SetCurrentLevel(current_level);
    }

    /** @brief Determines whether the level is finished or not.
    */
    private bool IsLevelFinished()
    {
        for (int i = 0; i < grannies.Count; i++)
        {
            if (grannies[i].sprite.GetComponent<AiMModule010GrannyController>().finish)
            {
                // Runner index i is shown to the player as number i + 1.
                if (selected_granny == i) handle_finish_canvas.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true; // make "continue" button interactable
                handle_finish_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("granny_winner"), i + 1) + "\n";
                return true;
            }
        }
        return false;
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        // The flag is reset because a coroutine stops when this object is disabled, and the flag
        // would otherwise stay true and block new simulations.
        running_simulation = false;
    }

    private void OnGUI()
    {
        if (help_canvas.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
        {
            return;
        }

        float base_padding = AiMHelpers.ConvertDpToPx(10);
        float base_dim = AiMHelpers.ConvertDpToPx(50);

        // update it
        Rect image_rect = new Rect(Screen.width - 0.5f * base_padding - base_dim, 0.5f * base_padding, base_dim, base_dim);

        if (GUI.Button(image_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }

        // TUTORIAL BUTTON
        Rect tutorialRect = new Rect(0.5f * base_padding, 1f * base_padding + base_dim, base_dim, base_dim);
        if (GUI.Button(tutorialRect, help_image, AiMCore.GetSingleton().m_empty_button_style))
        {
            help_canvas.transform.FindChild("background").gameObject.SetActive(true);
        }

        Rect rect_back = new Rect(0.5f * base_padding, 0.5f * base_padding, base_dim, base_dim);
        if (GUI.Button(rect_back, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            selected_granny = -1;
            help_canvas.transform.FindChild("Counter").FindChild("Number").GetComponent<Text>().text = "0";

            AiMModule010Controller.GetSingleton().ShowStartScreen();
        }

        // Level 4 is the simulator, so it has no throw button.
        if (current_level != 4) // if not in simulator mode
        {
            Rect dice_button = new Rect(0, 0.5f * Screen.height, 0.1f * Screen.width, 0.15f * Screen.height);
            // Two checks in a row: a click on the auto button sets auto_throw false, so the manual
            // button is also drawn in the same OnGUI pass.
            if (auto_throw)
            {
                if (GUI.Button(dice_button, auto_throw_image, AiMCore.GetSingleton().m_empty_button_style))
                {
                    auto_throw = false;
                }
            }
            if (!auto_throw)
            {
                if (GUI.Button(dice_button, throw_image, AiMCore.GetSingleton().m_empty_button_style))
                {
                    auto_throw = true;
                    if (selected_granny != -1) // if a granny IS selected
                    {
                        if (run_routine != null) StopCoroutine(run_routine);
                        run_routine = StartCoroutine(Run());
                    }
                }
            }
        }
    }

    public void OKButton()
    {
        help_canvas.gameObject.transform.FindChild("background").gameObject.SetActive(false);
    }

    /** @brief Changes the current level the user is playing in (doesn't work with simulated throw).
     */
    public void SetCurrentLevel(int level_id)
    {
        current_level = level_id;
        if (run_routine != null) StopCoroutine(run_routine); // the last board's throws end with it
        simulate_level = -1; // user chose ANOTHER level, therefore the simulation has been broken
        selected_granny = -1; // user chose ANOTHER level, therefore unselect the previously selected granny

        // Level 0 matches no track, so all track backgrounds are hidden until Update shows the
        // right one.
        ActivateAthleticsTrack(0); // show none athletic track bg

        // create grannies
        if (current_level != 4)
        {
            CreateGrannies(); // created grannies for a given level
        }
        else
        {
            help_canvas.transform.FindChild("background").gameObject.SetActive(false); // make HELP window deactivated
            ClearLevel(); // deactivate all grannies of level
        }
        // Update is called straight away so the new level is laid out before the next frame.
        Update();
    }

    /** @brief Generic initialization method
     */
    public void Start()
    {
        ////// INIT START VARIABLES

        // set this constants first of all
        selected_granny = -1; // initially no selected granny
        simulate_level = -1; // invalid, course -1 == disable simulation

        ////// INIT GUI VARIABLES


        // resize all childs at all canvases
        float gui_scale = Screen.width * 0.9f / 600f;
        handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(gui_scale, gui_scale, 1);
        help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(gui_scale, gui_scale, 1);
        granny_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(gui_scale, gui_scale, 1);

        float score_scale = Screen.width * 0.9f / 500f;
        help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(score_scale, score_scale, 1);

        float counter_scale = Screen.width * 0.1f / 100;
        help_canvas.transform.FindChild("Counter").GetComponent<RectTransform>().localScale = new Vector3(counter_scale, counter_scale, 1);

        float button_scale = Screen.width * 0.2f / 120;
        help_canvas.transform.FindChild("Level1").GetComponent<RectTransform>().localScale = new Vector3(button_scale, button_scale, 1);
        help_canvas.transform.FindChild("Level2").GetComponent<RectTransform>().localScale = new Vector3(button_scale, button_scale, 1);
        help_canvas.transform.FindChild("Level3").GetComponent<RectTransform>().localScale = new Vector3(button_scale, button_scale, 1);

        // background board
        float track_back_width = m_track_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_track_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        float track_back_height = Screen.height;
        float track_comper = track_back_width * track_back_height;

        if (track_comper < Screen.width)
        {
            track_comper = Screen.width;
            track_back_height = track_comper / track_back_width;
        }

        Rect track_back_size = new Rect(0, 0, Screen.width, Screen.height);
        Vector3 track_bounds = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + track_back_size.width, 0.5f * Screen.height + track_back_size.height, 0));

        float track_scale_width = track_bounds.x / m_track_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float track_scale_height = track_bounds.y / m_track_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        m_track_sprite.transform.localScale = new Vector3(track_scale_width, track_scale_height, 1);
        m_track_sprite.transform.position = new Vector3(0, 0, 0);

        // resize athletic track shapes
        float board_width = athleticstrack_6_bg.GetComponent<SpriteRenderer>().sprite.bounds.size.x / athleticstrack_6_bg.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
        float board_height = Screen.height;
        float board_comper = board_width * board_height;

        if (board_comper < Screen.width)
        {
            board_comper = Screen.width;
            board_height = board_comper / board_width;
        }

        Rect board_size = new Rect(0, 0, Screen.width * 0.8f, Screen.height * 0.8f);
        Vector3 board_bounds = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + board_size.width, 0.5f * Screen.height + board_size.height, 0));

        float board_scale_width = board_bounds.x / athleticstrack_6_bg.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float board_scale_height = board_bounds.y / athleticstrack_6_bg.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

        float board_position_y = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.05f * Screen.height, 0)).y;
        finish_line = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.13f * Screen.height, 0)).y;

        athleticstrack_6_bg.transform.localScale = new Vector3(board_scale_width, board_scale_height, 1);
        athleticstrack_6_bg.transform.position = new Vector3(0, board_position_y, 0);

        athleticstrack_12_bg.transform.localScale = new Vector3(board_scale_width, board_scale_height, 1);
        athleticstrack_12_bg.transform.position = new Vector3(0, board_position_y, 0);

        athleticstrack_18_bg.transform.localScale = new Vector3(board_scale_width, board_scale_height, 1);
        // Unlike the 6 and 12 tracks, the 18 track is placed at the world origin, not at
        // board_position_y.
        athleticstrack_18_bg.transform.position = new Vector3(0, 0, 0);
    }

    private void SetSimulatorButtonsVisible(bool visible)
    {
        help_canvas.gameObject.transform.FindChild("Level1").gameObject.SetActive(visible);
        help_canvas.gameObject.transform.FindChild("Level2").gameObject.SetActive(visible);
        help_canvas.gameObject.transform.FindChild("Level3").gameObject.SetActive(visible);
    }

    /** @brief If auto throw is on, calls manual throw, else calls auto throw. (Switches MANUAL and AUTO).
    */
    public void SwapModes()
    {
        if (auto_throw)
        {
            auto_throw = false;
        }
        else
        {
            auto_throw = true;
            if (selected_granny != -1) // if a granny IS selected
            {
                if (run_routine != null) StopCoroutine(run_routine);
                run_routine = StartCoroutine(Run());
            }
        }
    }

    /** @brief Updates and handles every few frames. This is the heart of the game.
     */
    private void Update()
    {
        // this scene CAN NOT be preempted with any other windows
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || granny_canvas.activeSelf || handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
        {
            string help_text = AiMTranslator.Translate("granny_bet");
            if (current_level == 4) help_text = AiMTranslator.Translate("simulator_help_info");

            help_canvas.gameObject.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = help_text;
            help_canvas.gameObject.transform.FindChild("background").FindChild("DiceThrow").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("dice_throw");
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("Counter").gameObject.SetActive(false);

            granny_canvas.transform.FindChild("background").FindChild("Yes").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("010_yes_start_rally");
            granny_canvas.transform.FindChild("background").FindChild("No").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("010_not_start_rally");

            // revert back granny colors when not under fight
            if (simulate_level == -1)
            {
                for (int i = 0; i < grannies.Count; i++)
                {
                    if (grannies[i].sprite.activeSelf && grannies[i].sprite.GetComponent<Animator>().GetBool("selected"))
                    {
                        grannies[i].sprite.GetComponent<SpriteRenderer>().color = Color.yellow;
                        selected_granny = i;
                        granny_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = string.Format(AiMTranslator.Translate("granny_selected"), i + 1) + "\n";
                    }
                    // Runners are not clickable while an overlay is open, so no second choice can
                    // be made.
                    grannies[i].sprite.GetComponent<AiMModule010GrannyController>().clickable = false;
                }
            }

            // deactivates all UI
            for (int i = 0; i < grannies.Count; i++)
            {
                grannies[i].sprite.SetActive(false);
                green_simulator_rectangles[i].SetActive(false);
            }
            for (int i = 0; i < dices.Count; i++)
            {
                dices[i].SetActive(false);
            }

            SetSimulatorButtonsVisible(false); // all of buttons MUST be invisible

            return;
        }

        for (int i = 0; i < grannies.Count; i++)
        {
            grannies[i].sprite.SetActive(true);
            green_simulator_rectangles[i].SetActive(true);
        }

        if (simulate_level == -1) // user has played a particular level himself
        {
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);

            // reset fields (should not be clickable)
            if (selected_granny > -1)
            {
                for (int i = 0; i < grannies.Count; i++)
                {
                    grannies[i].sprite.GetComponent<AiMModule010GrannyController>().clickable = false;
                }
            }
            else
            {
                for (int i = 0; i < grannies.Count; i++)
                {
                    grannies[i].sprite.GetComponent<AiMModule010GrannyController>().clickable = true;
                }
            }
        }

        // update scoreboard
        if (current_level == 4)
        {
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
            help_canvas.transform.FindChild("Counter").gameObject.SetActive(true);
            help_canvas.transform.FindChild("Counter").GetComponent<Text>().text = AiMTranslator.Translate("010_counter_of_throws");
            
            // check whether simulator buttons must visible or not
            if (!running_simulation) SetSimulatorButtonsVisible(true);
            else SetSimulatorButtonsVisible(false);
        }
        else
        {
            help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
            help_canvas.transform.FindChild("Counter").gameObject.SetActive(false);

            SetSimulatorButtonsVisible(false);
        }

        // fields
        if (Input.touchCount > 0 && selected_granny != -1)
        {
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began) start_touch = touch;
            if (touch.position.y - start_touch.position.y > 0)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    DiceMove();
                }
            }
        }

        // back
        if (Input.GetKeyUp(KeyCode.Escape)) AiMModule010Controller.GetSingleton().ShowStartScreen();

        // update game objects
        m_track_sprite.SetActive(true);

        if (simulate_level == -1) // user has played a particular level himself
        {
            if (current_level != 4) // if not in simulator mode
            {
                ActivateAthleticsTrack(current_level);
                // One die is shown for each level number, matching the dice count made in
                // CreateGrannies.
                for (int i = 0; i < current_level; i++) dices[i].SetActive(true);
            }
        }
        else // user run level with the help of simulation
        {
            ActivateAthleticsTrack(simulate_level);
            for (int i = 0; i < simulate_level; i++) dices[i].SetActive(true);
        }

        // if not muted and won
        fanfare_sound.GetComponent<AudioSource>().mute = (!AiMCore.GetSingleton().IsSoundEnabled() || current_score <= 30);

        help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = AiMTranslator.Translate("Score") + " : " + current_score;

        // The finish check runs only in played levels; in simulation the run ends in RunSimulation
        // instead.
        if (simulate_level == -1) if (IsLevelFinished()) HandleFinishWindow(); // update finish window if level is passed
    }

    /** @brief Handles the movement of the dices automatically.
    */
    private IEnumerator Run()
    {
        // Each pass throws every active die once; the loop is capped at twenty throws per runner,
        // e.g. 6 runners give at most 120 throws, so the coroutine ends even if no runner reaches
        // the finish line.
        for (int counter = 0; counter < grannies.Count * 20; counter++)
        {
            // This is checked before each throw, so a finished level or a switch back to manual
            // throwing stops the coroutine at the next pass rather than mid-throw.
            if (IsLevelFinished() || !auto_throw) yield break;

            // foreach dice turn all images on
            for (int z = 0; z < dices.Count; z++)
            {
                for (int i = 0; i < 6; i++)
                {
                    dices[z].transform.GetChild(i).gameObject.SetActive(true);
                }
            }

            int rand_val = 0;
            for (int z = 0; z < dices.Count; z++)
            {
                // Random.Range with int arguments excludes the upper bound, so this yields 0..5
                // and selects one of the six face children of the die.
                int tmp_rand = Random.Range(0, 6);
                SetDiceResult(z, tmp_rand);
                // A child index of 0..5 shows face 1..6, so one is added to get the face value.
                rand_val += tmp_rand + 1;
            }
            // The sum of the dice faces runs from the number of dice up to six times that number;
            // subtracting one turns it into a zero-based runner index. With three dice the index
            // runs 2..17, so the first two runners can never be hit.
            rand_val--;

            // count user's correct answers
            if (rand_val == selected_granny) current_score++;

            // StopCoroutine is given a freshly created enumerator, so it does not stop a
            // MoveGranny that is already running; the following start can run alongside an earlier
            // one.
            StopCoroutine(grannies[rand_val].sprite.GetComponent<AiMModule010GrannyController>().MoveGranny());
            StartCoroutine(grannies[rand_val].sprite.GetComponent<AiMModule010GrannyController>().MoveGranny());

            yield return new WaitForSeconds(0.3f);
        }
    }

    /** @brief Handles the dice movement manually.
    */
    private void DiceMove()
    {
        // foreach dice turn all images on
        for (int z = 0; z < dices.Count; z++)
        {
            for (int i = 0; i < 6; i++)
            {
                dices[z].transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        int rand_val = 0;
        for (int z = 0; z < dices.Count; z++)
        {
            int tmp_rand = Random.Range(0, 6);
            SetDiceResult(z, tmp_rand);
            rand_val += tmp_rand + 1;
        }
        // The same zero-based conversion as in Run: one die gives indices 0..5, two dice 1..11,
        // three dice 2..17, always within the 6, 12 or 18 runners of the level.
        rand_val--;

        StopCoroutine(grannies[rand_val].sprite.GetComponent<AiMModule010GrannyController>().MoveGranny());
        StartCoroutine(grannies[rand_val].sprite.GetComponent<AiMModule010GrannyController>().MoveGranny());

        // In this method the score is counted after the move starts, while Run counts it before;
        // the order does not change the score.
        if (rand_val == selected_granny) current_score++;
    }

    private void SetDiceResult(int dice_index, int k)
    {
        for (int i = 0; i < 6; i++)
        {
            if (i != k) dices[dice_index].transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /** @brief Auto throws the dices and moves forward the grannies.
    */
    private IEnumerator RunSimulation()
    {
        int counter = 0;
        running_simulation = true;
        bool finished_simulation = false;
        while (!finished_simulation)
        {
            int rand_val = 0;
            // Only every tenth throw refreshes the dice images, so the fast loop does not redraw
            // the faces on each throw while the counts still use every roll.
            if (counter % 10 == 0)
            {
                // foreach dice turn all images on
                for (int z = 0; z < dices.Count; z++)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        dices[z].transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }

            // Only simulate_level dice are rolled, so the sum matches the 6, 12 or 18 runners
            // created for that simulation level.
            for (int z = 0; z < simulate_level; z++)
            {
                int tmp_rand = Random.Range(0, 6);
                // Dice images change only on redraw frames, but every roll still counts toward
                // rand_val.
                if (counter % 10 == 0) SetDiceResult(z, tmp_rand);
                rand_val += tmp_rand + 1;
            }

            counter++;
            rand_val--;

            help_canvas.transform.FindChild("Counter").FindChild("Number").GetComponent<Text>().text = counter.ToString();
            // In simulation each hit moves the runner head down by a fixed 0.035 world units; the
            // run ends once any runner passes below finish_line.
            Vector3 grannyPos = grannies[rand_val].sprite.transform.position;
            grannies[rand_val].sprite.transform.position = new Vector3(grannyPos.x, grannyPos.y - 0.035f, 0);

            if (grannies[rand_val].sprite.transform.position.y < finish_line) finished_simulation = true;

            Vector3 simulator_rect_scale = green_simulator_rectangles[rand_val].transform.localScale;

            // The green bar grows by 0.009 in y for every hit, so its height shows how often that
            // total has been rolled.
            green_simulator_rectangles[rand_val].transform.localScale = new Vector3(simulator_rect_scale.x, simulator_rect_scale.y + 0.009f, 0);

            // A 0.02 second wait gives about fifty throws per second, enough to show the counter
            // rising quickly.
            yield return new WaitForSeconds(0.02f);
        }

        running_simulation = false;
    }

    // callbacks
    public void StartSimulation(int level)
    {
        // A second simulation cannot start while one is running, since both would move the same
        // runners and update the same counter.
        if (running_simulation) return;

        // This must be set before CreateGrannies, which reads simulate_level to decide how many
        // runners to make and whether to use head sprites.
        simulate_level = level; // consider this to create grannies
        for (int i = 0; i < grannies.Count; i++)
        {
            Destroy(grannies[i].sprite);
            Destroy(green_simulator_rectangles[i]);
        }
        green_simulator_rectangles.Clear();
        grannies.Clear();

        CreateGrannies();

        // As elsewhere, StopCoroutine is given a new enumerator, so it does not stop a running
        // simulation; the running_simulation check above prevents two at once.
        StopCoroutine(RunSimulation());
        StartCoroutine(RunSimulation());
    }

    // regarding RALLY window
    public void GrannyYes()
    {
        granny_canvas.SetActive(false);
        // After the choice is confirmed, throws start automatically only in auto mode; in manual
        // mode the player throws by swiping.
        if (auto_throw)
        {
            if (run_routine != null) StopCoroutine(run_routine);
            run_routine = StartCoroutine(Run());
        }
    }

    public void GrannyNo()
    {
        granny_canvas.SetActive(false);
        // Clearing the choice makes all runners clickable again on the next Update.
        selected_granny = -1;
        for (int i = 0; i < grannies.Count; i++)
        {
            grannies[i].sprite.GetComponent<Animator>().SetBool("selected", false);
            grannies[i].sprite.GetComponent<SpriteRenderer>().color = Color.white; // reset back
        }
    }
}
