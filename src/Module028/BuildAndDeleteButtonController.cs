/*
 * Toggle button for build versus delete mode. OnEnable tries three names in turn to find the
 * active gameplay object, since GameObject.Find only returns active objects. Each click flips the
 * mode, swaps the sprite and has that object's GameController recolour the top cubes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module028
{
    public class BuildAndDeleteButtonController : MonoBehaviour {

		public enum BuildSetting { Build = 0, Delete = 1 }
		public BuildSetting Setting{get;set;}
		public Sprite BuildImage;
		public Sprite DeleteImage;

		GameObject GamePlay;

		// Use this for initialization
		void Start () {
			// The sprite shows the mode a click would switch to: the Delete image while building,
			// the Build image while deleting.
			Setting = BuildSetting.Build;	
			gameObject.GetComponent<Image> ().sprite = DeleteImage;
		}

		void OnEnable () {
			GamePlay = GameObject.Find ("GamePlayLevel1");
			if (GamePlay == null) {
				GamePlay = GameObject.Find ("GamePlayLevel2");
			}

			if (GamePlay == null) {
				GamePlay = GameObject.Find ("GameLearn");
			}
		}

		public void ChangeButtonSettings(){
			if (Setting == BuildSetting.Delete) {
				Setting = BuildSetting.Build;
				gameObject.GetComponent<Image> ().sprite = DeleteImage;
				GamePlay.GetComponent<GameController> ().ChangeBuildStatus (1);
			} else {
				Setting = BuildSetting.Delete;
				gameObject.GetComponent<Image> ().sprite = BuildImage;
				GamePlay.GetComponent<GameController> ().ChangeBuildStatus (-1);
			}
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
}
