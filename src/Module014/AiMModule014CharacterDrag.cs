/*
 * Lets the player drag the character along the number line to pick an answer. While dragging, over
 * converts the character's screen position into an axis value. That value is written to the
 * controller's whichInput and highlighted by recoloring its label. On release, the character snaps
 * to that tile. The camera is expected on the grandparent and the grid drawer and controller on
 * the parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Module014
{
    public class AiMModule014CharacterDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Label currently highlighted during the drag.
        /// </summary>
        TextMesh last = null;
        /// <summary>
        /// Tile value at the last drop.
        /// </summary>
        public int ktora = 0;

        // Use this for initialization
        void Start()
        {
            last = transform.parent.Find("Lines Wrapper/" + over().ToString() + "/SubLineText(Clone)").GetComponent<TextMesh>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            last = transform.parent.Find("Lines Wrapper/" + over().ToString() + "/SubLineText(Clone)").GetComponent<TextMesh>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            int currValue = over();
            transform.parent.GetComponent<AiMModule014CharacterController>().whichInput = currValue;
            // Follows the pointer while keeping the character's current depth from the camera.
            transform.position = transform.parent.transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.parent.transform.parent.GetComponent<Camera>().WorldToScreenPoint(transform.position).z));
            if (last != transform.parent.Find("Lines Wrapper/" + currValue + "/SubLineText(Clone)").GetComponent<TextMesh>())
            {
                last.color = transform.parent.transform.parent.GetComponent<AiMModule014GridController>().color;
                last = transform.parent.Find("Lines Wrapper/" + currValue + "/SubLineText(Clone)").GetComponent<TextMesh>();
                last.color = transform.parent.transform.parent.GetComponent<AiMModule014GridController>().selectedColor;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            ktora = over();
            transform.position = transform.parent.Find("Lines Wrapper/" + ktora).transform.position;
        }

        /// <summary>
        /// The viewport width spans numAxisP + 6 axis units, starting at startAxisP - 3. Example:
        /// startAxisP -5 and numAxisP 10 give 16 units starting at -8, so vp.x 0.5 maps to 0. The
        /// rounded value is clamped to the range startAxisP to startAxisP + numAxisP.
        /// </summary>
        public int over()
        {
            Vector3 vp = transform.parent.transform.parent.GetComponent<Camera>().WorldToViewportPoint(transform.position);
            float ret = transform.parent.GetComponent<AiMModule014GridDrawer>().startAxisP - 3f + vp.x / (1.0f / (transform.parent.GetComponent<AiMModule014GridDrawer>().numAxisP + 6f));
            int value = Mathf.RoundToInt(ret);

            return Mathf.Clamp(value, transform.parent.GetComponent<AiMModule014GridDrawer>().startAxisP, transform.parent.GetComponent<AiMModule014GridDrawer>().startAxisP + transform.parent.GetComponent<AiMModule014GridDrawer>().numAxisP);
        }
    }
}
