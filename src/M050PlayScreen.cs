/*
 * Runs the angle-finding dive game. OnGUI reads the heading slider and swim button. Update moves
 * the diver along the heading with a speed that decays over real time, drains oxygen, scrolls the
 * background and keeps fish and tanks spawned under m_dynamic_objects. DynamicObjectPicked, called
 * from the diver's trigger, scores points or refills oxygen. Reaching MAX_LEVEL_SCORE starts a
 * test level, in which one treasure lies along m_test_level_angle and four treasures advance the
 * level; OnEnable resets everything and also serves as restart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class M050PlayScreen : MonoBehaviour
{
    //------ INSPECTOR SETTINGS ------
    public Texture2D            m_image_options;
    public Texture2D            m_image_back;
    public Texture2D            m_image_swim;
    public Texture2D            m_image_white;

    public GameObject           m_player_object;
    public GameObject           m_background_object;
    public GameObject           m_oxygen_bar_object;
    public GameObject           m_oxygen_text_object;
    public GameObject           m_score_bar_object;
    public GameObject           m_score_text_object;
    public GameObject           m_level_text_object;
    public GameObject           m_arrow1_object;
    public GameObject           m_arrow2_object;
    public GameObject           m_angle_image_object;
    public GameObject           m_angle_text_object;
    public GameObject           m_play_camera;
    public GameObject           m_play_canvas;
    public GameObject           m_dynamic_objects;                  // Parent object for dynamic objects.

    public GameObject[]         m_fish_prefabs;
    public GameObject           m_scuba_tank_prefab;
    public GameObject           m_treasure_prefab;
    
    private int                 m_current_level = 1;
    private float               m_current_oxygen = 1;
    /// <summary>
    /// Stays in 0-360 even in signed levels, because OnGUI adds 360 to negative slider values.
    /// </summary>
    private float               m_player_heading;                   // 0-360, counter clockwise
    /// <summary>
    /// Set to 4 by the swim button, then recomputed each frame from real time until it reaches 0.
    /// Zero means the diver is at rest and may be steered.
    /// </summary>
    private float               m_current_speed;
    private int                 m_current_score;
    private int                 m_total_score;
    /// <summary>
    /// Game seconds spent without oxygen, stopping once it reaches 2. Above 0 it fades in the
    /// overlay and blocks pickups; at 2 the game over window appears.
    /// </summary>
    private float               m_game_over_counter;
    /// <summary>
    /// Real time of the last swim press; the speed decay is measured from it.
    /// </summary>
    private float               m_last_swim_time;
    /// <summary>
    /// -2000 is the sentinel. The table angles go no lower than -180, so the &gt; -1000 checks
    /// reliably separate test levels from normal ones.
    /// </summary>
    private float               m_test_level_angle = -2000;        // If in level: [0-360], else: < -1000

    /// <summary>
    /// One entry is drawn at random on entering a test level and again after each treasure.
    /// </summary>
    public float[]              m_l1_test_angles = {0, 15, 30, 45, 60, 75, 90, 120, 135, 180, 225, 240, 270, 315, 360};
    public float[]              m_l2_test_angles = {0, 15, 30, 45, 60, 75, 90, 120, 135, 180, -15, -30, -45, -60, -75, -90, -120, -135, -180};

    /// <summary>
    /// Points needed to finish a level; a test level reaches it with four treasures worth 100 each.
    /// </summary>
    private float               MAX_LEVEL_SCORE = 400;


    /* ------------------------------------------------------------------------------------ */
    void Start()
    {
    }
    
    /* ------------------------------------------------------------------------------------ */
    void Update()
    {
        // Freezing scaled time stops physics and all deltaTime-driven motion and oxygen drain
        // until the overlay closes.
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
        {
            m_background_object.SetActive(false);
            m_player_object.SetActive(false);
            m_play_canvas.SetActive(false);
            m_level_text_object.SetActive(false);
            Time.timeScale = 0;
            return;
        }

        // The rest of this frame still runs; showing the start screen deactivates this screen
        // through the controller.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            M050Controller.GetSingleton().ShowStartScreen();
        }

        m_background_object.SetActive(true);
        m_player_object.SetActive(true);
        m_play_canvas.SetActive(true);
        Time.timeScale = 1;


        //------ UPDATE PLAYER ------
        // Rotate player.
        m_player_object.transform.localRotation = Quaternion.Euler(0, 0, m_player_heading);


        // Swim based on direction and speed.
        m_player_object.transform.localPosition += Time.deltaTime * m_current_speed *
                                                new Vector3(Mathf.Cos((Mathf.PI / 180) * m_player_heading),
                                                            Mathf.Sin((Mathf.PI / 180) * m_player_heading), 0);

        // Kept to detect the frame in which the diver comes to rest.
        float   old_speed = m_current_speed;

        if (m_current_speed > 0)
        {
            // Speed follows 6.45 - 1.1 t², where t is the real seconds since the swim press. The
            // first frame jumps from 4 to about 6.45, and the diver stops after about 2.42 s (t² =
            // 6.45 / 1.1 ≈ 5.86).
            m_current_speed = (6.45f - 1.1f * (Time.realtimeSinceStartup - m_last_swim_time) * (Time.realtimeSinceStartup - m_last_swim_time));
            if (m_current_speed < 0)
                m_current_speed = 0;
        }

        // In a test level the treasure is the only dynamic child. If the diver stops short, the
        // treasure is removed, and UpdateScubaTanks places a new one 12 units from the resting
        // point along the same target angle.
        if (m_test_level_angle > -1000 && old_speed > 0 && m_current_speed == 0 && m_dynamic_objects.transform.childCount > 0)
            Destroy(m_dynamic_objects.transform.GetChild(0).gameObject);


        //------ UPDATE INTERFACE ------
        if (m_current_speed > 0)
        {
            // Angle readouts are hidden while swimming, matching the slider being disabled.
            m_arrow1_object.SetActive(false);
            m_arrow2_object.SetActive(false);
            m_angle_image_object.SetActive(false);
            m_angle_text_object.SetActive(false);
        }
        else
        {
            m_arrow1_object.SetActive(true);
            m_arrow2_object.SetActive(true);
            m_angle_image_object.SetActive(true);
            m_angle_text_object.SetActive(true);

            // Set angle image and text
            m_angle_image_object.transform.localScale = new Vector3(2f, 2f, 2f);
            // The scale is reset above every frame before the possible mirroring below, so the
            // dial does not stay flipped once the angle turns positive.
            m_angle_image_object.transform.localRotation = Quaternion.Euler(0, 0, 90);
            // For example, a heading of 90 fills a quarter of the dial.
            m_angle_image_object.GetComponent<Image>().fillAmount = m_player_heading / 360.0f;
            // Both arrows share the -90 offset, so arrow 1 sits heading degrees counter-clockwise
            // from arrow 2.
            m_arrow1_object.transform.localRotation = Quaternion.Euler(0, 0, -90 + m_player_heading);
            m_arrow2_object.transform.localRotation = Quaternion.Euler(0, 0, -90);

            // Levels 1, 2, 5 and 6 use 0-360, while levels 3, 4, 7 and 8 use signed angles; for
            // example, level 3 gives (3 - 1) % 4 = 2.
            if ((m_current_level - 1) % 4 < 2)      // 0-360 degree levels
            {
                m_angle_text_object.GetComponent<Text>().text = ((int)(m_player_heading)).ToString() + "°";
            }
            else                                    // (-180) - 180 degree levels
            {
                // Headings above 180 become negative. For example, 270 shows as -90 on a mirrored
                // dial filled a quarter.
                float temp = m_player_heading;
                if (temp > 180)
                    temp -= 360;

                if (temp < 0)
                    m_angle_image_object.transform.localScale = new Vector3(-2f, 2f, 2f);
                m_angle_image_object.GetComponent<Image>().fillAmount = Mathf.Abs(temp) / 360.0f;

                m_angle_text_object.GetComponent<Text>().text = ((int)(temp)).ToString() + "°";
            }

            // The target-angle prompt replaces the heading readout.
            if (m_test_level_angle > -1000)
            {
                m_angle_text_object.GetComponent<Text>().text = AiMTranslator.Translate("Find treasure under angle ") + ((int)(m_test_level_angle)).ToString() + "°";
            }
        }
        

        // Update oxygen bar
        if (m_current_oxygen <= 0 && m_game_over_counter < 2)
            m_game_over_counter += Time.deltaTime;

        // Oxygen drains sqrt(level) * 0.005 per second, so a full tank lasts 200 s on level 1 and
        // 100 s on level 4. It keeps falling below zero.
        m_current_oxygen = m_current_oxygen - Mathf.Sqrt(m_current_level) * 0.005f * Time.deltaTime;
        m_oxygen_bar_object.GetComponent<Image>().fillAmount = m_current_oxygen;

        m_oxygen_text_object.GetComponent<Text>().text = AiMTranslator.Translate("Oxygen:");
        m_score_text_object.GetComponent<Text>().text = AiMTranslator.Translate("Score: ");
        // The bar is full at 400 points.
        m_score_bar_object.GetComponent<Image>().fillAmount = m_current_score / MAX_LEVEL_SCORE;


        // Update player animation
        m_player_object.GetComponent<Animator>().SetFloat("speed", m_current_speed);
        // Animation speed runs from 0.5 at rest up to about 1.31 at the peak speed of 6.45.
        m_player_object.GetComponent<Animator>().speed = 0.5f + 0.125f * m_current_speed;


        // Update camera and background
        m_play_camera.transform.localPosition = m_player_object.transform.localPosition;

        // Pixel offset between the diver and the world origin, taken after the camera has been
        // moved onto the diver.
        Vector3 d = m_play_camera.GetComponent<Camera>().WorldToScreenPoint(m_player_object.transform.localPosition) - m_play_camera.GetComponent<Camera>().WorldToScreenPoint(Vector3.zero);
        int     pixels_per_block = Screen.width / 4;
        // Keeps only the fractional part of the offset in quarter-screen blocks. For example, on
        // an 800-pixel screen an offset of 450 gives (450 - 2 * 200) / 200 = 0.25. Negative
        // offsets give fractions in (-1, 0], because the cast truncates toward zero.
        float   x = (d.x - (int)(d.x / pixels_per_block) * pixels_per_block) / pixels_per_block;
        float   y = (d.y - (int)(d.y / pixels_per_block) * pixels_per_block) / pixels_per_block;
        // The background shows 4 by 3 tiles shifted by that fraction, so it scrolls with the
        // diver.
        m_background_object.GetComponent<RawImage>().uvRect = new Rect(x, y, 4, 3);



        UpdateFishes();
        UpdateScubaTanks();
    }

    /* ------------------------------------------------------------------------------------ */
    void OnEnable()
    {
        // Returns to level 1 with the test sentinel restored, so both enabling and Again begin a
        // normal level.
        m_current_oxygen = 1;
        m_current_score = 0;
        m_total_score = 0;

        m_current_level = 1;
        m_current_speed = 0;
        m_player_heading = 0;
        m_game_over_counter = 0;
        m_test_level_angle = -2000;

        m_player_object.transform.localPosition = new Vector3(0, 0, 0);

        // Clears leftover fish, tanks or treasure.
        foreach (Transform o in m_dynamic_objects.transform)
        {
            Destroy(o.gameObject);
        }

        StartCoroutine(ShowLevelText());
    }

    /* ------------------------------------------------------------------------------------ */
    void OnGUI()
    {
        if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            return;


        float   item_gap = AiMHelpers.ConvertDpToPx(10);
        float   item_size = AiMHelpers.ConvertDpToPx(50);


        //------ OPTIONS BUTTON ------
        Rect    options_button_rect = new Rect(Screen.width - 0.5f * item_gap - item_size, 0.5f * item_gap, item_size, item_size);
        if (GUI.Button(options_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
        {
            AiMCore.GetSingleton().ShowOptionsScreen();
        }


        //------ BACK BUTTON ------
        Rect    back_button_rect = new Rect(Screen.width - 2f * item_gap - 2 * item_size, 0.5f * item_gap, item_size, item_size);
        if (GUI.Button(back_button_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
        {
            M050Controller.GetSingleton().ShowStartScreen();
        }


        //------ ANGLE SLIDER ------
        Rect    slider_rect = new Rect(Screen.width - item_gap - 1f * item_size, 3 * item_gap + 1f * item_size, 1f * item_size,
                                            Screen.height - 5 * item_gap - 1f * item_size);

        // Heading is locked while swimming. GUI.enabled is restored after the slider so the swim
        // and game over buttons stay usable.
        if (m_current_speed > 0)
            GUI.enabled = false;

        // Widths are 6% of the screen width, e.g. 60 pixels on a 1000-pixel screen. This changes
        // the shared GUI skin.
        GUI.skin.verticalSlider.fixedWidth = Screen.width * 0.06f;
        GUI.skin.verticalSliderThumb.fixedWidth = Screen.width * 0.06f;
        GUI.skin.verticalSliderThumb.fixedHeight = Screen.width * 0.06f;
        if ((m_current_level - 1) % 4 < 2)      // 0-360 degree levels
        {
            m_player_heading = GUI.VerticalSlider(slider_rect, m_player_heading, 360, 0);
        }
        else                                    // (-180) - 180 degree levels
        {
            // The stored heading is shown in signed form (270 as -90) on a slider running from 180
            // at the top to -179.9 at the bottom.
            m_player_heading = GUI.VerticalSlider(slider_rect, m_player_heading > 180 ? m_player_heading - 360 : m_player_heading, 180, -180 + 0.1f);
        }

        // Maps negative slider values back to 0-360, e.g. -90 becomes 270.
        if (m_player_heading < 0)
            m_player_heading += 360;
        GUI.enabled = true;


        //------ SWIM BUTTON ------
        Rect    swim_button_rect = new Rect(item_gap, Screen.height - item_gap - 2f * item_size, 2f * item_size, 2f * item_size);
        if (GUI.Button(swim_button_rect, m_image_swim, AiMCore.GetSingleton().m_empty_button_style))
        {
            AudioSource audio = m_player_object.GetComponent<AudioSource>();
            if (audio != null && AiMCore.GetSingleton().IsSoundEnabled())
            {
                audio.Play();
            }

            // Starting time and speed for the decay in Update.
            m_last_swim_time = Time.realtimeSinceStartup;
            m_current_speed = 4;
        }


        //------ GAME OVER WINDOW ------
        if (m_game_over_counter > 0)
        {
            // Opacity rises with the counter: half at 1 second, full at 2.
            Color   old_color = new Color(0.8f, 0.8f, 1.0f, 0.5f * m_game_over_counter);
            GUI.color = old_color;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_image_white);

            GUI.color = Color.white;


            if (m_game_over_counter >= 2)
            {
                // "Game Over" text
                GUIStyle    old_text_style = new GUIStyle(AiMCore.GetSingleton().m_basic_text_style);

                Rect    text_rect = new Rect(0, 0.5f * Screen.height - AiMHelpers.ConvertDpToPx(130f), Screen.width, AiMHelpers.ConvertDpToPx(100f));
                AiMCore.GetSingleton().m_basic_text_style.normal.textColor = Color.blue;
                AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(80);
                AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
                GUI.Label(text_rect, AiMTranslator.Translate("Game Over"), AiMCore.GetSingleton().m_basic_text_style);


                // "Score" text
                text_rect = new Rect(0, 0.5f * Screen.height - AiMHelpers.ConvertDpToPx(60f), Screen.width, AiMHelpers.ConvertDpToPx(100f));
                AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(60);
                AiMCore.GetSingleton().m_basic_text_style.alignment = TextAnchor.MiddleCenter;
                GUI.Label(text_rect, AiMTranslator.Translate("Score027") + m_total_score.ToString(), AiMCore.GetSingleton().m_basic_text_style);

                AiMCore.GetSingleton().m_basic_text_style = old_text_style;
                AiMCore.GetSingleton().m_basic_text_style.normal.textColor = Color.black;


                // "Menu" button.
                Rect    menu_button_rect = new Rect(0.5f * Screen.width - item_gap - AiMHelpers.ConvertDpToPx(150),
                                                    0.5f * Screen.height + AiMHelpers.ConvertDpToPx(100),
                                                    AiMHelpers.ConvertDpToPx(150), AiMHelpers.ConvertDpToPx(50));
                // Menu and Again sit on either side of the centre, two item gaps apart.
                if (GUI.Button(menu_button_rect, AiMTranslator.Translate("Menu"), AiMCore.GetSingleton().m_basic_button_style))
                {
                    M050Controller.GetSingleton().ShowStartScreen();
                }


                // "Try Again" button.
                Rect    again_button_rect = new Rect(0.5f * Screen.width + item_gap,
                                                    0.5f * Screen.height + AiMHelpers.ConvertDpToPx(100),
                                                    AiMHelpers.ConvertDpToPx(150), AiMHelpers.ConvertDpToPx(50));
                if (GUI.Button(again_button_rect, AiMTranslator.Translate("Again"), AiMCore.GetSingleton().m_basic_button_style))
                {
                    // Restarts the run from level 1 with full oxygen and zero scores.
                    OnEnable();
                }
            }
        }
    }

    /* ------------------------------------------------------------------------------------ */
    private void UpdateScubaTanks()
    {
        // Test level: keep exactly one treasure 12 units from the diver along the target angle,
        // and spawn no tanks.
        if (m_test_level_angle > -1000)
        {
            if (m_dynamic_objects.transform.childCount < 1)
            {
                GameObject  treasure_object = Instantiate(m_treasure_prefab);
                treasure_object.transform.parent = m_dynamic_objects.transform;

                float       r = 12;
                treasure_object.transform.localPosition = new Vector3(m_player_object.transform.localPosition.x + r * Mathf.Cos((Mathf.PI / 180) * m_test_level_angle),
                                                                   m_player_object.transform.localPosition.y + r * Mathf.Sin((Mathf.PI / 180) * m_test_level_angle), 0);


                // Smaller on higher levels, e.g. 0.7 on level 1 and 0.5 on level 3.
                float   scale = 0.4f + 0.3f / m_current_level;
                treasure_object.transform.localScale = new Vector3(scale, scale, scale);
            }

            return;
        }


        // Tanks farther than 17 units are destroyed and not counted, so the loop below refills to
        // the target count.
        int     tanks_no = 0;

        // Destroy far objects.
        foreach (Transform o in m_dynamic_objects.transform)
        {
            if (!o.gameObject.name.Contains("Tank"))
                continue;

            if (Vector2.Distance(o.position, m_player_object.transform.localPosition) > 17)
            {
                Destroy(o.gameObject);
            }
            else
            {
                tanks_no++;
            }
        }


        // Add new tanks.
        float   r1 = m_play_camera.GetComponent<Camera>().orthographicSize * Screen.width / Screen.height;
        // r1 and r2 are the half-width and half-height of the orthographic view in world units.
        float   r2 = m_play_camera.GetComponent<Camera>().orthographicSize;

        // Target count is 2 + 3 / sqrt(level), truncated: 5 on level 1, 4 on level 2 and 3 on
        // level 4.
        for (int i = tanks_no; i < (int)(2 + (3 / Mathf.Sqrt(m_current_level))); ++i)
        {
            // Distances start at 3 units, so no tank spawns on top of the diver.
            float   rx = Random.Range(3.0f, r1 + r2);
            float   ry = Random.Range(0, 2 * Mathf.PI);

            GameObject  upright_tank_object = Instantiate(m_scuba_tank_prefab);
            upright_tank_object.transform.parent = m_dynamic_objects.transform;
            upright_tank_object.transform.localPosition = new Vector3(m_player_object.transform.localPosition.x + rx * Mathf.Cos(ry),
                                                                      m_player_object.transform.localPosition.y + rx * Mathf.Sin(ry), 0);
        }
    }

    /* ------------------------------------------------------------------------------------ */
    private void UpdateFishes()
    {
        if (m_test_level_angle > -1000)
            return;


        int     fishes_no = 0;

        // Destroy far objects.
        foreach (Transform o in m_dynamic_objects.transform)
        {
            if (!o.gameObject.name.Contains("Fish"))
                continue;

            if (Vector2.Distance(o.position, m_player_object.transform.localPosition) > 17)
            {
                Destroy(o.gameObject);
            }
            else
            {
                fishes_no++;
            }
        }


        // Add new fishes.
        float   r1 = m_play_camera.GetComponent<Camera>().orthographicSize * Screen.width / Screen.height;
        float   r2 = m_play_camera.GetComponent<Camera>().orthographicSize;

        // 13 fish on level 1, 10 on level 2 (6 + 4.95) and 9 on level 4.
        int     total_no = (int)(6 + (7 / Mathf.Sqrt(m_current_level)));
        for (int i = fishes_no; i < total_no; ++i)
        {
            // rr picks prefabs 0 to 3 with weights 7, 6, 5 and 4 out of 22. It also sets speed, so
            // rarer prefabs swim faster.
            int     rr = Random.Range(0, 22);

            GameObject  left_to_right_fish_instance = null;
            if (rr < 7)
                left_to_right_fish_instance = Instantiate(m_fish_prefabs[0]);
            else if (rr < 13)
                left_to_right_fish_instance = Instantiate(m_fish_prefabs[1]);
            else if (rr < 18)
                left_to_right_fish_instance = Instantiate(m_fish_prefabs[2]);
            else
                left_to_right_fish_instance = Instantiate(m_fish_prefabs[3]);

            left_to_right_fish_instance.transform.parent = m_dynamic_objects.transform;


            // For example, on level 1 this ranges from 15 for rr = 0 up to 78 for rr = 21.
            float   speed = Mathf.Sqrt(m_current_level) * 3 * (5 + rr);

            // Fish going from left to right.
            if (Random.Range(0, 2) == 0)
            {
                // Spawned 1 to 3 units beyond the left edge of the view and within 1.5
                // half-heights vertically, then pushed toward the right.
                float   x1 = m_player_object.transform.position.x - r1 - Random.Range(1.0f, 3.0f);
                float   y1 = Random.Range(m_player_object.transform.position.y - 1.5f * r2, m_player_object.transform.position.y + 1.5f * r2);

                Vector2     force = new Vector2(2 * r1, Random.Range(-1.5f * r2, 1.5f * r2));
                left_to_right_fish_instance.GetComponent<Rigidbody2D>().AddForce(speed * force.normalized);

                left_to_right_fish_instance.transform.localPosition = new Vector3(x1, y1, 0);
                // 57.29578 converts radians to degrees, tilting the fish toward its direction of
                // travel.
                left_to_right_fish_instance.transform.localRotation = Quaternion.Euler(0, 0, 57.29578f * Mathf.Atan(force.y / Mathf.Abs(force.x)));
            }
            else   // Fish going from right to left.
            {
                float   x1 = m_player_object.transform.position.x + r1 + Random.Range(1.0f, 3.0f);
                float   y1 = Random.Range(m_player_object.transform.position.y - 1.5f * r2, m_player_object.transform.position.y + 1.5f * r2);

                Vector2     force = new Vector2(-2 * r1, Random.Range(-1.5f * r2, 1.5f * r2));
                // Mirrored so the sprite faces left. Dividing by the negative force.x below flips
                // the tilt to match.
                left_to_right_fish_instance.transform.localScale = new Vector3(-left_to_right_fish_instance.transform.localScale.x,
                                                                                left_to_right_fish_instance.transform.localScale.y,
                                                                                left_to_right_fish_instance.transform.localScale.z);
                left_to_right_fish_instance.GetComponent<Rigidbody2D>().AddForce(speed * force.normalized);

                left_to_right_fish_instance.transform.localPosition = new Vector3(x1, y1, 0);
                left_to_right_fish_instance.transform.localRotation = Quaternion.Euler(0, 0, 57.29578f * Mathf.Atan(force.y / force.x));
            }
        }
    }

    /* ------------------------------------------------------------------------------------ */
    public void DynamicObjectPicked(GameObject picked_object)
    {
        // Once oxygen has run out, no pickup counts.
        if (m_game_over_counter > 0)        // Ignore input.
            return;

        // These are independent substring checks, so instantiated clones, whose names gain
        // "(Clone)", still match.
        if (picked_object.name.Contains("AngelFish"))
        {
            m_current_score += 10;
        }
        if (picked_object.name.Contains("DiscusFish"))
        {
            m_current_score += 15;
        }
        if (picked_object.name.Contains("ZebraFish"))
        {
            m_current_score += 20;
        }
        if (picked_object.name.Contains("ClownFish"))
        {
            m_current_score += 30;
        }

        if (picked_object.name.Contains("ScubaTank"))
        {
            // Each tank adds 5% oxygen, capped at full.
            m_current_oxygen += 0.05f;

            if (m_current_oxygen > 1)
                m_current_oxygen = 1;
        }
        if (picked_object.name.Contains("Treasure"))
        {
            // 100 points per treasure, so four treasures end a test level.
            m_current_score += (int)(MAX_LEVEL_SCORE / 4.0f);

            // Stops the diver so the next target can be aimed at.
            m_current_speed = 0;

            if ((m_current_level - 1) % 4 < 2)      // 0-360 degree levels
            {
                m_test_level_angle = m_l1_test_angles[Random.Range(0, m_l1_test_angles.Length)];
            }
            else                                    // (-180) - 180 degree levels
            {
                m_test_level_angle = m_l2_test_angles[Random.Range(0, m_l2_test_angles.Length)];
            }
        }
        

        // The clip plays at the diver's position because picked_object is destroyed right below.
        AudioSource   audio = picked_object.GetComponent<AudioSource>();
        if (audio != null && AiMCore.GetSingleton().IsSoundEnabled())
        {
            AudioSource.PlayClipAtPoint(audio.clip, m_player_object.transform.position);
        }

        Destroy(picked_object);


        // On level 1, reaching 400 adds 400 to the total and starts test level 1; four treasures
        // then begin level 2. Test level points never reach m_total_score.
        if (m_current_score >= MAX_LEVEL_SCORE)
        {
            if (m_test_level_angle < -1000)         // Not playing test level.
            {
                m_current_speed = 0;
                m_total_score += m_current_score;

                if ((m_current_level - 1) % 4 < 2)      // 0-360 degree levels
                {
                    m_test_level_angle = m_l1_test_angles[Random.Range(0, m_l1_test_angles.Length)];
                }
                else                                    // (-180) - 180 degree levels
                {
                    m_test_level_angle = m_l2_test_angles[Random.Range(0, m_l2_test_angles.Length)];
                }
            }
            else                                // Test level finished.
            {
                m_test_level_angle = -2000;
                m_current_level++;
            }

            // Both transitions start with full oxygen, zero score and a cleared field.
            m_current_oxygen = 1;
            m_current_score = 0;
            m_game_over_counter = 0;

            foreach (Transform o in m_dynamic_objects.transform)
            {
                Destroy(o.gameObject);
            }

            StartCoroutine(ShowLevelText());
        }
    }

    /* ------------------------------------------------------------------------------------ */
    IEnumerator ShowLevelText()
    {
        if (m_test_level_angle < -1000)         // Not playing test level.
        {
            m_level_text_object.GetComponent<Text>().text = AiMTranslator.Translate("Level") + " " + m_current_level.ToString();
        }
        else    // Playing test level.
        {
            m_level_text_object.GetComponent<Text>().text = AiMTranslator.Translate("Test Level") + " " + m_current_level.ToString();
        }
        
        // 30 steps of 0.04 s take about 1.2 s of scaled time, growing the text from 1.0 to about
        // 1.97 times its size. The text is reactivated every step because Update hides it while
        // overlays are shown.
        for (int i = 0; i < 30; ++i)
        {
            m_level_text_object.SetActive(true);

            float   scale = 1.0f + 1 * (float)i / 30;
            m_level_text_object.transform.localScale = new Vector3(scale, scale, scale);

            yield return new WaitForSeconds(0.04f);
        }

        m_level_text_object.SetActive(false);
    }
}
