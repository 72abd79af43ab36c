/*
 * Shows a point as a blue or red prefab copy at its X, Y position. ChangeState stores the new
 * state and SetPoint destroys the previous copy before creating the one for that state, so each
 * controller keeps at most one copy; the Point state leaves none.
 */
using UnityEngine;

namespace Module027
{
    public class PointController : MonoBehaviour
    {
        public enum State { Point, Blue, Red }

        public GameObject BluePointGO;
        public GameObject RedPointGO;

        private State pointState;
        private GameObject point;

        public PointController(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public State PointState
        {
            get { return pointState; }
        }

        public void ChangeState(State state)
        {
            pointState = state;
            SetPoint();
        }

        private void SetPoint()
        {
            // Destroying first makes a state change replace the old copy rather than add a second
            // one.
            Destroy(point);
            switch (pointState)
            {
                case State.Blue: 
                    point = Instantiate(BluePointGO);
                    point.transform.position = new Vector3(X, Y, 0);
                    break;
                case State.Red:
                    // The red point is placed at the grid position, like blue.
                    point = Instantiate(RedPointGO);
                    point.transform.position = new Vector3(X, Y, 0);
                    break;
                default: break;
            }
        }
    }
}
