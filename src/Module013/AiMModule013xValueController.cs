/*
 * Holds an integer shown in a TextMesh and steps it up or down by one. The limits depend on the
 * play screen's current level. Each step re-parses the text first, so the TextMesh text, not
 * intValue, is the value that counts, and the result is written back as text. The limits are −3 to
 * 10 for levels up to 3, −2 to 2 for levels 4 to 6, and −3 to 4 for levels 7 to 9. Any higher
 * level id changes nothing.
 */
using UnityEngine;
using Module013;

namespace Module013
{
    public class AiMModule013xValueController : MonoBehaviour {
        public GameObject value;
        public int intValue;
        public GameObject playScreen;

        // Use this for initialization
        void Start () {
        }

        // Update is called once per frame
        void Update () {
	    }

        void OnEnable()
        {
            // int.Parse throws a FormatException if the text is not an integer, for example when
            // it is empty.
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
        }

        public void raiseValue()
        {
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
            // A value is raised only while it is below the cap, and one already above the cap is
            // left as is rather than clamped. For example, at level 2 the text "9" becomes 10,
            // while "10" stays 10. Level 0 and negative ids also fall in this branch.
            if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 3)
            {    
                if (intValue < 10)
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
                if (intValue < 4)
                {
                    intValue++;
                }
            }
                // The text is rewritten even when the value did not change.
                value.GetComponent<TextMesh>().text = intValue.ToString();
        }

        public void lowerValue()
        {
            intValue = int.Parse(value.GetComponent<TextMesh>().text);
            // A value is lowered only while it is above the floor. For example, at level 5 the
            // text "-2" stays −2, while "-1" becomes −2.
            if (playScreen.GetComponent<AiMModule013PlayScreen>().m_current_level <= 3)
            {
                if (intValue > -3)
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
                if (intValue > -3)
                {
                    intValue--;
                }
            }
            value.GetComponent<TextMesh>().text = intValue.ToString();
        }
    }
}
