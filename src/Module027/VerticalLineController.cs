using Module026_30;
using UnityEngine;

namespace Module027
{
    public class VerticalLineController : AbstractVerticalLineController {

		private bool isMainLine;

		/// <summary>
		/// Gets a value indicating whether this instance is main line.
		/// </summary>
		/// <value><c>true</c> if this instance is main line; otherwise, <c>false</c>.</value>
		public bool IsMainLine {
			get { return isMainLine; }
		}

		void Start () {
			// Reparents under the spawned coordinate system so the line is destroyed and moved
			// along with it.
			transform.parent = GameObject.Find ("CoordinateSystemGO(Clone)").transform;
		}

		public override void DrawLine(float position, int _number, float freeSpace, bool mainLine) {
			number = _number;
			isMainLine = mainLine;
			// Centred horizontally with an offset of half the free space, at depth 10 from the
			// camera; e.g. position 40 and freeSpace 20 on a 800px screen give x = 460.
			gameObject.transform.position = GameObject.Find ("Module027 - Coordinate System").GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (Screen.width / 2 + position + freeSpace / 2f, Screen.height / 2f, 10));
			if (mainLine) {
				// Main lines are drawn thicker by fixing the x scale at 0.3.
				gameObject.transform.localScale = new Vector3 (0.3f, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			}
		}


	}
}
