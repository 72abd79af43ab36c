/*
 * Vertical grid line for the symmetry game. Start puts it under the cloned grid. DrawLine records
 * its number and moves it to x = position + freeSpace / 2 at mid-height, 10 units from the named
 * camera.
 */
using UnityEngine;
using Module026_30;

namespace Module026
{

    public class VerticalController : AbstractVerticalLineController
    {

        // Use this for initialization
        void Start()
        {
            transform.parent = GameObject.Find("GridGO(Clone)").transform;
        }

        public override void DrawLine(float position, int _number, float freeSpace, bool mainLine)
        {
            number = _number;
            gameObject.transform.position = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(position + (freeSpace / 2), Screen.height / 2f, 10));
        }
    }
}
