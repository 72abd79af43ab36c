/*
 * Runs one screen of a cup-pouring puzzle in which the player must get one cup to hold exactly the
 * aim amount within one and a half times the level's best move count; level 4 adds a full middle
 * cup between the two side cups. SetCurrentLevel picks a series from the static levels table, sets
 * cup volumes and states, lays the cups out relative to the ground sprite and draws measure lines.
 * Each frame Update selects a cup on click, then reads a vertical drag or a drop on another cup at
 * release to call ReleaseCup, FillCup or one of the three pour methods. Those methods change cup
 * states at once, store target water heights in the m_active_cup_* fields and restart a coroutine
 * that animates the water sprites and keeps can_click false until it ends. When the aim is hit,
 * the move limit is passed or no water remains, HandleFinishWindow shows the result, and its
 * buttons lead to FinishButtonContinue or FinishButtonAgain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must sit on the same GameObject as the Camera, since layout, raycasts and measure lines all call
/// GetComponent&lt;Camera&gt;() on it.
/// </summary>
public class AiMModule006PlayScreen : MonoBehaviour
{
	// Level constants
	struct Level
	{
		/// <summary>
		/// Capacity of the left cup in units; SetLevel receives it as its third argument.
		/// </summary>
		public int cup_1;
		public int cup_2;
		/// <summary>
		/// Capacity of the middle cup; 0 means the series has no middle cup, which hides it, splits
		/// the screen into halves for the side cups and lets FillCup fill a side cup directly.
		/// </summary>
		public int cup_middle;
		/// <summary>
		/// Amount one cup must hold exactly for IsLevelFinished to report the aim reached.
		/// </summary>
		public int aim;
		/// <summary>
		/// Up to best_way * 1.5 moves still count as passed, e.g. 6 moves for a best_way of 4.
		/// </summary>
		public int best_way;
	}
	/// <summary>
	/// One-based level number; every lookup uses levels[m_current_level - 1], so it must stay
	/// within 1..6.
	/// </summary>
	private int m_current_level = 1;

	public Texture2D m_image_options;
	public Texture2D m_image_back;

	public Texture2D help_image;

	public GameObject line_prefab;
	public Shader line_shader; 
	/// <summary>
	/// Bottom fifth of the screen in pixels, set in Start; its centre fixes the ground sprite's
	/// position.
	/// </summary>
	Rect ground_rect;
	
	// Sky objects and data
	public GameObject m_sky_sprite;

	public GUIStyle text_style;
	public GameObject m_ground_sprite;

	public CupController m_cup_1;
	public CupController m_cup_2;
	public CupController m_cup_middle;
	/// <summary>
	/// Cup picked by the current press; null while nothing is selected, and EnableCups sets it back
	/// to null after every move or miss.
	/// </summary>
	CupController active_cup_controller = null;
	public GameObject m_water_sound;
	/// <summary>
	/// Source and target cups and the world y positions their water sprites should reach, written
	/// by the pour, fill and release methods just before they start a coroutine, and read by that
	/// coroutine while it animates.
	/// </summary>
	CupController m_active_cup_release;
	CupController m_active_cup_fill;
	float m_active_cup_release_value;
	float m_active_cup_fill_value;
	/// <summary>
	/// Series index 0..2 within the current level; only SetCurrentLevel with remain_level false
	/// picks a new one at random.
	/// </summary>
	int m_current_level_serie = 0;
	/// <summary>
	/// Starts at 15 + 5 * level in SetCurrentLevel and drops by one per move, so fewer moves leave
	/// a higher score to store.
	/// </summary>
	int m_current_score = 0;
	int m_current_moves = 0;
	/// <summary>
	/// Static table of six levels with three series each, rebuilt by InitLevels every time Start
	/// runs.
	/// </summary>
	static Level[][] levels = null;
	int old_count = 0;
	int tmp_old_count = 1;
	/// <summary>
	/// Set each frame in Update when a middle cup exists but every cup is empty, which fails the
	/// level.
	/// </summary>
	bool no_water = false;
	/// <summary>
	/// False while a water animation runs; blocks cup selection, the GUI buttons, Escape and the
	/// aim-based finish check.
	/// </summary>
	bool can_click;
	/// <summary>
	/// Stored at the Began phase and compared against the Ended position to choose release or fill.
	/// </summary>
	UnityEngine.Touch start_touch;
	/// <summary>
	/// Mouse press position; a z of -1 is the marker for no press recorded, since
	/// Input.mousePosition always has z 0.
	/// </summary>
	Vector3 start_pos_mouse;
	
	public GameObject handle_finish_canvas;
	public GameObject help_canvas;
	public GameObject fanfare_sound;
	/// <summary>
	/// Also called from SetCurrentLevel at the start of every level, so each time it rebuilds the
	/// level table, re-enables clicks, clears the stored mouse press and redoes all scaling.
	/// </summary>
	void Start ()
	{
		// Init level data only once
		InitLevels();
		// Set click allowed
		can_click = true;
		start_pos_mouse = new Vector3(0.0f, 0.0f, -1.0f);
		// Compute 90% of canvas width
		float x_percent_fourtyfive = (Screen.width*0.9f) / 900.0f;
		// Resize fail window
		handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(x_percent_fourtyfive, x_percent_fourtyfive, 1.0f); // scale percentage value to 1

		// Resize help window
		help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(x_percent_fourtyfive, x_percent_fourtyfive, 1.0f); // scale percentage value to 1
		// Text scale uses a 500 px reference, so on a 1000 px wide screen the score and aim texts
		// get scale 1.8 while the windows above get 1.0.
		x_percent_fourtyfive = (Screen.width*0.9f) / 500.0f;
		// Resize score and aim text depending on screen width
		help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(x_percent_fourtyfive, x_percent_fourtyfive, 1.0f); 
		help_canvas.transform.FindChild("AimText").GetComponent<RectTransform>().localScale = new Vector3(x_percent_fourtyfive, x_percent_fourtyfive, 1.0f); // scale percentage value to 1
		
		// Set cup state sorting layer and order in layer to one above the default layer
		m_cup_1.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Default";
		m_cup_1.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingOrder = 6;

		m_cup_2.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Default";
		m_cup_2.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingOrder = 6;

		m_cup_middle.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Default";
		m_cup_middle.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<MeshRenderer>().sortingOrder = 6;

		// Scale sky background so that it always covers the whole screen
		float ratio = m_sky_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_sky_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float newHeight = Screen.height;
		float newWidth = ratio * newHeight;
		if (newWidth < Screen.width) {
			newWidth = Screen.width;
			newHeight = newWidth / ratio;
		}
		
		// determine the sky background sprite rect (in this case game area)
		Rect skyRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
		// Compute world coordinates of the sky rect corner point
		Vector3 cornerInWorld = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f*Screen.width + skyRect.width, 0.5f*Screen.height + skyRect.height, 0));
		// Compute scale factors for sky sprite in x and y axes depending on world corner point and sprites original size
		float scaleFactorXSky = cornerInWorld.x / m_sky_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		// The x and y scales are computed independently, so the sky is stretched to that corner
		// point rather than kept at its sprite's aspect ratio.
		float scaleFactorYSky = cornerInWorld.y / m_sky_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_sky_sprite.transform.localScale = new Vector3(scaleFactorXSky, scaleFactorYSky, 1.0f);
		m_sky_sprite.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		
		// Scale ground so that it always covers the whole screen width
		ratio = m_ground_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_ground_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		newHeight = Screen.height;
		newWidth = ratio * newHeight;
		if (newWidth < Screen.width) {
			newWidth = Screen.width;
			newHeight = newWidth / ratio;
		}
		
		// determine the ground sprite rect (bottom of the game area)
		ground_rect = new Rect(0.0f, 0.0f, Screen.width, 0.2f*Screen.height);
		// Compute world coordinates of the ground rect corner point
		cornerInWorld = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f*Screen.width + ground_rect.width, 0.5f*Screen.height + ground_rect.height, 0));
		// Compute scale factors for ground sprite in x and y axes depending on world corner point and sprites original size
		scaleFactorXSky = cornerInWorld.x / m_ground_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		scaleFactorYSky = cornerInWorld.y / m_ground_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// World point of the ground rect's centre, screen (width / 2, 0.1 * height); the ground
		// sprite is centred there.
		Vector3 bottomOfScreen = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(ground_rect.center.x, ground_rect.center.y, 0));
		m_ground_sprite.transform.localScale = new Vector3(scaleFactorXSky, scaleFactorYSky, 1.0f);
		m_ground_sprite.transform.position = bottomOfScreen;
	}

	/// <summary>
	/// Runs the per-frame flow in a fixed order: refresh texts, return early behind any overlay,
	/// select a cup, interpret touch and then mouse release, refresh the cup labels and finally
	/// check for the end of the level. SetCurrentLevel also calls it directly so a new level shows
	/// at once.
	/// </summary>
	void Update ()
	{	
		// Set scor depending on current score
		string score_text = AiMTranslator.Translate("moves") + m_current_moves + " " + "    ";
		score_text += AiMTranslator.Translate("Score") + " : " + m_current_score;
		help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = score_text;
		
		// Reads the current level and series, so both must be valid before the first frame; the
		// field defaults, level 1 and series 0, cover the time before SetCurrentLevel runs.
		string aim_text = AiMTranslator.Translate("aim") + " : " + levels[m_current_level - 1][m_current_level_serie].aim + " L";
		help_canvas.transform.FindChild("AimText").GetComponent<Text>().text = aim_text;

		// Leave update if any window is opened (leaderboard, options, ok window, fail window)
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible() || handle_finish_canvas.activeSelf|| help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
		{		
			// While an overlay is open, the window texts are refreshed from AiMTranslator and the
			// cups, measure lines and score texts are hidden every frame; the code after this
			// block shows them again once every overlay is closed.
			help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("006_help_info");
			help_canvas.transform.FindChild("background").FindChild("Fill").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Fill cup");
			help_canvas.transform.FindChild("background").FindChild("Release").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Release cup");
			help_canvas.transform.FindChild("background").FindChild("FillAnotherCup").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Fill another cup");

			handle_finish_canvas.transform.FindChild("background").FindChild("Continue").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Continue");
			handle_finish_canvas.transform.FindChild("background").FindChild("Again").FindChild("Text").GetComponent<Text>().text = AiMTranslator.Translate("Again");

			// Hide all
			m_cup_1.cup_sprite.SetActive(false);
			m_cup_2.cup_sprite.SetActive(false);
			m_cup_middle.cup_sprite.SetActive(false);
			for(int i = 0; i < m_cup_1.measure_lines.Count; i++)
			{
				m_cup_1.measure_lines[i].line_object.SetActive(false);
			}
			for(int i = 0; i < m_cup_2.measure_lines.Count; i++)
			{
				m_cup_2.measure_lines[i].line_object.SetActive(false);
			}
			for(int i = 0; i < m_cup_middle.measure_lines.Count; i++)
			{
				m_cup_middle.measure_lines[i].line_object.SetActive(false);
			}
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);
			help_canvas.transform.FindChild("AimText").gameObject.SetActive(false);
			return;
		}
		else if(can_click && Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape only works when no overlay is open and no animation is running; the rest of
			// this frame still runs.
			AiMModule006Controller.GetSingleton().ShowStartScreen();
		}
		
		
		// Show game objects
		m_sky_sprite.SetActive(true);
		m_ground_sprite.SetActive(true);

		m_cup_1.cup_sprite.SetActive(true);
		m_cup_2.cup_sprite.SetActive(true);
		m_cup_middle.cup_sprite.SetActive(true);
		help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);
		help_canvas.transform.FindChild("AimText").gameObject.SetActive(true);
		for(int i = 0; i < m_cup_1.measure_lines.Count; i++)
		{
			m_cup_1.measure_lines[i].line_object.SetActive(true);
		}
		for(int i = 0; i < m_cup_2.measure_lines.Count; i++)
		{
			m_cup_2.measure_lines[i].line_object.SetActive(true);
		}
		for(int i = 0; i < m_cup_middle.measure_lines.Count; i++)
		{
			m_cup_middle.measure_lines[i].line_object.SetActive(true);
		}
		// Fail condition: a middle cup exists (volume not 0), yet it and both side cups are empty,
		// so no water is left to pour. Levels without a middle cup never set it, since FillCup can
		// refill side cups there.
		no_water = m_cup_middle.GetVolume() != 0 && m_cup_middle.GetState() == 0 && m_cup_1.GetState() == 0 && m_cup_2.GetState() == 0;
		// No active cup controller, search for one if game is not finished (level not reached)
		if (active_cup_controller == null && can_click && !IsLevelFinished())
		{
			// The checks run in a fixed order, so later cups win: if several report a click, the
			// middle cup beats cup 2, which beats cup 1.
			if(m_cup_1.wasClicked() || m_cup_2.wasClicked() || m_cup_middle.wasClicked())
			{
				active_cup_controller = m_cup_1;
				if(m_cup_2.wasClicked())
				{
					active_cup_controller = m_cup_2;
				}
				if(m_cup_middle.wasClicked())
				{
					active_cup_controller = m_cup_middle;
				}
				active_cup_controller.GetComponent<Animator>().SetBool("isClicked", true);
			}
		}

		// Handle touch action for cup changes
		if(Input.touchCount > 0 && active_cup_controller != null)
		{
		    // Only the first touch is read.
		    UnityEngine.Touch touch = Input.touches[0];
			// Phase began, remember start position
		    if (touch.phase == TouchPhase.Began)
		    {
				start_touch = touch;
		    }
			// Touch ended, check action (including cancel case) 
		    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
		        // Perform a raycast to find a cup on the stop position
		        RaycastHit2D hit = Physics2D.Raycast(GetComponent<Camera>().ScreenToWorldPoint(touch.position), Vector2.zero);
				// A raycast with a zero direction acts as a point test at the release position;
				// only colliders tagged Cup count.
				if(hit.collider != null && hit.transform.gameObject.tag == "Cup")
				{
					GameObject game_object = hit.transform.gameObject;
					// Release or fill start cup
					if(game_object == active_cup_controller.gameObject)
					{
						// Dragging down on the selected cup empties it and dragging up fills it; a
						// release at exactly the start height does nothing and keeps the cup
						// selected.
						if(touch.position.y < start_touch.position.y)
						{
							ReleaseCup(active_cup_controller);
						}
						else if(touch.position.y > start_touch.position.y)
						{
							FillCup(active_cup_controller);
						}
					}
					// Fill that cup
					else
					{
						// Dropping on another cup pours the selected cup into it; the target is
						// found by GameObject name, so the scene objects must keep the names
						// cup_1, cup_2 and middle_cup.
						if(game_object.name == "cup_1")
						{
							FillCup1(active_cup_controller);
						}
						else if (game_object.name == "cup_2")
						{
							FillCup2(active_cup_controller);
						}
						else if(game_object.name == "middle_cup")
						{
							FillMiddleCup(active_cup_controller);
						}
					}
				}
				// No cup is found, enable all cups
				else
				{
					// A release that hits no cup cancels the selection.
					EnableCups();
				}
		    }
		}

		// Handle mouse down
		if(Input.GetMouseButtonDown(0) && active_cup_controller != null)
		{
			Vector3 pos = Input.mousePosition;
			// Remember position if no previous mouse button hold found
			if(start_pos_mouse == new Vector3(0.0f, 0.0f, -1.0f))
			{
				start_pos_mouse = pos;
			}
		}

		// Handle mouse up
		if(Input.GetMouseButtonUp(0) && active_cup_controller != null)
		{
			// Perform a raycast to find a cup on the mouse up position
			RaycastHit2D hit = Physics2D.Raycast(GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			if(hit.collider != null && hit.transform.gameObject.tag == "Cup")
			{
				GameObject game_object = hit.transform.gameObject;
				// Release or fill start cup
				if(game_object == active_cup_controller.gameObject)
				{
					if(Input.mousePosition.y < start_pos_mouse.y)
					{
							ReleaseCup(active_cup_controller);
					}
					else if(Input.mousePosition.y > start_pos_mouse.y)
					{
						FillCup(active_cup_controller);
					}
					
				}
				// Fill that cup
				else
				{
					if(game_object.name == "cup_1")
					{
						FillCup1(active_cup_controller);
					}
					else if (game_object.name == "cup_2")
					{
						FillCup2(active_cup_controller);
					}
					else if(game_object.name == "middle_cup")
					{
						FillMiddleCup(active_cup_controller);
					}
				}
			}
			// No cup is found, enable all cups
			else
			{
				EnableCups();
			}
			// The marker is reset after every release so the next press is recorded fresh.
			start_pos_mouse = new Vector3(0.0f, 0.0f, -1.0f);
		}
		// Labels are refreshed after the moves above, so they show the new states in the same
		// frame.
		SetCurrentState(m_cup_1);
		SetCurrentState(m_cup_2);
		SetCurrentState(m_cup_middle);
		// Handle level finish or fail
		if(can_click && IsLevelFinished() || no_water)
		{
			HandleFinishWindow();
		}
	}

	// Show option, leaderboard and  walkthrough buttons
	void OnGUI()
	{
		// Skipped while any overlay is shown, matching the early return in Update.
		if(help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf || handle_finish_canvas.activeSelf || AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			return;
		}
		// Sizes are given in dp and converted to pixels: 50 dp buttons with 10 dp spacing.
		float buttonsize_padding = AiMHelpers.ConvertDpToPx(10.0f);
		float buttonsize             = AiMHelpers.ConvertDpToPx(50.0f);

		//options
		Rect options_button_rect_in_pixel = new Rect(Screen.width - 0.5f * buttonsize_padding - buttonsize,
													 0.5f * buttonsize_padding,
													 buttonsize, buttonsize);
		// Options sits in the top-right corner, half a padding from the edges; clicks are ignored
		// while can_click is false.
		if (GUI.Button(options_button_rect_in_pixel, m_image_options, AiMCore.GetSingleton().m_empty_button_style) && can_click)
			AiMCore.GetSingleton().ShowOptionsScreen();

		//help button
		Rect walkthrough_button_rect_in_pixel = new Rect(Screen.width - 1.0f * buttonsize_padding - 2.0f * buttonsize,
												 0.5f * buttonsize_padding,
												 buttonsize, buttonsize);
		// Help sits one button width plus a padding left of Options, at x = width - padding - 2 *
		// buttonsize.
		if (GUI.Button(walkthrough_button_rect_in_pixel, help_image, AiMCore.GetSingleton().m_empty_button_style) && can_click)
			help_canvas.transform.FindChild("background").gameObject.SetActive(true);

		//back
		Rect back_button_rect_in_pixel = new Rect(0.5f * buttonsize_padding,
												 0.5f * buttonsize_padding,
												 buttonsize, buttonsize);
		// Back sets the help background active before returning to the start screen, so while it
		// stays active Update and OnGUI take their overlay paths.
		if (GUI.Button(back_button_rect_in_pixel, m_image_back, AiMCore.GetSingleton().m_empty_button_style) && can_click)
		{
			help_canvas.gameObject.transform.FindChild("background").gameObject.SetActive(true);
			AiMModule006Controller.GetSingleton().ShowStartScreen();
		}
	}



	/// <summary>
	/// Puts every cup back into the same idle state and clears active_cup_controller; called after
	/// each move and after a release that hits no cup, so each move needs a fresh selection.
	/// </summary>
	void EnableCups()
	{
		// Enable cup clicks
		m_cup_1.setClick(false);
		m_cup_2.setClick(false);
		m_cup_middle.setClick(false);
		
		// Enable cup selections
		m_cup_1.SetSelected(true);
		m_cup_2.SetSelected(true);
		m_cup_middle.SetSelected(true);

		// Set animation to idle
		m_cup_1.GetComponent<Animator>().SetBool("isClicked", false);
		m_cup_2.GetComponent<Animator>().SetBool("isClicked", false);
		m_cup_middle.GetComponent<Animator>().SetBool("isClicked", false);
		
		// Clear active controller
		active_cup_controller = null;
	}



	/// <summary>
	/// Pours the given cup into the middle cup, moving the smaller of the source amount and the
	/// space left. States change at once, and DecreaseWaterCoroutine afterwards animates the water
	/// sprites toward the targets stored here.
	/// </summary>
	void FillMiddleCup(CupController cup)
	{
		// Check if water is in clicked cup and middle cup has water volume left
        if (cup.GetState() > 0 && m_cup_middle.GetVolume() > 0 && m_cup_middle.GetState() != m_cup_middle.GetVolume())
		{
			// Increment moves, set animation state and decremnt score after change
			m_current_moves++;
			m_current_score--;
			cup.GetComponent<Animator>().SetBool("isClicked", false);
			
			// Get states
			int startState = cup.GetState();
			int endState = m_cup_middle.GetState();

			// Get release and fill position
			float releaseWaterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			float releaseYPos = cup.cup_water.transform.position.y;
			float fillWaterHeight = (m_cup_middle.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_cup_middle.cup_water.transform.lossyScale.y)  / (m_cup_middle.GetVolume());
			float fillYPos = m_cup_middle.cup_water.transform.position.y;

			// Set new states
			if(endState + startState >= levels[m_current_level - 1][m_current_level_serie].cup_middle)
			{
				cup.SetState(cup.GetState() - (levels[m_current_level - 1][m_current_level_serie].cup_middle - endState));
				m_cup_middle.SetState(levels[m_current_level - 1][m_current_level_serie].cup_middle);
			}
			else
			{
				m_cup_middle.SetState(endState + cup.GetState());
				cup.SetState(0);
			}

			// Set new yPos from current states
			m_active_cup_release_value = releaseYPos - releaseWaterHeight * (startState - cup.GetState());
			m_active_cup_release = cup;
			
			m_active_cup_fill_value = fillYPos + fillWaterHeight * (m_cup_middle.GetState() - endState);
			m_active_cup_fill = m_cup_middle;

			// Stopping by name first keeps a single pour animation running; the restarted one
			// begins from wherever the sprites currently are.
			StopCoroutine("DecreaseWaterCoroutine");
			StartCoroutine("DecreaseWaterCoroutine");
			
			// Enable cup state
			EnableCups();
		}
	}

	/// <summary>
	/// Same transfer as FillMiddleCup with cup 2 as the target; the full case sets cup 2 to the
	/// level's cup_2 capacity, which SetCurrentLevel also uses as its volume.
	/// </summary>
	void FillCup2(CupController cup)
	{
		// Check if water is in cup 1 and cup 2 has volume left
        if (cup.GetState() > 0 && m_cup_2.GetState() != m_cup_2.GetVolume())
		{
			// Increment moves, set animation state and decremnt score after change
			m_current_moves++;
			m_current_score--;
			cup.GetComponent<Animator>().SetBool("isClicked", false);
			
			// Get states
			int startState = cup.GetState();
			int endState = m_cup_2.GetState();
			int volume = m_cup_2.GetVolume();

			// Get release and fill position
			float releaseWaterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			float releaseYPos = cup.cup_water.transform.position.y;
			float fillWaterHeight = (m_cup_2.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_cup_2.cup_water.transform.lossyScale.y)  / (m_cup_2.GetVolume());
			float fillYPos = m_cup_2.cup_water.transform.position.y;

			// Set new states
			if(endState + startState >= volume)
			{
				cup.SetState(cup.GetState() - (volume - endState));
				m_cup_2.SetState(levels[m_current_level - 1][m_current_level_serie].cup_2);
			}
			else
			{
				m_cup_2.SetState(endState + cup.GetState());
				cup.SetState(0);
			}
			
			// Set new yPos from current states
			m_active_cup_release_value = releaseYPos - releaseWaterHeight * (startState - cup.GetState());
			m_active_cup_release = cup;
			
			m_active_cup_fill_value = fillYPos + fillWaterHeight * (m_cup_2.GetState() - endState);
			m_active_cup_fill = m_cup_2;
			
			StopCoroutine("DecreaseWaterCoroutine");
			StartCoroutine("DecreaseWaterCoroutine");

			// Enable cup state
			EnableCups();
		}
	}

	/// <summary>
	/// Mirror of FillCup2 with cup 1 as the target.
	/// </summary>
	void FillCup1(CupController cup)
	{
		// Check if water is in cup and cup 1 has volume left
        if (cup.GetState() > 0 && m_cup_1.GetState() != m_cup_1.GetVolume())
		{
			// Increment moves, set animation state and decremnt score after change
			m_current_moves++;
			m_current_score--;
			cup.GetComponent<Animator>().SetBool("isClicked", false);
			
			// Get states
			int startState = cup.GetState();
			int endState = m_cup_1.GetState();
			int volume = m_cup_1.GetVolume();

			// Get release and fill position
			float releaseWaterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			float releaseYPos = cup.cup_water.transform.position.y;
			float fillWaterHeight = (m_cup_1.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_cup_1.cup_water.transform.lossyScale.y)  / (m_cup_1.GetVolume());
			float fillYPos = m_cup_1.cup_water.transform.position.y;

			// Set new states
			if(endState + startState >= volume)
			{
				cup.SetState(cup.GetState() - (volume - endState));
				m_cup_1.SetState(levels[m_current_level - 1][m_current_level_serie].cup_1);
			}
			else
			{
				m_cup_1.SetState(endState + startState);
				cup.SetState(0);
			}

			// Set new yPos from current states
			m_active_cup_release_value = releaseYPos - releaseWaterHeight * (startState - cup.GetState());
			m_active_cup_release = cup;

			m_active_cup_fill_value = fillYPos + fillWaterHeight * (m_cup_1.GetState() - endState);
			m_active_cup_fill = m_cup_1;

			StopCoroutine("DecreaseWaterCoroutine");
			StartCoroutine("DecreaseWaterCoroutine");
			
			// Enable cup state
			EnableCups();
		}
	}

	/// <summary>
	/// Fills a cup to its volume from outside, which is only allowed in series without a middle
	/// cup; with a middle cup, water can only arrive by pouring.
	/// </summary>
	void FillCup(CupController cup)
	{
		// Check if water is not in middle cup
		if(levels[m_current_level - 1][m_current_level_serie].cup_middle == 0 && cup.GetState() != cup.GetVolume())
        {
			m_current_moves++;
			m_current_score--;
			// Get fill position
			float waterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			
			float yPos = cup.cup_water.transform.position.y;

			// Set new yPos from current states
			m_active_cup_fill_value = yPos + waterHeight * (cup.GetVolume() - cup.GetState());
			m_active_cup_fill = cup;

			StopCoroutine("FillCupCoroutine");
			StartCoroutine("FillCupCoroutine");
			
			// Enable cup state
			EnableCups();

			// The state is set after the coroutine starts; the coroutine only reads sprite
			// positions and the stored target, so this order does not change the animation.
			cup.SetState(cup.GetVolume());
		}
	}

	/// <summary>
	/// Fills the finish window for one of three outcomes, checked in order: no water left, aim
	/// reached within the move limit, or too many moves. Because IsLevelFinished only reports true
	/// on the aim or on exceeding the limit, reaching the success branch means a cup holds the aim.
	/// </summary>
	void HandleFinishWindow()
	{
		string message = string.Empty;
		int bestWay = levels[m_current_level - 1][m_current_level_serie].best_way;
		// The move limit is 1.5 times the best way, e.g. a best_way of 6 allows up to 9 moves.
		bool enoughMoves = m_current_moves <= bestWay * 1.5f;
		AudioSource fanfare_audio = fanfare_sound.GetComponent<AudioSource>();
		// The fanfare is unmuted only on success with sound enabled; it is muted in both fail
		// cases.
		fanfare_audio.mute = !(!no_water && enoughMoves && AiMCore.GetSingleton().IsSoundEnabled());
		
		// Showing the canvas makes Update return early from the next frame on and ends BlickAim's
		// loop.
		handle_finish_canvas.SetActive(true);
		if(no_water)
		{
			// Continue stays disabled on failure, which FinishButtonContinue relies on, since it
			// saves and advances without checking the result.
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
			handle_finish_canvas.transform.FindChild("background").GetComponent<Image>().color = Color.red;
			message = AiMTranslator.Translate("no_water") + "\n";
			message += AiMTranslator.Translate("try_again");
		}
		else if(enoughMoves)
		{
			// You can only finish the level with least moves
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;
			handle_finish_canvas.transform.FindChild("background").GetComponent<Image>().color = Color.green;
			message = AiMTranslator.Translate("Congratulations") + "!\n ";
			message += AiMTranslator.Translate("You finished Level ") + m_current_level + " !\n";
			if(m_current_moves == bestWay)
			{
				message += AiMTranslator.Translate("shortest_way_found");
			}
			else
			{
				// Buckets: exactly 1 extra move, 2 to 4, and anything else; a best_way of 10
				// allows up to 5 extra moves, which falls into the last bucket.
				int dif = m_current_moves - bestWay;
				if(dif == 1)
				{
					message += AiMTranslator.Translate("better_way_info_1");
				}
				else if(dif >= 2 && dif <= 4)
				{
					message += string.Format(AiMTranslator.Translate("better_way_info_2"), m_current_moves - bestWay);
				}
				else
				{
					message += string.Format(AiMTranslator.Translate("better_way_info_5"), m_current_moves - bestWay);
				}
			}
		}
		else
		{
			// You can not finish the level with level count of moves
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
			handle_finish_canvas.transform.FindChild("background").GetComponent<Image>().color = Color.red;
			message = AiMTranslator.Translate("too_many_moves") + "\n";
			message += AiMTranslator.Translate("try_again");
		}
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = message;
	}

	/// <summary>
	/// Saves the score when it beats the stored one, then goes to the end screen after level 6 or
	/// to the next level with a new random series.
	/// </summary>
	public void FinishButtonContinue()
	{
		handle_finish_canvas.SetActive(false);
		
		// Update score only if new one is higher then old one
		if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule006Controller.GetSingleton().GetModuleId(), m_current_level)  < m_current_score)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule006Controller.GetSingleton().GetModuleId(), m_current_level, m_current_score);
		}

		if(m_current_level == 6)
		{
			AiMModule006Controller.GetSingleton().ShowEndScreen();
		}
		else
		{
			SetCurrentLevel(m_current_level + 1, false);
		}
	}

	/// <summary>
	/// Replays the same series; the score is saved only when the level was passed, checked with the
	/// same rule as HandleFinishWindow.
	/// </summary>
	public void FinishButtonAgain()
	{
		handle_finish_canvas.SetActive(false);
		// Update score only if the level was passed and the new one is higher then old one
		bool passed = !no_water && m_current_moves <= levels[m_current_level - 1][m_current_level_serie].best_way * 1.5f;
		if(passed && AiMCore.GetSingleton().GetUserData().GetScore(AiMModule006Controller.GetSingleton().GetModuleId(), m_current_level)  < m_current_score)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule006Controller.GetSingleton().GetModuleId(), m_current_level, m_current_score);
		}
		tmp_old_count++;
		// remain_level true keeps m_current_level_serie, so the retry uses the same cup sizes.
		SetCurrentLevel(m_current_level, true);
	}

	/// <summary>
	/// Closes the help window; Update shows the game again on its next frame.
	/// </summary>
	public void OKButtonHelp()
	{
		help_canvas.gameObject.transform.FindChild("background").gameObject.SetActive(false);
	}

	/// <summary>
	/// True when the move limit is exceeded or any cup holds exactly the aim; callers tell success
	/// from failure by the move count.
	/// </summary>
	private bool IsLevelFinished()
	{
		int aim = levels[m_current_level - 1][m_current_level_serie].aim;
		float aimByMoves = levels[m_current_level - 1][m_current_level_serie].best_way;
		if(m_current_moves > aimByMoves * 1.5f || m_cup_1.GetState() == aim || m_cup_2.GetState() == aim || m_cup_middle.GetState() == aim)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills six levels of three series each; SetLevel takes sizes in left, middle, right order, so
	/// SetLevel(0, 0, 3, 0, 4, 1, 2) is a 3 cup and a 4 cup with no middle cup, aim 1 and best way
	/// 2.
	/// </summary>
	private void InitLevels()
	{
		levels = new Level[6][];
		// Level 1
		levels[0] = new Level[3];
		SetLevel(0, 0, 3, 0, 4, 1, 2);
		SetLevel(0, 1, 5, 0, 6, 1, 2);
		SetLevel(0, 2, 7, 0, 8, 1, 2);
		
		// Level 2
		levels[1] = new Level[3];
		SetLevel(1, 0, 3, 0, 5, 1, 4);
		SetLevel(1, 1, 7, 0, 4, 1, 4);
		SetLevel(1, 2, 9, 0, 5, 1, 4);
		
		// Level 3
		levels[2] = new Level[3];
		SetLevel(2, 0, 3, 0, 5, 4, 6);
		SetLevel(2, 1, 5, 0, 7, 4, 6);
		SetLevel(2, 2, 7, 0, 9, 4, 6);
		
		// Level 4
		levels[3] = new Level[3];
		// Level 4 is the only level with a middle cup; its series start with 18, 8 or 13 units in
		// the middle, beside side cups of 5 and 3.
		SetLevel(3, 0, 5, 18, 3, 4, 6);
		SetLevel(3, 1, 5, 8, 3, 4, 6);
		SetLevel(3, 2, 5, 13, 3, 4, 5);
		
		// Level 5
		levels[4] = new Level[3];
		SetLevel(4, 0, 3, 0, 7, 5, 8);
		SetLevel(4, 1, 5, 0, 8, 1, 8);
		SetLevel(4, 2, 7, 0, 9, 3, 8);

		// Level 6
		levels[5] = new Level[3];
		SetLevel(5, 0, 5, 0, 8, 4, 10);
		SetLevel(5, 1, 7, 0, 9, 6, 10);
		SetLevel(5, 2, 9, 0, 10, 3, 10);
	}

	/// <summary>
	/// Empties a cup in one move: the target drops by its whole state in unit heights, and the
	/// state is set to 0 after the animation has started.
	/// </summary>
	private void ReleaseCup(CupController cup)
	{
        if (cup.GetState() > 0)
		{
			cup.GetComponent<Animator>().SetBool("isClicked", false);
			m_current_moves++;
			m_current_score--;
			// Get release position
			float waterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			float yPos = cup.cup_water.transform.position.y;

			// Set new yPos from current states
			m_active_cup_release_value = yPos - waterHeight * cup.GetState();
			m_active_cup_release = cup;
			StopCoroutine("ReleaseCupCoroutine");
			StartCoroutine("ReleaseCupCoroutine");
			
			// Enable cup state
			EnableCups();

			cup.SetState(0);
		}
	}
	
	/// <summary>
	/// Moves a cup's water sprite down by its current state to the empty baseline, using the volume
	/// and state from before the level change; cups with volume 0 are skipped, which also avoids a
	/// division by a zero volume.
	/// </summary>
	private void ResetWater(CupController cup)
	{
		if(cup.GetVolume() > 0)
		{
			// Get release position
			float waterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
			float yPos = cup.cup_water.transform.position.y;
			
			
			// Set new yPos from current states
			float m_active_cup_release_volume = yPos - waterHeight * cup.GetState();
			cup.cup_water.transform.position = new Vector3(cup.cup_water.transform.position.x, m_active_cup_release_volume, 0.0f);
		}
	}

	/// <summary>
	/// Builds a level: re-runs Start, resets score, moves and water, picks the series, sets volumes
	/// and states, lays out the cups and measure lines, then runs Update once.
	/// </summary>
	public void SetCurrentLevel(int level_id, bool remain_level)
	{
		Start();
		m_current_level = level_id;
		// Level 1 starts at 20 and level 6 at 45.
		m_current_score = 15 + m_current_level * 5;

		fanfare_sound.GetComponent<AudioSource>().Stop();
		// Must run before the SetVolume and SetState calls below, since it lowers the water by the
		// old state and the old unit height.
		ResetWater(m_cup_1);
		ResetWater(m_cup_2);
		ResetWater(m_cup_middle);
		if(!remain_level)
		{
			// Integer Random.Range excludes the upper bound, giving series 0, 1 or 2.
			m_current_level_serie =  UnityEngine.Random.Range(0, 3);
		}
		int cup_1 = levels[m_current_level - 1][m_current_level_serie].cup_1;
		int cup_2 = levels[m_current_level - 1][m_current_level_serie].cup_2;
		int cup_middle = levels[m_current_level - 1][m_current_level_serie].cup_middle;
		m_current_moves = 0;
		m_cup_1.SetVolume(cup_1);
		m_cup_middle.SetVolume(cup_middle);
		m_cup_2.SetVolume(cup_2);
		m_cup_1.SetState(0);
		m_cup_2.SetState(0);
		// Side cups start empty and the middle cup full.
		m_cup_middle.SetState(cup_middle);

		// Lines are cleared before SetMeasureLines, which indexes its new lines from 0 and so
		// needs an empty list.
		m_cup_1.ClearLines();
		m_cup_2.ClearLines();
		m_cup_middle.ClearLines();

		// Restarted so the aim text pulses again, since the coroutine stops once the finish window
		// has been shown.
		StopCoroutine("BlickAim");
		StartCoroutine("BlickAim");

		//Generate y cup position relative to ground
		float height = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 2.0f * gameObject.GetComponent<Camera>().WorldToScreenPoint(m_ground_sprite.transform.position).y, 0.0f)).y;
		
		// Cups stand at the world y computed above, twice the ground centre's screen height; the
		// rects below split the screen width into columns whose centres give the side cups' x
		// positions.
		Rect leftRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		Rect rightRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		//Generate cups x rect position
		if(cup_middle == 0)
		{
			// Scale 0 hides the middle cup while the side cups take the left and right halves.
			m_cup_middle.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			leftRect = new Rect(0.0f, 0.0f, 0.5f*Screen.width, Screen.height);
			rightRect = new Rect(0.5f*Screen.width, 0.0f, 0.5f*Screen.width, Screen.height);
		}
		else
		{
			// The middle cup grows with capacity, e.g. 8 units give a scale of 1.18 by 0.94.
			m_cup_middle.transform.localScale = new Vector3(0.7f + 0.06f*cup_middle, 0.7f + 0.03f*cup_middle, 1.0f);
			
			m_cup_middle.transform.position = new Vector3(0.0f, height, 0.0f);
			// Side columns are the outer thirds, with the middle cup at world x 0.
			leftRect = new Rect(0.0f, 0.0f, 0.33f*Screen.width, Screen.height);
			rightRect = new Rect(0.66f*Screen.width, 0.0f, 0.33f*Screen.width, Screen.height);
			
			float waterHeight = (m_cup_middle.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_cup_middle.cup_water.transform.lossyScale.y)  / (cup_middle);
			float xPos = m_cup_middle.cup_water.transform.position.y;
			
			// Set new yPos by volume
			float y_water = xPos + waterHeight * cup_middle;
			// Raises the water by volume unit heights, from the empty baseline to full.
			m_cup_middle.cup_water.transform.position = new Vector3(m_cup_middle.cup_water.transform.position.x, y_water, 0.0f);
			
			// Create measure lines
			SetMeasureLines(m_cup_middle);
		}
		float x = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(leftRect.center.x, leftRect.center.y, 0.0f)).x;
		// Side cups scale with capacity, e.g. 5 units give 0.8; the scale is set before
		// SetMeasureLines, which reads the scaled bounds.
		m_cup_1.cup_sprite.transform.localScale = new Vector3(0.4f + 0.08f*cup_1, 0.4f + 0.08f*cup_1, 1.0f);
		m_cup_1.cup_sprite.transform.position = new Vector3(x, height, 0.0f);
		// Create measure lines
		SetMeasureLines(m_cup_1);

		x = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(rightRect.center.x, rightRect.center.y, 0.0f)).x;
		m_cup_2.transform.localScale = new Vector3(0.4f + 0.08f*cup_2, 0.4f + 0.08f*cup_2, 1.0f);
		m_cup_2.transform.position = new Vector3(x, height, 0.0f);
		// Create measure lines
		SetMeasureLines(m_cup_2);
		// Runs one frame's logic at once so the labels and visibility match the new level.
		Update();
	}

	/// <summary>
	/// Adds volume - 1 horizontal lines, one per unit boundary, starting one unit height above the
	/// cup base; a 5-unit cup gets lines at 1 to 4 unit heights and none at the bottom or the brim.
	/// </summary>
	private void SetMeasureLines(CupController cup)
	{
		// Determine yPos of one partition measure in cup
		float waterHeight = (cup.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * cup.cup_water.transform.lossyScale.y)  / (cup.GetVolume());
		
		//Determine cup bounds with and starting yPos
		float bounds_width = cup.cup_sprite.GetComponent<SpriteRenderer>().bounds.max.x - cup.cup_sprite.GetComponent<SpriteRenderer>().bounds.min.x;
		// The base is the same ground-based y that SetCurrentLevel places the cups at.
		float yPos = waterHeight + gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 2.0f * gameObject.GetComponent<Camera>().WorldToScreenPoint(m_ground_sprite.transform.position).y, 0.0f)).y;		
		
		// Compute middle cup specific measure lines 
		Color line_color = Color.blue;
		// Middle cup lines start yellow because that cup starts full; side cup lines start blue.
		if(cup.gameObject.name == "middle_cup")
		{
			line_color = Color.yellow;
		}
		// Set line renderer
		for(int i = 0; i < cup.GetVolume() - 1; i++)
		{
			cup.measure_lines.Add(new CupController.MeasureLine(Instantiate(line_prefab), line_color, 0.05f, 5, transform, line_shader, yPos));
			cup.measure_lines[i].line_renderer.SetVertexCount(2);
			// Each line spans the middle third of the cup sprite's width.
			cup.measure_lines[i].line_renderer.SetPosition(0, new Vector3(cup.cup_sprite.GetComponent<SpriteRenderer>().bounds.max.x - (bounds_width / 3.0f), yPos, 1));
			cup.measure_lines[i].line_renderer.SetPosition(1, new Vector3(cup.cup_sprite.GetComponent<SpriteRenderer>().bounds.min.x + (bounds_width / 3.0f), yPos, 1));
			yPos += waterHeight;
		}
	}

	/// <summary>
	/// Writes one table entry; the argument order is left, middle, right, which differs from the
	/// field order in Level.
	/// </summary>
	private void SetLevel(int i, int j, int cup_1, int cup_middle, int cup_2, int aim, int best_way)
	{
		levels[i][j].cup_1 = cup_1;
		levels[i][j].cup_middle = cup_middle;
		levels[i][j].cup_2 = cup_2;
		levels[i][j].aim = aim;
		levels[i][j].best_way = best_way;
	}

	/// <summary>
	/// Animates a pour: each step lowers the source water and raises the target water by 0.05 world
	/// units until each is within one step of its stored target, then snaps both to the exact
	/// targets and re-enables clicks. With the options screen open it skips the animation and snaps
	/// at once.
	/// </summary>
	private IEnumerator DecreaseWaterCoroutine()
	{
		can_click = false;
		if(!AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			// Get start values
			float old_value_release = m_active_cup_release.cup_water.transform.position.y;
			float old_value_fill = m_active_cup_fill.cup_water.transform.position.y;
			
			// Start water sound on move begin
			double old_time = Time.realtimeSinceStartup;
			if(AiMCore.GetSingleton().IsSoundEnabled())
			{
				m_water_sound.GetComponent<AudioSource>().Play();
			}
			
			// Move target shell to target value
			while(old_value_release - 0.05f >= m_active_cup_release_value || old_value_fill + 0.05f <= m_active_cup_fill_value)
			{
				// Check sound finish
				if(Time.realtimeSinceStartup > old_time + m_water_sound.GetComponent<AudioSource>().clip.length)
				{
					if(AiMCore.GetSingleton().IsSoundEnabled())
					{
						m_water_sound.GetComponent<AudioSource>().Play();
					}
					old_time = Time.realtimeSinceStartup;
				}
				
				
				// A wait lasts at least one frame, so the animation speed is also bounded by the
				// frame rate.
				yield return new WaitForSeconds(0.01f);
				// Update release position
				if(old_value_release - 0.05f >= m_active_cup_release_value)
				{
					old_value_release -= 0.05f;
					m_active_cup_release.cup_water.transform.position = new Vector3(m_active_cup_release.cup_water.transform.position.x, old_value_release, 0.0f);
					// The sprite position is its centre, so adding half the scaled height gives
					// the water surface; lines above it turn blue to mark them as uncovered.
					float currentWaterPos = old_value_release + (m_active_cup_release.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_active_cup_release.cup_water.transform.lossyScale.y)  / 2.0f;
					for(int i = 0; i < m_active_cup_release.measure_lines.Count; i++)
					{
						if(m_active_cup_release.measure_lines[i].y_pos > currentWaterPos + 0.05f)
						{
							m_active_cup_release.measure_lines[i].line_renderer.material.color = Color.blue;
							m_active_cup_release.measure_lines[i].line_renderer.SetColors(Color.blue, Color.blue);
						}
					}
				}
				// Update fill position
				if(old_value_fill + 0.05f <= m_active_cup_fill_value)
				{
					old_value_fill += 0.05f;
					m_active_cup_fill.cup_water.transform.position = new Vector3(m_active_cup_fill.cup_water.transform.position.x, old_value_fill, 0.0f);
					// Lines below the rising surface turn yellow as they are covered.
					float currentWaterPosFill = old_value_fill + (m_active_cup_fill.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_active_cup_fill.cup_water.transform.lossyScale.y)  / 2.0f;
					for(int i = 0; i < m_active_cup_fill.measure_lines.Count; i++)
					{
						if(m_active_cup_fill.measure_lines[i].y_pos < currentWaterPosFill + 0.05f)
						{
							m_active_cup_fill.measure_lines[i].line_renderer.material.color = Color.yellow;
							m_active_cup_fill.measure_lines[i].line_renderer.SetColors(Color.yellow, Color.yellow);
						}
					}
				}
			}
		}
		//set to target value
		m_active_cup_release.cup_water.transform.position = new Vector3(m_active_cup_release.cup_water.transform.position.x, m_active_cup_release_value, 0.0f);
		m_active_cup_fill.cup_water.transform.position = new Vector3(m_active_cup_fill.cup_water.transform.position.x, m_active_cup_fill_value, 0.0f);
		can_click = true;
	}

	/// <summary>
	/// Same stepping as DecreaseWaterCoroutine for one cup moving down, without the 0.05 margin
	/// when recolouring lines.
	/// </summary>
	private IEnumerator ReleaseCupCoroutine()
	{
		can_click = false;
		if(!AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			// Get start values
			float old_value_release = m_active_cup_release.cup_water.transform.position.y;
			
			// Start water sound on move begin
			double old_time = Time.realtimeSinceStartup;
			if(AiMCore.GetSingleton().IsSoundEnabled())
			{
				m_water_sound.GetComponent<AudioSource>().Play();
			}
			
			// Move target shell to target value
			while(old_value_release - 0.05f >= m_active_cup_release_value)
			{
				// Check sound finish
				if(Time.realtimeSinceStartup > old_time + m_water_sound.GetComponent<AudioSource>().clip.length)
				{
					if(AiMCore.GetSingleton().IsSoundEnabled())
					{
						m_water_sound.GetComponent<AudioSource>().Play();
					}
					old_time = Time.realtimeSinceStartup;
				}

				yield return new WaitForSeconds(0.01f);
				old_value_release -= 0.05f;
				m_active_cup_release.cup_water.transform.position = new Vector3(m_active_cup_release.cup_water.transform.position.x, old_value_release, 0.0f);
				float currentWaterPos = old_value_release + (m_active_cup_release.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_active_cup_release.cup_water.transform.lossyScale.y)  / 2.0f;
				for(int i = 0; i < m_active_cup_release.measure_lines.Count; i++)
				{
					if(m_active_cup_release.measure_lines[i].y_pos > currentWaterPos)
					{
						m_active_cup_release.measure_lines[i].line_renderer.material.color = Color.blue;
						m_active_cup_release.measure_lines[i].line_renderer.SetColors(Color.blue, Color.blue);
					}
				}
			}
		}
		//set to target value
		m_active_cup_release.cup_water.transform.position = new Vector3(m_active_cup_release.cup_water.transform.position.x, m_active_cup_release_value, 0.0f);
		can_click = true;
	}

	/// <summary>
	/// Upward counterpart of ReleaseCupCoroutine, started by FillCup.
	/// </summary>
	private IEnumerator FillCupCoroutine()
	{
		can_click = false;
		if(!AiMCore.GetSingleton().IsOptionsScreenVisible())
		{
			// Get start values
			float old_value_fill = m_active_cup_fill.cup_water.transform.position.y;
			
			// Start water sound on move begin
			double old_time = Time.realtimeSinceStartup;
			if(AiMCore.GetSingleton().IsSoundEnabled())
			{
				m_water_sound.GetComponent<AudioSource>().Play();
			}
			
			// Move target shell to target value
			while(old_value_fill + 0.05f <= m_active_cup_fill_value)
			{
				// Check sound finish
				if(Time.realtimeSinceStartup > old_time + m_water_sound.GetComponent<AudioSource>().clip.length)
				{
					if(AiMCore.GetSingleton().IsSoundEnabled())
					{
						m_water_sound.GetComponent<AudioSource>().Play();
					}
					old_time = Time.realtimeSinceStartup;
				}
				
				yield return new WaitForSeconds(0.01f);
				// Update fill position
				old_value_fill += 0.05f;
				m_active_cup_fill.cup_water.transform.position = new Vector3(m_active_cup_fill.cup_water.transform.position.x, old_value_fill, 0.0f);
				float currentWaterPos = old_value_fill + (m_active_cup_fill.cup_water.GetComponent<SpriteRenderer>().sprite.bounds.size.y * m_active_cup_fill.cup_water.transform.lossyScale.y)  / 2.0f;
				for(int i = 0; i < m_active_cup_fill.measure_lines.Count; i++)
				{
					if(m_active_cup_fill.measure_lines[i].y_pos < currentWaterPos)
					{
						m_active_cup_fill.measure_lines[i].line_renderer.material.color = Color.yellow;
						m_active_cup_fill.measure_lines[i].line_renderer.SetColors(Color.yellow, Color.yellow);
					}
				}
			}
		}
		//set to target value
		m_active_cup_fill.cup_water.transform.position = new Vector3(m_active_cup_fill.cup_water.transform.position.x, m_active_cup_fill_value, 0.0f);
		can_click = true;
	}
	
	/// <summary>
	/// Pulses the aim text until the finish window opens: counter bounces from 0 to 5 and back,
	/// growing the scale by 0.01 per step for five steps and then shrinking it for five, while the
	/// green channel goes from 0 to 0.5, shifting red toward orange.
	/// </summary>
	IEnumerator BlickAim()
	{
		GameObject aim = help_canvas.transform.FindChild("AimText").gameObject;
		int counter = 0;
		int add = 1;
		while(!handle_finish_canvas.activeSelf)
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
			// The change is relative to the current scale; Start resets that scale at each level,
			// so a pulse cut off halfway does not carry over.
			aim.transform.localScale = new Vector3(aim.transform.localScale.x + add * 0.01f, aim.transform.localScale.y + add * 0.01f, 1.0f);
			aim.GetComponent<Text>().color = new Color(1.0f, counter * 0.1f, 0.0f);
			yield return new WaitForSeconds(0.2f);
		}
		yield break;
	}
	
	/// <summary>
	/// Shows state/volume on the cup: red when full, green when empty, blue in between. A cup with
	/// volume 0 counts as full first, so a hidden middle cup reads 0/0 in red.
	/// </summary>
	private void SetCurrentState(CupController cup)
	{
		TextMesh mesh = cup.cup_sprite.transform.FindChild("state_display").transform.FindChild("cup_state").gameObject.GetComponent<TextMesh>();
		Color color = Color.blue;
		if(cup.GetState() == cup.GetVolume())
		{
			color = Color.red;
		}
		else if(cup.GetState() == 0)
		{
			color = Color.green;
		}
		mesh.text = cup.GetState() + "/" + cup.GetVolume();
		mesh.color = color;
	}
}
