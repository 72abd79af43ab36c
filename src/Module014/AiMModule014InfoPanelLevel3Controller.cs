/*
 * Opens an instructions panel from an info button. While the panel is open, it hides the text, the
 * check button, the control panel and the optional "Lines Wrapper", "Flammingo" and "Shadow"
 * children, then later restores each to its earlier active state. toggleEverything alternates
 * between saving-and-hiding and restoring, based on toggled, and copies the state into
 * AiMModule014PlayScreen.toggled on the parent. Start makes the first call, so the level begins
 * hidden; opening the panel and hidePanel each make one more call.
 */
using UnityEngine;


namespace Module014{
	public class AiMModule014InfoPanelLevel3Controller : MonoBehaviour {
		/////////////////////////// internal members ///////////////////////////
	
		public GameObject instructionsPanel;
		public Texture2D infoImage;
		public bool showInfoButton;
		public GameObject[] others;
		public bool withAxis;
		
				
		public GameObject PrikladText;
		public GameObject Skontroluj;
		public GameObject ControlPanel;
		private bool prikladTextVis;
		private bool skontrolujVis;
		private bool controlPanelVis;
		private bool wrapVis;
		private bool flamVis;
		private bool shadowVis;
		
		public bool toggled;


		void Start(){
			 toggleEverything();
		}

		void Update (){
		}

		void OnGUI() {
			if (showInfoButton) {
				float padding = AiMHelpers.ConvertDpToPx(10);
				float buttonSize = AiMHelpers.ConvertDpToPx(50);

				// Info button
				var infoButtonRect = new Rect(Screen.width - 0.5f * padding - buttonSize, 1.5f * padding + buttonSize, buttonSize, buttonSize);

				if (GUI.Button(infoButtonRect, infoImage, AiMCore.GetSingleton().m_empty_button_style)){
					// Clicks are ignored while the parent play screen's bezi flag is set.
					if(!transform.parent.GetComponent<AiMModule014PlayScreen>().bezi ){
					
					// toggleEverything does not touch instructionsPanel, so activating the panel
					// before the toggle gives the same result as after.
					instructionsPanel.SetActive(true);
					showInfoButton = false;	
					
					toggleEverything();
						foreach (GameObject gameObject in others){
							gameObject.SetActive(false);
					}
				}
				}
			}
		}
		
		/// <summary>
		/// Each named child is looked up before use, so any of the three may be absent. A missing
		/// child keeps the flag saved on an earlier pass.
		/// </summary>
		public void toggleEverything(){
			if(!toggled ){
				prikladTextVis = PrikladText.activeSelf;
				skontrolujVis = Skontroluj.activeSelf;
				controlPanelVis = ControlPanel.activeSelf;
				
				if(transform.Find("Lines Wrapper")){
				wrapVis = transform.Find("Lines Wrapper").gameObject.activeSelf;
				transform.Find("Lines Wrapper").gameObject.SetActive(false);
				}
				
				if(transform.Find("Flammingo")){
				flamVis = transform.Find("Flammingo").gameObject.activeSelf;
				transform.Find("Flammingo").gameObject.SetActive(false);
				}
				
				if(transform.Find("Shadow")){
				shadowVis = transform.Find("Shadow").gameObject.activeSelf;
				transform.Find("Shadow").gameObject.SetActive(false);
				}
				
				PrikladText.SetActive(false);
				Skontroluj.SetActive(false);
				ControlPanel.SetActive(false);
				
				
				transform.parent.GetComponent<AiMModule014PlayScreen>().toggled = true;
				toggled = true;
				
			//otherwise turn back on
			}else{
				PrikladText.SetActive(prikladTextVis);
				Skontroluj.SetActive(skontrolujVis);
				ControlPanel.SetActive(controlPanelVis);
				if(transform.Find("Lines Wrapper")){
				transform.Find("Lines Wrapper").gameObject.SetActive(wrapVis);
				}
				if(transform.Find("Flammingo")){
				transform.Find("Flammingo").gameObject.SetActive(flamVis);
				}
				if(transform.Find("Shadow")){
				transform.Find("Shadow").gameObject.SetActive(shadowVis);
				}
				
				transform.parent.GetComponent<AiMModule014PlayScreen>().toggled = false;
				toggled = false;
			}
		}

		/// <summary>
		/// Reverses the click: the toggle restores the saved flags, then every object in others is
		/// activated whatever its earlier state.
		/// </summary>
		public void hidePanel() {
			instructionsPanel.SetActive(false);
			showInfoButton = true;
			toggleEverything();
			foreach (GameObject gameObject in others){
					gameObject.SetActive(true);
			}
		}
	}
}
