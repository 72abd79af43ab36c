/*
 * Three drag handlers with the same logic let a UI object follow the pointer during a drag and
 * then snap back to where it started. OnBeginDrag saves the start position and turns off raycast
 * blocking. OnDrag maps the mouse position through a Camera on an ancestor transform and moves the
 * object there. OnEndDrag restores raycasts and the start position. Draggable looks for the Camera
 * three parents up, and the two alt classes look four parents up and expose startPos publicly.
 */
using UnityEngine;
using UnityEngine.EventSystems; // Required when using Event data.

namespace Module011 {
	public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

		private Vector3 startMousePos;
		private Vector3 startPos;

		private void Update() {

		}

		public void OnBeginDrag(PointerEventData eventData) {
			startPos = transform.position;
			// The object needs a CanvasGroup. With raycast blocking off, pointer raycasts pass
			// through the dragged object to whatever lies beneath it while it moves.
			GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		public void OnDrag(PointerEventData eventData) {
			// The Camera must be on the great-grandparent. If any parent in the chain is missing,
			// or that transform has no Camera, this line throws on every drag frame.
			Vector3 temp = transform.parent.transform.parent.transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -0.5f));
			// Only x and y of the mapped point are kept; z is pinned to -0.6 so the object stays
			// on a fixed depth plane while dragged.
			transform.position = new Vector3(temp.x, temp.y, -0.6f);
		}
     
		public void OnEndDrag(PointerEventData eventData) {
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			// The object always returns to its start position, whatever it was dropped on. Raycast
			// blocking is restored first so it can be grabbed again.
			transform.position = startPos;
		}

	}

	public class Draggable3_alt : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

		private Vector3 startMousePos;
		/// <summary>
		/// Public, so other scripts can read where the current or last drag began.
		/// </summary>
		public Vector3 startPos;

		private void Update() {
		
		}

		public void OnBeginDrag(PointerEventData eventData) {
			startPos = transform.position;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		public void OnDrag(PointerEventData eventData) {
			// Here the Camera is expected four parents up, one level higher than in Draggable.
			Vector3 temp = transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -0.5f));
			transform.position = new Vector3(temp.x, temp.y, -0.6f);
		}
     
		public void OnEndDrag(PointerEventData eventData) {
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			transform.position = startPos;
		}

	}

	public class Draggable_alt : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

		private Vector3 startMousePos;

		public Vector3 startPos;

		private void Update() {
		
		}

		public void OnBeginDrag(PointerEventData eventData) {
			startPos = transform.position;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		public void OnDrag(PointerEventData eventData) {
			Vector3 temp = transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -0.5f));
			transform.position = new Vector3(temp.x, temp.y, -0.6f);
		}
     
		public void OnEndDrag(PointerEventData eventData) {
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			transform.position = startPos;
		}

	}

}
