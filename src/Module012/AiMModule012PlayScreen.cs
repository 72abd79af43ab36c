/*
 * Drives the play screen for this module by showing one of ten level objects according to a
 * numeric level id that is re-applied on every GUI pass. Other code reaches the instance through
 * the static singleton set in Awake and changes the id with SetCurrentLevel, SetZavod or
 * SetZavodMulti. The back button restarts every level's start tile, resets the multiplayer turn
 * markers and text colours, and then moves the id one step up a fixed hierarchy or returns to the
 * start screen. A shared coroutine flag blocks both corner buttons.
 */
using UnityEngine;

namespace Module012
{
  public class AiMModule012PlayScreen : MonoBehaviour
  {
    /// <summary>
    /// Starts at 0; resetScore sets it to 50 and each decreaseScore call subtracts one from there.
    /// </summary>
    private int m_current_score;
    public Texture2D m_image_options;
    public Texture2D m_image_back;
    public Texture2D m_image_background;

    /// <summary>
    /// Level ids used by OnGUI: 1–4 show Level1, Level2, Level1M or Level2M; 5 and 6 show
    /// single_select or multi_select; 8–9 show Level3_multi or Level4_multi; 10–11 show Level3 or
    /// Level4. Any other value, such as 7, matches no case and leaves the active states from the
    /// previous pass unchanged.
    /// </summary>
    private int m_current_level = 1;
    public GameObject Level1;
    public GameObject Level2;
    public GameObject Level3;
    public GameObject Level4;
    public GameObject Level1M;
    public GameObject Level2M;
    public GameObject single_select;
    public GameObject multi_select;
    public GameObject Level3_multi;
    public GameObject Level4_multi;

    /// <summary>
    /// While true, clicks on the options and back buttons are dropped; the buttons are still drawn.
    /// </summary>
    public bool coroutine;

    public Sprite yellow_car;
    public Sprite red_car;

    //Singleton
    private static AiMModule012PlayScreen m_singleton = null;

    /// <summary>
    /// Returns whatever instance last ran Awake, or null if none has.
    /// </summary>
    public static AiMModule012PlayScreen GetSingleton()
    {
      return m_singleton;
    }

    // Use this for initialization
    void Start()
    {
      // OnGUI activates the object for m_current_level on its first pass, so only these two are
      // switched off here.
      Level1.SetActive(false);
      Level2.SetActive(false);

      //scale background according to resolution
      float power = GetComponent<Camera>().orthographicSize * 2.0f;
      float gwidth = power * Screen.width / Screen.height;
      GetComponent<RectTransform>().sizeDelta = new Vector2(gwidth, power);
    }

    // Update is called once per frame
    void Update()
    {
      // While the shared options or leaderboard screen is open, Escape does nothing here.
      if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;

      /* See if we should go back */
      if (Input.GetKeyUp(KeyCode.Escape))
      {
        AiMModule012Controller.GetSingleton().ShowStartScreen();
      }
    }

    void Awake()
    {
      // Stored in Awake so other objects calling GetSingleton from their Start already find this
      // instance.
      m_singleton = this;
    }

    public int getScore()
    {
      return m_current_score;
    }

    public void decreaseScore()
    {
      m_current_score--;
    }

    public void resetScore()
    {
      m_current_score = 50;

    }

    public void SetCurrentLevel(int level_id)
    {
      m_current_level = level_id;
    }

    public void SetZavodMulti()
    {
      // Both multi levels are restarted before choosing, so whichever is picked starts fresh.
      Level3_multi.GetComponent<Module012_Level6_Controller>().startTile.GetComponent<Module011_RoadTile_Button_6>().Restart();
      Level4_multi.GetComponent<Module012_Level5_Controller>().startTile.GetComponent<Module011_RoadTile_Button_5>().Restart();
      // The int overload of Random.Range excludes its upper bound, so this yields 8 or 9.
      SetCurrentLevel(Random.Range(8, 10));
    }

