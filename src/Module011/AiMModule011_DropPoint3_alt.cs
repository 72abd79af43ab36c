/*
 * Scores an item dropped onto this point by reading the spravne flag of its
 * AiMModule011PizzaLevel3 and reporting to the AiMModule011_Level3_alt on this point's parent. The
 * sprite of the item's parent becomes good_box or bad_box. A correct item is sent back to its
 * startPos and deactivated instead of destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Module011
{
    public class AiMModule011_DropPoint3_alt : MonoBehaviour, IDropHandler
    {

        public void OnDrop(PointerEventData eventData)
        {

            Draggable_alt droppedItem = eventData.pointerDrag.GetComponent<Draggable_alt>();

            // Objects without Draggable_alt are ignored.
            if (droppedItem != null)
            {

                AiMModule011PizzaLevel3 objectInQuestion = droppedItem.GetComponent<AiMModule011PizzaLevel3>();

                if (objectInQuestion.spravne) 
                {
                    // The move back happens before hiding, so the item is not left over the drop
                    // point.
                    objectInQuestion.transform.position = objectInQuestion.GetComponent<Draggable_alt>().startPos;
                    objectInQuestion.gameObject.SetActive(false);
                    // The sprite is set on the dropped item's parent, while sprite and counter
                    // come from this point's parent.
                    objectInQuestion.transform.parent.GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<AiMModule011_Level3_alt>().good_box;
                    transform.parent.GetComponent<AiMModule011_Level3_alt>().increaseGood();
                }
                else
                {
                    // A wrong item is neither moved nor hidden here.
                    objectInQuestion.transform.parent.GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<AiMModule011_Level3_alt>().bad_box;
                    transform.parent.GetComponent<AiMModule011_Level3_alt>().increaseBad();
                }

            }
        }
    }
}
