/*
 * Represents one clickable grid point in the symmetry game. It stores its X and Y grid coordinates
 * and forwards mouse clicks to the game-play manager. It shows its state by spawning a coloured
 * child marker from one of five prefabs. Start reparents it under the cloned grid object and finds
 * the manager by name.
 */
using UnityEngine;
namespace Module026
{
    public class PointController : MonoBehaviour
    {

        public GameObject BluePointGO;
        public GameObject RedPointGO;
        public GameObject GreenPointGO;
        public GameObject YellowPointGO;
        public GameObject OrangePointGO;
        private GameObject GamePlayManagerGO;
        private GameObject GO;

        private States state;

        private int x;
        private int y;

        public int X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public States PointState
        {
            get
            {
                return state;
            }

        }
        public enum States { Point, Red, Blue, Yellow, Green, Orange }

        // Use this for initialization
        public void Start()
        {
            transform.parent = GameObject.Find("GridGO(Clone)").transform;
            GamePlayManagerGO = GameObject.Find("GamePlayGO");
        }

        private void OnMouseUp()
        {
            // Passes row then column, each shifted down by one: a point with X = 3 and Y = 5 calls
            // Click(4, 2).
            GamePlayManagerGO.GetComponent<GamePlayManagerController>().Click(Y - 1, X - 1);
        }

        public void SetPointState(States ps)
        {
            // The old marker is destroyed before any new one is made. For States.Point no marker
            // is created, so the point stays plain while its state is still recorded.
            Destroy(GO);
            switch (ps)
            {
                case States.Blue:
                    GO = Instantiate(BluePointGO) as GameObject;
                    break;
                case States.Red:
                    GO = Instantiate(RedPointGO) as GameObject;
                    break;
                case States.Green:
                    GO = Instantiate(GreenPointGO) as GameObject;
                    break;
                case States.Orange:
                    GO = Instantiate(OrangePointGO) as GameObject;
                    break;
                case States.Yellow:
                    GO = Instantiate(YellowPointGO) as GameObject;
                    break;
                default:
                    state = ps;
                    return;
            }
            state = ps;
            // The marker sits on the point and is parented to it, so it moves with the point and
            // is destroyed along with it.
            GO.transform.position = gameObject.transform.position;
            GO.transform.parent = transform;
        }
    }
}
