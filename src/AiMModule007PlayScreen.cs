/*
 * Runs one play screen of a number-line fraction game. Each round draws a target fraction n/d and
 * a fraction a/b for the max flag. It then drops a start flag, a max flag and a draggable fraction
 * flag onto a number line, and scores how close the player puts the fraction flag to the target's
 * true position. SetCurrentLevel prepares each round: it re-runs Start to lay out the scene,
 * redraws fractions with SetLevel until the target fits on screen, then labels and drops the
 * flags, and adds nine helper markers on the first task of level 1. Update moves the fraction flag
 * by touch or mouse and hides the play view while overlay panels are open. HandleFinishWindow
 * calls CheckResult, which scores the round and draws accuracy bands; the finish buttons then
 * advance rounds, tasks and levels through the shared counters games, m_current_level_serie,
 * m_current_level and the list scores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class AiMModule007PlayScreen : MonoBehaviour
{
	// resources
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D help_image;
	public GameObject m_flag_start;
	public GameObject m_flag_max;
	public GameObject m_number_line;
	public GameObject line_prefab;
	public Shader line_shader;
	public GameObject fraction_sky;
	public GameObject fraction_ground;
	public GameObject help_canvas;
	public GameObject handle_finish_canvas;
	public GameObject fanfare_sound;
	public GameObject helper;

	/// <summary>
	/// World y of the number line centre; SetAccuracyLines draws its bands at this height.
	/// </summary>
	private float m_line_rect_y;
	/// <summary>
	/// Holds one slot until Start first runs. Start treats a length of 1 as not yet built and
	/// replaces it with five bands, so later runs of Start through SetCurrentLevel reuse the same
	/// line objects.
	/// </summary>
	private AccuracyLine[] m_accuracy_lines = new AccuracyLine[1];

	/// <summary>
	/// Level numbered from 1 to 3. It is read as levels_series[m_current_level - 1] and compared
	/// with 1, 2 and 3 in layout, input bounds, fraction choice and scoring.
	/// </summary>
	private int m_current_level = 1;							// current level
	/// <summary>
	/// Tasks left in the level, counting down to 1; the task shown is levels_series[level - 1] -
	/// this + 1, so on level 1 a value of 5 is task 1. Zero means unset, and Start then loads the
	/// level's task count.
	/// </summary>
	private int m_current_level_serie;							// current level serie
	/// <summary>
	/// Mean of the round scores in scores, in percent; a mean of 55 or more passes the level on its
	/// last round.
	/// </summary>
	private float m_current_score = 0.0f;						// current level score

	private Rect m_finish_window_rect;							// handle finish window rect

	// handle input
	private Vector2 current_position;
	public GUIStyle text_style;
	/// <summary>
	/// Set between a mouse press and its release, so the mouse only drags the flag while the button
	/// is held.
	/// </summary>
	bool isMouseDown;

	/// <summary>
	/// Helper markers made by AddHelper; Update shows, hides and drags them, and SetCurrentLevel
	/// destroys them all.
	/// </summary>
	private List<Helper> helpers = new List<Helper>();			// helper
	/// <summary>
	/// World y where the flags stop falling: the number line centre plus the height of the start
	/// flag's first child sprite.
	/// </summary>
	private float y_line_pos;
	private float height_of_holder;
	
	//--------------------------------------------

	private float scale;																// scale value for number line depends on screen size
	/// <summary>
	/// Score of the last checked round: either 0 or a value from 75 up to 100.
	/// </summary>
	private float current_game_score;													// score of current game
	public FractionTableController m_flag_fraction;										// flag for current fraction
	int n = 1;																			// nominator of current fraction
	int d = 1;																			// denominator of current fraction
	int a = 1;																			// higher limit (depends on current fraction level), nominator of limit-fraction
	int b = 1;																			// lower limit (depends on current fraction level), denominator of limit-fraction
	/// <summary>
	/// Rounds left in the current task, counting down 3, 2, 1; FinishButtonNext moves on to the
	/// next task after the round at 1.
	/// </summary>
	int games = 3;																		// number of games inside the current level

	/// <summary>
	/// Start fills this with 5, 3 and 2 tasks for levels 1, 2 and 3.
	/// </summary>
	int[] levels_series = new int[3];													// the numbers of "Runden" in every level
	System.Collections.Generic.List<float> scores = new System.Collections.Generic.List<float>();       // list of scores of x games (values in percentage)

// INIT
//------------------------------------------------	
    void Start()
    {
		// Start lays out every scene object from the current screen size and is re-run by
		// SetCurrentLevel every round, so each step here must be repeatable; only the accuracy
		// lines are built once.
		isMouseDown = false;

		// Canvas parts scale against design widths of 900 for the panels, 500 for the score text
		// and 100 for the buttons, each filling a share of Screen.width; on an 1800 pixel wide
		// screen the panels scale by 0.9 * 1800 / 900 = 1.8.
		float canvas_scale = 0; 
		canvas_scale = (float)Screen.width * 0.9f / 900;
		handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);
		help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);
		help_canvas.transform.FindChild("are_you_sure").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);

		canvas_scale = (float)Screen.width * 0.9f / 500;
		help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);

		canvas_scale = (float)Screen.width * 0.1f / 100;
		help_canvas.transform.FindChild("OKButton").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);
		help_canvas.transform.FindChild("HelperBasketButton").GetComponent<RectTransform>().localScale = new Vector3(canvas_scale, canvas_scale, 1);

		// level informations
		levels_series[0] = 5;
		levels_series[1] = 3;
		levels_series[2] = 2;
		// set current level serie
		if (m_current_level_serie == 0)
		{
			// Only an unset task count is replaced, so re-running Start in the middle of a level
			// keeps the task in progress.
			m_current_level_serie = levels_series[m_current_level - 1];
		}

		// set number line
		float width_relation = m_number_line.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_number_line.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// The number line keeps its sprite's aspect ratio: it first takes the full screen height
		// and shrinks to the screen width if that makes it too wide.
		float rect_height = (float)(Screen.height);
		float rect_width = (float)(width_relation * rect_height);
		if (rect_width > Screen.width)
		{
			rect_width = Screen.width;
			rect_height = (float)(rect_width / width_relation);
		}
		// The rect is in GUI space with y pointing down and is centred at 90 percent of the
		// height. The Screen.height - y flips below convert it to screen space with y up, so the
		// line's centre ends up at 10 percent of the height from the bottom.
		Rect number_line_rect = new Rect((float)(0.5f * Screen.width - 0.5f * rect_width), (float)(0.9f * Screen.height - 0.5f * rect_height), rect_width, rect_height);
		Vector3 rect_bottom_left_screen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(number_line_rect.xMin, (float)Screen.height - number_line_rect.yMax, 0.0f));
		Vector3 rect_top_right_screen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(number_line_rect.xMax, (float)Screen.height - number_line_rect.yMin, 0.0f));
		Vector3 rect_center_screen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(number_line_rect.center.x, (float)Screen.height - number_line_rect.center.y, 0.0f));
		m_line_rect_y = rect_center_screen.y;
		// set number line position
		// scale value
		scale = (rect_top_right_screen.y - rect_bottom_left_screen.y) / m_number_line.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// scale is the rect's world height divided by the sprite height, so the sprite fills the
		// rect. The flags and accuracy lines below reuse this value before scale is overwritten
		// for the sky and ground, so that order must stay.
		m_number_line.transform.localScale = new Vector3(scale, scale, 1);
		m_number_line.transform.position = new Vector3(rect_center_screen.x, rect_center_screen.y, 0);

		// draw accuracy
		// init accuracy lines
		if (m_accuracy_lines.Length == 1)
		{
			// Five bands run from green for the innermost toward orange for the outermost; sorting
			// order 10 - i draws the narrower bands over the wider ones.
			m_accuracy_lines = new AccuracyLine[5];
			for (int i = 0; i < 5; i++)
			{
				Color line_color = Color.green;
				if (i == 1)
				{
					line_color = new Color(0.6f, 0.9f, 0.0f);
				}
				if (i == 2)
				{
					line_color = new Color(0.7f, 0.8f, 0.0f);
				}
				if (i == 3)
				{
					line_color = new Color(0.8f, 0.7f, 0.0f);
				}
				if (i == 4)
				{
					line_color = new Color(0.9f, 0.6f, 0.0f);
				}
				m_accuracy_lines[i] = new AccuracyLine(Instantiate(line_prefab), line_color, (float)(scale * 0.5f), (10 - i), transform, line_shader);
			}
		}

		// set table flags depending on number line
		m_flag_start.transform.localScale = new Vector3((float)(0.5f * scale), (float)(0.5f * scale), 1);
		m_flag_fraction.game_object.gameObject.transform.localScale = new Vector3((float)(0.5f * scale), (float)(0.5f * scale), 1);
		m_flag_max.transform.localScale = new Vector3((float)(0.5f * scale), (float)(0.5f * scale), 1);
		helper.transform.localScale = new Vector3((float)(0.5f * scale), (float)(0.25f * scale), 1);

		// set table flags to accuracy line
		height_of_holder = m_flag_start.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().bounds.size.y;
		// Flags rest one holder height above the line centre, while the helper template sits on
		// the centre itself at y_line_pos - height_of_holder.
		y_line_pos = rect_center_screen.y + height_of_holder;
		helper.transform.position = new Vector3(0.0f, y_line_pos - height_of_holder, 0);

		// fraction_sky
		width_relation = fraction_sky.GetComponent<SpriteRenderer>().sprite.bounds.size.x / fraction_sky.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		rect_height = (float)(Screen.height);
		rect_width = (float)(width_relation * rect_height);
		if (rect_width < Screen.width)
		{
			rect_width = Screen.width;
			rect_height = (float)(rect_width / width_relation);
		}
		number_line_rect = new Rect(0.0f, 0.0f, (float)(Screen.width), (float)(Screen.height));
		// The world x and y of a point one screen width and one screen height past the screen
		// centre, divided by the sprite size, give the sky's x and y scales; the sky is then
		// placed at the world origin.
		rect_bottom_left_screen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3((float)(0.5f * Screen.width + number_line_rect.width), (float)(0.5f * Screen.height + number_line_rect.height), 0.0f));
		scale = rect_bottom_left_screen.x / fraction_sky.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float scale_y = rect_bottom_left_screen.y / fraction_sky.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		fraction_sky.transform.localScale = new Vector3(scale, scale_y, 1);
		fraction_sky.transform.position = new Vector3(0.0f, 0.0f, 0);

		// fraction_ground
		width_relation = fraction_ground.GetComponent<SpriteRenderer>().sprite.bounds.size.x / fraction_ground.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		rect_height = (float)(Screen.height);
		rect_width = (float)(width_relation * rect_height);
		if (rect_width < Screen.width)
		{
			rect_width = Screen.width;
			rect_height = (float)(rect_width / width_relation);
		}
		// The ground uses a strip one tenth of the screen high at the bottom. Its scale comes from
		// the same offset method, and it is centred on the strip's middle, which is (0.5 * width,
		// 0.05 * height) in screen space.
		number_line_rect = new Rect(0, 0, (float)(Screen.width), (float)(0.1f * Screen.height));
		rect_bottom_left_screen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3((float)(0.5f * Screen.width + number_line_rect.width), (float)(0.5f * Screen.height + number_line_rect.height), 0.0f));
		scale = rect_bottom_left_screen.x / fraction_ground.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		scale_y = rect_bottom_left_screen.y / fraction_ground.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		Vector3 half_postion = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(number_line_rect.center.x, (float)(number_line_rect.center.y), 0.0f));
		fraction_ground.transform.localScale = new Vector3(scale, scale_y, 1);
		fraction_ground.transform.position = half_postion;
    }

	void OnEnable()
	{
		StopCoroutine(BlickBasket());
		// Starts the pulsing of the helper basket button each time this screen is enabled.
		StartCoroutine(BlickBasket());

	}

	void OnDisable()
	{

	}

// UPDATE
//------------------------------------------------	
	void Update()
	{
		// score
		string score_level = AiMTranslator.Translate("Task") + " " + (levels_series[m_current_level-1] - m_current_level_serie + 1) + " / " + levels_series[m_current_level - 1];
		// The task label counts up while m_current_level_serie counts down: level 1 with 5 tasks
		// left reads Task 1 / 5. The score shown is m_current_score truncated to an integer.
		score_level += "        " + AiMTranslator.Translate("Score: ") + ((int)m_current_score).ToString() + " %";
		help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = score_level;

		// hide play GUI when options or leaderboard becomes visible
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf || help_canvas.gameObject.transform.FindChild("are_you_sure").gameObject.activeSelf)
		{
			// hide play GUI
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
			// While an options, leaderboard, help or back-question panel is open, the play view is
			// hidden and the panel texts are refreshed with translations every frame. The method
			// then returns before any input is read.
			help_canvas.transform.FindChild("OKButton").gameObject.SetActive(false);
			help_canvas.transform.FindChild("HelperBasketButton").gameObject.SetActive(false);

			// help screen info
			help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("place_table_info");
			help_canvas.transform.FindChild("background").FindChild("FlagImage").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("place_table");
			help_canvas.transform.FindChild("background").FindChild("OKImage").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("check_answer");
			help_canvas.transform.FindChild("background").FindChild("BasketImage").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("add_helper");

			// back question
			help_canvas.transform.FindChild("are_you_sure").FindChild("YES").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("yes");
			help_canvas.transform.FindChild("are_you_sure").FindChild("NO").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("no");
			help_canvas.transform.FindChild("are_you_sure").FindChild("Info").GetComponent<Text>().text = AiMTranslator.Translate("007_back_button_info");
			help_canvas.transform.FindChild("are_you_sure").FindChild("Question").GetComponent<Text>().text = AiMTranslator.Translate("are_you_sure");

			// handle finish
			handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");
			handle_finish_canvas.transform.FindChild("background").FindChild("Next").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Next");

			// hide play
			m_flag_fraction.game_object.gameObject.SetActive(false);
			m_flag_max.SetActive(false);
			m_flag_start.SetActive(false);
			m_number_line.SetActive(false);
			for (int i = 0; i < helpers.Count; i++)
			{
				helpers[i].sprite.SetActive(false);
			}

			return;
		}
		else
		{
			// show play GUI
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
			// With no panel open, the play view is switched back on every frame.
			help_canvas.transform.FindChild("OKButton").gameObject.SetActive(true);
			help_canvas.transform.FindChild("HelperBasketButton").gameObject.SetActive(true);
			m_flag_fraction.game_object.gameObject.SetActive(true);
			m_flag_max.SetActive(true);
			m_flag_start.SetActive(true);
			m_number_line.SetActive(true);
			for (int i = 0; i < helpers.Count; i++)
			{
				helpers[i].sprite.SetActive(true);
			}
		}


		// view play GUI or finish panel
		if (handle_finish_canvas.activeSelf)
		{
			// hide play GUI
			help_canvas.transform.FindChild("OKButton").gameObject.SetActive(false);
			// While the finish panel is up, the score text stays visible but the check and basket
			// buttons are hidden, and flag input stops until a finish button closes the panel.
			help_canvas.transform.FindChild("HelperBasketButton").gameObject.SetActive(false);
			
			return;
		}

		// ground
		if (m_current_level == 1 && m_current_level_serie == 5)
		{
			// The ground is hidden only for the first task of level 1, which is also the task that
			// gets helper markers.
			fraction_ground.SetActive(false);
		}
		else
		{
			fraction_ground.SetActive(true);
		}
		
		// update flag position
		if (Input.touchCount > 0)
		{
			// Only the first touch counts, and only while it is moving.
			Touch touch = Input.touches[0];

			if (touch.phase == TouchPhase.Moved)
			{
                // These are the flag's bounds in screen x: level 1 keeps it strictly between the
                // start and max flags, level 2 only right of the start flag, and level 3 anywhere
                // on screen. A position outside the bounds is ignored, so the flag stays where it
                // last was instead of stopping at the edge.
                float flag_min_pos = 0.0f;
                float flag_max_pos = (float)(Screen.width);

                if (m_current_level == 1)
                {
                    flag_min_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_start.transform.position.x, 0.0f, 0.0f)).x;
                    flag_max_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_max.transform.position.x, 0.0f, 0.0f)).x;
                }
                if (m_current_level == 2)
                {
                    flag_min_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_start.transform.position.x, 0.0f, 0.0f)).x;
                }

                if (touch.position.x > flag_min_pos)
                {
                    if (touch.position.x < flag_max_pos)
                    {
                        current_position.x = touch.position.x;
                    }
                }
            }
        }
        // for pc
        if (Input.GetMouseButtonDown(0) && !isMouseDown)
        {
            // A press or a release only toggles the state; because of the else-if chain, dragging
            // first takes effect on the frame after the press.
            isMouseDown = true;
        }
        else if(Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
        }
        else if(Input.GetMouseButton(0) && isMouseDown)
        {
            // The mouse uses the same bounds as the touch path above.
            float flag_min_pos = 0.0f;
            float flag_max_pos = (float)(Screen.width);

            if (m_current_level == 1)
            {
                flag_min_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_start.transform.position.x, 0.0f, 0.0f)).x;
                flag_max_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_max.transform.position.x, 0.0f, 0.0f)).x;
            }
            if (m_current_level == 2)
            {
                flag_min_pos = GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_start.transform.position.x, 0.0f, 0.0f)).x;
            }

            if (Input.mousePosition.x > flag_min_pos)
            {
                if (Input.mousePosition.x < flag_max_pos)
                {
                    current_position.x = Input.mousePosition.x;
                }
            }
        }

        // current_position.y stays 0, so the flipped y is the top edge of the screen; only the x
        // follows the input.
        Vector3 new_fraction_pos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(current_position.x, (float)Screen.height - current_position.y, 0.0f));
        m_flag_fraction.SetNewPosition(new_fraction_pos);

		for (int i = 0; i < helpers.Count; i++)
		{
			float m_pos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3((float)Input.mousePosition.x, 0.0f, 0.0f)).x;
			// A helper is dragged while its GUIText reads selected, and nothing in this class sets
			// that text. Dragged helpers follow the mouse x along the template helper's row.
			if (helpers[i].sprite.GetComponent<GUIText>().text == "selected")
			{
				helpers[i].sprite.transform.position = new Vector3(m_pos, helper.transform.position.y, 0.0f);
			}
		}
    }

	// GUI BUTTON
	//------------------------------------------------	
	void OnGUI()
	{
		// hide GUI buttons when options or leaderboard becomes visible
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || handle_finish_canvas.activeSelf || help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf || help_canvas.gameObject.transform.FindChild("are_you_sure").gameObject.activeSelf)
		{
			// No immediate-mode buttons are drawn while any overlay or the finish panel is open.
			return;
		}
		
		// buttons
		float offset = AiMHelpers.ConvertDpToPx(10);
		float size = AiMHelpers.ConvertDpToPx(50);
		// The buttons are 50 dp squares with a 5 dp margin, in GUI coordinates with y down:
		// options sits at the top right, help to its left and back at the top left.
		Rect options_rect = new Rect(Screen.width - offset * 0.5f - size, offset * 0.5f, size, size);
		if (GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
		Rect help_rect = new Rect(Screen.width - offset * 1.0f - size * 2.0f, offset * 0.5f, size, size);
		if (GUI.Button(help_rect, help_image, AiMCore.GetSingleton().m_empty_button_style))
		{			
			// Opening help makes Update hide the play view and skip input until OKButtonHelp
			// closes it.
			help_canvas.transform.FindChild("background").gameObject.SetActive(true);
		}
		Rect back_rect = new Rect(offset * 0.5f, offset * 0.5f, size, size);
		if (GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
		{
			// The back question is answered by BackButtonYes or BackButtonNo.
			help_canvas.gameObject.transform.FindChild("are_you_sure").gameObject.SetActive(true);
		}
	}

// HELPERS
//------------------------------------------------	
	public void AddHelper(bool auto)
	{
		// Copies the template helper and parents the copy to this camera's object. With auto set,
		// the copy takes the template's current position, which SetHelpers moves before each call;
		// otherwise it goes to the mouse x on the template's row.
		Helper new_helper = new Helper();
		new_helper.sprite = Instantiate(helper);
		new_helper.sprite.transform.parent = gameObject.transform;
		float m_pos = 0.0f;
		if (auto)
		{
			new_helper.sprite.transform.position = helper.transform.position;
		}
		else
		{
			m_pos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3((float)Input.mousePosition.x, 0.0f, 0.0f)).x;
			new_helper.sprite.transform.position = new Vector3(m_pos, helper.transform.position.y, 0.0f);
		}

		// Listing the helper lets Update show, hide and drag it, and lets SetCurrentLevel destroy
		// it.
		helpers.Add(new_helper);
	}

// HELP PANEL
//------------------------------------------------
	// back as question
	public void BackButtonYes()
	{
		// Confirming back resets the task, round and score state while leaving m_current_level as
		// it is. The next Start reloads the task count because m_current_level_serie is 0.
		help_canvas.gameObject.transform.FindChild("are_you_sure").gameObject.SetActive(false);
		m_current_level_serie = 0;
		games = 3;
		scores.Clear();
		m_current_score = 0;
		current_game_score = 0;
		AiMModule007Controller.GetSingleton().ShowStartScreen();
	}
	// back as question
	public void BackButtonNo()
	{
		help_canvas.gameObject.transform.FindChild("are_you_sure").gameObject.SetActive(false);
	}

// PRIVATE METHODS
//------------------------------------------------	
	public void CheckResult()
	{
		// Everything here is measured in screen pixels: accuracy_width is the distance between the
		// start and max flags, which stand for the start value and a/b.
		float accuracy_width = Mathf.Abs(GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_start.transform.position.x, 0.0f, 0.0f)).x - GetComponent<Camera>().WorldToScreenPoint(new Vector3(m_flag_max.transform.position.x, 0.0f, 0.0f)).x);
		float fracStart = (float)a / (float)b;
		float onLine = (float)n / (float)d;

		float posStart = GetComponent<Camera>().WorldToScreenPoint(m_flag_start.transform.position).x;
		float posFrac = GetComponent<Camera>().WorldToScreenPoint(m_flag_fraction.game_object.gameObject.transform.position).x;

		float stepOnLine = 0.0f;
		if (m_current_level == 3)
		{
			// On level 3 the start flag shows 1, so the span covers a/b - 1, and the start is
			// moved one step left to where 0 would be. Example: a/b = 6/4 over 400 pixels gives a
			// step of 800; with n/d = 5/4 the target is start - 800 + 1000 = start + 200, halfway
			// between the flags.
			stepOnLine = accuracy_width / (fracStart - 1.0f);	// one step on the fraction line
			posStart -= stepOnLine;							// move start position to "0" on number line
		}
		else
		{
			// On levels 1 and 2 the start flag shows 0, so the span covers a/b. Example: a/b = 1
			// over 600 pixels with the start at 200 and n/d = 1/4 puts the target at 350.
			stepOnLine = accuracy_width / (fracStart);			// distance between start and max position is start fraction value
		}

		posStart += onLine * stepOnLine;			// calculate position on fraction line
		// Each percent of the span that the flag misses by costs one point: a flag at 380 for a
		// target at 350 over 600 pixels scores 95. A miss of more than a quarter of the span
		// scores 0 instead of going low or negative.
		current_game_score = 100.0f - 100.0f * Mathf.Abs(posStart - posFrac) / accuracy_width;
		if (current_game_score < 75.0f)
		{
			current_game_score = 0;
		}

		// Band half-widths are 5, 10, 15, 20 and 25 percent of the span, so the edge of band i
		// marks a score of 95 - 5 * i and the outermost band marks the 75 cut-off.
		SetAccuracyLines(posStart, accuracy_width / 20.0f);

		// CheckResult opens the finish panel itself; HandleFinishWindow fills in its text
		// afterwards.
		handle_finish_canvas.gameObject.SetActive(true);
		
	}
	private void ClearAccuracyLines()
	{
		// Setting zero vertices hides the bands without destroying them, ready for the next
		// SetAccuracyLines.
		for (int i = 0; i < 5; i++)
		{
			m_accuracy_lines[i].line_renderer.SetVertexCount(0);
		}
	}
	public void HandleFinishWindow()
	{
		// set info
		// create info text string
		CheckResult();
		// The check runs first, so current_game_score holds the round just played when it is added
		// to scores.
		string score_text = string.Empty;		

        int rounded_score = (int)current_game_score;
        // set 99 to 100
        if (rounded_score == 99)
        {
            // Truncation yields 99 for any raw score from 99 up to but not including 100, and that
            // is shown as 100.
            rounded_score = 100;
        }
        score_text = AiMTranslator.Translate("fraction_success") + string.Empty + rounded_score + " %.\n";
		// score
		// set level serie score
		scores.Add(current_game_score);
		float current_level_serie_score = 0;
		for (int i = 0; i < scores.Count; i++)
		{
			current_level_serie_score += scores[i];
		}
		// m_current_score is the mean of every round score since scores was last cleared: Continue,
		// Again and back clear the list.
		m_current_score = current_level_serie_score / (float)scores.Count;

		// The pass mark is a mean of 55 percent; it only takes effect on the level's last round.
		bool level_finished = m_current_score >= 55.0f;

		// show finish window
		handle_finish_canvas.SetActive(true);

        // This is the default panel for a round before the end of the level: only Next is offered
        // and the fanfare is muted.
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().fontSize = 30;
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Again").gameObject.SetActive(false);
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").gameObject.SetActive(false);        
        handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Next").gameObject.SetActive(true);

        fanfare_sound.GetComponent<AudioSource>().mute = true;

		// last game of level game -> show end 
		if (m_current_level_serie == 1 && games == 1)
		{			
			// On the last round of the last task the level ends. The fanfare plays only on a pass
			// with sound enabled, and Again and Continue replace Next, with Continue clickable
			// only on a pass.
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().fontSize = 25;
		    fanfare_sound.GetComponent<AudioSource>().mute = !(level_finished && AiMCore.GetSingleton().IsSoundEnabled());
			// set continue button interactable + infotext
			if(level_finished)
			{
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Again").gameObject.SetActive(true);
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").gameObject.SetActive(true);
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Next").gameObject.SetActive(false);
				
				score_text += AiMTranslator.Translate("Congratulations") + ". " + AiMTranslator.Translate("You finished Level ") + m_current_level + ".\n";
				score_text += AiMTranslator.Translate("success") + " " + (int)((m_current_score + current_game_score) / 2.0f) + "% > 54%.";
			}
			else
			{
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Again").gameObject.SetActive(true);
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").gameObject.SetActive(true);
				handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Next").gameObject.SetActive(false);
				
				score_text += AiMTranslator.Translate("You failed to finish\nLevel ") + m_current_level + ".\n";
				score_text += AiMTranslator.Translate("success") + " " + (int)((m_current_score + current_game_score) / 2.0f) + "% < 55%.";
			}
		}
		else if (games == 1)
		{
			// On the last round of a task that is not the level's last, the text names the task
			// just finished, numbered as in Update.
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().fontSize = 25;

			// not last serie
			// finishtext after complete one game
			score_text += AiMTranslator.Translate("Congratulations") + ". ";
			score_text += AiMTranslator.Translate("finished_task") + (levels_series[m_current_level - 1] - m_current_level_serie + 1).ToString() + ".\n";
		}
		// show finish text
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = score_text;
	}

	public void FinishButtonContinue()
	{
		// Continue is shown only after the level's last round and is clickable only on a pass.
		ClearAccuracyLines();

		scores.Clear();

		// set high-score
		if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule007Controller.GetSingleton().GetModuleId(), m_current_level) < m_current_score)
		{
			// The stored best for this module and level is replaced only by a higher mean, saved
			// truncated to an integer.
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule007Controller.GetSingleton().GetModuleId(), m_current_level, (int)m_current_score);
		}

		if (m_current_level == 3)
		{
			// Finishing level 3 ends the module and resets the counters; the finish panel is still
			// hidden below.
			AiMModule007Controller.GetSingleton().ShowEndScreen();
			m_current_level_serie = 0;
			games = 3;
			current_game_score = 0;
			m_current_score = 0;
		}
		else
		{
			// levels_series[m_current_level] is the next level's task count, since the array is
			// indexed from 0 and levels from 1. It is set before SetCurrentLevel so that Start
			// keeps it.
			m_current_level_serie = levels_series[m_current_level];
			games = 3;
			current_game_score = 0;
			m_current_score = 0;

			// start next level and hide panel
			SetCurrentLevel(m_current_level + 1);
		}
		handle_finish_canvas.SetActive(false);
	}
	public void FinishButtonAgain()
	{
		ClearAccuracyLines();

		// set high-score of a passed level (Again is offered after a failed one too)
		if (m_current_score >= 55.0f && AiMCore.GetSingleton().GetUserData().GetScore(AiMModule007Controller.GetSingleton().GetModuleId(), m_current_level) < m_current_score)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule007Controller.GetSingleton().GetModuleId(), m_current_level, (int)m_current_score);
		}

		// Again restarts the same level from its first task with every counter reset.
		m_current_level_serie = levels_series[m_current_level - 1];
		games = 3;
		scores.Clear();
		current_game_score = 0;
		m_current_score = 0;

		// start level again
		handle_finish_canvas.SetActive(false);
		SetCurrentLevel(m_current_level);
	}
	public void FinishButtonNext()
	{
		ClearAccuracyLines();

		// Rounds count down within a task, and after the third round the next task starts with
		// three fresh rounds. Example: level 1 at serie 5 with games 3 goes to games 2, then 1,
		// then serie 4 with games 3.
		if (games == 1)
		{
			games = 3;
			m_current_level_serie--;
		}
		else
		{
			games--;
		}

		// start next game
		handle_finish_canvas.SetActive(false);
		// Calling SetCurrentLevel with the same level draws a new fraction for the next round.
		SetCurrentLevel(m_current_level);
	}

	public void OKButtonHelp()
	{
		// Closing help lets Update show the play view and read input again.
		help_canvas.gameObject.transform.FindChild("background").gameObject.SetActive(false);
	}
	/// <summary>
	/// Draws five horizontal bands centred on the target's screen x, with half-widths of 1 to 5
	/// times five_percent; a 600 pixel span gives 30, 60, 90, 120 and 150 pixels. The ends are
	/// converted to world x and drawn at the number line height with z set to 1.
	/// </summary>
	private void SetAccuracyLines(float fraction_position, float five_percent)
	{
        float left_pos = 0.0f;
        float right_pos = 0.0f;

		float ys = five_percent;
		for (int i = 0; i < 5; i++)
		{
			left_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(fraction_position - ys, 0.0f, 0.0f)).x;
			right_pos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(fraction_position + ys, 0.0f, 0.0f)).x;

			m_accuracy_lines[i].line_renderer.SetVertexCount(2);
			m_accuracy_lines[i].line_renderer.SetPosition(0, new Vector3(left_pos, m_line_rect_y, 1));
			m_accuracy_lines[i].line_renderer.SetPosition(1, new Vector3(right_pos, m_line_rect_y, 1));

			ys += five_percent;
		}
	}
	/// <summary>
	/// Prepares one round of the given level; every new round, task and level goes through here.
	/// </summary>
	public void SetCurrentLevel(int level_id)
	{
        // level data
		m_current_level = level_id;
		// Start lays the scene out again for the current screen; it keeps m_current_level_serie
		// unless that is 0, and keeps the accuracy lines already built.
		Start();
		// delete helpers
		for (int i = 0; i < helpers.Count; i++)
		{
			Destroy(helpers[i].sprite);
		}
		helpers.Clear ();

		// create current level
		current_position = new Vector2((float)(Screen.width / 2), 0);

		// frac_start_value is the value on the start flag: 1 on level 3 and 0 otherwise.
		float frac_start_value = 0.0f;
		if (level_id == 3)
		{
			frac_start_value = 1.0f;
		}
		
		// These screen shares match the flag positions passed to SetTablesPositions below and must
		// stay in step with them.
		float window_width_min = 0.0f;
		float window_width_max = 0.0f;
		if (level_id == 1)
		{
			window_width_min = 0.2f * Screen.width;
			window_width_max = 0.8f * Screen.width;
		}
		else if (level_id == 2)
		{
			window_width_min = 0.2f * Screen.width;
			window_width_max = 0.6f * Screen.width;
		}
		if (level_id == 3)
		{
			window_width_min = 0.33f * Screen.width;
			window_width_max = 0.66f * Screen.width;
		}
		while (true)
		{
			SetLevel();

			float fracStart = (float)a / (float)b;	// higher limitation value
			float onLine	= (float)n / (float)d;	// position value on the fraction line

			// This maps the target onto the screen the same way CheckResult does. Example on level
			// 2 with a/b = 1/2 and n/d = 6/6: 0.2w + 1 * 0.4w / 0.5 = 1.0w, which is off screen,
			// so another fraction is drawn. The loop repeats until the target lies between 5 and
			// 95 percent of the width.
			float posStart	= window_width_min + (onLine - frac_start_value) * (window_width_max - window_width_min) / (fracStart - frac_start_value);
			if (posStart > 0.05f * Screen.width && posStart < 0.95f * Screen.width)
			{
				break;
			}
		}

		// The start flag shows 1 on level 3 and 0 on levels 1 and 2.
		if (level_id == 3)
		{
			SetTablesValues(1);
		}
		else
		{
			SetTablesValues(0);
		}

		if (level_id == 1)
		{
			SetTablesPositions(0.2f, 0.8f);
		}
		if (level_id == 2)
		{
			SetTablesPositions(0.2f, 0.6f);
		}
		if (level_id == 3)
		{
			SetTablesPositions(0.33f, 0.66f);
		}

		
		// level special part
		// number line in front of sky
		if (m_current_level == 1 && m_current_level_serie == 5)
		{
			// SetHelpers reads the flags' x positions, which MoveTable has already set unless the
			// options screen is open, because a coroutine runs up to its first yield inside
			// StartCoroutine.
			m_number_line.GetComponent<SpriteRenderer>().sortingOrder = 2;
			SetHelpers();
		}
		else
		{
			m_number_line.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		
		// Calling Update directly refreshes labels and visibility at once instead of waiting for
		// the next frame.
		Update();
	}
	private void SetHelpers()
	{
		// Splits the distance between the start and max flags into ten steps, so the nine inner
		// marks divide that task's 0 to 1 span into tenths.
		float dp = Mathf.Abs(m_flag_start.transform.position.x - m_flag_max.transform.position.x) / 10.0f;

		float new_pos = dp;
		for (int i = 0; i < 9; i++)
		{
        	// The template is moved to each mark before AddHelper(true) copies its position; Start
        	// moves the template back at the next layout.
        	helper.transform.position = new Vector3(m_flag_start.transform.position.x + new_pos, y_line_pos - height_of_holder, 0);
			AddHelper(true);		
			new_pos += dp;
		}
	}

	/// <summary>
	/// Draws the target n/d and the max-flag fraction a/b for the current level and task.
	/// UnityEngine.Random.Range with int arguments excludes its upper bound, so Range(2, 16) gives
	/// 2 to 15.
	/// </summary>
	private void SetLevel()
	{
		// set fraction
		if (m_current_level == 1)
		{
			switch (m_current_level_serie)
			{	
                // soll 0 < x < 1
				case 5:
				{
					a = 1;
					b = 1;
					n = 1;
					// These are unit fractions from 1/2 to 1/15, with the max flag at 1.
					d = UnityEngine.Random.Range(2, 16);	// fraction
				}
				break;
								
                // soll 0 < x < 1
				case 4:
				{
					a = 1;
					b = 1;
					d = UnityEngine.Random.Range(2, 16);
					// n runs from 2 to d - 1, giving a non-unit fraction below 1. When d is 2 the
					// range is empty and Range returns 2, so the target is 2/2.
					n = UnityEngine.Random.Range(2, d);
				}
				break;
								
                // Abhängigkeit zwischen beiden Zahlen (n/d = 1/d)
				case 3:
				{
					//------------
					// a) 1/b -> d = b * r					(b unknown), n = 1
					// b) 1/d -> d = no relation			(b = 1), n = 1
					// c) d/b -> d = b * r					(b unknown), n = n * r;
					//
					// -> a) & c) combined: d = b * r, with n and r unknown, b = 1
					//------------
					a = 1;									// fraction
					b = UnityEngine.Random.Range(2, 8);
					n = 1;
					int r = UnityEngine.Random.Range(2, 8);	// n * r
					// Example: b = 3 and r = 2 give a max flag of 1/3 and a target of 1/6; the
					// target is always 1/r of the max flag's value.
					d = r * b;
				}
				break;

                // Abhängigkeit zwischen beiden Zahlen (n/d = a/b)
				case 2:
				{
					//------------
					// a) 1/b -> d = b * r						(b unknown), n = 1 * x;
					// b) 1/d -> d = no relation				(b = 1), n = 1 * x;
					// c) d/b -> d = b * r						(b unknown), n = n * x;
					// e) a/b -> d = b * r						(b unknown), n = a * x;,
					//
					// -> a) & c) & e)combined: d = b * r, with n, x, a unknown (d > n)
					//------------
					bool repeat = true;
					
					while (repeat)
					{
						a = 1;									// fraction
						b = UnityEngine.Random.Range(2, 8);
						n = UnityEngine.Random.Range(2, 8);
						int r = UnityEngine.Random.Range(2, 8);	// n * r
						d = r * b;
						
						// n * b <= d is the same as n <= r, so the target n/(r * b) is at most the
						// max flag's 1/b; for example b = 4, r = 5, n = 3 gives 3/20 against 1/4.
						if(n * b <= d)
						{
							repeat = false;
						}
					}
				}
				break;

                // n/d beliebig; die anderen Zahlengrenzen kürzen sich gerade weg
				default:
				{
					bool repeat = true;
					while (repeat)
					{
						b = UnityEngine.Random.Range(1, 8);		// fraction
						// When b is 1 the range for a is empty and a is 1, so the max flag shows
						// 1. The loop redraws until n/d does not exceed a/b.
						a = UnityEngine.Random.Range(1, b);		// max level 1, reduced
						int r = UnityEngine.Random.Range(2, 4);
						d = r * b;

						n = UnityEngine.Random.Range(1, (d));
						
						// check if numbers are solveable-> n > (a/b) * d
						float fraction_limit = (float)n / (float)d;
						float fraction_upper_limit = (float)a / (float)b;
						if (fraction_limit <= fraction_upper_limit)
						{
							repeat = false;
						}
					}
				}
				break;
			}
		}

		// soll 0 < x < 2
		else if (m_current_level == 2)
		{
			switch (m_current_level_serie)
			{
                // n/d nicht größer als doppelte differenz a-b; die anderen Zahlengrenzen kürzen sich gerade weg!
				case 3:
				{
					//------------
					// a) 1/b -> d = b * r						(b unknown), n = 1 * x;
					// b) 1/d -> d = no relation				(b = 1), n = 1 * x;
					//
					// -> a) & b) combined: d = b * r, n = 1 * x, with n, x, a unknown. /!\ 1 </= n <= d
					//------------
					a = 1;
					b = 1;
					d = UnityEngine.Random.Range(2, 8);

					n = UnityEngine.Random.Range(2, d - 1);
				}
				break;

                // n/d nicht größer als doppelte differenz a-b; die anderen Zahlengrenzen kürzen sich gerade weg! (Abhängigkeit zwischen den Zahlen: n/d = a/b)
				case 2:
				{
					//------------
					// a) d/b -> d = b * r				(b unknown), n = n * x
					// b) a/b -> d = b * r				(b unknown), n = a * x;
					//
					// -> a) & b) combined: d = b * r, n = a * x, with n, x, a unknown (d > n)
					//------------
					a = 1;																				// fraction
					b = UnityEngine.Random.Range(2, 8);
					
					int r = UnityEngine.Random.Range(2, 5);								// n * r
					d = r * b;
					// 2 * d / b equals 2 * r, so n runs up to 2r - 1 and the target n/(r * b)
					// stays below twice the max flag's 1/b.
					n = UnityEngine.Random.Range(1, (2 * d / b));
				}
				break;

                // n/d nicht größer als doppelte differenz a-b; die anderen Zahlengrenzen kürzen sich gerade weg!
				default:
				{
					b = UnityEngine.Random.Range(2, 8);
					a = UnityEngine.Random.Range(1, b);  // higher
					int r = UnityEngine.Random.Range(2, 5);
					d = r * b;

					// n runs from 1 to d + 2, so the target can pass a/b and even 1;
					// SetCurrentLevel rejects any draw that would land off screen.
					n = UnityEngine.Random.Range(1, d + 3);
				}
				break;
			}
		}

		// soll n (f_start) / d (f_end) = > 1/3 < x < 2/3
		else if (m_current_level == 3)
		{
			switch (m_current_level_serie)
			{
                // n/d-b; die anderen Zahlengrenzen kürzen sich gerade weg!
				case 2:
				{
					// Level 3 max flags lie between 1 and 2, since a runs from b + 1 to 2b - 1;
					// for example b = 4 gives 5/4, 6/4 or 7/4.
					b = UnityEngine.Random.Range(2, 8);
					a = UnityEngine.Random.Range(b+1, 2 * b);	// higher
					d = b;
					// Here d equals b, so the target and the max flag share a denominator. n runs
					// from 2 to a + 1, and when n is below b the target falls left of the start
					// flag.
					n = UnityEngine.Random.Range(2, a+2);			// must be lower than higher, start with one grater
				}
				break;

                // n/d-b/2; die anderen Zahlengrenzen kürzen sich gerade weg!
				default:
				{
					b = UnityEngine.Random.Range(2, 8);
					a = UnityEngine.Random.Range(b+1, 2 * b);	// higher
					int r = UnityEngine.Random.Range(2, 5);
					d = r * b;
					// n starts at half of d, using integer division.
					n = UnityEngine.Random.Range(d/2, a+2);			// must be lower than higher, start with one grater
				}
				break;
			}
		}
	}
	/// <summary>
	/// Writes the flag labels: child 1 of a flag holds a bar over the denominator, and child 2
	/// holds the numerator or a lone 1.
	/// </summary>
	private void SetTablesValues(int f_start)
	{
		// table values
		m_flag_start.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = f_start.ToString();
		m_flag_start.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = 13;

		string dist = "";
		// max table				
		if (a == 1 && b == 1)
		{
			// A max flag of 1/1 is shown as a single centred 1, with the denominator text cleared.
			m_flag_max.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = string.Empty;
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<TextMesh>().text = "1";
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().sortingOrder = 13;
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		}
		else
		{
			// A denominator of 10 or more gets one leading space under the bar, and a one-digit
			// denominator gets two.
			if (b * 10 >= 100)
			{
				dist = " ";
			}
			else
			{
				dist = "  ";
			}
			m_flag_max.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "___\n" + dist + b;
			m_flag_max.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = 13;
			m_flag_max.transform.GetChild(1).gameObject.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<TextMesh>().text = a.ToString();
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().sortingOrder = 13;
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<TextMesh>().anchor = TextAnchor.LowerCenter;
		}
		// fraction
		if (d == 1 && n == 1)
		{
			m_flag_fraction.game_object.gameObject.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = string.Empty;
			m_flag_fraction.game_object.gameObject.transform.GetChild(2).gameObject.GetComponent<TextMesh>().text = "1";
			m_flag_fraction.game_object.gameObject.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().sortingOrder = 16;
			m_flag_max.transform.GetChild(2).gameObject.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		}
		else
		{
			if (d * 10 >= 100)
				dist = " ";
			else
				dist = "  ";
			// The fraction flag's labels use sorting order 16, above the 13 used by the other
			// flags.
			m_flag_fraction.game_object.gameObject.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "___\n" + dist + d;
			m_flag_fraction.game_object.gameObject.transform.GetChild(1).gameObject.GetComponent<MeshRenderer>().sortingOrder = 16;
			m_flag_fraction.game_object.gameObject.transform.GetChild(2).gameObject.GetComponent<TextMesh>().text = n.ToString();
			m_flag_fraction.game_object.gameObject.transform.GetChild(2).gameObject.GetComponent<MeshRenderer>().sortingOrder = 16;
		}
	}
	private void SetTablesPositions(float f_start, float f_max)
	{
		// The flags' target x positions are shares of the screen width converted to world x.
		float tableXPosStart = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(f_start * Screen.width, 0.0f, 0.0f)).x;
		float tableXPosMax =GetComponent<Camera>().ScreenToWorldPoint(new Vector3(f_max * Screen.width, 0.0f, 0.0f)).x;

		// stop last move coroutine
		StopCoroutine(MoveTable(m_flag_fraction.game_object.gameObject, 0.0f));
		StopCoroutine(MoveTable(m_flag_start, tableXPosStart));
		StopCoroutine(MoveTable(m_flag_max, tableXPosMax));
		// Each flag falls from above the screen, and the fraction flag drops at world x 0.
		StartCoroutine(MoveTable(m_flag_fraction.game_object.gameObject, 0.0f));
		StartCoroutine(MoveTable(m_flag_start, tableXPosStart));
		StartCoroutine(MoveTable(m_flag_max, tableXPosMax));
	}
	private IEnumerator MoveTable(GameObject flag, float x_pos)
	{        
		// If the options screen is open when the coroutine starts, the flag is not moved at all.
		if (!AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			// The flag starts half a screen height above the top edge.
			float yVal = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, Screen.height * 0.5f + Screen.height, 0.0f)).y;
			
			flag.transform.position = new Vector3(x_pos, yVal, 0.0f);
			
			// table moves down from the sky
			while (flag.transform.position.y > y_line_pos)
			{
				// The flag falls 0.5 world units every 0.05 seconds, about 10 units a second. It
				// then snaps onto y_line_pos, because the last step can go past it.
				yVal -= 0.5f;
				flag.transform.position = new Vector3(x_pos, yVal, 0.0f);
				yield return new WaitForSeconds(0.05f);
			}
			flag.transform.position = new Vector3(x_pos, y_line_pos, 0.0f);
		}
	}

	// effect for helper
	private IEnumerator BlickBasket()
	{
		GameObject helper_basket = help_canvas.transform.FindChild("HelperBasketButton").gameObject;
        
		// counter rises from 0 to 5 and falls back to 0, one step every 0.2 seconds, so a full
		// pulse takes 10 steps, or 2 seconds.
		int counter = 0;
		int add = 1;
		while (true)
		{
			if(counter == 0)
			{
				add = 1;
			}
			if(counter == 5)
			{
				add = -1;
			}
			counter += add;

			// Scale grows by 0.02 on each rising step and shrinks by the same amount on each
			// falling step, peaking 0.10 above its starting value; the red channel drops to 0.85
			// at the peak, tinting the button.
			helper_basket.transform.localScale = new Vector3(helper_basket.transform.localScale.x + (float)add * 0.02f, helper_basket.transform.localScale.y + (float)add * 0.02f, 1);
			helper_basket.GetComponent<Image>().color = new Color(1.0f - (float)counter * 0.03f, 1.0f, 1.0f);
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// One coloured band: an instantiated line object parented to the camera, whose LineRenderer
	/// gets the given shader, colour, width and sorting order. As a struct it is copied by value,
	/// but every copy refers to the same GameObject and LineRenderer.
	/// </summary>
	private struct AccuracyLine
	{
		public GameObject line_object;
		public LineRenderer line_renderer;

		public AccuracyLine(GameObject go, Color lc, float scale, int order, Transform parent, Shader s)
		{
			line_object = go;
			line_object.transform.parent = parent;
			line_renderer = go.GetComponent<LineRenderer>();
			line_renderer.material.shader = s;
			line_renderer.material.color = lc;
			line_renderer.SetColors(lc, lc);
			line_renderer.SetWidth(scale, scale);
			line_renderer.sortingOrder = order;
		}
	}

	/// <summary>
	/// Wraps one helper marker's GameObject so the list holds references that can be destroyed and
	/// cleared together.
	/// </summary>
	private class Helper
	{
		public GameObject sprite;
	}
}
