/*
 * Handles one horizontal line of the board. DrawLine places it at its screen row and stores its
 * 1-based number. When a vertical line's collider enters it, a point is created at the crossing
 * and registered with GamePlayManagerController.
 */
using UnityEngine;

namespace Module026 {
	public class HorizontalLayerController : Module026_30.AbstractHorizontalLineController
	{
		//przyłączanie linii do odpowiednich hierarchii obiektów
		void Start()
		{
			// Lines are parented under the instantiated grid, which Unity names with a (Clone)
			// suffix, so they are destroyed along with it.
			this.transform.parent = GameObject.Find("GridGO(Clone)").transform;
		}

		//wykrycie kolizja pomiędzy dwoma liniami i dodanie miejsca w siatce robo miejsca na punkt
		public void OnTriggerEnter2D(Collider2D coll)
		{
			if (coll.tag == "VerticalLineTag")
			{
				GamePlayManagerGO = GameObject.Find("GamePlayGO");
				// Slot indices are the line numbers minus one; a filled slot is skipped, so
				// repeated contacts create no duplicates.
				if (!GamePlayManagerGO.GetComponent<GamePlayManagerController>().IsPointExist(coll.GetComponent<VerticalController>().LineNumber - 1, number - 1))
				{
					GameObject point = Instantiate(PointGO);
					point.transform.position = new Vector3(coll.transform.position.x, this.gameObject.transform.position.y, 2.0f);
					point.GetComponent<PointController>().X = number;
					point.GetComponent<PointController>().Y = coll.GetComponent<VerticalController>().LineNumber;
					if (GamePlayManagerGO != null)
						GamePlayManagerGO.GetComponent<GamePlayManagerController>().SetPoint((point.GetComponent<PointController>().Y - 1), (point.GetComponent<PointController>().X - 1), point);
				}
			}
		}

		//rysowanie lini i jej zakres
		public override void DrawLine(float position, int _number, float freeSpace, bool mainLine = true)
		{

			number = _number;
			// Centred horizontally on its screen row, 10 units from the camera; freeSpace and
			// mainLine are not used here.
			this.gameObject.transform.position = GameObject.Find("Module026 - Symetry").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width / 2f, position, 10.0f));
		}
	}
}