    public void SetZavod()
    {
      Level3.GetComponent<Module012_Level3_Controller>().startTile.GetComponent<Module011_RoadTile_Button_3>().Restart();
      Level4.GetComponent<Module012_Level4_Controller>().startTile.GetComponent<Module011_RoadTile_Button_4>().Restart();
      // Yields 10 or 11, after both single-player levels are restarted.
      SetCurrentLevel(Random.Range(10, 12));
    }

    //Draw interface
    void OnGUI()
    {
      // Returning early also skips the switch below, so level objects keep the states they had
      // before the overlay opened.
      if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible()) return;

      float edge_size = AiMHelpers.ConvertDpToPx(10.0f);


      // Each case turns on exactly one of the ten objects and turns off the other nine, so only
      // one level or select screen is active at a time.
      switch (m_current_level)
      {
        case 1:
          Level1.SetActive(true);
          Level2.SetActive(false);
          Level1M.SetActive(false);
          Level2M.SetActive(false);
          single_select.SetActive(false);
          multi_select.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 2:
          Level1.SetActive(false);
          Level2.SetActive(true);
          Level1M.SetActive(false);
          Level2M.SetActive(false);
          single_select.SetActive(false);
          multi_select.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 3:
          Level1.SetActive(false);
          Level2.SetActive(false);
          Level1M.SetActive(true);
          Level2M.SetActive(false);
          single_select.SetActive(false);
          multi_select.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 4:
          Level1.SetActive(false);
          Level2.SetActive(false);
          Level1M.SetActive(false);
          Level2M.SetActive(true);
          single_select.SetActive(false);
          multi_select.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 5:
          Level1.SetActive(false);
          Level2.SetActive(false);
          Level1M.SetActive(false);
          Level2M.SetActive(false);
          single_select.SetActive(true);
          multi_select.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 6:
          Level1.SetActive(false);
          Level2.SetActive(false);
          Level1M.SetActive(false);
          Level2M.SetActive(false);
          single_select.SetActive(false);
          multi_select.SetActive(true);            Level3_multi.SetActive(false);            Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false);
          break;
        case 8:  Level1.SetActive(false); Level2.SetActive(false);           Level1M.SetActive(false); Level2M.SetActive(false);  single_select.SetActive(false); multi_select.SetActive(false);  Level3_multi.SetActive(true); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(false); break;
        case 9:  Level1.SetActive(false); Level2.SetActive(false);           Level1M.SetActive(false); Level2M.SetActive(false);  single_select.SetActive(false); multi_select.SetActive(false);  Level3_multi.SetActive(false); Level4_multi.SetActive(true);  Level3.SetActive(false); Level4.SetActive(false); break;
        case 10: Level1.SetActive(false); Level2.SetActive(false);           Level1M.SetActive(false); Level2M.SetActive(false);  single_select.SetActive(false); multi_select.SetActive(false);  Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(true); Level4.SetActive(false); break;
        case 11: Level1.SetActive(false); Level2.SetActive(false);           Level1M.SetActive(false); Level2M.SetActive(false);  single_select.SetActive(false); multi_select.SetActive(false);  Level3_multi.SetActive(false); Level4_multi.SetActive(false); Level3.SetActive(false); Level4.SetActive(true); break;
      }

      float options_button_size = AiMHelpers.ConvertDpToPx(50.0f);
      // A 50 dp square in the top-right corner, inset by half of the 10 dp edge.
      Rect options_pos = new Rect(Screen.width - 0.5f * edge_size - options_button_size, 0.5f * edge_size, options_button_size, options_button_size);
      // GUI.Button runs first, so the button is drawn even while coroutine is true; only the click
      // is ignored.
      if (GUI.Button(options_pos, m_image_options, AiMCore.GetSingleton().m_empty_button_style) && coroutine == false)
      {
        AiMCore.GetSingleton().ShowOptionsScreen();
        // Every level object is hidden so nothing shows behind the options screen; the early
        // return above keeps them hidden until it closes, after which the switch restores the
        // current one.
        Level1.SetActive(false);
        Level2.SetActive(false);
        Level3.SetActive(false);
        Level4.SetActive(false);
        Level1M.SetActive(false); Level2M.SetActive(false); Level3_multi.SetActive(false); Level4_multi.SetActive(false); single_select.SetActive(false); multi_select.SetActive(false);
      }

