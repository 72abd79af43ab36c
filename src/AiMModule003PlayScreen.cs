/*
 * Runs one level of a coin-catching game. Numbered coins fall through a play area, the player
 * steers a cowboy with on-screen buttons, and catching a coin whose value divides by the level's
 * number raises the score while other coins lower it. SetCurrentLevel resets state and starts the
 * CoinsGenerator coroutine, which spawns coins until m_coins_left reaches zero. Update moves the
 * cowboy and the coins, using the Animator "speed" integer that OnGUI sets from the buttons.
 * OnCowboyCoinCollision removes a caught coin and hands its value to CollisionHandler. Once no
 * coins remain, OnGUI shows a modal window that saves the best score and advances or repeats the
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AiMModule003PlayScreen : MonoBehaviour
{
	public Texture2D	m_image_options;
	public Texture2D	m_image_back;
	public Texture2D	m_image_left;
	public Texture2D	m_image_right;
	public Texture2D	m_image_bricks;
	public GameObject	m_background_sprite;
	public GameObject	m_cowboy;
	public GameObject	m_coin_prefab;
	public GameObject	m_collision_text_prefab;
	public GameObject	m_good_coin_sound;
	public GameObject	m_bad_coin_sound;

	/// <summary>
	/// Screen-pixel rect with a top-left origin, inset 80dp left and right, 55dp at the top and
	/// 50dp at the bottom; coin spawn points and all movement speeds are derived from it.
	/// </summary>
	private Rect		m_play_area_rect;
	/// <summary>
	/// Never negative, because CollisionHandler only decrements it while it is above zero; a level
	/// counts as passed only when it exceeds 10.
	/// </summary>
	private int			m_current_score = 0;
	private int			m_current_level = 1;
	private Rect		m_finish_window_rect;
	private float		m_cowboy_height;
	/// <summary>
	/// Horizontal screen x of the cowboy, in pixels.
	/// </summary>
	private float		m_cowboy_position;
	/// <summary>
	/// Coins not yet spawned; the HUD shows this plus the coins currently falling.
	/// </summary>
	private int			m_coins_left;
	private List<NumberedCoin> m_coins = new List<NumberedCoin>();

	/// <summary>
	/// Divisor for each level, indexed by level minus one, so only levels 1 to 7 are valid; level 1
	/// uses 10 and level 7 uses 6.
	/// </summary>
	public static int[] m_level_numbers = { 10, 5, 2, 4, 3, 9, 6 };


	/// <summary>
	/// Computes every size from the current screen, so SetCurrentLevel calls it again to redo the
	/// layout and re-centre the cowboy.
	/// </summary>
	void Start()
	{
		// finish window rect
		m_finish_window_rect = new Rect(0.5f * Screen.width - AiMHelpers.ConvertDpToPx(200.0f), 0.5f * Screen.height - AiMHelpers.ConvertDpToPx(120.0f),
										AiMHelpers.ConvertDpToPx(400.0f), AiMHelpers.ConvertDpToPx(240.0f));

		// play area
		m_play_area_rect = new Rect(	AiMHelpers.ConvertDpToPx(80.0f), AiMHelpers.ConvertDpToPx(55.0f),
										Screen.width - AiMHelpers.ConvertDpToPx(160.0f), Screen.height - AiMHelpers.ConvertDpToPx(105.0f));

		// set background
		float bg_asp = m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		// bg_height holds the horizontal extent and bg_width the vertical one. The sprite is
		// fitted to the screen height first and widened if it would leave gaps: with a 2:1 sprite
		// on 1920x1080 the extent is 2160x1080, and on 2400x1080 it becomes 2400x1200.
		float bg_width = Screen.height;
		float bg_height = bg_width * bg_asp;
		if(bg_height < Screen.width)
		{
			bg_height = Screen.width;
			bg_width = bg_height / bg_asp;
		}
		Rect bg_screen_rect = new Rect(0.5f * Screen.width - 0.5f * bg_height, 0.5f * Screen.height - 0.5f * bg_width, bg_height, bg_width);
		// Offsetting from the screen centre turns the pixel size into a world-space length, which
		// is divided by the sprite's unscaled bounds to get the scale.
		Vector3 bg_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + bg_screen_rect.width, 0.5f * Screen.height + bg_screen_rect.height, 0.0f));
		float bg_scale_w = bg_size_world.x / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float bg_scale_h = bg_size_world.y / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_background_sprite.transform.localScale = new Vector3(bg_scale_w, bg_scale_h, 1.0f);
		m_background_sprite.transform.position = new Vector3(0.0f, 0.0f, 0.0f);

		// set cowboy
		Sprite cowboy_sprite = m_cowboy.GetComponent<SpriteRenderer>().sprite;
		m_cowboy_height = 0.12f * Screen.height;
		Vector3 cowboy_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 0.5f * Screen.height + m_cowboy_height, 0.0f));
		// Sprite.border.w is the top border in pixels, so this is the fraction of the texture
		// below it. With a 200px texture and a 40px border the ratio is 0.8, and dividing by it
		// makes that lower part span m_cowboy_height.
		float legs_ratio = 1.0f - cowboy_sprite.border.w / cowboy_sprite.texture.height; // the position from top of border
		float cowboy_scale = cowboy_size_world.y / cowboy_sprite.bounds.size.y / legs_ratio;
		m_cowboy.transform.localScale = new Vector3(cowboy_scale, cowboy_scale, 1.0f);
		m_cowboy_position = 0.5f * Screen.width;
	}


	void OnEnable()
	{
	}


	/// <summary>
	/// Removes any leftover collision texts, which CollisionHandler parents to the background.
	/// </summary>
	void OnDisable()
	{
		StopCoroutine("CoinsGenerator");
		foreach(Transform child in m_background_sprite.transform)
			Destroy(child.gameObject);
	}


	/// <summary>
	/// While the options or leaderboard screen is shown, everything is hidden and nothing moves, so
	/// falling coins pause.
	/// </summary>
	void Update()
	{
		// if these menu are visible hide everything
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			m_background_sprite.SetActive(false);
			m_cowboy.SetActive(false);
			for(int coin_idx = 0; coin_idx < m_coins.Count; coin_idx++)
				m_coins[coin_idx].sprite.SetActive(false);
			return;
		}

		// check for ESCAPE pressed
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// The rest of Update still runs in this frame.
			AiMModule003Controller.GetSingleton().ShowStartScreen();
		}


		// enable these
		m_background_sprite.SetActive(true);
		m_cowboy.SetActive(true);
		for(int coin_idx = 0; coin_idx < m_coins.Count; coin_idx++)
			m_coins[coin_idx].sprite.SetActive(true);

		// move cowboy 
		int cowboy_speed = m_cowboy.GetComponent<Animator>().GetInteger("speed");
		// Speed is -1, 0 or 1 and covers 45% of the play-area width per second; on a 1000px-wide
		// area that is 450px/s.
		m_cowboy_position += 0.45f * m_play_area_rect.width * (float)cowboy_speed * Time.deltaTime;
		// check is cowboy out of bounds
		if(m_cowboy_position < AiMHelpers.ConvertDpToPx(80.0f) || m_cowboy_position > Screen.width - AiMHelpers.ConvertDpToPx(80.0f))
			m_cowboy_position -= 0.45f * m_play_area_rect.width * (float)cowboy_speed * Time.deltaTime;
		// update sprite if the image changes in horizontal direction
		if(cowboy_speed != 0.0f)
			m_cowboy.transform.localScale = new Vector3(Mathf.Sign(cowboy_speed) * Mathf.Abs(m_cowboy.transform.localScale.x), m_cowboy.transform.localScale.y, 1.0f);
		// ScreenToWorldPoint uses a bottom-left origin, so the cowboy's centre sits half its
		// height above the 30dp brick strip.
		Vector3 cowboy_world_pos = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_cowboy_position, AiMHelpers.ConvertDpToPx(30.0f) + 0.5f * m_cowboy_height, 0.0f));
		m_cowboy.transform.localPosition = cowboy_world_pos;

		// update coins
		for(int coin_idx = 0; coin_idx < m_coins.Count; coin_idx++)
		{
			// NumberedCoin is a struct, so c is a copy; the write-back below is what keeps the new
			// position.
			NumberedCoin c = m_coins[coin_idx];
			// Position y is measured from the top, so coins fall at 16% of the play-area height
			// per second.
			c.position.y += 0.16f * m_play_area_rect.height * Time.deltaTime;
			// Converts the top-origin y into Unity's bottom-origin screen y.
			c.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_coins[coin_idx].position.x, Screen.height - m_coins[coin_idx].position.y, 0.0f));
			m_coins[coin_idx] = c;
			// Coins that reach the bottom edge uncaught are discarded without changing the score.
			if(m_coins[coin_idx].position.y >= Screen.height)
			{
				Destroy(m_coins[coin_idx].sprite);
				m_coins.RemoveAt(coin_idx);
			}
		}
	}


	/// <summary>
	/// Unity calls this once per GUI event, so the code below runs several times per frame.
	/// </summary>
	void OnGUI()
	{
		// do not draw these if visible
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			return;


		// margin
		float margin = AiMHelpers.ConvertDpToPx(10.0f);


		// draw current score
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(24.0f);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
		Rect score_rect = new Rect(0.0f, 0.0f, (float)Screen.width, AiMHelpers.ConvertDpToPx(30.0f));
		string score_text = AiMTranslator.Translate("Coins: ") + (m_coins.Count + m_coins_left).ToString();
		score_text = score_text + "        " + AiMTranslator.Translate("Score: ") + m_current_score.ToString();
		GUI.Label(score_rect, score_text, AiMCore.GetSingleton().m_basic_text_style);

		// draw level description
		string level_description = AiMTranslator.Translate("Collect only numbers dividable by ");
		// Requires m_current_level to be between 1 and 7.
		level_description += m_level_numbers[m_current_level - 1].ToString();
		Rect level_rect = new Rect(0.0f, margin + AiMHelpers.ConvertDpToPx(16.0f), (float)Screen.width, AiMHelpers.ConvertDpToPx(22.0f));
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(24.0f);
		GUI.Label(level_rect, level_description, AiMCore.GetSingleton().m_basic_text_style);


		// draw bricks
		Rect bricks_rect = new Rect(0.0f, Screen.height - AiMHelpers.ConvertDpToPx(30.0f), (float)Screen.width, AiMHelpers.ConvertDpToPx(30.0f));
		// The brick texture is tiled horizontally so each tile stays square; a 1920px strip 60px
		// tall repeats it 32 times, which needs the texture's wrap mode set to Repeat.
		float repeat_x = (float)bricks_rect.width / (float)bricks_rect.height;
		GUI.DrawTextureWithTexCoords(bricks_rect, m_image_bricks, new Rect(0.0f, 0.0f, repeat_x, 1.0f));


		// cowboy movement controlls
		float button_width = AiMHelpers.ConvertDpToPx(70.0f);
		float button_height = AiMHelpers.ConvertDpToPx(100.0f);

		Rect left_button_rect = new Rect(0.0f, 0.6f * Screen.height, button_width, button_height);
		GUI.DrawTexture(left_button_rect, m_image_left, ScaleMode.StretchToFill);
		// A RepeatButton reports true while it is held, so the speed stays set for as long as the
		// button is pressed.
		bool left_button_pressed = GUI.RepeatButton(left_button_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style);
		if(left_button_pressed)
			m_cowboy.GetComponent<Animator> ().SetInteger ("speed", -1);

		Rect right_button_rect = new Rect(Screen.width - button_width, 0.6f * Screen.height, button_width, button_height);
		GUI.DrawTexture(right_button_rect, m_image_right, ScaleMode.StretchToFill);
		bool right_button_pressed = GUI.RepeatButton(right_button_rect, string.Empty, AiMCore.GetSingleton().m_empty_button_style);
		if(right_button_pressed)
			m_cowboy.GetComponent<Animator> ().SetInteger ("speed", 1);

		// stop movement if nothing is pressed
		if(!left_button_pressed && !right_button_pressed && Event.current.type == EventType.Repaint)
			m_cowboy.GetComponent<Animator> ().SetInteger ("speed", 0);


		// draw options button
		float button_size = AiMHelpers.ConvertDpToPx(50.0f);
		Rect options_rect = new Rect(Screen.width - 0.5f * margin - button_size, 0.5f * margin, button_size, button_size);
		if(GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}


		// draw back button
		Rect back_rect = new Rect(0.5f * margin, 0.5f * margin, button_size, button_size);
		// Because of the else, the finish window is not drawn in the pass where Back was clicked.
		if(GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
		{
			AiMModule003Controller.GetSingleton().ShowStartScreen();
		}
		else
		{
			// draw level finish window if level has ended
			if(IsLevelFinished())
			{
				// HandleFinishWindow draws in window-local coordinates, and the returned rect is
				// stored as GUI windows expect.
				m_finish_window_rect = GUI.ModalWindow(0, m_finish_window_rect, HandleFinishWindow, string.Empty);
			}
		}

	}


	/// <summary>
	/// The collided object is matched to a coin by instance ID; if no coin matches, nothing
	/// happens.
	/// </summary>
	public void OnCowboyCoinCollision(Collision2D coin)
	{
		// find id of the collided coin
		for(int coin_idx = 0; coin_idx < m_coins.Count; coin_idx++)
		{
			if(m_coins[coin_idx].sprite.GetInstanceID() == coin.gameObject.GetInstanceID())
			{
				// The contact point is in world units and the value is passed as a copy, so
				// destroying the coin right after is harmless.
				StartCoroutine(CollisionHandler(coin.contacts[0].point, m_coins[coin_idx].value));
				Destroy(m_coins[coin_idx].sprite);
				m_coins.RemoveAt(coin_idx);
				break;
			}
		}
	}  


	/// <summary>
	/// Resets a level and is also used to retry or advance from the finish window.
	/// </summary>
	public void SetCurrentLevel(int level_id)
	{
		// since unity reloads scene when loaded reinitialize from start
		Start();

		// redeclare values
		foreach(var c in m_coins)
			Destroy(c.sprite);
		m_coins.Clear();

		// set level
		m_current_level = level_id;
		m_current_score	= 0;
		// Level 1 gets 22 coins and level 7 gets 34.
		m_coins_left = 20 + 2 * m_current_level;

		// start genereting coins
		StopCoroutine("CoinsGenerator");
		StartCoroutine("CoinsGenerator");

		// ensure first touch is ignored
		Input.ResetInputAxes();

		// increment number of times played
		int times_played = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 100 + level_id);
		AiMCore.GetSingleton().GetUserData().SetScore(AiMModule003Controller.GetSingleton().GetModuleId(), 100 + level_id, times_played + 1);
	}


	/// <summary>
	/// The label, the button text and the button's action all depend on the same score threshold of
	/// more than 10.
	/// </summary>
	void HandleFinishWindow(int windowID)
	{
		// text and label
		string lev_finish_label = string.Empty;
		string lev_finish_button = string.Empty;
		if(m_current_score > 10)
		{
			lev_finish_label = AiMTranslator.Translate("CONGRATULATIONS") + "\n" + AiMTranslator.Translate("You finished Level ");
			lev_finish_label += m_current_level.ToString() + "\n";
			lev_finish_button = AiMTranslator.Translate("Continue");
		}
		else
		{
			lev_finish_label = AiMTranslator.Translate("You failed to finish\nLevel ");
			lev_finish_label += m_current_level.ToString() + "\n";
			lev_finish_button = AiMTranslator.Translate("Again");
		}

		// draw content
		AiMCore.GetSingleton().m_item_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(32.0f);
		// m_item_text_style is shared through AiMCore, so its alignment is restored after the
		// label.
		TextAnchor text_alignment = AiMCore.GetSingleton().m_item_text_style.alignment;
		AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.MiddleCenter;
		Rect question_rect = new Rect(0.0f, 0.0f, m_finish_window_rect.width, m_finish_window_rect.height);
		GUI.Label(question_rect, lev_finish_label, AiMCore.GetSingleton().m_item_text_style);
		AiMCore.GetSingleton().m_item_text_style.alignment = text_alignment;

		// display action button
		Rect action_button_rect = new Rect(question_rect.center.x - 0.3f * question_rect.width, 
										   question_rect.height - AiMHelpers.ConvertDpToPx(55.0f),
										   0.6f * question_rect.width, AiMHelpers.ConvertDpToPx(50.0f));
		if(GUI.Button(action_button_rect, lev_finish_button, AiMCore.GetSingleton().m_basic_button_style))
		{
			// const 7 is for number of levels
			if(m_current_score > 10)
			{
				// The stored score is overwritten only by a higher one.
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule003Controller.GetSingleton().GetModuleId(), m_current_level) < m_current_score)
					AiMCore.GetSingleton().GetUserData().SetScore(AiMModule003Controller.GetSingleton().GetModuleId(), m_current_level, m_current_score);
				// Level 7 is the last level, so passing it leads to the end screen.
				if(m_current_level >= 7)
					AiMModule003Controller.GetSingleton().ShowEndScreen();
				else
					SetCurrentLevel(m_current_level + 1);
			}
			else
			{
				SetCurrentLevel(m_current_level);
			}
		}
	}


	/// <summary>
	/// Before SetCurrentLevel sets m_coins_left, both counts are zero, so this already returns
	/// true.
	/// </summary>
	bool IsLevelFinished()
	{
		return m_coins_left == 0 && m_coins.Count == 0;
	}


	IEnumerator CoinsGenerator()
	{
		System.Random rnd = new System.Random();

		// state variables
		int good_values = m_coins_left / 2;

		while(m_coins_left > 0)
		{
			// if options screen is displayed or there are too many maybe wait a bit
			while(AiMCore.GetSingleton().IsOptionsScreenVisible())
				yield return new WaitForSeconds(0.5f);

			// At most 6 coins fall at once; otherwise this turn only waits.
			if(m_coins.Count < 6)
			{
				NumberedCoin coin = new NumberedCoin();

				// first, set valuse, evenly out the number of good and bad specimen
				if(m_coins_left == good_values || (rnd.Next(0, 256) < 128 && good_values > 0))
				{
					good_values--;
					// Random.Next excludes its upper bound, so level 1 gives 10 times 1 to 32.
					coin.value = m_level_numbers[m_current_level - 1] * rnd.Next(1, 30 + 3 * m_current_level);
				}
				else
					coin.value = m_level_numbers[m_current_level - 1] * rnd.Next(0, 30 + 3 * m_current_level) + rnd.Next(1, m_level_numbers[m_current_level - 1]);

				// instantiate it
				coin.sprite = Instantiate(m_coin_prefab) as GameObject;
				// Coins are children of this object and are destroyed by SetCurrentLevel or when
				// caught or dropped.
				coin.sprite.transform.parent = transform;
				// Child 0 holds the number label, drawn above the coin sprite with sortingOrder 1.
				coin.sprite.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = coin.value.ToString();
				coin.sprite.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;

				// set scale
				float coin_size = 0.08f * Screen.height;
				// Each coin is 8% of the screen height, converted to world units the same way as
				// the cowboy.
				Vector3 coin_size_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 0.5f * Screen.height + coin_size, 0.0f));
				float coin_scale = coin_size_world.y / coin.sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
				coin.sprite.transform.localScale = new Vector3(coin_scale, coin_scale, 1.0f);

				// set position
				if(m_coins_left % 2 == 0)
					coin.position = new Vector2(m_play_area_rect.x + 0.5f * m_play_area_rect.width * (float)rnd.NextDouble(), m_play_area_rect.y);
				else
					coin.position = new Vector2(m_play_area_rect.x + 0.5f * m_play_area_rect.width * (1.0f + (float)rnd.NextDouble()), m_play_area_rect.y);
				coin.sprite.transform.position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(coin.position.x, Screen.height - coin.position.y, 0.0f));

				m_coins.Add(coin);
				m_coins_left--;
			}
			// Spawn attempts are two seconds apart, even when none was made.
			yield return new WaitForSeconds(2.00f);
		}
	}


	/// <summary>
	/// Scores one caught coin, plays a sound and shows a growing GOOD or BAD label at the contact
	/// point.
	/// </summary>
	IEnumerator CollisionHandler(Vector2 collision_world_position, int value)
	{
		// calculate score
		bool good_value = false;
		if(value % m_level_numbers[m_current_level - 1] == 0)
			good_value = true;

		// check good/bad value
		if(good_value)
		{
			if(AiMCore.GetSingleton().IsSoundEnabled())
				m_good_coin_sound.GetComponent<AudioSource>().Play();
			m_current_score++;
		}
		else
		{
			if(AiMCore.GetSingleton().IsSoundEnabled())
				m_bad_coin_sound.GetComponent<AudioSource>().Play();
			if(m_current_score > 0)
				m_current_score--;
		}

		// dipslay collision
		GameObject collision_text = Instantiate(m_collision_text_prefab) as GameObject;
		// Parented to the background so OnDisable clears it if the screen closes mid-animation.
		collision_text.transform.parent = m_background_sprite.transform;
		collision_text.transform.position = new Vector3(collision_world_position.x, collision_world_position.y, 0.5f);
		collision_text.GetComponent<MeshRenderer>().sortingOrder = 5;

		if(good_value)
		{
			collision_text.GetComponent<TextMesh>().text = AiMTranslator.Translate("GOOD");
			collision_text.GetComponent<TextMesh>().color = new Color(0.0f, 1.0f, 0.0f);
		}
		else
		{
			collision_text.GetComponent<TextMesh>().text = AiMTranslator.Translate("BAD");
			collision_text.GetComponent<TextMesh>().color = new Color(1.0f, 0.0f, 0.0f);
		}

		// The label grows from scale 0.020 to 0.058 over 20 steps of at least 0.02s each, and is
		// cut short when the options screen opens.
		for(int i = 0; i < 20; i++)
		{
			// if options screen is displayed hide immediately
			if(AiMCore.GetSingleton().IsOptionsScreenVisible())
				break;

			float scale = 0.020f + 0.002f * i;
			collision_text.transform.localScale = new Vector3(scale, scale, scale);
			yield return new WaitForSeconds(0.02f);
		}
		Destroy(collision_text);
	}


	/// <summary>
	/// A value type, so list elements must be copied, changed and stored back.
	/// </summary>
	private struct NumberedCoin
	{
		public GameObject sprite;
		/// <summary>
		/// Screen pixels with a top-left origin.
		/// </summary>
		public Vector2 position;
		public int value;
	}
}
