using UnityEngine;
using Module013;

/// <summary>
/// Pans the level and axis objects together by dragging with exactly one touch or pointer held
/// down.
/// </summary>
public class PinchZoom : MonoBehaviour {

	// The rate of change of the field of view in perspective and orthographic cameras.
	public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
	private Vector3 lastPosition;
    public GameObject level;
    public GameObject axis;
    public GameObject levels;
    float mouseSensitivity = 0.5f;
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

			// If there is one touch on the device...
			if (Input.touchCount == 1) {

                // Remembering the press point stops the first drag frame from jumping by the
                // distance moved since the last drag.
                if (Input.GetMouseButtonDown(0))
                {
                    lastPosition = Input.mousePosition;
                }
                if (levels.GetComponent<AiMModule013levelsController>().canMove)
                {
                    if (Input.GetMouseButton(0))
                    {
                        Vector3 delta = Input.mousePosition - lastPosition;
                        // The pixel delta is halved and applied in local space, then the world
                        // position is clamped to within 50 units of the origin on x and y.
                        level.transform.Translate(delta.x * mouseSensitivity, delta.y * mouseSensitivity, 0);
                        axis.transform.Translate(delta.x * mouseSensitivity, delta.y * mouseSensitivity, 0);
                        // Setting z to 0 puts both objects back in the camera plane after every
                        // pan.
                        level.transform.position = new Vector3(Mathf.Clamp(level.transform.position.x, -50, 50), Mathf.Clamp(level.transform.position.y, -50, 50), 0);
                        axis.transform.position = new Vector3(Mathf.Clamp(axis.transform.position.x, -50, 50), Mathf.Clamp(axis.transform.position.y, -50, 50), 0);
                        lastPosition = Input.mousePosition;
                    }
                }
			}
		
	}
}
