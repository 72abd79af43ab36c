/*
 * Switches a speech bubble between a left pair and a right pair, each made of a bubble object and
 * a text object. currBubble and currText record which pair is showing. setOrientation picks the
 * side from currValue on the parent's AiMModule014CharacterController. Values of −3 or less pick
 * the right pair, values above 3 pick the left pair, and values in between keep the current side.
 */
using UnityEngine;
using System.Collections;
using Module013;

namespace Module014
{
    public class AiMModule014BubbleController : MonoBehaviour {


        public GameObject BubbleLeft;
        public GameObject BubbleRight;
        public GameObject TextLeft;
        public GameObject TextRight;

        public GameObject currBubble;
        public GameObject currText;
        // Use this for initialization
        void Start () {

            // Start only points the current pair at the left side. It does not change which
            // objects are active.
            currBubble = BubbleLeft;
            currText = TextLeft;
        	}
    
        private Vector2 GetDimensionInPX(GameObject obj)
        {
            Vector2 size;
            // Divides each local scale axis by the sprite's bounds on that axis. For example, a
            // scale of 2 with bounds of 4 gives 0.5. The object needs a SpriteRenderer with a
            // sprite.
            size.x = obj.transform.localScale.x / obj.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
            size.y = obj.transform.localScale.y / obj.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

            return size;
        }

        public void hideAll()
        {
            // Hides both pairs but leaves currBubble and currText pointing at the last shown pair.
            BubbleRight.SetActive(false);
            TextRight.SetActive(false);
            BubbleLeft.SetActive(false);
            TextLeft.SetActive(false);
        }

        public void showLeft()
        {
            BubbleRight.SetActive(false);
            TextRight.SetActive(false);
            BubbleLeft.SetActive(true);
            TextLeft.SetActive(true);
            currText = TextLeft;
            currBubble = BubbleLeft;
        }

        public void showRight()
        {
            BubbleRight.SetActive(true);
            TextRight.SetActive(true);
            BubbleLeft.SetActive(false);
            TextLeft.SetActive(false);
            currText = TextRight;
            currBubble = BubbleRight;
        }

        public IEnumerator setOrientation()
        {
            // The side changes before the first yield, so it applies as soon as the coroutine
            // starts. For example, −3 shows the right pair, 4 shows the left pair, and 3 changes
            // nothing.
            if(transform.parent.GetComponent<AiMModule014CharacterController>().currValue <= -3)
                showRight();
            if (transform.parent.GetComponent<AiMModule014CharacterController>().currValue > 3)
                showLeft();
            yield return null;
        }
            // Update is called once per frame
            void Update () {
	    }
    }
}
