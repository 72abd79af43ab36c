/*
 * Holds an integer x and y coordinate plus up to three highlighted sides, filled through chained
 * constructors that each call the overload with one fewer side before setting their own, so any
 * side not passed keeps its default value.
 */
using UnityEngine;

namespace Module032
{
    public class TrianglePosition
    {
        public int x;
        public int y;
        public Side firstHighlightedSide;
        public Side secondHighlightedSide;
        public Side thirdHighlightedSide;

        public TrianglePosition(int _x, int _y) {
            x = _x;
            y = _y;
        }

        public TrianglePosition(int _x, int _y, Side firstSide) : this(_x, _y) {
            firstHighlightedSide = firstSide;
        }

        /// <summary>
        /// Sides fill in order, so a second side can only be set along with a first.
        /// </summary>
        public TrianglePosition(int _x, int _y, Side firstSide, Side secondSide) : this(_x, _y, firstSide) {
            secondHighlightedSide = secondSide;
        }

        public TrianglePosition(int _x, int _y, Side firstSide, Side secondSide, Side thirdSide) : this(_x, _y, firstSide, secondSide) {
            thirdHighlightedSide = thirdSide;
        }
    }
}
