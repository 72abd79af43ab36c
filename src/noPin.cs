/*
 * Blocks dragging of the level view while the pointer is on this object. The mouse callbacks clear
 * canMove on the levelWrapper's AiMModule013levelsController, which the drag code checks. The flag
 * is set again whenever the mouse button is up, or when the pointer leaves with no button held.
 * The OnMouse callbacks fire only if this object has a collider.
 */
using UnityEngine;
using Module013;

public class noPin : MonoBehaviour {
    public GameObject levelWrapper;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // With the button up, canMove is restored every frame. While the pointer hovers here,
        // OnMouseOver clears it again each frame.
        if (!Input.GetMouseButton(0))
        {
            levelWrapper.GetComponent<AiMModule013levelsController>().canMove = true;
        }
    
    }

    void OnMouseEnter()
    {
        levelWrapper.GetComponent<AiMModule013levelsController>().canMove = false;
    }
    void OnMouseDown()
    {
        levelWrapper.GetComponent<AiMModule013levelsController>().canMove = false;
    }
    void OnMouseOver()
    {
        levelWrapper.GetComponent<AiMModule013levelsController>().canMove = false;
    }
    void OnMouseExit()
    {
        // Leaving during a held press keeps dragging blocked until the button is released.
        if (!Input.GetMouseButton(0))
        {
            levelWrapper.GetComponent<AiMModule013levelsController>().canMove = true;
        }
    }
}
