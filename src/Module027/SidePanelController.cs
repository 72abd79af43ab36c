/*
 * Stretches a side-panel sprite to the screen height and pins it to the right edge, once in Start;
 * sizing runs first because SetPosition reads the collider bounds that the new scale changes.
 */
using UnityEngine;

namespace Module027
{
    public class SidePanelController : MonoBehaviour
    {
        public Texture2D BluePointImage;
        public Texture2D YellowPointImage;

        void Start()
        {
            SetDimensions();
            SetPosition();
        }

        void Update()
        {

        }

        private void SetDimensions()
        {
            Vector3 height = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
            // height.y is the world y of the top screen edge; e.g. a top edge at 5 and a sprite 1
            // unit tall give a y scale of 10.
            float scaleY = height.y / gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y;
            gameObject.transform.localScale = new Vector3(3, scaleY * 2, 1);
        }

        private void SetPosition()
        {
            // Half of the collider size, converted to screen units and read from its y value, is
            // the inset from the right edge.
            float sizeX = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().WorldToScreenPoint(gameObject.GetComponent<BoxCollider2D>().bounds.size).y / 2;
            gameObject.transform.position = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width - sizeX, Screen.height / 2f, 2));
        }
    }
}
