/*
 * Draws one axis label with immediate-mode GUI. Once the OnGUI(int, Transform, Transform,
 * Direction) overload has stored a main line, a crossing line and a direction, every GUI pass
 * converts their crossing to screen space and prints the crossing line's number there. Horizontal
 * labels number vertical lines upward from minus half the line count; vertical labels number
 * horizontal lines downward from plus half of it. Zero is left blank and one-digit numbers are
 * padded.
 */
using UnityEngine;
using System;

namespace Module027
{
    public class NumberController : MonoBehaviour
    {
        Transform mainLine;
        Transform extLine;
        Direction direction = Direction.Horizontal;

        public enum Direction
        {
            Vertical, Horizontal
        }

        void Start()
        {

        }

        void Update()
        {

        }

        void OnGUI()
        {
            if (AiMCore.GetSingleton().IsOptionsScreenVisible())
            {
                return;
            }
            // Sets the font size on the shared text style on every pass, so every user of that
            // style gets 20 dp text.
            AiMCore.GetSingleton().m_basic_text_style.fontSize = (int)AiMHelpers.ConvertDpToPx(20);
            if (direction == Direction.Horizontal)
            {
                // The rect is built from world coordinates only for its size; its position is
                // replaced below by the screen position.
                Rect rect = new Rect(extLine.transform.position.x, mainLine.transform.position.y, AiMHelpers.ConvertDpToPx(8), AiMHelpers.ConvertDpToPx(8));
                Vector3 position = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().WorldToScreenPoint(new Vector3(extLine.transform.position.x, mainLine.transform.position.y, 0));
                // Assigning a Vector3 to Rect.position drops the z of -5.
                rect.position = new Vector3(position.x - 12, position.y - 12, -5);
                // Example with 20 lines: LineNumber 13 gives "3", drawn as " 3"; LineNumber 0
                // gives "-10", which has three characters and is shifted 5 px further left.
                string number = (-(CoordinateSystemController.NumberOfLines / 2) + extLine.GetComponent<VerticalLineController>().LineNumber).ToString();
                if (number.Equals("0"))
                    number = string.Empty;
                if (number.Length == 1)
                {
                    number = " " + number;
                }
                else if (number.Length == 3)
                    rect.position = new Vector3(position.x - 17, position.y - 12, -5);
                GUI.Label(rect, number, AiMCore.GetSingleton().m_basic_text_style);
            }
            else if (direction == Direction.Vertical)
            {
                Rect rect = new Rect(extLine.transform.position.x, mainLine.transform.position.y, AiMHelpers.ConvertDpToPx(5), AiMHelpers.ConvertDpToPx(5));
                Vector3 position = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().WorldToScreenPoint(new Vector3(mainLine.transform.position.x, extLine.transform.position.y, 0));
                rect.position = new Vector3(position.x - 12, position.y + 2 - CoordinateSystemController.SpaceBetweenLines, -5);
                // Counts downward: with 20 lines, LineNumber 7 gives "3".
                string number = ((CoordinateSystemController.NumberOfLines / 2) - extLine.GetComponent<HorizontalLineController>().LineNumber).ToString();
                if (number.Equals("0"))
                    number = string.Empty;
                if (number.Length == 1)
                {
                    number = " " + number;
                }
                else if (number.Length == 3)
                    rect.position = new Vector3(position.x - 17, position.y + 2 - CoordinateSystemController.SpaceBetweenLines, -5);
                GUI.Label(rect, number, AiMCore.GetSingleton().m_basic_text_style);
            }

        }

        /// <summary>
        /// Stores what the GUI pass draws; it must be called before the first GUI pass, since OnGUI
        /// reads both transforms.
        /// </summary>
        public void OnGUI(int number, Transform mainLine, Transform extLine, Direction dir)
        {
            this.mainLine = mainLine;
            this.extLine = extLine;
            this.direction = dir;
        }
    }
}
