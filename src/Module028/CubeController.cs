/*
 * A block in a building stack. Its material shows its height in the stack, with CubeOrder 1 to 4
 * and any other value falling back to the first material, or the delete-mode material instead. A
 * left-button release over the block is forwarded to the PlaneController of the plane it was built
 * on.
 */
using UnityEngine;

namespace Module028
{
    public class CubeController : MonoBehaviour {

		public Material FirstMaterial;
		public Material SecondMaterial;
		public Material ThirdMaterial;
		public Material FourthMaterial;
		public Material DeleteMaterial;

		public int CubeOrder {get;set;}
		public GameObject BasePlane {get;set;}
		bool isSelected {get;set;}

		void Start () {
			isSelected = false;
		}

		public void SetColor(bool isDeletingActive) {
			if (isDeletingActive) {
				gameObject.GetComponent<Renderer>().material = DeleteMaterial;
			} else {
				switch (CubeOrder) {
				case 1:
					gameObject.GetComponent<Renderer>().material = FirstMaterial;
					break;
				case 2:
					gameObject.GetComponent<Renderer>().material = SecondMaterial;
					break;
				case 3:
					gameObject.GetComponent<Renderer>().material = ThirdMaterial;
					break;
				case 4:
					gameObject.GetComponent<Renderer>().material = FourthMaterial;
					break;
				default:
					gameObject.GetComponent<Renderer>().material = FirstMaterial;
					break;
				}
			}
		}

		public void DeleteCube() {
			Destroy (gameObject);
		}

		// Update is called once per frame
		void Update () {
			

		}

		void OnMouseOver(){
			
			// OnMouseOver runs every frame while the pointer is over the collider, so the mouse-up
			// check turns it into a click on this cube.
			if (Input.GetMouseButtonUp(0)) {
				BasePlane.GetComponent<PlaneController> ().CreateCube ();
			}
		}
	}
}