      /****************** CONTROLS *******************************/
      Rect back_pos = new Rect(0.5f * edge_size, 0.5f * edge_size, options_button_size, options_button_size);
      if (GUI.Button(back_pos, m_image_back, AiMCore.GetSingleton().m_empty_button_style) && coroutine == false)
      {
        Level1.SetActive(false);
        Level2.SetActive(false);
        // All eight levels are restarted regardless of which one is current, so any level entered
        // next begins from its start tile.
        Level1.GetComponent<Module012_Level1_Controller>().startTile.GetComponent<Module011_RoadTile_Button>().Restart();
        Level2.GetComponent<Module012_Level2_Controller>().startTile.GetComponent<Module011_RoadTile_Button_2>().Restart();
        Level3.GetComponent<Module012_Level3_Controller>().startTile.GetComponent<Module011_RoadTile_Button_3>().Restart();
        Level4.GetComponent<Module012_Level4_Controller>().startTile.GetComponent<Module011_RoadTile_Button_4>().Restart();
        Level1M.GetComponent<Module012_Level1_Controller_Multiplayer>().startTile.GetComponent<Module011_RoadTile_Button_Multiplayer>().Restart();
        Level2M.GetComponent<Module012_Level2_Controller_Multiplayer>().startTile.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().Restart();
        Level3_multi.GetComponent<Module012_Level6_Controller>().startTile.GetComponent<Module011_RoadTile_Button_6>().Restart();
        Level4_multi.GetComponent<Module012_Level5_Controller>().startTile.GetComponent<Module011_RoadTile_Button_5>().Restart();
        // All four multi levels get hrac1 set back to true and PlayerText drawn opaque black while
        // ComputerText is dimmed to 0.29 alpha.
        Level1M.GetComponent<Module012_Level1_Controller_Multiplayer>().hrac1 = true;
        Level2M.GetComponent<Module012_Level2_Controller_Multiplayer>().hrac1 = true;
        Level3_multi.GetComponent<Module012_Level6_Controller>().hrac1 = true;
        Level4_multi.GetComponent<Module012_Level5_Controller>().hrac1 = true;
        Color myAlpha = new Color(.0f, .0f, .0f, .29f);
        Color myBlack = new Color(.0f, .0f, .0f, 1.0f);
        Level1M.GetComponent<Module012_Level1_Controller_Multiplayer>().PlayerText.GetComponent<TextMesh>().color = myBlack;
        Level1M.GetComponent<Module012_Level1_Controller_Multiplayer>().ComputerText.GetComponent<TextMesh>().color = myAlpha;
        Level2M.GetComponent<Module012_Level2_Controller_Multiplayer>().PlayerText.GetComponent<TextMesh>().color = myBlack;
        Level2M.GetComponent<Module012_Level2_Controller_Multiplayer>().ComputerText.GetComponent<TextMesh>().color = myAlpha;
        Level3_multi.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().color = myBlack;
        Level3_multi.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().color = myAlpha;
        Level4_multi.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().color = myBlack;
        Level4_multi.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().color = myAlpha;

        // Back moves up one step: the select screens 5 and 6 return to the start screen, single
        // levels 1, 2, 10 and 11 go to 5, and multi levels 3, 4, 8 and 9 go to 6; for example,
        // level 9 leads to 6.
        if (m_current_level == 5 || m_current_level == 6)
          AiMModule012Controller.GetSingleton().ShowStartScreen();
        else if (m_current_level <= 2 || m_current_level >= 10) SetCurrentLevel(5);
        else if ((m_current_level >= 3 && m_current_level <= 4) || (m_current_level >= 8 && m_current_level <= 9)) SetCurrentLevel(6);

      }
      /****************** CONTROLS *******************************/
    }
  }
}
