/*
 * Hides the play-screen objects while an instructions panel is open and restores them afterwards;
 * it also draws the info button that opens the panel. toggleEverything switches between two
 * states. The first call records each object's active flag and deactivates it; the next call
 * reapplies the recorded flags. Both states are copied into AiMModule014PlayScreen.toggled on the
 * parent. Start makes the first call, so the screen begins hidden, and the button click and
 * hidePanel each make one more call, so calls must alternate for the recorded flags to stay
 * matched.
 */
using UnityEngine;


namespace Module014{
	public class AiMModule014InfoPanelController : MonoBehaviour {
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

				// The button sits at the right edge, one button height plus 1.5 padding from the
				// top; with padding 10 px and size 50 px it spans y 65 to 115.
				if (GUI.Button(infoButtonRect, infoImage, AiMCore.GetSingleton().m_empty_button_style)){
					// Clicks are ignored while the parent play screen's bezi flag is set.
					if(!transform.parent.GetComponent<AiMModule014PlayScreen>().bezi ){
					
					toggleEverything();
					instructionsPanel.SetActive(true);
					showInfoButton = false;	
					
					
						foreach (GameObject gameObject in others){
							gameObject.SetActive(false);
					}
				}
				}
			}
		}
		/// <summary>
		/// "Lines Wrapper" and "Flammingo" must be direct children, because Find returns null for a
		/// missing child and .gameObject then throws. "Shadow" is optional, and its saved flag is
		/// refreshed only when the child exists.
		/// </summary>
		public void toggleEverything(){
			if(!toggled ){
				prikladTextVis = PrikladText.activeSelf;
				skontrolujVis = Skontroluj.activeSelf;
				controlPanelVis = ControlPanel.activeSelf;
				
				wrapVis = transform.Find("Lines Wrapper").gameObject.activeSelf;
				flamVis = transform.Find("Flammingo").gameObject.activeSelf;
				if(transform.Find("Shadow")){
					shadowVis = transform.Find("Shadow").gameObject.activeSelf;
					transform.Find("Shadow").gameObject.SetActive(false);
					
				}
				
				PrikladText.SetActive(false);
				Skontroluj.SetActive(false);
				ControlPanel.SetActive(false);
				
				transform.Find("Lines Wrapper").gameObject.SetActive(false);
				transform.Find("Flammingo").gameObject.SetActive(false);
				
				transform.parent.GetComponent<AiMModule014PlayScreen>().toggled = true;
				toggled = true;
			//otherwise turn back on
			}else{
				PrikladText.SetActive(prikladTextVis);
				Skontroluj.SetActive(skontrolujVis);
				ControlPanel.SetActive(controlPanelVis);
				
				transform.Find("Lines Wrapper").gameObject.SetActive(wrapVis);
				transform.Find("Flammingo").gameObject.SetActive(flamVis);
				if(transform.Find("Shadow")){
				transform.Find("Shadow").gameObject.SetActive(shadowVis);
				}
				
				transform.parent.GetComponent<AiMModule014PlayScreen>().toggled = false;
				toggled = false;
			}
		}

		public void hidePanel() {
			instructionsPanel.SetActive(false);
			showInfoButton = true;

			// Restores the flags recorded when the panel opened, then activates every object in
			// others regardless of its earlier state.
			toggleEverything();
			foreach (GameObject gameObject in others){
					gameObject.SetActive(true);
				}
		}
		
	}
}
