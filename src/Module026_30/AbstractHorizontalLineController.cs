/*
 * Base class for horizontal grid lines. A subclass's DrawLine places the line and sets the
 * protected number that LineNumber exposes.
 */
using UnityEngine;

namespace Module026_30 {

    public abstract class AbstractHorizontalLineController : MonoBehaviour {

        public GameObject PointGO;
        protected GameObject GamePlayManagerGO;
        protected int number;
        protected Camera cam;

        // cislo riadku
        public int LineNumber {
            get {
                return number;
            }
        }

        public abstract void DrawLine(float position, int _number, float freeSpace, bool mainLine);

    }

}
