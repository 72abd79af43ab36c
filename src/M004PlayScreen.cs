/*
 * A grid puzzle in which the player pushes crates labelled with expression tokens onto finish
 * cells. SetCurrentLevel loads a map, can pick a random expression and the side to display, then
 * PopulateMap builds the tile sprites and crates and places the player. MovePlayer, called from
 * the OnGUI arrow buttons, only starts a step by setting a small fractional offset; Update grows
 * that offset each frame and moves to the next cell once it reaches one. OnGUI then uses
 * GetLevelFinishCode to test whether every finish cell holds a crate, and if so shows a modal
 * window that retries, advances or ends the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class M004PlayScreen : MonoBehaviour
{
	// open assets
	public Texture2D 	m_image_options;
	public Texture2D 	m_image_back;
	public Texture2D	m_image_restart;
	public Texture2D	m_image_left_arrow;
	public Texture2D	m_image_right_arrow;
	public Texture2D	m_image_up_arrow;
	public Texture2D	m_image_down_arrow;
	public Sprite		m_image_wall;
	public Sprite		m_image_floor;
	public Sprite		m_image_finish;
	public GameObject	m_prefab_crate;
	public GameObject	m_player_object;
	public GameObject	m_background_object;
	public GameObject	m_expression_object;
	public GameObject	m_map_object;
	// option members
	int m_current_level = 1;
	// game logic members
	M004Map			m_current_map = null;
	M004Expression	m_current_expression = null;
	/// <summary>
	/// True when the left side of the expression is shown as text; the crates then carry the right
	/// side's tokens, and the reverse when false.
	/// </summary>
	bool			m_displayed_left_expression = true;
	/// <summary>
	/// Set for 0.2 s by RepeatButtonDelay after each accepted arrow press, so a held RepeatButton
	/// moves at most once per 0.2 s.
	/// </summary>
	bool			m_repeat_button_locked = false;
	/// <summary>
	/// x and y are the grid cell, and z and w the fractional offset toward the next cell on each
	/// axis. A nonzero z or w means a step is in progress, and MovePlayer ignores input until it
	/// ends.
	/// </summary>
	Vector4 		m_player_position = new Vector4(0, 0, 0, 0);
	/// <summary>
	/// Parallel lists: index i in m_crates and in m_crates_positions refers to the same crate, and
	/// positions use the same x, y, z, w layout as the player.
	/// </summary>
	List<GameObject> m_crates = new List<GameObject>();
	List<Vector4> 	m_crates_positions = new List<Vector4>();
	/// <summary>
	/// A 540 by 240 dp window centred on the screen; GUI.ModalWindow writes its returned rect back
	/// here every frame.
	/// </summary>
	Rect			m_finish_window_rect;

	void Start()
	{
		m_finish_window_rect = new Rect(0.5f*Screen.width - AiMHelpers.ConvertDpToPx(270.0f),
		                                0.5f*Screen.height - AiMHelpers.ConvertDpToPx(120.0f),
		                                AiMHelpers.ConvertDpToPx(540.0f),
		                                AiMHelpers.ConvertDpToPx(240.0f));
	}

	void Update()
	{
		// disable gamelay controls if options or leaderboard screen is visible
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
		    AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			// The options and leaderboard screens hide the whole play field, including every
			// crate, and the frame's movement is skipped.
			m_background_object.SetActive(false);
			m_expression_object.SetActive(false);
			m_map_object.SetActive(false);
			m_player_object.SetActive(false);

			for (int i=0; i<m_crates.Count; i++) {
				m_crates[i].SetActive(false);
			}
			return;
		}

		// process escape key (exit to module screen)
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// The rest of Update still runs in the frame Escape is released.
			M004Controller.GetSingleton().ShowStartScreen();
		}
		
		// update background
		m_background_object.SetActive(true);
		m_expression_object.SetActive(true);
		m_map_object.SetActive(true);
		m_player_object.SetActive(true);

		// update crates
		float move_speed = 10.0f;
		for (int i=0; i<m_crates.Count; i++) {
			m_crates[i].SetActive(true);

			if (m_current_map != null) {
				// z of the returned vector is the cell size in pixels. The crate is drawn at its
				// cell's x, y plus size times the fractional offset, so it appears between cells
				// while moving.
				Vector3 vec = m_current_map.GetCellScreenPositionAndSize((int)m_crates_positions[i].x, (int)m_crates_positions[i].y);
				m_crates[i].transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(
					new Vector3(vec.x + vec.z*m_crates_positions[i].z, vec.y + vec.z*m_crates_positions[i].w, 0.0f));

				Vector4 pos = m_crates_positions[i];
				// Sign(0) is 0, so an idle crate stays put. An offset of 0.001 grows by 10 ×
				// deltaTime, which is about 0.167 per frame at 60 fps, so a step takes 6 frames.
				pos.z += Sign(pos.z)*move_speed*Time.deltaTime;
				pos.w += Sign(pos.w)*move_speed*Time.deltaTime;

				// Reaching ±1 moves the cell coordinate one step in that direction and resets the
				// offset to zero, which ends the step. The screen position was set above, before
				// this update.
				if (Mathf.Abs(pos.z) >= 1.0f) {
					pos.x += Sign(pos.z);
					pos.z = 0.0f;
				}
				if (Mathf.Abs(pos.w) >= 1.0f) {
					pos.y += Sign(pos.w);
					pos.w = 0.0f;
				}

				// Vector4 is a value type, so the changed copy has to be written back into the
				// list.
				m_crates_positions[i] = pos;
			}
		}
		
		// update player avatar position and walking animation
		Vector3 player_vec = m_current_map.GetCellScreenPositionAndSize((int)m_player_position.x, (int)m_player_position.y);
		m_player_object.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(
			new Vector3(player_vec.x + player_vec.z*m_player_position.z, player_vec.y + player_vec.z*m_player_position.w, 0.0f));

		m_player_position.z += Sign(m_player_position.z)*move_speed*Time.deltaTime;
		m_player_position.w += Sign(m_player_position.w)*move_speed*Time.deltaTime;
		
		if (Mathf.Abs(m_player_position.z) >= 1.0f) {
			m_player_position.x += Sign(m_player_position.z);
			m_player_position.z = 0.0f;
		}
		if (Mathf.Abs(m_player_position.w) >= 1.0f) {
			m_player_position.y += Sign(m_player_position.w);
			m_player_position.w = 0.0f;
		}
	}

	void OnGUI()
	{
		// skip GUI creation for options or leaderboard screen
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
		    AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			return;
		}

		// common gui dimensions
		float margin = AiMHelpers.ConvertDpToPx(10.0f);
		// Arrow buttons are 22% of the screen height. Down sits below up at the left edge, and
		// right sits below left at the right edge.
		float button_size = 0.22f*Screen.height;
		
		// down arrow
		Rect down_arrow_rect = new Rect(0.0f, Screen.height - margin - button_size, button_size, button_size);
		GUI.DrawTexture(down_arrow_rect, m_image_down_arrow, ScaleMode.StretchToFill);
		// RepeatButton returns true on every OnGUI call while it is held. The lock flag limits
		// this to one MovePlayer call per 0.2 s, and MovePlayer also ignores input while a step is
		// animating.
		if (GUI.RepeatButton(down_arrow_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style) && !m_repeat_button_locked) {
			MovePlayer(0.0f, -1.0f);
		}
		
		// up arrow
		Rect up_arrow_rect = new Rect(0.0f, Screen.height - 2.0f*margin-2.0f*button_size, button_size, button_size);
		GUI.DrawTexture(up_arrow_rect, m_image_up_arrow, ScaleMode.StretchToFill);
		if (GUI.RepeatButton(up_arrow_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style) && !m_repeat_button_locked) {
			MovePlayer(0.0f, 1.0f);
		}
		
		// right arrow
		Rect right_arrow_rect = new Rect(Screen.width - button_size, Screen.height - margin - button_size, button_size, button_size);
		GUI.DrawTexture(right_arrow_rect, m_image_right_arrow, ScaleMode.StretchToFill);
		if (GUI.RepeatButton(right_arrow_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style) && !m_repeat_button_locked) {
			MovePlayer(1.0f, 0.0f);
		}
		
		// left arrow
		Rect left_arrow_rect = new Rect(Screen.width - button_size, Screen.height - 2.0f*margin-2.0f*button_size, button_size, button_size);
		GUI.DrawTexture(left_arrow_rect, m_image_left_arrow, ScaleMode.StretchToFill);
		if (GUI.RepeatButton(left_arrow_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style) && !m_repeat_button_locked) {
			MovePlayer(-1.0f, 0.0f);
		}
		
		// options button
		float mini_button_size = AiMHelpers.ConvertDpToPx(50.0f);
		Rect options_button_rect = new Rect(Screen.width-0.5f*margin-mini_button_size, 0.5f*margin,
		                                    mini_button_size, mini_button_size);
		if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style)) {
			AiMCore.GetSingleton().ShowOptionsScreen();
		}
		
		// back button
		Rect back_button_rect = new Rect(0.5f*margin, 0.5f*margin, mini_button_size, mini_button_size);
		if (GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style)) {
			M004Controller.GetSingleton().ShowStartScreen();
		}

		// restart button
		Rect restart_rect = new Rect(margin, 3.0f*margin+mini_button_size, button_size-2.0f*margin, button_size-2.0f*margin);
		GUI.DrawTexture(restart_rect, m_image_restart, ScaleMode.StretchToFill);
		if (GUI.Button(restart_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style)) {
			// Passing false keeps the current expression and crate labels and only rebuilds the
			// map, crates and player.
			SetCurrentLevel(m_current_level, false);
		}

		// check for level finish
		string collected_expression;
		// Any nonzero code (1 correct, 2 wrong) means every finish cell is occupied, so the window
		// opens in both cases.
		if (GetLevelFinishCode(out collected_expression) > 0)
		{
			m_finish_window_rect = GUI.ModalWindow(0, m_finish_window_rect, HandleFinishWindow, string.Empty);
		}
	}

	public void SetCurrentLevel(int level_id, bool regenerate_expression)
	{
		m_current_level = level_id;
		m_current_map = M004Map.GetLevelMap(m_current_level);
		// With no map for this level, the old expression, tiles and crates are left as they were.
		if (m_current_map == null) {
			return;
		}

		// generate expression
		if (regenerate_expression) {
			// The number of finish cells, which is passed to GetRandomExpression and later
			// compared with token counts.
			int DISTRACTIONS = m_current_map.GetFinishCellsPositions().Length;
			m_current_expression = M004Expression.GetRandomExpression(DISTRACTIONS);
			if (m_current_expression == null) {
				return;
			}

			// choose random side for expression
			string left_expression = m_current_expression.GetLeftSide();
			string right_expression = m_current_expression.GetRightSide();
			string[] left_tokens = M004Expression.SplitToTokens(left_expression);
			string[] right_tokens = M004Expression.SplitToTokens(right_expression);
			// Crates carry the side that is not displayed, and a side whose token count equals the
			// number of finish cells is preferred for them. If only the left side has that many
			// tokens, the right side is shown and the left tokens go onto crates. If both do, a
			// coin flip decides.
			if (left_tokens.Length == DISTRACTIONS && right_tokens.Length == DISTRACTIONS) {
				// The integer overload of Random.Range excludes the upper bound, so this yields 0
				// or 1.
				if (Random.Range(0, 2) == 0) {
					m_displayed_left_expression = true;
				}
				else {
					m_displayed_left_expression = false;
				}
			}
			else if (left_tokens.Length == DISTRACTIONS) {
				m_displayed_left_expression = false;
			}
			else {
				m_displayed_left_expression = true;
			}

			// update expression gui
			if (m_displayed_left_expression) {
				m_expression_object.GetComponent<Text>().text = "Level " + m_current_level.ToString() + "      " + M004Expression.ConvertExpressionToUnicode(left_expression);
			}
			else {
				m_expression_object.GetComponent<Text>().text = "Level " + m_current_level.ToString() + "      " + M004Expression.ConvertExpressionToUnicode(right_expression);
			}
		}

		// populate map
		PopulateMap();

		// update score data
		int last_level_score = AiMCore.GetSingleton().GetUserData().GetScore(M004Controller.GetSingleton().GetModuleId(), 100 + level_id);
		AiMCore.GetSingleton().GetUserData().SetScore(M004Controller.GetSingleton().GetModuleId(), 100 + level_id, last_level_score+1);
	}

	void PopulateMap()
	{
		// remove old map tiles
		foreach (Transform child in m_map_object.transform) {
			Destroy(child.gameObject);
		}

		// populate current map
		if (m_current_map == null) {
			return;
		}

		// create map tile objects
		Vector2 map_size = m_current_map.GetSize();
		// j runs over map_size.x and i over map_size.y, and cells are read as GetCell(j, i). Type
		// 0 gets no tile object.
		for (int j=0; j < map_size.x; ++j)
		{
			for (int i=0; i < map_size.y; ++i)
			{
				int cell_type = m_current_map.GetCell(j, i);
				if (cell_type == 0) {
					continue;
				}

				// create new tile object and sprite
				GameObject new_tile_object = new GameObject("cell-" + j.ToString() + "," + i.ToString());
				new_tile_object.transform.parent = m_map_object.transform;

				SpriteRenderer new_tile_sprite = new_tile_object.AddComponent<SpriteRenderer>();
				new_tile_sprite.sortingOrder = 3;
				// Types 1, 3 and 11–18 draw floor, 21–28 draw a finish cell, and 2 draws a wall.
				// MovePlayer treats 0 and 2 as blocking.
				if (cell_type == 1 || (cell_type >= 11 && cell_type <= 18) || cell_type == 3) {
					new_tile_sprite.sprite = m_image_floor;
				}
				if (cell_type >= 21 && cell_type <= 28) {
					new_tile_sprite.sprite = m_image_finish;
				}
				if (cell_type == 2) {
					new_tile_sprite.sprite = m_image_wall;
				}

				// setup tile position and scale
				Vector3 cell_vec = m_current_map.GetCellScreenPositionAndSize(j, i);
				Sprite new_tile_sprite_sprite = new_tile_sprite.sprite;
				// A point cell_vec.z pixels above the vertical screen centre is converted to world
				// space, and its y is used as the cell's world height. This matches the cell size
				// when the camera's centre is at world y = 0. Dividing by the sprite's height
				// gives the scale that makes it fill one cell.
				Vector3 tile_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(
					new Vector3(0.0f, 0.5f*Screen.height+cell_vec.z, 0.0f));
				float new_tile_scale = tile_size_world.y/new_tile_sprite_sprite.bounds.size.y;

				new_tile_object.transform.localScale = new Vector3(new_tile_scale/transform.localScale.x, new_tile_scale/transform.localScale.y, 1.0f);
				new_tile_object.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(cell_vec.x, cell_vec.y, 0.0f));
			}
		}
		
		// update crates
		m_crates.Clear();
		m_crates_positions.Clear();
		
		// get array of characters available in crates
		string[] crates_array = M004Expression.SplitToTokens(m_current_expression.GetLeftSide());
		if (m_displayed_left_expression) {
			crates_array = M004Expression.SplitToTokens(m_current_expression.GetRightSide());
		}

		// create missing crates from prefab
		Vector2[] crates = m_current_map.GetStartCellsPositions();
		for (int i=0; i<crates.Length; i++)
		{
			GameObject new_crate = Instantiate(m_prefab_crate);
			string new_state_string = string.Empty;
			if (i < crates_array.Length) {
				new_state_string = crates_array[i];
			}
			else {
				new_state_string = M004Expression.GetBadDistractionToken(m_current_expression);
			}

			// The crate's name holds its token; GetLevelFinishCode joins these names to read the
			// assembled answer.
			new_crate.name = new_state_string;
			// A sorting order of 6 keeps the crate label above the tiles, which use 3.
			new_crate.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 6;
			new_crate.transform.parent = m_map_object.transform;
			new_crate.transform.GetChild(0).GetComponent<TextMesh>().text = M004Expression.ConvertExpressionToUnicode(new_state_string);

			// update crates position and scale
			Vector3 cell_vec = m_current_map.GetCellScreenPositionAndSize((int)crates[i].x, (int)crates[i].y);
			Vector3 crate_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(
				new Vector3(0.0f, 0.5f*Screen.height+cell_vec.z, 0.0f));
			float crate_scale = crate_size_world.y/new_crate.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

			new_crate.transform.localScale = new Vector3(crate_scale/transform.localScale.x, crate_scale/transform.localScale.y, 1.0f);

			m_crates.Add(new_crate);
			// Crates start at rest on their start cell with a zero offset.
			m_crates_positions.Add(new Vector4(crates[i].x, crates[i].y, 0.0f, 0.0f));
		}
		
		// update player avatar position and scale
		Vector2 player_start = m_current_map.GetPlayerStartCell();
		// Resetting the offset to zero also cancels any step that was in progress, so the player
		// is at rest on the start cell.
		m_player_position = new Vector4(player_start.x, player_start.y, 0.0f, 0.0f);
		Vector3 player_vec = m_current_map.GetCellScreenPositionAndSize((int)player_start.x, (int)player_start.y);
		
		Vector3 player_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(
			new Vector3(0.0f, 0.5f*Screen.height+player_vec.z, 0.0f));
		float player_scale = player_size_world.y/m_player_object.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_player_object.transform.localScale = new Vector3(player_scale/transform.localScale.x, player_scale/transform.localScale.y, 1.0f);
	}

	void MovePlayer(float move_x, float move_y)
	{
		// check for end of previous move
		if (m_player_position.z != 0 || m_player_position.w != 0) {
			return;
		}

		// add repeat button delay
		StartCoroutine(RepeatButtonDelay());

		// get grid direction cells
		int next_grid_cell = m_current_map.GetCell((int)(m_player_position.x+Sign(move_x)), (int)(m_player_position.y+Sign(move_y)));
		int after_next_grid_cell = m_current_map.GetCell((int)(m_player_position.x+2.0f*Sign(move_x)), (int)(m_player_position.y+2.0f*Sign(move_y)));
		int next_crate_index = -1;

		// check collisions with crates
		for (int i=0; i<m_crates_positions.Count; i++)
		{
			if (m_crates_positions[i].x == m_player_position.x+Sign(move_x) &&
			    m_crates_positions[i].y == m_player_position.y+Sign(move_y)) {
				next_crate_index = i;
			}

			if (m_crates_positions[i].x == m_player_position.x+2.0f*Sign(move_x) &&
			    m_crates_positions[i].y == m_player_position.y+2.0f*Sign(move_y)) {
				// A crate two cells ahead counts as a wall, so a crate can never be pushed into
				// another crate.
				after_next_grid_cell = 2;
			}
		}

		// update player and crate position for collided crate
		if (next_crate_index > -1 && after_next_grid_cell != 0 && after_next_grid_cell != 2) {

			Vector4 crate = m_crates_positions[next_crate_index];
			crate.z = 0.001f*Sign(move_x);
			crate.w = 0.001f*Sign(move_y);
			m_crates_positions[next_crate_index] = crate;

			m_player_position.z = 0.001f*Sign(move_x);
			m_player_position.w = 0.001f*Sign(move_y);
		}

		// update player position for free cell
		if (next_crate_index == -1 && next_grid_cell != 0 && next_grid_cell != 2) {
			m_player_position.z = 0.001f*Sign(move_x);
			m_player_position.w = 0.001f*Sign(move_y);
		}
	}

	float Sign(float value)
	{
		// Mathf.Sign returns 1 for zero, so zero is returned explicitly. This keeps the idle axis
		// of a move, and the offsets of resting objects, at zero.
		if (value == 0) {
			return 0.0f;
		}

		return Mathf.Sign(value);
	}

	/// <summary>
	/// Returns 0 when there is no map or expression or any finish cell is empty, 2 when every
	/// finish cell holds a crate but the joined names differ from the expression, and 1 when they
	/// match. Crate names are joined in finish-cell order; for example, crates named 2, + and 3 on
	/// the three finish cells give "2+3". A crate's x and y only change once its step ends, so a
	/// crate still sliding onto a finish cell does not count yet.
	/// </summary>
	int GetLevelFinishCode(out string collected_expression)
	{
		collected_expression = string.Empty;

		// has particular level been finished
		if (m_current_map == null || m_current_expression == null) {
			return 0;
		}

		// all finish cells are occupied
		Vector2[] finish_cells = m_current_map.GetFinishCellsPositions();
		for (int i=0; i<finish_cells.Length; i++) {

			bool is_cell_occupied = false;

			for (int j=0; j<m_crates_positions.Count; j++) {
				if (finish_cells[i].x == m_crates_positions[j].x &&
				    finish_cells[i].y == m_crates_positions[j].y) {
					is_cell_occupied = true;
					// When the method returns 0, the out string holds only the names found up to
					// that point.
					collected_expression += m_crates[j].name;
				}
			}

			if (!is_cell_occupied) {
				return 0;
			}
		}

		// expression is correct
		if (!m_current_expression.IsEqual(collected_expression)) {
			return 2;
		}

		// level is finished
		return 1;
	}

	IEnumerator RepeatButtonDelay()
	{
		m_repeat_button_locked = true;
		yield return new WaitForSeconds(0.2f);
		m_repeat_button_locked = false;
	}

	void HandleFinishWindow(int windowID)
	{
		// prepare text and button objects for window
		string dialog_description = string.Empty;
		string dialog_button = string.Empty;
		string collected_expression = string.Empty;
		// The code is recomputed on every window call; any code other than 1 shows the failure
		// text.
		int code = GetLevelFinishCode(out collected_expression);
		if (code == 1) {

			// prepare success window gui
			dialog_description = AiMTranslator.Translate("M004Success");
			if (m_displayed_left_expression) {
				// The displayed side, then = or ≠, then the collected crate names, all converted
				// for display.
				dialog_description += M004Expression.ConvertExpressionToUnicode("\n" + m_current_expression.GetLeftSide() + " = " + collected_expression);
			}
			else {
				dialog_description += M004Expression.ConvertExpressionToUnicode("\n" + m_current_expression.GetRightSide() + " = " + collected_expression);
			}
			dialog_button = AiMTranslator.Translate("Continue");
		}
		else {

			// prepare failure window gui
			dialog_description = AiMTranslator.Translate("M004Failure");
			if (m_displayed_left_expression) {
				dialog_description += M004Expression.ConvertExpressionToUnicode("\n" + m_current_expression.GetLeftSide() + " ≠ " + collected_expression);
			}
			else {
				dialog_description += M004Expression.ConvertExpressionToUnicode("\n" + m_current_expression.GetRightSide() + " ≠ " + collected_expression);
			}
			dialog_button = AiMTranslator.Translate("Again");
		}
		
		// dialog description label
		AiMCore.GetSingleton().m_item_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(32.0f);
		TextAnchor temp_alignment = AiMCore.GetSingleton().m_item_text_style.alignment;
		AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.UpperCenter;
		Rect desc_label_rect = new Rect(0.0f, 0.0f, m_finish_window_rect.width, m_finish_window_rect.height);
		GUI.Label(desc_label_rect, "\n" + dialog_description, AiMCore.GetSingleton().m_item_text_style);
		AiMCore.GetSingleton().m_item_text_style.alignment = temp_alignment;
		
		// dialog button
		Rect dialog_button_rect = new Rect(desc_label_rect.center.x - 0.3f*desc_label_rect.width,
		                                   desc_label_rect.height - AiMHelpers.ConvertDpToPx(55.0f),
		                                   0.6f*desc_label_rect.width, AiMHelpers.ConvertDpToPx(50.0f));
		if (GUI.Button(dialog_button_rect, dialog_button, AiMCore.GetSingleton().m_basic_button_style)) {
			
			// handle success
			if (code == 1) {

				// mark current level as finished
				if (AiMCore.GetSingleton().GetUserData().GetScore(M004Controller.GetSingleton().GetModuleId(), m_current_level) < 1) {
					AiMCore.GetSingleton().GetUserData().SetScore(M004Controller.GetSingleton().GetModuleId(), m_current_level, 1);
				}

				// finish game
				if (m_current_level == M004Map.GetAllMaps().Length) {
					M004Controller.GetSingleton().ShowEndScreen();
				}
				// start next level
				else {
					SetCurrentLevel(m_current_level+1, true);
				}
			}
			// handle failure
			else {
				// On failure the same level restarts with a newly generated expression.
				SetCurrentLevel(m_current_level, true);
			}

		}
	}
}
