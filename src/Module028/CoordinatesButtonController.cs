/*
 * Passes a click on a grid coordinate button, with its two indexes, to RiseCoordinate of whichever
 * gameplay object is active, found on each click by trying three names in order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Module028
{
    public class CoordinatesButtonController : MonoBehaviour {

		public int Iindex;
		public int Jindex;
		GameObject GamePlay;

		void Start () {
			gameObject.GetComponent<Button> ().onClick.AddListener(() => { ClickOnCoordinate(); });
		}


		public void ClickOnCoordinate() {
			GamePlay = GameObject.Find ("GamePlayLevel1");
			if (GamePlay == null) {
				GamePlay = GameObject.Find ("GamePlayLevel2");
			}

			if (GamePlay == null) {
				GamePlay = GameObject.Find ("GameLearn");
			}

			GamePlay.GetComponent<GameController>().RiseCoordinate (Iindex, Jindex);
		}

	}
}
