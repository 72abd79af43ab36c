/*
 * Holds a single marker in the coordinate-system module. SetPoint replaces any existing marker
 * with a blue or red prefab instance at a given position, parented to this object. Transform and
 * Translate move that marker, and Destroy removes both the marker and its holder. Position and the
 * move methods read the marker, so they need an earlier SetPoint with Blue or Red.
 */
using UnityEngine;

namespace Module027
{
    public class CoordinatePointController: MonoBehaviour
    {
        public GameObject BluePointGO;
        public GameObject RedPointGO;
        public int HorizontalLineIndex { get; set; }    // Horizontalna os
        public int VerticalLineIndex { get; set; }      // Vertikalna os
        private GameObject GO;

        private States state;

        public Vector3 Position {
            get {
                return GO.transform.position;
            }
        }

        public States PointState
        {
            get
            {
                return state;
            }

        }

        public enum States { Point, Red, Blue}

        public void SetPoint(States ps, Vector3 position)
        {
            Destroy(GO);
            switch (ps)
            {
                case States.Blue:
                    GO = Instantiate(BluePointGO) as GameObject;
                    break;
                case States.Red:
                    GO = Instantiate(RedPointGO) as GameObject;
                    break;
                default:
                    state = ps;
                    return;
            }
            state = ps;
            GO.transform.position = position;
            GO.transform.parent = gameObject.transform;
        }

        public void Transform(Vector3 pos) {
            GO.transform.position = pos;
        }

        public void Translate(Vector3 pos) {
            // Moves the marker by an offset in its local space, whereas Transform sets an absolute
            // world position.
            GO.transform.Translate(pos);
        }

        public void Destroy() {
            Destroy(GO);
            Destroy(this.gameObject);
        }
    }
}
