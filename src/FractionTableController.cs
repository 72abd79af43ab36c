/*
 * While the mouse button is held on this object's collider, each frame pins game_object's x to a
 * stored value and its z to 0, leaving y unchanged. The stored position starts as the object's own
 * position in Start and can be replaced through SetNewPosition.
 */
using UnityEngine;

public class FractionTableController : MonoBehaviour {

	private bool is_clicked;
	public GameObject game_object;

	Vector3 item_world_pos;

	// Use this for initialization
	void Start () {

		is_clicked = false;

		item_world_pos = game_object.gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(is_clicked) {
			
			// Only the x of item_world_pos is used; its y and z are ignored.
			game_object.gameObject.transform.position = new Vector3(item_world_pos.x, game_object.gameObject.transform.position.y, 0);

		}

	}



	void OnMouseDown() {

		is_clicked = true;
	}
	
	void OnMouseUp() {

		is_clicked = false;
	}


	/// <summary>
	/// Only the new x takes effect, on the next frame while clicked.
	/// </summary>
	public void SetNewPosition(Vector3 new_position)
	{
		item_world_pos = new_position;
	}
}
