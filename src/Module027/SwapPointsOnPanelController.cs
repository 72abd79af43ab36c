/*
 * Toggles a panel point's image between a default and an active sprite and tracks which one is
 * shown; Reset returns it to the default only when it is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module027
{
    public class SwapPointsOnPanelController : MonoBehaviour {

		public Sprite DefaultImage;
		public Sprite ActiveImage;
		public Text Coordinates;

		private bool isActive = false;

		public bool IsActive{ get { return isActive; } }

		void Start () {
			
		}


		public void SwapImages() {
			if (isActive) {
				gameObject.GetComponent<Image> ().sprite = DefaultImage;
				isActive = false;	
			} else {
				gameObject.GetComponent<Image> ().sprite = ActiveImage;
				isActive = true;
			}
		}

		public void Reset() {
			if (!isActive) {
				return;
			}

			SwapImages ();
		}

	}
}
