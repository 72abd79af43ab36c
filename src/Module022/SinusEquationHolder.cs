/*
 * Shows the assigned equation as text, rebuilding it every frame in Update so that changes to the
 * coefficients appear at once. When c is at its default, the whole equation goes into one text
 * element. Otherwise the text is split around a fraction widget that shows c's fraction.
 * Coefficients at their defaults are left out of the text.
 */
namespace Module022
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SinusEquationHolder : MonoBehaviour 
    {
        [SerializeField]
        private Text simpleEquationText;
        [SerializeField]
        private Text textBeforeFraction;
        [SerializeField]
        private Text textAfterFraction;
        [SerializeField]
        private GameObject fractionHolder;

        private SinusEquation m_sinusEquation;

        public void SetNewEquation(SinusEquation sinus)
        {
            m_sinusEquation = sinus;
        }
        
        private void Update()
        {
            // Nothing is drawn until SetNewEquation has been called.
            if (m_sinusEquation != null)
            {
                if (m_sinusEquation.c.IsDefault())
                {
                    FillEquationWithoutFraction();
                }
                else
                {
                    FillEquationWithFraction();
                }
            }
        }

        private void FillEquationWithoutFraction()
        {
            // Only one of the two layouts is active at a time.
            textBeforeFraction.gameObject.SetActive(false);
            fractionHolder.SetActive(false);
            textAfterFraction.gameObject.SetActive(false);
            simpleEquationText.gameObject.SetActive(true);

            simpleEquationText.text = GetTextBeforeFraction() + GetTextAfterFraction();
        }

        private void FillEquationWithFraction()
        {
            textBeforeFraction.gameObject.SetActive(true);
            fractionHolder.SetActive(true);
            textAfterFraction.gameObject.SetActive(true);
            simpleEquationText.gameObject.SetActive(false);

            textBeforeFraction.text = GetTextBeforeFraction();

            // Expects the fraction holder object to carry a FractionRepresentationHolder
            // component.
            fractionHolder.GetComponent<FractionRepresentationHolder>().fraction = m_sinusEquation.c.fraction;

            textAfterFraction.text = GetTextAfterFraction();
        }

        /// <summary>
        /// Builds everything up to the c term: a (left out when default), the function name chosen
        /// by mode, b (left out when default), " x ", and c's sign when c is shown. The fraction
        /// widget supplies c's magnitude.
        /// </summary>
        private string GetTextBeforeFraction()
        {
            string text = string.Empty;

            if (!m_sinusEquation.a.IsDefault())
            {
                text += m_sinusEquation.a;
            }

            if (GameController.Instance.mode == GameController.GoniometryMode.SINUS)
            {
                text += " sin (";
            }
            else
            {
                text += " cos (";
            }

            if (!m_sinusEquation.b.IsDefault())
            {
                text += m_sinusEquation.b;
            }

            text += " x ";

            if (!m_sinusEquation.c.IsDefault())
            {
                // A value of zero counts as positive here.
                if (m_sinusEquation.c.value >= 0)
                {
                    text += " +";
                }
                else
                {
                    text += " -";
                }
            }

            return text;
        }

        private string GetTextAfterFraction()
        {
            // Closes the bracket and appends d as a sign plus its magnitude. For example, in sine
            // mode with a, b and c at their defaults and d = -2, the full text is " sin ( x ) -
            // 2".
            string text = ")";

            if (!m_sinusEquation.d.IsDefault())
            {
                float d = m_sinusEquation.d.value;
                text += d >= 0 ? " + " : " - ";
                text += Mathf.Abs(d);
            }

            return text;
        }
    }
}
