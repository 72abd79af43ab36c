/*
 * Base class for vertical grid lines. A subclass's DrawLine sets the protected number, which
 * LineNumber then reports.
 */
using UnityEngine;

namespace Module026_30 {

    public abstract class AbstractVerticalLineController : MonoBehaviour {

        protected int number;

        // cislo riadku
        public int LineNumber {
            get {
                return number;
            }
        }

        public abstract void DrawLine(float position, int _number, float freeSpace, bool mainLine);
    }

}
