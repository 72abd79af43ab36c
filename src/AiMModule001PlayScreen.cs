/*
 * Runs one level of a pair-matching card game. It lays out a shuffled grid of paired cards, checks
 * their states each frame to bin matching pairs or turn mismatches back, and draws the score
 * header, basket button and modal windows with immediate-mode GUI. SetCurrentLevel resets the
 * score, restarts the once-a-second DecreaseScore countdown and rebuilds the cards through
 * GenerateCards. Update and PostponeFlip share m_flip_postponed, so a mismatched pair is turned
 * back once, either on the next touch or after about 0.9 seconds. A level ends when every card is
 * in the bin or the score drops below 1; HandleFinishWindow then saves the best score and either
 * advances or repeats the level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AiMModule001PlayScreen : MonoBehaviour
{
	public Texture2D m_image_options;
	public Texture2D m_image_back;
	public Texture2D m_image_basket;
	public GameObject m_background_sprite;
	public GameObject m_card_prefab;
	/// <summary>
	/// HandleBinWindow overwrites the font size from the row height, so only the other settings of
	/// this style come from the inspector.
	/// </summary>
	public GUIStyle m_bin_text_style;
	
	/// <summary>
	/// The basket column sits to the left of this area and the header sits above it. Start sets it
	/// and GenerateCards reads it.
	/// </summary>
	private Rect m_play_area_rect;
	private int m_current_level = 1;
	/// <summary>
	/// Drops by one each second in DecreaseScore and by 2 per mismatch; falling below 1 ends the
	/// level as failed.
	/// </summary>
	private int m_current_score;
	private List<AiMModule001CardSprite> m_cards = new List<AiMModule001CardSprite>();
	/// <summary>
	/// Values a level draws its pairs from. Levels 4 and 5 both use c_level4_values, which holds
	/// the three pools below in order. Every entry is below 200000, which GenerateCards relies on
	/// to tag the second card of a pair.
	/// </summary>
	private readonly int[] c_level1_values = new int[]{3,4,6,7,                        9,11,12,15,18,19,                      20,23,25,26,30,32,37,40,50,51,                      53,55,56,58,60,63,65,66,68,70,                      71,75,76,80,81,85,90,100};
	private readonly int[] c_level2_values = new int[]{41,42,44,49,59,                      93,96,99,103,104,                      105,109,114,116,118,119,125,134,142,143,                      145,149,153,157,159,164,166,171,175,179,                      181,184,185,190,191,194,195,197,199,200};
	private readonly int[] c_level3_values = new int[]{249,250,255,281,290,                      294,309,344,349,352,                      361,366,390,391,400,400,401,402,405,408,                      413,444,472,490,491,495,499,505,529,541,                      549,553,567,614,659,752,759,806,850,900,                      949,999,1253,1562,1664,1999,2055,2641,2800,2901,                      2995,3008,3205,3440,3990};
	private readonly int[] c_level4_values = new int[]{3,4,6,7,                      9,11,12,15,18,19,                      20,23,25,26,30,32,37,40,50,51,                      53,55,56,58,60,63,65,66,68,70,                      71,75,76,80,81,85,90,100,                      41,42,44,49,59,                      93,96,99,103,104,                      105,109,114,116,118,119,125,134,142,143,                      145,149,153,157,159,164,166,171,175,179,                      181,184,185,190,191,194,195,197,199,200,                      249,250,255,281,290,                      294,309,344,349,352,                      361,366,390,391,400,400,401,402,405,408,                      413,444,472,490,491,495,499,505,529,541,                      549,553,567,614,659,752,759,806,850,900,                      949,999,1253,1562,1664,1999,2055,2641,2800,2901,                      2995,3008,3205,3440,3990};

	private Rect m_finish_window_rect;
	private Rect m_bin_window_rect;
	private Rect m_basket_rect;
	/// <summary>
	/// True while a PostponeFlip coroutine waits to turn a mismatched pair back; clearing it makes
	/// that coroutine exit without flipping.
	/// </summary>
	private bool m_flip_postponed;
	/// <summary>
	/// True while the bin window is open; it locks the cards and pauses DecreaseScore.
	/// </summary>
	private bool m_bin_window;

	void Start()
	{
		gameObject.GetComponent<Camera>().backgroundColor = AiMModule001Controller.GetSingleton().m_background_color;

		// The finish window is 400 by 240 dp, centred on screen.
		m_finish_window_rect = new Rect(0.5f * Screen.width - AiMHelpers.ConvertDpToPx(200), 0.5f * Screen.height - AiMHelpers.ConvertDpToPx(120),
			AiMHelpers.ConvertDpToPx(400), AiMHelpers.ConvertDpToPx(240));

		// The bin window leaves 70 dp on each side and 35 dp above and below.
		float binw = Screen.width - AiMHelpers.ConvertDpToPx(140);
		float binh = Screen.height - AiMHelpers.ConvertDpToPx(70);
		m_bin_window_rect = new Rect(0.5f * Screen.width - 0.5f * binw, 0.5f * Screen.height - 0.5f * binh, binw, binh);

		// Starts 75 dp from the left to leave room for the basket and 55 dp from the top below the
		// header; width and height reach the screen edges.
		m_play_area_rect = new Rect(AiMHelpers.ConvertDpToPx(75), AiMHelpers.ConvertDpToPx(55), 
			Screen.width - AiMHelpers.ConvertDpToPx(75), Screen.height - AiMHelpers.ConvertDpToPx(55));
		// A 70 dp basket square, 5 dp from the left edge and centred vertically on the play area.
		m_basket_rect = new Rect(AiMHelpers.ConvertDpToPx(5), m_play_area_rect.center.y - AiMHelpers.ConvertDpToPx(35), 
			AiMHelpers.ConvertDpToPx(70), AiMHelpers.ConvertDpToPx(70));

		// Cover-fits the background: height first matches the screen, and if the resulting width
		// falls short, width matches instead and height grows. A 4:3 sprite on 1920x1080 gives bgw
		// 1440, under 1920, so the rect becomes 1920 by 1440 and overflows top and bottom.
		float bgw = m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x /
			m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		float bgh = Screen.height;
		bgw *= bgh;
		if (bgw < Screen.width)
		{
			bgw = Screen.width;
			bgh = bgw / (m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x /
					m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y);
		}
		Rect t = new Rect(0.5f * Screen.width - 0.5f * bgw, 0.5f * Screen.height - 0.5f * bgh, bgw, bgh);
		// GUI rects count y from the top while screen points count from the bottom, so y is
		// flipped with Screen.height before converting to world space.
		Vector3 tlwp = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(t.xMin, Screen.height - t.yMax, 0));
		Vector3 brwp = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(t.xMax, Screen.height - t.yMin, 0));
		Vector3 cwp = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(t.center.x, Screen.height - t.center.y, 0));
		// Makes the sprite's world height equal the cover rect's world height; using the same
		// factor on x keeps the aspect ratio.
		float scale = (brwp.y - tlwp.y) / m_background_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
		m_background_sprite.transform.localScale = new Vector3(scale, scale, 1.0f);
		m_background_sprite.transform.position = new Vector3(cwp.x, cwp.y, 0);

		GenerateCards();
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		// DecreaseScore was started by name, so it can be stopped by name.
		StopCoroutine("DecreaseScore");
	}

	void Update()
	{
		// Sprites are scene objects that the OnGUI overlays do not cover, so the background and
		// cards are hidden while options or leaderboard show, and all game logic below is skipped.
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
			AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			m_background_sprite.SetActive(false);
			for (int i = 0; i < m_cards.Count; ++i)
				m_cards[i].gameObject.SetActive(false);
			return;
		}

		if (Input.GetKeyUp(KeyCode.Escape))  {
			AiMModule001Controller.GetSingleton().ShowStartScreen();
		}

		// Cards already in the bin stay hidden; all others are shown again once an overlay closes.
		m_background_sprite.SetActive(true);

		for (int i = 0; i < m_cards.Count; ++i)
		{
			if (m_cards[i].GetState() != CardState.InBin)
				m_cards[i].gameObject.SetActive(true);
		}

		// Counts cards that are face up or in motion. The lock holds while two or more exist or
		// the bin window is open, and it is recomputed every frame.
		int cards_moving = 0;
		for (int i = 0; i < m_cards.Count; ++i)
		{
			if (m_cards[i].GetState() == CardState.FaceUp ||
				m_cards[i].GetState() == CardState.FlippingUp ||
				m_cards[i].GetState() == CardState.FlippingDown ||
				m_cards[i].GetState() == CardState.MovingBin)
				++cards_moving;
		}
		for (int i = 0; i < m_cards.Count; ++i)
			m_cards[i].SetLock(cards_moving >= 2 || m_bin_window);

		// Pairs the first face-up card with each later one. Equal values send both to the bin.
		// Otherwise a new touch turns both back at once and cancels any pending PostponeFlip; with
		// no touch, 2 points are taken and a delayed flip is scheduled.
		AiMModule001CardSprite flipping_card = null;
		for (int i = 0; i < m_cards.Count; ++i)
		{
			if (m_cards[i].GetState() == CardState.FaceUp)
			{
				if (flipping_card == null)
					flipping_card = m_cards[i];
				else if (m_cards[i].GetValue() == flipping_card.GetValue())
				{
					m_cards[i].SentToBin();
					flipping_card.SentToBin();
				}
				else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
				{
					flipping_card.Flip();
					m_cards[i].Flip();
					m_flip_postponed = false;
				}
				else if (!m_flip_postponed)
				{
					// m_flip_postponed blocks this branch on later frames, so each mismatch costs
					// 2 points once. StartCoroutine runs PostponeFlip up to its first yield before
					// returning, so the flag is already set.
					m_current_score -= 2;

					StartCoroutine(PostponeFlip(m_cards[i], flipping_card));
				}
			}
		}
	}

	void OnGUI()
	{
		if (AiMCore.GetSingleton().IsOptionsScreenVisible() ||
			AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			return;

		// The shared text style is resized on every GUI pass because the start screen sets a
		// different size on the same style.
		float mw = AiMHelpers.ConvertDpToPx(10);

		AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(28);
		AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.UpperCenter;
		Rect r1 = new Rect(0, mw, Screen.width, AiMHelpers.ConvertDpToPx(30));
		string txt1 = AiMTranslator.Translate("Level") + " " + m_current_level.ToString();
		txt1 += " - " + AiMTranslator.Translate("Score: ") + m_current_score.ToString();
		GUI.Label(r1, txt1, AiMCore.GetSingleton().m_basic_text_style);

		// The basket only opens the bin window; while it is open, Update locks the cards and
		// DecreaseScore pauses.
		if (GUI.Button(m_basket_rect, m_image_basket, AiMCore.GetSingleton().m_empty_button_style))
		{
			m_bin_window = true;
		}

		float mbw = AiMHelpers.ConvertDpToPx(50);
		Rect r2 = new Rect(Screen.width - 0.5f * mw - mbw, 0.5f * mw, mbw, mbw);
		if (GUI.Button(r2, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
			AiMCore.GetSingleton().ShowOptionsScreen();
		Rect r3 = new Rect(0.5f * mw, 0.5f * mw, mbw, mbw);
		if (GUI.Button(r3, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
			AiMModule001Controller.GetSingleton().ShowStartScreen();
		
		// The bin window takes precedence, so the finish window waits until it closes. Window ids
		// 0 and 1 keep the two modal windows apart.
		if (m_bin_window)
		{
			m_bin_window_rect = GUI.ModalWindow(1, m_bin_window_rect, HandleBinWindow, string.Empty);
		}
		else if (m_current_score < 1 || IsLevelFinished())
		{
			// Keeps the countdown stopped while the finish window shows; SetCurrentLevel restarts
			// it.
			StopCoroutine("DecreaseScore");

			m_finish_window_rect = GUI.ModalWindow(0, m_finish_window_rect, HandleFinishWindow, string.Empty);
		}
	}

	public void SetCurrentLevel(int level_id)
	{
		m_current_level = level_id;
		// The starting score grows with the level: 110 for level 1 and 350 for level 5.
		m_current_score = 50 + 60 * m_current_level;
		m_flip_postponed = false;

		// Stopping before starting keeps a single DecreaseScore running when a level is replayed
		// or advanced.
		StopCoroutine ("DecreaseScore");
		StartCoroutine ("DecreaseScore");

		// Returns all axes and buttons to zero for one frame as the new level begins.
		Input.ResetInputAxes();

		// Adds one to a counter stored under id 100 + level_id. This keeps it apart from the best
		// score, which is kept under the plain level id, and counts each start of the level.
		int saved_score = AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 100 + level_id);
		AiMCore.GetSingleton().GetUserData().SetScore(AiMModule001Controller.GetSingleton().GetModuleId(), 100 + level_id, saved_score + 1);

		GenerateCards();
	}

	private void GenerateCards()
	{
		// Destroys the previous grid first so repeated calls do not stack cards.
		for (int i = 0; i < m_cards.Count; ++i)
			GameObject.Destroy(m_cards[i].gameObject);
		m_cards.Clear ();

		// The grid is 2x6 unless levels 2 to 5 pick another size. Levels 2 and 5 give odd cell
		// counts (15 and 21), which leave one cell empty.
		int h = 2;
		int w = 6;
		if (m_current_level == 2)
		{
			h = 3;
			w = 5;
		}
		else if (m_current_level == 3)
		{
			h = 3;
			w = 6;
		}
		else if (m_current_level == 4)
		{
			h = 3;
			w = 6;
		}
		else if (m_current_level == 5)
		{
			h = 3;
			w = 7;
		}

		int[] values = c_level1_values;
		if (m_current_level == 2)
		{
			values = c_level2_values;
		}
		else if (m_current_level == 3)
		{
			values = c_level3_values;
		}
		else if (m_current_level == 4)
		{
			values = c_level4_values;
		}
		else if (m_current_level == 5)
		{
			values = c_level4_values;
		}

		// The margin starts at 10 - level dp, and cards take the largest square that fits both
		// dimensions. A 1000 px wide area with 6 columns and an 8 px margin gives card_w1 = (1000
		// - 56) / 6 ≈ 157.3. The margin is then recomputed from the leftover space, using the
		// smaller gap.
		float margin = (int)AiMHelpers.ConvertDpToPx(10 - m_current_level);
		float card_w1 = (m_play_area_rect.width - (w + 1) * margin) / w;
		float card_h1 = (m_play_area_rect.height - (h + 1) * margin) / h;
		float card_size = Mathf.Min(card_w1, card_h1);

		float margin1 = (m_play_area_rect.width - w * card_size) / (w + 1);
		float margin2 = (m_play_area_rect.height - h * card_size) / (h + 1);
		margin = Mathf.Min(margin1, margin2);

		// Each pair is stored twice under random keys from 1 to 99999: once plain and once plus
		// 200000 to mark the second card. The SortedDictionary orders entries by key, which
		// shuffles them. Values are drawn without repeats, checked against the plain entries.
		System.Random random = new System.Random();
		SortedDictionary<int, int> card_values = new SortedDictionary<int, int>();
		while (card_values.Count < w * h)
		{
			// With an odd cell count this stops one short. Pairs add two entries at a time, so the
			// count reaches exactly w*h - 1, e.g. 20 of 21 on level 5.
			if (w * h % 2 == 1 && card_values.Count == w * h - 1)
				break;

			int v = values[(int)random.Next(0, values.Length)];
			while (card_values.ContainsValue(v))
				v = values[(int)random.Next(0, values.Length)];
			
			int i1 = random.Next(1, 100000);
			while (card_values.ContainsKey(i1))
				i1 = random.Next(1, 100000);
			card_values.Add(i1, v);
			
			i1 = random.Next(1, 100000);
			while (card_values.ContainsKey(i1))
				i1 = random.Next(1, 100000);
			card_values.Add(i1, v + 200000);
		}

		List<int> vs = new List<int>();
		foreach (KeyValuePair<int, int> kvp in card_values)
		{
			vs.Add(kvp.Value);
		}

		// Fills columns left to right, each from top to bottom, taking vs[x * h + y]. An odd grid
		// skips its last cell, whose index w*h - 1 is the one vs lacks.
		for (int x=0; x<w; ++x)
		{
			for (int y=0; y<h; ++y)
			{
				if (w * h % 2 == 1 && x == w - 1 && y == h - 1)
					continue;

				int vi = vs[x * h + y];

				GameObject obj = (GameObject)Instantiate(m_card_prefab);
				obj.transform.parent = transform;
				AiMModule001CardSprite card = obj.GetComponent<AiMModule001CardSprite> ();
				m_cards.Add (card);
				// Cell centre: with margin 8 and card size 100, column 0 sits at x + 58 and column
				// 1 at x + 166.
				Vector2 pos = new Vector2(m_play_area_rect.x + margin * (x + 1) + card_size * (x + 0.5f),
				                          m_play_area_rect.y + margin * (y + 1) + card_size * (y + 0.5f));
				// Strips the 200000 tag, so 200055 becomes 55 with the flag true. Both cards of
				// the pair then carry 55, and Update matches them by GetValue.
				card.Init(pos, card_size, m_basket_rect.center, vi > 200000 ? vi - 200000 : vi, vi > 200000, GetComponent<Camera>());
			}
		}
	}

	void HandleBinWindow(int windowID)
	{
		int mw = (int)AiMHelpers.ConvertDpToPx(10);
		// num is the number of pairs. Rows are sized so num / 2 + 1 entries fit in a column above
		// the 60 dp Close area, each row at most 100 dp high.
		int num = m_cards.Count / 2;
		float h = (m_bin_window_rect.height - AiMHelpers.ConvertDpToPx(60) - mw) / (num / 2.0f + 1);
		h = Mathf.Min(h, AiMHelpers.ConvertDpToPx(100));

		// Used as a set of distinct binned values; both cards of a pair share one value, so each
		// pair is listed once.
		Dictionary<int, int> card_values = new Dictionary<int, int>();
		for (int i = 0; i < m_cards.Count; ++i)
		{
			if (m_cards[i].GetState() == CardState.InBin && !card_values.ContainsKey(m_cards[i].GetValue()))
				card_values.Add(m_cards[i].GetValue(), 0);
		}

		// An empty label across the whole window paints m_item_text_style behind the list.
		GUI.Label(new Rect(0, 0, m_bin_window_rect.width, m_bin_window_rect.height), string.Empty, AiMCore.GetSingleton().m_item_text_style);

		// The font is 40% of the row height, e.g. 40 for a 100 px row.
		m_bin_text_style.fontSize = (int)(h / 2.5f);
		int row = 0;
		foreach (KeyValuePair<int, int> kvp in card_values)
		{  
			float w = mw;
			float y = mw + h * row;
			// Rows 0 to num / 2 fill the left column, and later entries restart at the top of the
			// right column. With 10 pairs, entries 0 to 5 go left and 6 to 9 go right.
			if (row > num / 2) 
			{
				w = 0.5f * m_bin_window_rect.width;
				y = mw + h * (row - num / 2 - 1);
			}

			string txt = AiMModule001Controller.GetSingleton().ConvertToRomanNumber(kvp.Key) + " = " + kvp.Key.ToString();
			GUI.Label(new Rect(w, y, 0.5f * m_bin_window_rect.width - 2 * mw, h), txt, m_bin_text_style);

			row++;
		}

		Rect r1 = new Rect(0.5f * m_bin_window_rect.width - 0.3f * m_bin_window_rect.width, m_bin_window_rect.height - AiMHelpers.ConvertDpToPx(55), 
		                   0.6f * m_bin_window_rect.width, AiMHelpers.ConvertDpToPx(50));
		if (GUI.Button(r1, AiMTranslator.Translate("Close"), AiMCore.GetSingleton().m_basic_button_style)) {
			m_bin_window = false;
		}
	}

	void HandleFinishWindow(int windowID)
	{
		string msg = string.Empty;
		// A score above 0 means the level was cleared. OnGUI opens this window either when every
		// card is binned or when the score falls below 1.
		if (m_current_score > 0)
		{
			msg = AiMTranslator.Translate("CONGRATULATIONS") + "\n" + AiMTranslator.Translate("You finished Level ");
			msg += m_current_level.ToString() + "\n";
		}
		else
		{
			msg = AiMTranslator.Translate("You failed to finish\nLevel ");
			msg += m_current_level.ToString() + "\n";
		}

		AiMCore.GetSingleton().m_item_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(32);
		// m_item_text_style is shared through AiMCore, so its alignment is saved and restored
		// around this label.
		TextAnchor a = AiMCore.GetSingleton().m_item_text_style.alignment;
		AiMCore.GetSingleton().m_item_text_style.alignment = TextAnchor.MiddleCenter;

		Rect r0 = new Rect(0, 0, m_finish_window_rect.width, m_finish_window_rect.height);
		GUI.Label(r0, msg, AiMCore.GetSingleton().m_item_text_style);

		AiMCore.GetSingleton().m_item_text_style.alignment = a;

		Rect r1 = new Rect(r0.center.x - 0.3f * r0.width, r0.height - AiMHelpers.ConvertDpToPx(55), 0.6f * r0.width, 
		                   AiMHelpers.ConvertDpToPx(50));
		if (GUI.Button(r1, AiMTranslator.Translate("Continue"), AiMCore.GetSingleton().m_basic_button_style)) {
			// Level 0 returns to the start screen, and the checks below still run afterwards.
			if (m_current_level == 0)
			{
				AiMModule001Controller.GetSingleton().ShowStartScreen();
			}
			if (m_current_score > 0)
			{
				// The best score per level is kept under the level id; the start screen unlocks
				// the next level once it is at least 1.
				if (AiMCore.GetSingleton().GetUserData().GetScore(AiMModule001Controller.GetSingleton().GetModuleId(), m_current_level) 
				    < m_current_score)
					AiMCore.GetSingleton().GetUserData().SetScore(AiMModule001Controller.GetSingleton().GetModuleId(), m_current_level, 
					                                          m_current_score);
				if (m_current_level == 5)
					AiMModule001Controller.GetSingleton().ShowEndScreen();
				else
					SetCurrentLevel(m_current_level + 1);
			}
			else
			{
				// A failed level is replayed with a fresh score and new cards.
				SetCurrentLevel(m_current_level);
			}
		}
	}

	private bool IsLevelFinished()
	{
		for (int i = 0; i < m_cards.Count; ++i)
		{
			if (m_cards[i].GetState() != CardState.InBin)
				return false;
		}
		// Also returns true when no cards exist.
		return true;
	}

	private IEnumerator DecreaseScore()
	{
		// Loops until stopped by name. Each second it takes one point while the score is positive,
		// pausing while options or the bin window show.
		while (true) 
		{
			yield return new WaitForSeconds(1.0f);

			if (m_current_score > 0 && !AiMCore.GetSingleton().IsOptionsScreenVisible() && !m_bin_window)
				--m_current_score;

		}
	}

	private IEnumerator PostponeFlip(AiMModule001CardSprite card1, AiMModule001CardSprite card2)
	{
		m_flip_postponed = true;

		// Waits about 0.9 seconds in nine 0.1 s steps so a touch in Update can cancel it. If
		// m_flip_postponed is cleared in the meantime, Update has already turned the cards back,
		// so it exits without flipping.
		for (int i = 0; i < 9; ++i)
		{
			yield return new WaitForSeconds(0.1f);

			if (!m_flip_postponed)
				yield break;
		}
		
		m_flip_postponed = false;

		card1.Flip();
		card2.Flip();
	}
}
