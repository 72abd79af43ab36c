/*
 * Turns two-finger touch input into changes on the wave view. Update clears all gesture state
 * whenever the touch count is not two, so each gesture starts fresh. With two touches, the public
 * flag chooses between stepping the player's wave parameters and changing the view's scale. For
 * stepping, the first frame records both start points and the axis is fixed once a finger has
 * moved far enough. After that, each change in finger spread larger than one step's distance moves
 * the parameter by one step and resets the baseline.
 */
using UnityEngine;

namespace Module022
{
    public class PinchGesture : MonoBehaviour
    {
        /// <summary>
        /// World-space distance either finger must travel from its start point before the gesture's
        /// axis is chosen.
        /// </summary>
        const float INITIAL_DISTANCE = 0.2f;

        [SerializeField]
        GameObject sinusViewObject;
        /// <summary>
        /// PlayScreen toggles this flag; true sends gestures to SinusChangeAction and false to
        /// GraphZoomAction.
        /// </summary>
        public bool isGraphPinchEnabled = true;

        private Camera m_camera;
        private SinusViewController m_sinusViewController;

        /// <summary>
        /// Scaled finger spread at the last step change; zero means no axis has been chosen yet.
        /// </summary>
        private float m_lastReactionDistance;

        /// <summary>
        /// Finger spread in the previous zoom frame; zero means no frame has been recorded yet.
        /// </summary>
        private float m_previousDistance;

        private Movement m_movement = Movement.NONE;

        private bool m_isInitialized;

        private Vector2 m_firstInitialTouch;

        private Vector2 m_secondInitialTouch;

        private void Start()
        {
            m_sinusViewController = sinusViewObject.GetComponent<SinusViewController>();
            // GetComponentInParent searches this object and its parents, so the gesture object has
            // to sit on or under a Camera.
            m_camera = GetComponentInParent<Camera>();
        }

        void Update()
        {
            if (Input.touchCount != 2)
            {
                m_isInitialized = false;
                m_lastReactionDistance = 0;
                m_previousDistance = 0;
                m_movement = Movement.NONE;
                return;
            }

            if (isGraphPinchEnabled)
            {
                SinusChangeAction();
            }
            else
            {
                GraphZoomAction();
            }
        }

        private void GraphZoomAction()
        {
            var x = m_camera.ScreenToWorldPoint(Input.GetTouch(0).position);
            var y = m_camera.ScreenToWorldPoint(Input.GetTouch(1).position);

            var distance = Vector2.Distance(x, y);

            // The first zoom frame only records the spread, so the scale does not jump on the
            // first frame.
            if (m_previousDistance == 0)
            {
                m_previousDistance = distance;
                return;
            }

            var differenceDistance = distance - m_previousDistance;
            // The scale changes by a tenth of the spread change in world units: fingers going from
            // 2.0 to 2.5 apart call AdjustScale(0.05), and pinching in gives a negative argument.
            m_sinusViewController.AdjustScale(differenceDistance / 10);

            m_previousDistance = distance;
        }

        private void SinusChangeAction()
        {
            // The first two-touch frame only stores the start points; no parameter changes until
            // the next frame.
            if (!m_isInitialized)
            {
                m_isInitialized = true;
                m_firstInitialTouch = m_camera.ScreenToWorldPoint(Input.GetTouch(0).position);
                m_secondInitialTouch = m_camera.ScreenToWorldPoint(Input.GetTouch(1).position);
                return;
            }

            var firstTouch = m_camera.ScreenToWorldPoint(Input.GetTouch(0).position);
            var secondTouch = m_camera.ScreenToWorldPoint(Input.GetTouch(1).position);

            var distanceFirst = Vector2.Distance(firstTouch, m_firstInitialTouch);
            var distanceSecond = Vector2.Distance(secondTouch, m_secondInitialTouch);

            // Direction is decided once per gesture; it also sets m_lastReactionDistance to the
            // starting spread, so the check is skipped and the direction stays fixed.
            if (Mathf.Max(distanceFirst, distanceSecond) >= INITIAL_DISTANCE && m_lastReactionDistance == 0)
            {
                var firstTouchMovementX = Mathf.Abs(firstTouch.x - m_firstInitialTouch.x);
                var secondTouchMovementX = Mathf.Abs(secondTouch.x - m_secondInitialTouch.x);

                var maxMovementX = Mathf.Max(firstTouchMovementX, secondTouchMovementX);

                var firstTouchMovementY = Mathf.Abs(firstTouch.y - m_firstInitialTouch.y);
                var secondTouchMovementY = Mathf.Abs(secondTouch.y - m_secondInitialTouch.y);

                var maxMovementY = Mathf.Max(firstTouchMovementY, secondTouchMovementY);

                // Ties go to vertical. The vertical spread is weighted 3.33 times the horizontal
                // one, so for equal step distances a changes after less finger movement than b.
                if (maxMovementX > maxMovementY)
                {
                    m_movement = Movement.HORIZONTAL;
                    m_lastReactionDistance = Vector2.Distance(firstTouch, secondTouch) * m_sinusViewController.currentScale;
                }
                else
                {
                    m_movement = Movement.VERTICAL;
                    m_lastReactionDistance = Vector2.Distance(firstTouch, secondTouch) * (m_sinusViewController.currentScale * 3.33f);
                }
            }

            var distance = Vector2.Distance(firstTouch, secondTouch);
            if (m_movement == Movement.HORIZONTAL)
            {
                // Widening past the baseline by b's next-value distance steps b down, and
                // narrowing by its previous-value distance steps b up. The baseline moves to the
                // new spread after each step, so one long pinch can give several steps. At scale
                // 1, with a baseline of 3.0 and a next-value distance of 0.5, the spread must go
                // above 3.5 for the first step.
                float valueForResponding = distance * m_sinusViewController.currentScale;

                if (valueForResponding > m_lastReactionDistance + m_sinusViewController.playSinusWaveController.sinusEquation.b.NextValueDistance())
                {
                    m_sinusViewController.playSinusWaveController.sinusEquation.b.StepDown();
                    m_lastReactionDistance = valueForResponding;
                }
                else if (valueForResponding < m_lastReactionDistance - m_sinusViewController.playSinusWaveController.sinusEquation.b.PreviousValueDistance())
                {
                    m_sinusViewController.playSinusWaveController.sinusEquation.b.StepUp();
                    m_lastReactionDistance = valueForResponding;
                }
            }
            else if (m_movement == Movement.VERTICAL)
            {
                // This branch runs the opposite way to the horizontal one: widening steps a up and
                // narrowing steps it down.
                float valueForResponding = distance * (m_sinusViewController.currentScale * 3.33f);

                if (valueForResponding > m_lastReactionDistance + m_sinusViewController.playSinusWaveController.sinusEquation.a.NextValueDistance())
                {
                    m_sinusViewController.playSinusWaveController.sinusEquation.a.StepUp();
                    m_lastReactionDistance = valueForResponding;
                }
                else if (valueForResponding < m_lastReactionDistance - m_sinusViewController.playSinusWaveController.sinusEquation.a.PreviousValueDistance())
                {
                    m_sinusViewController.playSinusWaveController.sinusEquation.a.StepDown();
                    m_lastReactionDistance = valueForResponding;
                }
            }
        }

        /// <summary>
        /// With NONE, SinusChangeAction changes nothing until an axis is chosen.
        /// </summary>
        private enum Movement : int 
        {
            NONE = 0,
            HORIZONTAL = 1,
            VERTICAL = 2
        }
    }

}
