/*
 * On Start, makes the RectTransform a square whose side equals the screen height and shifts it
 * right by half that height. For a screen 1080 pixels tall, that gives 1080×1080 and x 540.
 */
using UnityEngine;

namespace Module011 {
	public class Module011StartScreenBackgroundController : MonoBehaviour {

		// Use this for initialization
		void Start () {
				SetSizeOfBackground();
			}

			private void SetSizeOfBackground() {
				gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.height, Screen.height);
				gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (Screen.height / 2f, 0, 0);
			}

	}
}
