/*
 * Runs once at Start and sizes this object's RectTransform to a square whose side is the screen
 * height, then shifts it right by half that height.
 */
using UnityEngine;
using Module012;

namespace Module011
{
	public class Module012StartScreenBackgroundController : MonoBehaviour
	{

		void Start ()
		{
			SetSizeOfBackground ();
		
		}

		//AUX FUNCTION
		//NASTAVI VELKOST PLOCHY V CANVASE
		void SetSizeOfBackground ()
		{
			gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.height, Screen.height);
			gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (Screen.height / 2f, 0, 0);
		}

	}
}
