/*
 * Displays a Fraction every frame. A whole value shows only the whole-number text; any other value
 * shows the enumerator and denominator texts with the separator. With no fraction assigned, Update
 * returns and leaves the display as it was.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module032
{
	public class FractionHolderController : MonoBehaviour
	{
		public Fraction fraction;
		public Text enumerator;
		public Text denominator;
		public Text wholeNumber;
		public GameObject separator;

		public void Update ()
		{
			if (fraction == null) {
				return;
			}

			if (!fraction.IsWholeNumber ()) {
				this.wholeNumber.enabled = false;
				this.enumerator.enabled = true;
				this.denominator.enabled = true;
				this.separator.SetActive (true);
				this.enumerator.text = string.Empty + fraction.enumerator;
				this.denominator.text = string.Empty + fraction.denominator;
			} else {
				this.wholeNumber.enabled = true;
				this.enumerator.enabled = false;
				this.denominator.enabled = false;
				this.separator.SetActive (false);
				this.wholeNumber.text = string.Empty + fraction.GetWholeNumber ();
			}
		}
	}
}
