/*
 * Runs level 1. It picks an expression not yet used, shows it with "=" in the sibling PrikladText
 * object, redraws the number axis from -10 to 10, and has the character controller animate the
 * expression's steps on it. pickLevel starts a level, dalsiPriklad moves to a new expression and
 * restartujPriklad replays the current one. The first two restart the grid drawer and set
 * isRestarting, so spustiPriklad puts the character back on the tick labelled 0. waitForLoad keeps
 * the control panel hidden until the parent play screen's bezi flag clears.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Module014{
	public class AiMModule014Level1Controller : MonoBehaviour {
		/////////////////////////// internal members ///////////////////////////
		private string savePriklad;
		/// <summary>
		/// Set by pickLevel and dalsiPriklad before spustiPriklad runs; cleared once the character
		/// has been reset.
		/// </summary>
		private bool isRestarting;
		
		public List<string > usedPriklady;
		
		private void OnGUI(){
			// Runs on every GUI event and reactivates the expression text unless the options or
			// leaderboard screen is visible.
			if(!AiMCore.GetSingleton().IsOptionsScreenVisible() && ! AiMCore.GetSingleton().IsLeaderboardScreenVisible()){		
				transform.parent.Find("PrikladText").gameObject.SetActive(true);
			}
		}

		void Start (){
			transform.Find("ControlPanel").gameObject.SetActive(false);
			
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule014Controller.GetSingleton().GetModuleId(),5000, 5);
		}
		
		public void pickLevel(int level){
			transform.parent.Find("PrikladText").gameObject.SetActive(true);
			this.GetComponent<AiMModule014GridDrawer>().restart();
			isRestarting = true;	
		
			// The play screen level and the picker level are set before spustiPriklad, which draws
			// its expression from the picker.
			transform.parent.GetComponent<AiMModule014PlayScreen>().SetCurrentLevel(0);

			transform.parent.GetComponent<AiMModule014EquationPicker>().SetLevel(level);
			
			transform.parent.GetComponent<AiMModule014PlayScreen>().Level1.SetActive(true);
			
			spustiPriklad();
		}
		
		
		public void dalsiPriklad(){
			this.GetComponent<AiMModule014GridDrawer>().restart();
			isRestarting = true;
			spustiPriklad();
		}	
		
		public void restartujPriklad(){
			transform.parent.Find("PrikladText").GetComponent<TextMesh>().text =savePriklad + " =";
			
			this.GetComponent<AiMModule014CharacterController>().restart();
			
			
			// Replays only: no new expression is picked and the axis is not redrawn.
			StartCoroutine(	this.GetComponent<AiMModule014CharacterController>().executeSteps(savePriklad));
		}
		
		public void spustiPriklad(){
			transform.Find("ControlPanel").gameObject.SetActive(false);
			String priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
			// Repeats until an expression not yet used is picked; once every one was used, they
			// count as new again.
			if (transform.parent.GetComponent<AiMModule014EquationPicker>().loadedPriklady.TrueForAll(usedPriklady.Contains)) usedPriklady.Clear();
			while( usedPriklady.Contains(priklad) ){
				priklad = transform.parent.GetComponent<AiMModule014EquationPicker>().ReturnEq();
			}
			usedPriklady.Add(priklad);
			savePriklad = priklad;
			
			transform.parent.Find("PrikladText").GetComponent<TextMesh>().text =priklad + " =";
			
			int startMargin;
			int endMargin;
			transform.parent.GetComponent<AiMModule014EquationPicker>().getMargins(priklad, out startMargin, out endMargin);
			// The axis is always drawn with 20 steps from -10, giving labels -10..10.
			this.GetComponent<AiMModule014GridDrawer>().RenderAxis(20,-10);
			
			if(isRestarting){
				isRestarting = false;
				this.GetComponent<AiMModule014CharacterController>().restart();
				// startTile is the tick labelled 0, so the character restarts at zero.
				this.GetComponent<AiMModule014CharacterController>().character.transform.position =  GetComponent<AiMModule014GridDrawer>().startTile.transform.position;
			}
			StartCoroutine(waitForLoad(priklad));
		}

		private IEnumerator waitForLoad(string prikaz){
        
            // Waits one frame at a time until Level1 is active in the hierarchy, so the animation
            // does not start on an inactive object.
            while (!transform.parent.GetComponent<AiMModule014PlayScreen>().Level1.activeInHierarchy){
                yield return null;
            }
			
			StartCoroutine(	this.GetComponent<AiMModule014CharacterController>().executeSteps(prikaz));
            
            // Re-hides the control panel every frame while bezi is set, then shows it once bezi
            // clears.
            while(transform.parent.GetComponent<AiMModule014PlayScreen>().bezi){
                transform.Find("ControlPanel").gameObject.SetActive(false);
                yield return null;
            }
            transform.Find("ControlPanel").gameObject.SetActive(true);
        }
		
		void Update (){
	
		}
	}
}
