/*
 * Scales this sprite once at start so it fills the view of the orthographic Camera on this object
 * or a parent, with the vertical scale factor raised by an extra 0.2.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BacgroundController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        Resize();
	}

    private void Resize()
    {
        var sprite = GetComponent<SpriteRenderer>();
        var camera = GetComponentInParent<Camera>();
        var spriteWidth = sprite.bounds.size.x;
        var spriteHeight = sprite.bounds.size.y;
        var cameraHeight = camera.orthographicSize * 2;
        // Width follows the screen aspect: an orthographic size of 5 on a 1920x1080 screen gives
        // height 10 and width about 17.78.
        var cameraWidth = (cameraHeight / Screen.height) * Screen.width;

        transform.localScale = new Vector3(cameraWidth / spriteWidth, cameraHeight / spriteHeight + 0.2f, 1f);
    }
}
