/*
 * Plays a brief grow animation on this object. animate activates it, enlarges x and y by 0.01 in
 * 50 steps spread over durationTime, then hides it and resets the scale to 0.5, 0.5, 1. hide
 * applies the same reset at once.
 */
using UnityEngine;
using System.Collections;

namespace Module014
{
    public class AiMModule014AnswerGraphic : MonoBehaviour
    {
        public float durationTime = 1f;
        // Use this for initialization
        void Start()
        {
        }

        public void hide()
        {
            gameObject.SetActive(false);
            transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }
        /// <summary>
        /// The object is inactive between runs, and a coroutine cannot be started on an inactive
        /// object. So this has to be started from a component on an active object.
        /// </summary>
        public IEnumerator animate()
        {
            gameObject.SetActive(true);
            // Each of the 50 steps waits durationTime / 50, which is 0.02 s for the default 1 s.
            // If started from the reset scale, x and y grow from 0.5 to 1.0. Each wait lasts at
            // least one frame, so at low frame rates the run takes longer.
            float semiTime = durationTime / 50.0f;
            for (int i = 0; i < 50; i++)
            {
                transform.localScale += new Vector3(0.01f, 0.01f, 0f);
                yield return new WaitForSeconds(semiTime);
            }
            gameObject.SetActive(false);
            transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }


        // Update is called once per frame
        void Update()
        {
        }
    }
}
