using UnityEngine;
using Module013;

/// <summary>
/// Holds canMove, which PinchZoom reads to decide whether dragging pans the field. OnMouseOver
/// needs a collider on this object.
/// </summary>
public class AiMModule013levelsController : MonoBehaviour {

    public bool canMove;

    void OnMouseOver()
    {
        canMove = true;
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
