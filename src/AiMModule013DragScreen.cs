/*
 * Moves the drag object to follow the pointer while this element is dragged. The mouse's screen
 * position is converted to world space through the parent's camera, and dragg repeats that same
 * move when called from outside the drag events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AiMModule013DragScreen : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject drag;
    bool can;
    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        drag.transform.position = transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -0.5f));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
    public void dragg()
    {
        drag.transform.position = transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -0.5f));
    }
}
