/*
 * Runs one play screen of a hockey mini-game in which the player aims a puck along a line y =
 * slope·x + intercept, set with on-screen arrow buttons, to hit a goalie (level 0) or to collect
 * coins (levels 1 to 5). Start sizes the rink and sprites to the screen. Update moves the puck,
 * bounces it off the rink's top and bottom and detects goalie and coin hits. OnGUI draws the
 * labels and controls and launches shots. SpawnCoins lays out the goalie or the coins for the
 * current level, and HandleFinishWindow moves on to the next level or repeats one once all shots
 * are used. All game positions are kept in GUI pixels, with y growing downward, and are flipped
 * with Screen.height before each ScreenToWorldPoint call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiMModule002PlayScreen : MonoBehaviour
{
	/// <summary>
	/// One collectable coin: its cloned sprite and its centre in GUI pixels, which is the value the
	/// puck distance test uses.
	/// </summary>
	struct Coin
	{
		public GameObject sprite;
		public Vector2 position;
	};

	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D m_image_up;
	public Texture2D m_image_down;

	public GameObject m_background_sprite;
	public GameObject m_player_sprite;
	public GameObject m_puck_sprite;
	public GameObject m_goalie_sprite;
	public GameObject m_shot_line;
	public GameObject m_coin_sprite;

	/// <summary>
	/// Pixels per second, because the velocity it multiplies is either a unit vector or zero.
	/// </summary>
	public float m_puck_speed = 1.0f;
	/// <summary>
	/// Rink area in GUI pixels (origin top-left), set in Start; it stays zero-sized until then.
	/// </summary>
	private Rect m_hockey_ring_rect;

	private int m_current_level = 1;
	private int m_current_score;
	private int m_current_shots = 8;
	/// <summary>
	/// Shot line settings: x is the slope and y is the intercept shown in the equation label; y
	/// also shifts the player up or down.
	/// </summary>
	private Vector2 m_current_shot_line = new Vector2(0, 0);
	private Vector2 m_current_puck_position = new Vector2(0, 0);
	/// <summary>
	/// Zero magnitude means the puck is at rest beside the player; Update, the Shoot button and the
	/// finish window all use this as the "no shot in flight" test.
	/// </summary>
	private Vector2 m_current_puck_velocity = new Vector2(0, 0);
	private List<Coin> m_coins = new List<Coin>();
	private Rect m_finish_window_rect;
	/// <summary>
	/// Goalie centre in GUI pixels, set by SpawnCoins on level 0 at the right edge of the spawn
	/// area.
	/// </summary>
	private Vector2 m_goalie_position;
	/// <summary>
	/// Set for 0.07 s by RepeatButtonDelay so that a held arrow button changes its value in steps
	/// instead of on every GUI call.
	/// </summary>
	private bool m_repeat_button_locked;

	// Use this for initialization
	void Start()
	{
		// A 400 by 240 dp result window centred on the screen.
		m_finish_window_rect = new Rect(0.5f * Screen.width - AiMHelpers.ConvertDpToPx(200.0f), 0.5f * Screen.height - AiMHelpers.ConvertDpToPx(120.0f), AiMHelpers.ConvertDpToPx(400.0f), AiMHelpers.ConvertDpToPx(240.0f));

		// Fits the background to the screen and keeps its aspect ratio. Height is the screen minus
		// a 60 dp top bar; if the matching width would exceed the screen minus 10 dp, width is
		// used as the limit instead. For example, with aspect 2 and 1000 px of height, a 2000 px
		// width on a 1920 px screen is cut to 1920 − 10 dp, and the height to half of that.
		float background_aspect_ratio = m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float scaled_height = (Screen.height - AiMHelpers.ConvertDpToPx(60.0f));
		float scaled_width = background_aspect_ratio * scaled_height;
		if(scaled_width > Screen.width - AiMHelpers.ConvertDpToPx(10.0f))
		{
			scaled_width = Screen.width - AiMHelpers.ConvertDpToPx(10.0f);
			scaled_height = scaled_width / background_aspect_ratio;
		}
		// Centred horizontally and centred vertically in the space below the 60 dp top bar.
		m_hockey_ring_rect = new Rect(0.5f * Screen.width - 0.5f * scaled_width, 0.5f * AiMHelpers.ConvertDpToPx(60.0f) + 0.5f * Screen.height - 0.5f * scaled_height, scaled_width, scaled_height);

		// Rect yMax is the bottom in GUI space, so Screen.height − yMax gives the lower world
		// corner. The two corners give the rink's world height, and the third point gives its
		// world centre.
		Vector3 scaled_hockey_ring_position_1 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_hockey_ring_rect.xMin, Screen.height - m_hockey_ring_rect.yMax, 0.0f));
		Vector3 scaled_hockey_ring_position_2 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_hockey_ring_rect.xMax, Screen.height - m_hockey_ring_rect.yMin, 0.0f));
		Vector3 scaled_hockey_ring_position_3 = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_hockey_ring_rect.center.x, Screen.height - m_hockey_ring_rect.center.y, 0.0f));
		// Uniform scale that makes the sprite's native height match the rink's world height.
		float scale = (scaled_hockey_ring_position_2.y - scaled_hockey_ring_position_1.y) / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_background_sprite.transform.localScale = new Vector3(scale, scale, 1.0f);
		m_background_sprite.transform.position = new Vector3(scaled_hockey_ring_position_3.x, scaled_hockey_ring_position_3.y, 0.0f);

		// Each sprite is sized to a fixed dp height. The world y of a point that many pixels above
		// mid-screen is taken as its target world height and divided by the sprite's native
		// height.
		float scaled_player_sprite_height = AiMHelpers.ConvertDpToPx(70.0f);
		Vector3 scaled_player_sprite_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + scaled_player_sprite_height, 0));
		float player_sprite_scale = scaled_player_sprite_world.y / m_player_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_player_sprite.transform.localScale = new Vector3(player_sprite_scale, player_sprite_scale, 1.0f);

		float scaled_puck_sprite_height = AiMHelpers.ConvertDpToPx(20.0f);
		Vector3 scaled_puck_sprite_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + scaled_puck_sprite_height, 0));
		float puck_sprite_scale = scaled_puck_sprite_world.y / m_puck_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_puck_sprite.transform.localScale = new Vector3(puck_sprite_scale, puck_sprite_scale, 1.0f);

		float scaled_coin_sprite_height = AiMHelpers.ConvertDpToPx(30.0f);
		Vector3 scaled_coin_sprite_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + scaled_coin_sprite_height, 0));
		float coin_sprite_scale = scaled_coin_sprite_world.y / m_coin_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_coin_sprite.transform.localScale = new Vector3(coin_sprite_scale, coin_sprite_scale, 1.0f);
		// This sprite is only a template; SpawnCoins places visible clones, so the original stays
		// hidden.
		m_coin_sprite.SetActive(false);

		float scaled_goalie_sprite_height = AiMHelpers.ConvertDpToPx(60.0f);
		Vector3 scaled_goalie_sprite_world = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + scaled_goalie_sprite_height, 0));
		float goalie_sprite_scale = scaled_goalie_sprite_world.y / m_goalie_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_goalie_sprite.transform.localScale = new Vector3(goalie_sprite_scale, goalie_sprite_scale, 1.0f);

		// The first layout of coins or the goalie needs the rink rect that was just computed.
		SpawnCoins();
	}

	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// While an overlay screen is open, every game sprite is hidden and no game logic runs, so
		// the puck does not move in the meantime.
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() == true || AiMCore.GetSingleton().IsLeaderboardScreenVisible() == true)
		{
			m_background_sprite.SetActive(false);
			m_player_sprite.SetActive(false);
			m_goalie_sprite.SetActive(false);
			m_shot_line.SetActive(false);
			m_puck_sprite.SetActive(false);
			for(int coin_index = 0; coin_index < m_coins.Count; coin_index++)
			{
				m_coins[coin_index].sprite.SetActive(false);
			}
			return;
		}
		else
		{
			m_background_sprite.SetActive(true);
			m_player_sprite.SetActive(true);
		}

		// Check for Android back button input
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AiMModule002Controller.GetSingleton().ShowStartScreen();
		}

		// On level 0, once fewer than five shots remain (after the first three of seven) and the
		// puck is at rest, the intercept is pushed to at least 0.5 away from zero on the side that
		// places the player in the half opposite the goalie. For example, a goalie in the upper
		// half forces an intercept of −0.5 or less, which puts the player at least 1/8 of the rink
		// height below centre, so the shot has to be aimed with a slope.
		if(m_current_level == 0 && m_current_shots < 5 && m_current_puck_velocity.magnitude == 0.0f)
		{
			if(m_goalie_position.y < m_hockey_ring_rect.center.y)
			{
				if(m_current_shot_line.y > -0.5f)
				{
					m_current_shot_line.y = -0.5f;
				}
			}
			if(m_goalie_position.y >= m_hockey_ring_rect.center.y)
			{
				if(m_current_shot_line.y < 0.5f)
				{
					m_current_shot_line.y = 0.5f;
				}
			}
		}
		
		// The player sits at the horizontal centre of the rink; an intercept of ±2 moves it half
		// the rink height up or down. This matches the launch point used by the Shoot button.
		Vector2 screen_player_position = new Vector2(m_hockey_ring_rect.x + 0.5f * m_hockey_ring_rect.width, m_hockey_ring_rect.center.y - 0.25f * m_current_shot_line.y * m_hockey_ring_rect.height);
		Vector3 world_player_position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(screen_player_position.x, Screen.height - screen_player_position.y, 0));
		m_player_sprite.transform.localPosition = world_player_position;

		if(m_current_level == 0)
		{
			m_goalie_sprite.SetActive(true);
			Vector3 world_goalie_position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_goalie_position.x, Screen.height - m_goalie_position.y, 0));
			m_goalie_sprite.transform.localPosition = world_goalie_position;

			m_shot_line.SetActive(true);
			m_shot_line.GetComponent<LineRenderer>().sortingLayerName = "Default";
			m_shot_line.GetComponent<LineRenderer>().sortingOrder = 15;
			m_shot_line.GetComponent<LineRenderer>().SetPosition(0, world_player_position);
			// The aiming line is drawn in world space, where y points up, so the slope is used
			// without a sign flip, and 3000 units makes it run off screen.
			Vector3 world_line_position = world_player_position + 3000.0f * new Vector3(1.0f, m_current_shot_line.x, 0.0f);
			m_shot_line.GetComponent<LineRenderer>().SetPosition(1, world_line_position);
		}
		else
		{
			m_shot_line.SetActive(false);
			m_goalie_sprite.SetActive(false);
		}

		for(int coin_index = 0; coin_index < m_coins.Count; coin_index++)
		{
			m_coins[coin_index].sprite.SetActive(true);
		}

		// A moving puck ends its shot when it passes the rink's right edge or, on level 0, when it
		// comes within 36 dp of the goalie.
		if(m_current_puck_velocity.magnitude > 0.0f)
		{
			m_puck_sprite.SetActive(true);
			if(m_current_puck_position.x > m_hockey_ring_rect.xMax || (m_current_level == 0 && Vector2.Distance(m_current_puck_position, m_goalie_position) < AiMHelpers.ConvertDpToPx(36.0f)))
			{
				if(m_current_level == 0 && Vector2.Distance(m_current_puck_position, m_goalie_position) < AiMHelpers.ConvertDpToPx(36.0f))
				{
					// Goalie sound
					if(AiMCore.GetSingleton().IsSoundEnabled() == true)
					{
						m_goalie_sprite.GetComponent<AudioSource>().Play();
					}
					// Only a goalie hit scores here; on coin levels points come from the coin loop
					// below.
					m_current_score++;
				}
				m_current_puck_velocity = new Vector2(0, 0);
				m_puck_sprite.SetActive(false);
				// If shots remain, the aim is reset and SpawnCoins replaces every coin, so each
				// shot starts with a fresh layout. The last shot keeps the board for the result
				// window, which opens once shots are 0 and the puck is at rest.
				if(m_current_shots > 0)
				{
					m_current_shot_line = new Vector2(0, 0);
					SpawnCoins();
				}
				else if(m_current_score > 0)
				{
					if(AiMCore.GetSingleton().IsSoundEnabled() == true)
					{
						gameObject.GetComponent<AudioSource>().Play();
					}
				}
			}
			// Bounces use a 10 px margin and set the sign with Abs rather than negating, so a puck
			// still inside the margin on the next frame cannot flip back and stick to the wall.
			if(m_current_puck_position.y <= m_hockey_ring_rect.yMin + 10)
			{
				m_current_puck_velocity.y = Mathf.Abs(m_current_puck_velocity.y);
			}
			if(m_current_puck_position.y >= m_hockey_ring_rect.yMax - 10)
			{
				m_current_puck_velocity.y = -Mathf.Abs(m_current_puck_velocity.y);
			}
			m_current_puck_position += Time.deltaTime * m_puck_speed * m_current_puck_velocity;

			// A coin is taken when the puck centre is within 23 dp of it. At most one coin is
			// taken per frame, because the loop breaks right after removing an element from the
			// list it is walking.
			for(int coin_index = 0; coin_index < m_coins.Count; coin_index++)
			{
				if(Vector2.Distance(m_current_puck_position, m_coins[coin_index].position) < AiMHelpers.ConvertDpToPx(23.0f))
				{
					// Coin win sound
					if(AiMCore.GetSingleton().IsSoundEnabled() == true)
					{
						m_puck_sprite.GetComponent<AudioSource>().Play();
					}
					m_current_score++;
					Destroy(m_coins[coin_index].sprite);
					m_coins.RemoveAt(coin_index);
					break;
				}
			}

			Vector3 world_puck_position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(m_current_puck_position.x, Screen.height - m_current_puck_position.y, 0));
			m_puck_sprite.transform.localPosition = world_puck_position;
		}
		else
		{
			// At rest the puck follows the player sprite, so changing the intercept moves both.
			m_puck_sprite.transform.localPosition = m_player_sprite.transform.localPosition;
			m_puck_sprite.SetActive(true);
		}
	}

	/// <summary>
	/// Immediate-mode GUI: layout and hit testing are recomputed on every OnGUI call from the rink
	/// rect, and the shared text style's size and alignment are set again before each label.
	/// </summary>
	void OnGUI()
	{
		if(AiMCore.GetSingleton().IsOptionsScreenVisible() == true || AiMCore.GetSingleton().IsLeaderboardScreenVisible() == true)
		{
			return;
		}

		float basic_x_padding = AiMHelpers.ConvertDpToPx(10.0f);
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx(24.0f);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
		Rect rect_level_label = new Rect(0.0f, basic_x_padding, (float)Screen.width, AiMHelpers.ConvertDpToPx(28.0f));
		string level_label_text = "Level " + m_current_level.ToString(); 
		level_label_text += " - " + AiMTranslator.Translate("Score: ") + m_current_score.ToString();
		if(m_current_level == 0)
		{
			level_label_text = AiMTranslator.Translate("Hit the goalie with puck");
		}
		GUI.Label(rect_level_label, level_label_text, AiMCore.GetSingleton().m_basic_text_style);

		level_label_text = string.Empty;
		if(m_current_level > 0)
		{
			level_label_text += AiMTranslator.Translate("Collect all coins with puck");
		}
		rect_level_label = new Rect(0.0f, basic_x_padding + AiMHelpers.ConvertDpToPx(24.0f), (float)Screen.width, AiMHelpers.ConvertDpToPx(20.0f));
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx(18.0f);
		GUI.Label(rect_level_label, level_label_text, AiMCore.GetSingleton().m_basic_text_style);

		// Builds the equation label with explicit signs and one decimal place. For example, slope
		// 1.5 and intercept −0.5 give "y=+1.5x-0.5".
		string shot_equation = "y=";
		if(m_current_shot_line.x >= 0)
		{
			shot_equation += "+";
		}
		else
		{
			shot_equation += "-";
		}
		shot_equation += string.Format("{0:0.0}x", Mathf.Abs(m_current_shot_line.x));
		if(m_current_shot_line.y >= 0)
		{
			shot_equation += "+";
		}
		else
		{
			shot_equation += "-";
		}
		shot_equation += string.Format("{0:0.0}", Mathf.Abs(m_current_shot_line.y));

		// The equation bar sits at the rink's left edge, vertically centred, and its text height
		// equals the bar height. Arrow buttons above and below it line up with the slope (38%
		// across) and intercept (83% across) parts of the text.
		float bar_width = 0.3f * m_hockey_ring_rect.width;
		float bar_height = 0.2f * bar_width;
		Rect rect_equation_bar = new Rect(m_hockey_ring_rect.x + 0.5f * basic_x_padding, m_hockey_ring_rect.center.y - 0.5f * bar_height, bar_width, bar_height);
		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) bar_height;
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleLeft;
		GUI.Label(rect_equation_bar, shot_equation, AiMCore.GetSingleton().m_basic_text_style);

		float arrow_button_size = AiMHelpers.ConvertDpToPx(60.0f);

		Rect button_rect_up_x = new Rect(rect_equation_bar.x + 0.38f * rect_equation_bar.width - 0.5f * arrow_button_size, rect_equation_bar.y - basic_x_padding - arrow_button_size, arrow_button_size, arrow_button_size);
		GUI.DrawTexture(button_rect_up_x, m_image_up, ScaleMode.ScaleToFit);
		// RepeatButton keeps returning true while held; with the lock, each press or hold step
		// changes the slope by 0.1 at most every 0.07 s, and stepping stops once it reaches about
		// ±3.
		if(GUI.RepeatButton(button_rect_up_x, string.Empty, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			if(m_repeat_button_locked == false)
			{
				StartCoroutine(RepeatButtonDelay());
				if(m_current_shot_line.x < 3.0f)
				{
					m_current_shot_line.x += 0.1f;
				}
			}
		}
		Rect button_rect_down_x = new Rect(button_rect_up_x.x, rect_equation_bar.y + rect_equation_bar.height, arrow_button_size, arrow_button_size);
		GUI.DrawTexture(button_rect_down_x, m_image_down, ScaleMode.ScaleToFit);
		if(GUI.RepeatButton(button_rect_down_x, string.Empty, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			if(m_repeat_button_locked == false)
			{
				StartCoroutine(RepeatButtonDelay());
				if(m_current_shot_line.x > -3.0f)
				{
					m_current_shot_line.x -= 0.1f;
				}
			}
		}

		Rect button_rect_up_y = new Rect(rect_equation_bar.x + 0.83f * rect_equation_bar.width - 0.5f * arrow_button_size, rect_equation_bar.y - basic_x_padding - arrow_button_size, arrow_button_size, arrow_button_size);
		GUI.DrawTexture(button_rect_up_y, m_image_up, ScaleMode.ScaleToFit);
		if(GUI.RepeatButton(button_rect_up_y, string.Empty, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			if(m_repeat_button_locked == false)
			{
				StartCoroutine(RepeatButtonDelay());
				// Intercept steps work the same way but stop at about ±2, which keeps the player
				// inside the rink (see the player position formula in Update).
				if(m_current_shot_line.y < 2.0f)
				{
					m_current_shot_line.y += 0.1f;
				}
			}
		}
		Rect button_rect_down_y = new Rect(button_rect_up_y.x, rect_equation_bar.y + rect_equation_bar.height, arrow_button_size, arrow_button_size);
		GUI.DrawTexture(button_rect_down_y, m_image_down, ScaleMode.ScaleToFit);
		if(GUI.RepeatButton(button_rect_down_y, string.Empty, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			if(m_repeat_button_locked == false)
			{
				StartCoroutine(RepeatButtonDelay());
				if(m_current_shot_line.y > -2.0f)
				{
					m_current_shot_line.y -= 0.1f;
				}
			}
		}

		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx(32.0f);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleLeft;
		Rect rect_level_shots_label = new Rect(rect_equation_bar.x, button_rect_up_x.yMin - 2 * basic_x_padding - AiMHelpers.ConvertDpToPx(30.0f), rect_equation_bar.width, AiMHelpers.ConvertDpToPx(30.0f));
		string level_shots_label_text = AiMTranslator.Translate("Shots: ") + m_current_shots.ToString();
		GUI.Label(rect_level_shots_label, level_shots_label_text, AiMCore.GetSingleton().m_basic_text_style);

		float button_width = Mathf.Min(0.25f * m_hockey_ring_rect.width, AiMHelpers.ConvertDpToPx(220.0f));
		float button_height = AiMHelpers.ConvertDpToPx(50.0f);
		Rect button_rect_shoot = new Rect(rect_equation_bar.center.x - 0.5f * button_width, button_rect_down_x.yMax + 2 * basic_x_padding, button_width, button_height);
		if(GUI.Button(button_rect_shoot, AiMTranslator.Translate("Shoot!"), AiMCore.GetSingleton().m_basic_button_style) == true)
		{
			// A shot needs a shot left and a puck at rest, so pressing during flight does nothing.
			// The puck starts at the player's position.
			if(m_current_shots > 0 && m_current_puck_velocity.magnitude == 0.0f)
			{
				// Puck was hit
				if(AiMCore.GetSingleton().IsSoundEnabled() == true)
				{
					m_player_sprite.GetComponent<AudioSource>().Play();
				}
				m_current_puck_position = new Vector2(m_hockey_ring_rect.x + 0.5f * m_hockey_ring_rect.width, m_hockey_ring_rect.center.y - 0.25f * m_current_shot_line.y * m_hockey_ring_rect.height);
				// The y component is negated because GUI y grows downward; a slope of 1 gives
				// (0.707, −0.707) after normalising, which moves up-right on screen.
				m_current_puck_velocity = new Vector2(1.0f, -m_current_shot_line.x);
				m_current_puck_velocity.Normalize();
				m_current_shots--;
			}
		}

		float button_size = AiMHelpers.ConvertDpToPx(50.0f);
		Rect button_rect_options = new Rect(Screen.width - 0.5f * basic_x_padding - button_size, 0.5f * basic_x_padding, button_size, button_size);
		if(GUI.Button(button_rect_options, m_image_options, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			AiMCore.GetSingleton().ShowOptionsScreen();
		}

		Rect button_rect_back = new Rect(0.5f * basic_x_padding, 0.5f * basic_x_padding, button_size, button_size);
		if(GUI.Button(button_rect_back, m_image_back, AiMCore.GetSingleton().m_empty_button_style) == true)
		{
			AiMModule002Controller.GetSingleton().ShowStartScreen();
		}

		// When the shots are used up and the last puck has stopped, a modal window blocks the
		// other controls until Continue is pressed.
		if(m_current_shots == 0 && m_current_puck_velocity.magnitude == 0.0f)
		{
			m_finish_window_rect = GUI.ModalWindow(0, m_finish_window_rect, HandleFinishWindow, string.Empty);
		}
	}

	/// <summary>
	/// Restarts a level: clears the aim, stops the puck, resets the score and gives 5 shots, or 7
	/// on level 0. It also increments a play counter kept in user data under key 100 + level_id,
	/// separate from the best score kept under the level id itself.
	/// </summary>
	public void SetCurrentLevel(int level_id)
	{
		m_current_level = level_id;
		m_current_shot_line = new Vector2(0, 0);
		m_current_puck_velocity = new Vector2(0, 0);
		m_current_score = 0;
		m_current_shots = 5;
		if(m_current_level == 0)
		{
			m_current_shots = 7;
		}
		int current_instance_played_count = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 100 + level_id);
		AiMCore.GetSingleton().GetUserData().SetScore(AiMModule002Controller.GetSingleton().GetModuleId(), 100 + level_id, current_instance_played_count + 1);
		SpawnCoins();
	}

	/// <summary>
	/// Spawn area spans 52% to 94% of the rink width and 5% to 95% of its height, so targets are
	/// always right of the player's column. On level 0 only the goalie is placed; on other levels
	/// any old coin sprites are destroyed and new ones are laid out on a path the puck can follow.
	/// </summary>
	void SpawnCoins()
	{
		Rect spawn_rect = new Rect(m_hockey_ring_rect.x + 0.52f*m_hockey_ring_rect.width, m_hockey_ring_rect.y + 0.05f * m_hockey_ring_rect.height, 0.42f * m_hockey_ring_rect.width, 0.9f * m_hockey_ring_rect.height);
		// A zero-width area means Start has not yet computed the rink, so nothing is spawned and
		// the existing coins are left as they are.
		if(spawn_rect.xMin == spawn_rect.xMax)
		{
			return;
		}
		for(int coin_index = 0; coin_index < m_coins.Count; coin_index++)
		{
			Destroy(m_coins[coin_index].sprite);
		}
		m_coins.Clear();

		// Algorithm: pick random position for guaranteed coin, place this along line based on level,
		// depending on level place remaining coins randomly along the line
		System.Random pseudo_random = new System.Random();
		if(m_current_level == 0)
		{
			// The goalie is placed on the spawn area's right edge at a random height.
			m_goalie_position = new Vector2(spawn_rect.xMax, spawn_rect.yMin + (float)pseudo_random.NextDouble() * spawn_rect.height);
			return;
		}

		int number_of_coins = 2;
		if(m_current_level == 1 || m_current_level == 2)
		{
			number_of_coins = m_current_level + 1;
			Vector2 line_start = new Vector2(spawn_rect.x, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			Vector2 line_end = new Vector2(spawn_rect.xMax, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			// Levels 1 and 2 use one straight segment from the left edge to the right edge of the
			// spawn area, with 2 or 3 coins.
			float line_slope = (line_end.y - line_start.y) / (line_end.x - line_start.x);
			float y_offset = line_end.y - line_slope * line_end.x;
			// Round down to 1 decimal
			line_slope = Mathf.Floor(line_slope * 10.0f) / 10.0f;
			line_end.y = line_slope * line_end.x + y_offset;

			for(int coin_index = 0; coin_index < number_of_coins; coin_index++)
			{
				Coin coin = new Coin();
				// Each coin is at a random fraction of 0.05 to 1.0 along the segment, so none sits
				// right at its left end.
				coin.position = line_start + (float)(0.05 + 0.95*pseudo_random.NextDouble()) * (line_end - line_start);
				m_coins.Add(coin);
			}
		}
		else if(m_current_level == 3 || m_current_level == 4)
		{
			number_of_coins = m_current_level;
			Vector2 line_start = new Vector2(spawn_rect.x, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			Vector2 line_end = new Vector2(spawn_rect.xMax, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			// Levels 3 and 4 place 3 or 4 coins on a path with one bounce. The bounce point on the
			// top edge splits the width in proportion to the two ends' distances below that edge,
			// which is where a straight line to the mirrored end point would meet the wall. The
			// puck's bounce in Update follows the same geometry.
			float x_offset_1 = spawn_rect.width * (line_start.y - spawn_rect.y) / (line_start.y + line_end.y - 2 * spawn_rect.y);
			Vector2 middle_point = new Vector2(spawn_rect.x + x_offset_1, spawn_rect.y);

			// Instead of playing with line slopes define 2 separate lines and place middle point not between those 2
			if(pseudo_random.NextDouble() > 0.5)
			{
				// With even odds, the bounce is taken on the bottom edge instead, using distances
				// above yMax.
				x_offset_1 = spawn_rect.width * (spawn_rect.yMax - line_start.y) / (2 * spawn_rect.yMax - line_start.y - line_end.y);
				middle_point = new Vector2(spawn_rect.x + x_offset_1, spawn_rect.yMax);
			}

			float total_squared_lines_distance_1 = Vector2.Distance(line_start, middle_point);
			float total_squared_lines_distance_2 = Vector2.Distance(middle_point, line_end);

			for(int coin_index = 0; coin_index < number_of_coins; coin_index++)
			{
				Coin coin = new Coin();
				// The distance is picked uniformly over both segment lengths, so a longer segment
				// gets proportionally more coins; only the first segment keeps the 5% gap at its
				// start.
				float random_coin_distance = (total_squared_lines_distance_1 + total_squared_lines_distance_2) * (float)pseudo_random.NextDouble();
				if(random_coin_distance <= total_squared_lines_distance_1)
				{
					coin.position = line_start + (0.05f + 0.95f * random_coin_distance / total_squared_lines_distance_1) * (middle_point - line_start);
				}
				else
				{
					coin.position = middle_point + (random_coin_distance - total_squared_lines_distance_1) / total_squared_lines_distance_2 * (line_end - middle_point);
				}
				m_coins.Add(coin);
			}
		}
		else if(m_current_level == 5)
		{
			// Algorithm overview. Select random coin point near left edge. From random point, 
			// construct 2 other squared lines located at right edge, equal in length and perpendicular
			number_of_coins = m_current_level + 1;
			Vector2 line_start = new Vector2(spawn_rect.x, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			Vector2 line_end = new Vector2(spawn_rect.xMax, spawn_rect.y + spawn_rect.height * (float)pseudo_random.NextDouble());
			// Level 5 uses two bounces, with 6 coins. The first offset is the horizontal run to
			// the first wall, taken as a share of the width proportional to the start's distance
			// to that wall in a vertical total of that distance, a full rink height and the end's
			// distance to the other wall. The second offset scales that run up to a full-height
			// crossing at the same slope.
			float x_offset_1 = spawn_rect.width * (line_start.y - spawn_rect.y) / (line_start.y - spawn_rect.y + spawn_rect.height+ spawn_rect.yMax - line_end.y);
			float x_offset_2 = x_offset_1 * spawn_rect.height / (line_start.y - spawn_rect.y);
			Vector2 middle_point_1 = new Vector2(spawn_rect.x + x_offset_1, spawn_rect.y);
			Vector2 middle_point_2 = new Vector2(spawn_rect.x + x_offset_1 + x_offset_2, spawn_rect.yMax);
			if(pseudo_random.NextDouble() > 0.5)
			{
				// The mirrored choice bounces on the bottom edge first, then on the top.
				x_offset_1 = spawn_rect.width * (spawn_rect.yMax - line_start.y) / (spawn_rect.yMax - line_start.y + spawn_rect.height + line_end.y - spawn_rect.y);
				x_offset_2 = x_offset_1 * spawn_rect.height / (spawn_rect.yMax - line_start.y);
				middle_point_1 = new Vector2(spawn_rect.x + x_offset_1, spawn_rect.yMax);
				middle_point_2= new Vector2(spawn_rect.x + x_offset_1 + x_offset_2, spawn_rect.y);
			}

			float total_squared_lines_distance_1 = Vector2.Distance(line_start, middle_point_1);
			float total_squared_lines_distance_2 = Vector2.Distance(middle_point_1, middle_point_2);
			float total_squared_lines_distance_3 = Vector2.Distance(middle_point_2, line_end);

			for(int coin_index = 0; coin_index < number_of_coins; coin_index++)
			{
				Coin coin = new Coin();
				float random_coin_distance = (total_squared_lines_distance_1 + total_squared_lines_distance_2 + total_squared_lines_distance_3) * (float)pseudo_random.NextDouble();
				if(random_coin_distance <= total_squared_lines_distance_1)
				{
					coin.position = line_start + (0.05f + 0.95f * random_coin_distance / total_squared_lines_distance_1) * (middle_point_1 - line_start);
				}
				else if(random_coin_distance <= total_squared_lines_distance_1 + total_squared_lines_distance_2)
				{
					coin.position = middle_point_1 + (random_coin_distance - total_squared_lines_distance_1) / total_squared_lines_distance_2 * (middle_point_2 - middle_point_1);
				}
				else
				{
					coin.position = middle_point_2 + (random_coin_distance - total_squared_lines_distance_1 - total_squared_lines_distance_2) / total_squared_lines_distance_3 * (line_end - middle_point_2);
				}
				m_coins.Add(coin);
			}
		}

		// Creates the sprites for the positions chosen above, as clones of the hidden template
		// parented to this camera object. Coin is a struct, so the modified copy has to be written
		// back into the list.
		for(int coin_index = 0; coin_index < number_of_coins; coin_index++)
		{
			Coin coin = m_coins[coin_index];
			coin.sprite = Instantiate(m_coin_sprite) as GameObject;
			coin.sprite.SetActive(true);
			Vector3 coin_world_position = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(coin.position.x, Screen.height - coin.position.y, 0.0f));
			coin.sprite.transform.localPosition = coin_world_position;
			coin.sprite.transform.parent = gameObject.transform;
			m_coins[coin_index] = coin;
		}
	}

	/// <summary>
	/// Draws the result and handles Continue. Level 0 is passed with more than 3 goalie hits, so at
	/// least 4 of the 7 shots; other levels are passed with any score above zero.
	/// </summary>
	void HandleFinishWindow(int windowID)
	{
		string window_label_text = string.Empty;
		if(m_current_level == 0)
		{
			if(m_current_score > 3)
			{
				window_label_text = AiMTranslator.Translate("CONGRATULATIONS") + "\n" + AiMTranslator.Translate("You finished learning level");
			}
			else
			{
				window_label_text = AiMTranslator.Translate("Hit goalie more times!");
			}
		}
		else if(m_current_score > 0)
		{
			window_label_text = AiMTranslator.Translate("CONGRATULATIONS") + "\n" + AiMTranslator.Translate("You finished Level ");
			window_label_text += m_current_level.ToString() + "\n";
		}
		else
		{
			window_label_text = AiMTranslator.Translate("You failed to finish\nLevel ");
			window_label_text += m_current_level.ToString() + "\n";
		}

		AiMCore.GetSingleton().m_item_text_style.fontSize = (int) AiMHelpers.ConvertDpToPx(32.0f);
		// The item style is shared through AiMCore, so its alignment is saved and restored to
		// avoid affecting other screens.
		TextAnchor old_align = AiMCore.GetSingleton().m_item_text_style.alignment;
		AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.MiddleCenter;
		Rect rect_label = new Rect(0.0f, 0.0f, m_finish_window_rect.width, m_finish_window_rect.height);
		GUI.Label(rect_label, window_label_text, AiMCore.GetSingleton().m_item_text_style);
		AiMCore.GetSingleton().m_item_text_style.alignment = old_align;

		Rect button_rect_continue = new Rect(rect_label.center.x - 0.3f * rect_label.width, rect_label.height - AiMHelpers.ConvertDpToPx(55.0f), 0.6f * rect_label.width, AiMHelpers.ConvertDpToPx(50.0f));
		if(GUI.Button(button_rect_continue, AiMTranslator.Translate("Continue"), AiMCore.GetSingleton().m_basic_button_style))
		{
			if(m_current_level == 0)
			{
				if(m_current_score > 3)
				{
					AiMModule002Controller.GetSingleton().ShowStartScreen();
				}
				else
				{
					SetCurrentLevel(0);
				}
			}
			else if(m_current_score > 0)
			{
				// The best score for a level is only overwritten when the new score is higher.
				// Passing level 5 ends the module; passing any other level moves on to the next
				// one.
				if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule002Controller.GetSingleton().GetModuleId(), m_current_level) < m_current_score)
				{
					AiMCore.GetSingleton().GetUserData().SetScore(AiMModule002Controller.GetSingleton().GetModuleId(), m_current_level, m_current_score);
				}
				if(m_current_level == 5)
				{
					AiMModule002Controller.GetSingleton().ShowEndScreen();
				}
				else
				{
					SetCurrentLevel(m_current_level + 1);
				}
			}
			else
			{
				// A failed level is replayed from the start, with a fresh shot count and coins.
				SetCurrentLevel(m_current_level);
			}
		}
	}

	/// <summary>
	/// Started on each accepted arrow step; it holds the lock for 0.07 s, which limits a held
	/// button's steps to roughly 14 per second.
	/// </summary>
	IEnumerator RepeatButtonDelay()
	{
		m_repeat_button_locked = true;
		yield return new WaitForSeconds(0.07f);
		m_repeat_button_locked = false;
	}
}
