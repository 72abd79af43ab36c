/*
 * Each frame mirrors the assigned Fraction into UI text, showing enumerator over denominator with
 * a separator, or a single text with the separator hidden when the fraction is whole.
 */
using UnityEngine;
using UnityEngine.UI;

public class FractionRepresentationHolder : MonoBehaviour {

	public Fraction fraction;

	public Text enumerator;
	public Text denominator;
	public Text wholeNumber;
	public GameObject separator;

	public void Update () {

		if (fraction == null)
			return;

		if (!fraction.IsWholeNumber())
		{
			wholeNumber.enabled = false;

			enumerator.enabled = true;
			enumerator.text = fraction.enumerator;

			denominator.enabled = true;
			denominator.text = fraction.denominator;

			separator.SetActive(true);
		}
		else
		{
			enumerator.enabled = false;
			denominator.enabled = false;

			separator.SetActive(false);
			wholeNumber.enabled = true;

			var textToDisplay = fraction.enumerator;
			// A negative whole value is shown with the first character of enumerator removed.
			if (fraction.value < 0)
			{
				textToDisplay = fraction.enumerator.Substring(1);
			}
			wholeNumber.text = textToDisplay;
		}
	}
}
