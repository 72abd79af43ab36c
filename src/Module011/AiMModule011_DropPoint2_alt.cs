/*
 * Accepts level 2 pizzas dropped onto this point, marks the pizza's box with the parent level's
 * good or bad sprite and then counts the result on that level. A correct pizza is moved back to
 * its drag start position and deactivated rather than destroyed, so the object still exists; a
 * wrong one stays active where it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Module011
{
    public class AiMModule011_DropPoint2_alt : MonoBehaviour, IDropHandler
    {
        public void OnDrop(PointerEventData eventData)
        {
            Draggable_alt draggableData = eventData.pointerDrag.GetComponent<Draggable_alt>();
            if (draggableData != null)
            {
                AiMModule011PizzaLevel2 draggableScript = draggableData.GetComponent<AiMModule011PizzaLevel2>();
                if (draggableScript.spravne)
                {
                    // Position is restored before deactivation so the pizza is back at startPos if
                    // it is activated again.
                    draggableScript.transform.position = draggableScript.GetComponent<Draggable_alt>().startPos;
                    draggableScript.gameObject.SetActive(false);
                    draggableScript.transform.parent.GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<AiMModule011_Level2_alt>().good_box;
                    transform.parent.GetComponent<AiMModule011_Level2_alt>().increaseGood();
                }
                else
                {
                    draggableScript.transform.parent.GetComponent<SpriteRenderer>().sprite = transform.parent.GetComponent<AiMModule011_Level2_alt>().bad_box;
                    transform.parent.GetComponent<AiMModule011_Level2_alt>().increaseBad();
                }
            }
        }
    }
}
