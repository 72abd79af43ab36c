/*
 * Drives the module 014 play screen. m_current_level selects which one of LearnScreen and Level1
 * to Level5 is active, and OnGUI applies that choice again on every GUI call while also drawing
 * the options and back buttons. increaseScore adds 4 to the run score, increaseHalfScore adds 2,
 * and resetScore sets it back to 0. Escape and the back button both return to the start screen,
 * but only the back button also sets the level to -1. While the options or leaderboard screen is
 * showing, Update and OnGUI do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Module014 {
	public class AiMModule014PlayScreen : MonoBehaviour {
		/// <summary>
		/// Score for the current run; it only grows in steps of 4 or 2 until resetScore sets it to
		/// 0.
		/// </summary>
		private int m_current_score = 0;
		
		public Texture2D m_image_options = null;
		public Texture2D m_image_back = null;
		public Texture2D m_image_background = null;
        public GameObject LearnScreen;
        public GameObject Level1;
        public GameObject Level2;
        public GameObject Level3;
        public GameObject Level4;
        public GameObject Level5;

        /// <summary>
        /// -1 shows LearnScreen and 0 to 4 show Level1 to Level5; any other value leaves every
        /// object as it is.
        /// </summary>
        public int m_current_level = 1;
        /// <summary>
        /// While true, the options and back buttons ignore clicks and Level1's ControlPanel is not
        /// switched on.
        /// </summary>
        public bool bezi = false;
        public bool toggled = false;
        /// <summary>
        /// Pauses only when run as a coroutine through StartCoroutine; calling it directly just
        /// returns an enumerator.
        /// </summary>
        public IEnumerator Wait (float seconds)
        {

            yield return new WaitForSeconds(seconds); 

        }
        void Start () {
            // Keeps Level1 hidden until OnGUI applies the current level; with the default level of
            // 1, OnGUI shows Level2.
            Level1.SetActive(false);
		}

		void Update () {
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ())
				return;
			
			// Unlike the back button, this path leaves m_current_level and Level1 as they are.
			if (Input.GetKeyUp (KeyCode.Escape)) {
                // vrati se
                AiMModule014Controller.GetSingleton().ShowStartScreen();
                return;
			}
		}
		
		private static AiMModule014PlayScreen m_singleton = null;
		/// <summary>
		/// Returns null until Awake has run; the last instance to wake replaces any earlier one.
		/// </summary>
		public static AiMModule014PlayScreen GetSingleton(){
			return m_singleton;
		}
		
		private void Awake(){
			m_singleton = this;
		}
		
		public int getScore(){
			return m_current_score;
		}
		
		public void increaseScore(){
			m_current_score += 4;
		}
		public void increaseHalfScore(){
			m_current_score += 2;
		}
		public void resetScore(){
			m_current_score = 0;
		}


        public void SetCurrentLevel(int level_id)
        {
            m_current_level = level_id;
        }
		private void OnGUI () {
			if (AiMCore.GetSingleton ().IsOptionsScreenVisible () || AiMCore.GetSingleton ().IsLeaderboardScreenVisible ())
				return;
			
			float marginx = AiMHelpers.ConvertDpToPx (10.0f);

            // Runs before the level blocks, so for any level other than -1 Level1's ControlPanel
            // is switched on at every GUI call, even after the start screen has hidden it.
            if (!bezi && m_current_level != -1)
            {
                Level1.transform.Find("ControlPanel").gameObject.SetActive(true);
                    
            }
            // Each block below activates exactly one object and deactivates the others, so for
            // levels -1 to 4 the visible object matches m_current_level after every call.
            if (m_current_level == -1)
            {
                transform.Find("PrikladText").gameObject.SetActive(false);
                LearnScreen.SetActive(true); 
                Level1.SetActive (false);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive(false);
                Level1.transform.Find("ControlPanel").gameObject.SetActive(false);
            }
            
            if (m_current_level == 0)
            {
                
                LearnScreen.SetActive(false);
                Level1.SetActive (true);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive(false);
            }
            if (m_current_level == 1)
            {
                LearnScreen.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive (true);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive(false);
            }
            if (m_current_level == 2)
            {
                LearnScreen.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive (true);
                Level4.SetActive(false);
                Level5.SetActive(false);
            }
            if (m_current_level == 3)
            {
                LearnScreen.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive (true);
                Level5.SetActive(false);
            }
            if (m_current_level == 4)
            {
                LearnScreen.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive (true);
                // Turns the Wrapper back on after the start screen's Level 4 button hides it, but
                // only when withAxis is set on Level5's info panel.
                if (Level5.GetComponent<AiMModule014InfoPanelLearnController>().withAxis)
                {
                    Level5.transform.Find("Wrapper").gameObject.SetActive(true);
                }
            }
			// options button
			float optionsbuttonwidth = AiMHelpers.ConvertDpToPx (50f);
			// Square button in the top-right corner, inset by half the margin; if the margin
			// converts to 10 px and the width to 50 px, its left edge is at Screen.width - 55.
			Rect optionsbuttonrect = new Rect (Screen.width - (0.5f * marginx) - optionsbuttonwidth, (0.5f)*marginx, optionsbuttonwidth, optionsbuttonwidth);
			// The button is drawn and reports clicks even while bezi is true; only the action is
			// skipped. The level objects stay off while options are showing because OnGUI returns
			// early, and the first call after options close reactivates the current level.
			if (GUI.Button (optionsbuttonrect, m_image_options, AiMCore.GetSingleton().m_empty_button_style) && !bezi) {
				AiMCore.GetSingleton ().ShowOptionsScreen();
                LearnScreen.SetActive(false);
                Level1.SetActive(false);
                Level2.SetActive(false);
                Level3.SetActive(false);
                Level4.SetActive(false);
                Level5.SetActive(false);
                Level1.transform.parent.Find("PrikladText").gameObject.SetActive(false);
            }

            // LeftButton
            Rect backbuttonrect = new Rect((0.5f) * marginx, (0.5f) * marginx, optionsbuttonwidth, optionsbuttonwidth);
			// Setting the level to -1 means the next OnGUI on this screen shows LearnScreen unless
			// the level is changed first.
			if (GUI.Button (backbuttonrect, m_image_back, AiMCore.GetSingleton().m_empty_button_style) && !bezi) {
                Level1.SetActive(false);
                toggled = false;
                Level5.transform.parent.Find("PrikladText").gameObject.SetActive(false);
                m_current_level = -1;
                // vrati se
                AiMModule014Controller.GetSingleton().ShowStartScreen();
				return;
			}
        }
    }
}
