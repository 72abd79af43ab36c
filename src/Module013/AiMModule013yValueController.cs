/*
 * Works like the x value controller on a second TextMesh, but with its own limits. They are −4 to
 * 4 for levels up to 3, −2 to 2 for levels 4 to 6, and −4 to 3 for levels 7 to 9. Each step
 * re-parses the text, changes the value by at most one, and writes it back. Level ids above 9
 * leave the value unchanged.
 */
using UnityEngine;
using Module013;

namespace Module013
{
    public class AiMModule013yValueController : MonoBehaviour
    {
        public GameObject value;
        public int intValue;
        public GameObject playScreen;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnEnable()
        {
            // int.Parse throws a FormatException if the TextMesh text is not an integer.
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
        }

        public void raiseValue()
        {
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
            // The cap is checked before the increment. For example, at level 8 the text "2"
            // becomes 3, while "3" stays 3. A value already above the cap is not pulled back.
            if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 3)
            {
                if (intValue < 4)
                {
                    intValue++;
                }
            }
            else if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level >= 4
                && playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 6)
            {
                if (intValue < 2)
                {
                    intValue++;
                }
            }
            else if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level >= 7
                && playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 9)
            {
                if (intValue < 3)
                {
                    intValue++;
                }
            }
            // The text is written back even when no step was taken.
            value.GetComponent<TextMesh>().text = intValue.ToString();
        }

        public void lowerValue()
        {
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
            // The floor is checked before the decrement. For example, at level 1 the text "-3"
            // becomes −4, while "-4" stays −4.
            if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 3)
            {
                if (intValue > -4)
                {
                    intValue--;
                }
            }
            else if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level >= 4
                && playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 6)
            {
                if (intValue > -2)
                {
                    intValue--;
                }
            }
            else if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level >= 7
                && playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 9)
            {
                if (intValue > -4)
                {
                    intValue--;
                }
            }
            value.GetComponent<TextMesh>().text = intValue.ToString();
        }
    }
}
