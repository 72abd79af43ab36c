/*
 * Runs the play screen for level ids 0 to 7. It keeps the selected level id, a score counter and a
 * busy flag. It also passes walk and reset requests to the controller component on the matching
 * level object. On each GUI event, OnGUI activates the tutorial or one of the seven level objects
 * according to m_current_level, then draws the options and back icons. Update and OnGUI both
 * return early while the shared core reports the options or leaderboard screen as visible. Awake
 * stores the instance in a static field so other scripts can reach it through GetSingleton before
 * any Start runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Module013
{
    public class AiMModule013PlayScreen : MonoBehaviour {

        public Texture2D m_image_options;
        public Texture2D m_image_back;
        public Texture2D m_image_background;
        public GameObject Level1;
        public GameObject Level2;
        public GameObject Level3;
        public GameObject Level4;
        public GameObject Level5;
        public GameObject Level6;
        public GameObject Level7;
        public GameObject Tutorial;
        public GameObject controls;

        /// <summary>
        /// The score is 0 until resetScore sets it to 50. Each decreaseScore call lowers it by one
        /// with no lower bound, so it can go negative.
        /// </summary>
        private int m_current_score;
        /// <summary>
        /// Id 0 selects the tutorial and ids 1 to 7 select a level object. walkNow, resetLevel and
        /// OnGUI read it, and so do the x and y value controllers when they choose their step
        /// limits.
        /// </summary>
        public int m_current_level = 1;

        /// <summary>
        /// Only the Wait coroutine sets and clears this flag.
        /// </summary>
        public bool waiting = false;

        //Nastavenie referencie pre singleton.
        private static AiMModule013PlayScreen m_singleton = null;
        /// <summary>
        /// Returns the instance stored in Awake, or null if no instance has woken yet.
        /// </summary>
        public static AiMModule013PlayScreen GetSingleton()
        {
            return m_singleton;
        }

        /// <summary>
        /// Has effect only when run through StartCoroutine, because calling it directly just builds
        /// the enumerator. If the coroutine stops early, for example because this object is
        /// disabled, waiting stays true.
        /// </summary>
        public IEnumerator Wait(float seconds)
        {
            waiting = true;
            yield return new WaitForSeconds(seconds);
            waiting = false;
        }

        // Use this for initialization
        void Start()
        {
            
            // Only Level1 is hidden here. The next OnGUI pass activates whichever object matches
            // m_current_level anyway.
            Level1.SetActive(false);
            // Sizes the RectTransform to the orthographic camera's view in world units. Height is
            // twice orthographicSize and width follows the screen aspect. For example, size 5 on a
            // 1920×1080 screen gives 10 by about 17.78. A Camera and a RectTransform must sit on
            // this same object.
            float m_camera_height = this.GetComponent<Camera>().orthographicSize * 2;
            float m_camera_width = m_camera_height * Screen.width / Screen.height;
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(m_camera_width, m_camera_height);
        }

        // Update is called once per frame
        void Update()
        {
            // While an overlay screen is shown, Escape does nothing here.
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                return;
            }

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape acts on key release and returns to the module's start screen.
                AiMModule013Controller.GetSingleton().ShowStartScreen();
            }
        }

        //Nastavenie referencie pre singleton - najskor sa vykona Awake, potom Start
        void Awake()
        {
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
            // Sets the value that decreaseScore counts down from.
            m_current_score = 50;
        }

        public void SetCurrentLevel(int level_id)
        {
            // Stores the id without any range check. The visible level object changes on the next
            // OnGUI pass.
            m_current_level = level_id;
        }

        public void walkNow()
        {

            // Levels 1 and 4 to 7 return enumerators that are started as coroutines on this
            // component, so they stop if this object is disabled. Levels 2 and 3 are called
            // directly. Id 0 and any other id do nothing.
            if (m_current_level == 1)
            {
                StartCoroutine(Level1.GetComponent<AiMModule013Level1Controller>().walkNow());
            }
            else if (m_current_level == 2)
            {
                Level2.GetComponent<AiMModule013Level2Controller>().walkNow();
            }
            else if (m_current_level == 3)
            {
                Level3.GetComponent<AiMModule013Level3Controller>().walkNow();
            }
            else if (m_current_level == 4)
            {
                StartCoroutine(Level4.GetComponent<AiMModule013Level4Controller>().walkNow());
            }
            else if (m_current_level == 5)
            {
                StartCoroutine(Level5.GetComponent<AiMModule013Level5Controller>().walkNow());
            }
            else if (m_current_level == 6)
            {
                StartCoroutine(Level6.GetComponent<AiMModule013Level6Controller>().walkNow());
            }

            else if (m_current_level == 7)
            {
                StartCoroutine(Level7.GetComponent<AiMModule013Level7Controller>().walkNow());
            }


        }

        public void resetLevel()
        {
            // Resets only the controller of the current level. The tutorial, id 0, has no reset in
            // this method.
            if (m_current_level == 1)
            {
                Level1.GetComponent<AiMModule013Level1Controller>().ResetLevel();
            }
            else if (m_current_level == 2)
            {
                Level2.GetComponent<AiMModule013Level2Controller>().ResetLevel();
            }
            else if (m_current_level == 3)
            {
                Level3.GetComponent<AiMModule013Level3Controller>().ResetLevel();
            }
            else if (m_current_level == 4)
            {
                Level4.GetComponent<AiMModule013Level4Controller>().ResetLevel();
            }
            else if (m_current_level == 5)
            {
                Level5.GetComponent<AiMModule013Level5Controller>().ResetLevel();
            }
            else if (m_current_level == 6)
            {
                Level6.GetComponent<AiMModule013Level6Controller>().ResetLevel();
            }
            else if (m_current_level == 7)
            {
                Level7.GetComponent<AiMModule013Level7Controller>().ResetLevel();
            }

        }

        void OnGUI()
        {
            // Under an overlay, no buttons are drawn and the level objects are not re-applied.
            // That is what keeps them hidden after the options button hides them.
            if (AiMCore.GetSingleton().IsOptionsScreenVisible() || AiMCore.GetSingleton().IsLeaderboardScreenVisible())
            {
                return;
            }

            // The 10 dp margin is converted to pixels and used to inset both corner icons.
            float m_margin = AiMHelpers.ConvertDpToPx(10.0f);


            // Reads the level through the parent's AiMModule013Controller and its m_play_screen
            // reference, so the parent must carry that component. Controls are switched on for any
            // level above 0, and in this class only the options button switches them off.
            if (this.transform.parent.GetComponent<AiMModule013Controller>().m_play_screen.GetComponent<AiMModule013PlayScreen>().m_current_level > 0)
            {
                controls.SetActive(true);
            }
                //active level
                if (m_current_level == 0)
                {
                    // OnGUI runs several times per frame, once per GUI event, so this activation
                    // set is re-applied continuously. Id 0 shows only the tutorial.
                    Tutorial.SetActive(true);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                // Each level id from 1 to 7 shows its own level object.
                if (m_current_level == 1)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(true);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 2)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(true);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 3)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(true);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 4)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(true);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 5)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(true);
                    Level6.SetActive(false);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 6)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(true);
                    Level7.SetActive(false);
                }
                else if (m_current_level == 7)
                {
                    Tutorial.SetActive(false);
                    Level1.SetActive(false);
                    Level2.SetActive(false);
                    Level3.SetActive(false);
                    Level4.SetActive(false);
                    Level5.SetActive(false);
                    Level6.SetActive(false);
                    Level7.SetActive(true);
                }



            // Options
            float m_button_size = AiMHelpers.ConvertDpToPx(50.0f);
            // The options icon is a 50 dp square in the top-right corner, inset by half a margin.
            // For example, with a 10 px margin and a 50 px icon on a 1920-wide screen, x = 1920 −
            // 5 − 50 = 1865 and y = 5.
            Rect m_button_rect = new Rect(Screen.width - m_margin * 0.5f - m_button_size, m_margin * 0.5f, m_button_size, m_button_size);
            if (GUI.Button(m_button_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
            {
                // The tutorial, levels and controls are hidden while options are open. Once the
                // overlay closes, the early return above stops firing and this method reactivates
                // the current level and the controls.
                AiMCore.GetSingleton().ShowOptionsScreen();

                Tutorial.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive(false);
                Level6.SetActive(false);
                Level7.SetActive(false);
                controls.SetActive(false);
            }

            // Back button
            Rect m_button_back_rect = new Rect(0.5f * m_margin, 0.5f * m_margin, m_button_size, m_button_size);
            // The back icon mirrors the options icon in the top-left corner.
            if (GUI.Button(m_button_back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
            {
                // Only Level1 is deactivated and reset here. The level id returns to 1 before the
                // module's start screen is shown.
                Level1.SetActive(false);
                Level1.GetComponent<AiMModule013Level1Controller>().ResetLevel();
                m_current_level = 1;
                AiMModule013Controller.GetSingleton().ShowStartScreen();
            }
        }
    }
}
