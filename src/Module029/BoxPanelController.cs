/*
 * Animates the colored square inside a box. ChangeColor sets the color for codes 1, 2 and 3,
 * collapses the square to zero and starts it growing. Code -1 keeps the current color and size and
 * starts it shrinking. Update resizes the square each frame toward MaxSize or zero and snaps it to
 * the exact end size once it passes. SetSize must run before ChangeColor, since it caches the
 * RectTransform and sets MaxSize to the box size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module029
{
    public class BoxPanelController : MonoBehaviour
    {
        /// <summary>
        /// 1 means growing, -1 means shrinking and 0 means idle.
        /// </summary>
        private int isColorChanging;
        private Color32 CheckedBoxColor = new Color32(0, 200, 255, 255);
        private Color32 NormalBoxColor = new Color32(255, 255, 255, 255);
        private Color32 CorrectBoxColor = new Color32(0, 255, 0, 255);
        private Color32 WrongBoxColor = new Color32(255, 0, 0, 255);

        private RectTransform ObjectTransform;

        private float currentSize;
        /// <summary>
        /// Stays 40 by 40 until SetSize replaces it.
        /// </summary>
        private Vector2 MaxSize = new Vector2(40f, 40f);
        public void SetColor()
        {
            gameObject.GetComponent<Image>().color = NormalBoxColor;
        }

        public void SetSize(Vector2 size)
        {
            ObjectTransform = gameObject.GetComponent<RectTransform>();
            ObjectTransform.sizeDelta = size;
            MaxSize = size;
        }

        public Vector2 GetSize()
        {
            return ObjectTransform.sizeDelta;
        }

        public void ChangeColor(int status)
        {
            Image img = gameObject.GetComponent<Image>();
            isColorChanging = status;
            if (status == 1)
            {
                img.color = CheckedBoxColor;
                ObjectTransform.sizeDelta = new Vector2(0, 0);
                currentSize = 0;
            }
            if (status == 2)
            {
                img.color = CorrectBoxColor;
                ObjectTransform.sizeDelta = new Vector2(0, 0);
                currentSize = 0;
                isColorChanging = 1;
            }
            if (status == 3)
            {
                img.color = WrongBoxColor;
                ObjectTransform.sizeDelta = new Vector2(0, 0);
                currentSize = 0;
                isColorChanging = 1;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (isColorChanging == 1 && currentSize < MaxSize.x)
            {
                // The rate is 5 times MaxSize.x per second, so a full grow takes 0.2 s. With
                // MaxSize 40 and a 0.016 s frame, the square gains 3.2 per frame.
                currentSize += MaxSize.x / 100f * Time.deltaTime * 500f;
                ObjectTransform.sizeDelta = new Vector2(currentSize, currentSize);
            }
            else if (isColorChanging == -1 && currentSize >= 0)
            {
                currentSize -= MaxSize.x / 100f * Time.deltaTime * 500f;
                ObjectTransform.sizeDelta = new Vector2(currentSize, currentSize);
            }
            else if (isColorChanging != 0)
            {
                // Reached once the size has passed its end point. The last step may overshoot, so
                // the size snaps to MaxSize or to zero and the animation stops.
                if (isColorChanging == 1)
                    ObjectTransform.sizeDelta = new Vector2(MaxSize.x, MaxSize.y);
                else if (isColorChanging == -1)
                {
                    currentSize = 0;
                    ObjectTransform.sizeDelta = new Vector2(0, 0);
                }
                isColorChanging = 0;
            }
        }
    }
}
