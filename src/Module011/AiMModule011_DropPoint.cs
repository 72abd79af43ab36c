/*
 * Accepts level 1 pizzas dropped onto this point. A pizza marked correct is destroyed and counted
 * as good on the parent's level script; any other counts as bad and stays. Drags without a
 * Draggable component are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Module011
{
    public class AiMModule011_DropPoint : MonoBehaviour, IDropHandler
    {
        public void OnDrop(PointerEventData eventData)
        {
            Draggable draggableData = eventData.pointerDrag.GetComponent<Draggable>();
            if (draggableData != null)
            {
                AiMModule011PizzaLevel1 draggableScript = draggableData.GetComponent<AiMModule011PizzaLevel1>();
                if (draggableScript.spravne)
                {
                    Destroy(draggableScript.gameObject);
                    transform.parent.GetComponent<AiMModule011_Level1>().increaseGood();
                }
                else
                {
                    transform.parent.GetComponent<AiMModule011_Level1>().increaseBad();
                }
            }
        }
    }
}
