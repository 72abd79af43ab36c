/*
 * Scores a Draggable dropped on this point: if its AiMModule011PizzaLevel2 has spravne set, the
 * object is destroyed and the AiMModule011_Level2 on this point's parent gets increaseGood,
 * otherwise increaseBad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Module011
{
    public class AiMModule011_DropPoint_2 : MonoBehaviour, IDropHandler
    {

        public void OnDrop(PointerEventData eventData)
        {

            Draggable droppedItem = eventData.pointerDrag.GetComponent<Draggable>();

            // Drops without Draggable are ignored.
            if (droppedItem != null)
            {

                AiMModule011PizzaLevel2 objectInQuestion = droppedItem.GetComponent<AiMModule011PizzaLevel2>();

                if (objectInQuestion.spravne) 
                {
                    Destroy(objectInQuestion.gameObject);
                    transform.parent.GetComponent<AiMModule011_Level2>().increaseGood();

                }
                else
                {
                    // A wrong item stays alive, so each repeat drop counts bad again.
                    transform.parent.GetComponent<AiMModule011_Level2>().increaseBad();
                }

            }
        }
    }
}
