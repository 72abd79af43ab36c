/*
 * Opens an instructions panel from an info button and hides the objects in others while the panel
 * is open. withAxis is false while the panel shows and true after hidePanel. This class records no
 * visibility, so hidePanel activates every object in others whatever its earlier state.
 */
using UnityEngine;


namespace Module014{
	public class AiMModule014InfoPanelLearnController : MonoBehaviour {
		/////////////////////////// internal members ///////////////////////////
	
		public GameObject instructionsPanel;
		public Texture2D infoImage;
		public bool showInfoButton;
		public GameObject[] others;
		public bool withAxis;


		void Start(){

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
					// The button does nothing while the parent play screen's bezi flag is set.
					if(!transform.parent.GetComponent<AiMModule014PlayScreen>().bezi ){
					
					instructionsPanel.SetActive(true);
					showInfoButton = false;
					withAxis = false;
					
					
						foreach (GameObject gameObject in others){
							gameObject.SetActive(false);
					}
				}
				}
			}
		}

		public void hidePanel() {
			instructionsPanel.SetActive(false);
			showInfoButton = true;
			
			withAxis = true;
			foreach (GameObject gameObject in others){
					gameObject.SetActive(true);
				}
		}
	}
}
