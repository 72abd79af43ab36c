/*
 * A clickable box that toggles between Normal and Checked and can be marked Correct or Wrong.
 * Every change is passed to its BoxPanel as a code: 1 for checked, -1 for back to normal, 2 for
 * correct and 3 for wrong. That code drives the panel's color and its grow or shrink animation.
 * SetSize caches the RectTransform, so it must run before SetPosition or GetSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module029
{
    public class BoxController : MonoBehaviour
    {
        public GameObject BoxPanel;
        public enum Statuses { Checked, Normal, Correct, Wrong }
        private Statuses status = Statuses.Normal;
        private RectTransform ObjectTransform;
        public void SetPosition(float x, float y)
        {
            ObjectTransform.anchoredPosition = new Vector2(x, y);
        }

        public void SetSize(Vector2 size)
        {
            ObjectTransform = gameObject.GetComponent<RectTransform>();
            ObjectTransform.sizeDelta = size;
            BoxPanel.GetComponent<BoxPanelController>().SetSize(size);
            BoxPanel.GetComponent<BoxPanelController>().SetColor();
        }

        public Vector2 GetSize()
        {
            return ObjectTransform.sizeDelta;
        }

        public void ClickOnBox()
        {
            PrepareToAnimation();
        }
        private void PrepareToAnimation()
        {

            // Any state other than Normal, including Correct or Wrong, returns to Normal on the
            // next click.
            if (status == Statuses.Normal)
            {
                status = Statuses.Checked;
                BoxPanel.GetComponent<BoxPanelController>().ChangeColor(1);
            }
            else
            {
                status = Statuses.Normal;
                BoxPanel.GetComponent<BoxPanelController>().ChangeColor(-1);
            }
        }
        public void ChangeColor(int c)
        {
            // Any value other than 1 counts as wrong.
            if (c == 1)
            {
                status = Statuses.Correct;
                BoxPanel.GetComponent<BoxPanelController>().ChangeColor(2);
            }
            else
            {
                status = Statuses.Wrong;
                BoxPanel.GetComponent<BoxPanelController>().ChangeColor(3);
            }
        }
        // Update is called once per frame
        void Update()
        {

        }
        public bool GetStatus()
        {
            // True for Checked, Correct and Wrong alike.
            if (status != Statuses.Normal)
                return true;
            return false;
        }
    }
}
