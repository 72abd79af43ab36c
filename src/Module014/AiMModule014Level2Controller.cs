/*
 * Runs a scored level of five rounds. generujPriklad shows a new level-1 expression, an axis from
 * -10 to 10 and the check button. The player drags the character to an answer, then
 * skontrolujVysledok replays the steps and waitForScoreUpdate awards a full or half point once
 * bezi clears. dalsiPriklad advances triesCount and, after the fifth round, ends the level: it
 * stores the score as the best if higher and returns to the start screen. OnGUI draws the round
 * and score labels and, in the last round, a final message.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Module014{
	public class AiMModule014Level2Controller : MonoBehaviour {
		/////////////////////////// internal members ///////////////////////////
		private string savePriklad;
		private bool isRestarting;
		
		/// <summary>
		/// Zero-based round index, shown as triesCount+1 of 5; values 0..4 cover the five rounds.
		/// </summary>
		public int triesCount;
		public GUIStyle myStyle;
		
		public List<string > usedPriklady;
		
		void Start (){
			transform.Find("ControlPanel").gameObject.SetActive(false);
			
		
		}
		
		
		private void OnGUI(){
			// Labels are drawn only while the info panel on this object has not hidden the scene.
			if( !transform.GetComponent<AiMModule014InfoPanelController>().toggled){
			transform.parent.Find("PrikladText").gameObject.SetActive(true);
				float padding = AiMHelpers.ConvertDpToPx(10);
				float buttonSize = AiMHelpers.ConvertDpToPx(50);
				
				// Font size and alignment are set at the start of every pass because the end
				// message below changes them on the same style.
				myStyle.fontSize = (int) AiMHelpers.ConvertDpToPx(26);
				myStyle.alignment = TextAnchor.MiddleLeft;
				
				var marginRect = new Rect (buttonSize +  1* padding, 4*padding , Screen.width, AiMHelpers.ConvertDpToPx(60) );
				GUI.Label (marginRect, AiMTranslator.Translate(	"ROUND") + " "+ (triesCount+1 ).ToString() + "/5" , myStyle);	
				
				var marginRect2 = new Rect (buttonSize +  1* padding,buttonSize + 2*padding , Screen.width, AiMHelpers.ConvertDpToPx(60) );
				// The score is shown out of 20.
				GUI.Label (marginRect2, AiMTranslator.Translate(	"Score: ") + AiMModule014PlayScreen.GetSingleton().getScore().ToString() + "/20" , myStyle);	
				
				//to znamena ze sme na 4tom obmedzeni, to znamena, ze v dalsom, posledom, uz je hra kompletne skoncena, a tuto zobrazujeme spravu o tom, co sa ende stalo
				if(triesCount == 4 && ! transform.parent.GetComponent<AiMModule014PlayScreen>().bezi ){
					//len ak sa nejednalo iba o update skore teda ide o ukoncenie leveku - teda nepouzivame bude ziadnu prechodovu animaciu
					if( !transform.Find("Skontroluj").gameObject.activeSelf && ! transform.parent.Find("Correct").gameObject.activeSelf && ! transform.parent.Find("Wrong").gameObject.activeSelf  && ! GetComponent<AiMModule014CharacterController>().animationRunning){
						myStyle.fontSize = (int) AiMHelpers.ConvertDpToPx(32);
						myStyle.alignment = TextAnchor.MiddleCenter;
						
						
						var names5 = new Rect (0, 2*padding + 2*buttonSize , Screen.width, AiMHelpers.ConvertDpToPx(60) );
						// A score under 14 shows the failure message; 14 or more shows the success
						// message.
						if(AiMModule014PlayScreen.GetSingleton().getScore() < 14 	){
							//zradil si	
							GUI.Label (names5, AiMTranslator.Translate(	"Failure level"), myStyle);		
						}else{
							//uspel si	
							GUI.Label (names5, AiMTranslator.Translate(	"Successfully level"), myStyle);	
						}

					}
				}
			}
		}

		public void dalsiPriklad(){
			// Rounds 1 to 5 run with triesCount 0 to 4 because the increment follows
			// generujPriklad; the call made while triesCount is 4 ends the level instead of
			// generating a sixth expression.
			if(triesCount < 4 ){
				transform.Find("ControlPanel").gameObject.SetActive(false);
				this.GetComponent<AiMModule014GridDrawer>().restart();
				isRestarting = true;
				
				generujPriklad();
				triesCount ++;
			}else{
				// Reset here so a new run starts at round 1.
				triesCount =0;
				//want send result
				if(  AiMCore.GetSingleton().GetUserData().GetScore(AiMModule014Controller.GetSingleton().GetModuleId(), 1  ) < AiMModule014PlayScreen.GetSingleton().getScore() ){
					//set new best score
					AiMCore.GetSingleton().GetUserData().SetScore (AiMModule014Controller.GetSingleton().GetModuleId (), 1, AiMModule014PlayScreen.GetSingleton().getScore());
				}
				//hide correct wrong label i previous was
				transform.parent.transform.Find("Correct").GetComponent<AiMModule014AnswerGraphic>().hide();
				transform.parent.transform.Find("Wrong").GetComponent<AiMModule014AnswerGraphic>().hide();
				
				//reset coin
				transform.parent.GetComponent<AiMModule014PlayScreen>().resetScore();
				//setm on start screen
				transform.parent.transform.parent.GetComponent<AiMModule014Controller>().ShowStartScreen();
			}
		}	
		
		public void restartujPriklad(){
			transform.parent.Find("PrikladText").GetComponent<TextMesh>().text =savePriklad + " =";
			this.GetComponent<AiMModule014CharacterController>().restart();
			
			//musi byt zapnuty DRAG je inak RESTARTED
			transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
			
			StartCoroutine(	this.GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
		}
		
		
		public void skontrolujVysledok(){
			// zadanie is the expression's computed value; riesenie is the value read from ktora on
			// the character's drag component.
			int zadanie = transform.parent.GetComponent<AiMModule014EquationPicker>().calculateString(savePriklad);	
			int riesenie = transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().ktora;	
			
			//takto inak moze stat napriklad 5 - 6
			//riesenie - flame je na inej pozicii
			transform.GetComponent<AiMModule014CharacterController>().dropShadow();
			
			// Replays the steps for the check animation; waitForScoreUpdate then waits for bezi to
			// clear before scoring.
			StartCoroutine(	this.GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
	
			// Hiding the check button stops a second check in the same round until generujPriklad
			// shows it again.
			transform.Find("Skontroluj").gameObject.SetActive(false);
			
			StartCoroutine(waitForScoreUpdate(zadanie, riesenie));
			
		}
		
		
		/// <summary>
		/// Scores only after bezi clears. An exact match calls increaseScore. The same magnitude
		/// with the opposite sign calls increaseHalfScore, for example expected -3 and answered 3.
		/// Any other answer adds nothing.
		/// </summary>
		public IEnumerator waitForScoreUpdate(int zadanie, int riesenie){
			while(transform.parent.GetComponent<AiMModule014PlayScreen>().bezi){
				yield return null;
			}
			if( zadanie == riesenie){
				transform.parent.GetComponent<AiMModule014PlayScreen>().increaseScore();
			}else{
				if ( Mathf.Abs(zadanie) == Mathf.Abs(riesenie) ){
					transform.parent.GetComponent<AiMModule014PlayScreen>().increaseHalfScore();	
				}
			}
			
		}
		
		
		
		public void generujPriklad(){
			transform.Find("Skontroluj").gameObject.SetActive(true);
			// Always draws from picker level 1.
			transform.parent.GetComponent<AiMModule014EquationPicker>().SetLevel(1);
			String priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
			// usedPriklady is never cleared in this class, so each expression appears at most once
			// while the list keeps it.
			while( usedPriklady.Contains(priklad) ){
				priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
			}
			usedPriklady.Add(priklad);
			savePriklad = priklad;
			
			transform.parent.Find("PrikladText").GetComponent<TextMesh>().text =priklad + " =";
			
			int startMargin;
			int endMargin;
			transform.parent.GetComponent<AiMModule014EquationPicker>().getMargins(priklad, out startMargin, out endMargin);
			// The axis is always drawn with labels -10..10.
			this.GetComponent<AiMModule014GridDrawer>().RenderAxis(20,-10);
			
			if(isRestarting){
				isRestarting = false;
				this.GetComponent<AiMModule014CharacterController>().restart();
				this.GetComponent<AiMModule014CharacterController>().character.transform.position =  GetComponent<AiMModule014GridDrawer>().startTile.transform.position;

				// Drag is re-enabled after the character is reset to the tick labelled 0.
				transform.GetComponent<AiMModule014CharacterController>().character.GetComponent<AiMModule014CharacterDrag>().enabled = true;
				
			}
		}

		void Update (){
	
		}
	}
}
