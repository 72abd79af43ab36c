/*
 * Turns a single-pointer drag over the graph into stepwise changes of the play sine equation. A
 * mostly horizontal drag steps its c value and a mostly vertical one steps d. A step happens only
 * once the drag covers that value's step distance times the view's current scale. The drag origin
 * moves to the pointer only after a step, so slow movement accumulates. A second touch cancels the
 * drag, so a multi-touch never moves the wave.
 */
using UnityEngine;
namespace Module022
{
public class MoveGesture : MonoBehaviour {

	[SerializeField] private GameObject sinusView;

	private SinusViewController m_sinusViewController;

	Vector2 startTouch;
	bool isDragged = false;

	void Start()
	{
		m_sinusViewController = sinusView.GetComponent<SinusViewController>();
	}

	void Update() {
		if (Input.touchCount > 1) {
			isDragged = false;
			return;
		}

		if (Input.GetMouseButtonDown(0) && m_sinusViewController.IsTouchInBounds()) {
			isDragged = true;
			// Positions are taken in world space through the parent camera, matching the
			// world-unit step distances scaled by currentScale.
			startTouch = GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		}

		if (Input.GetMouseButtonUp(0)) {
			isDragged = false;
		}

		if (isDragged) {
			var mousePosition = GetComponentInParent<Camera>().ScreenToWorldPoint(Input.mousePosition);
			var distance = Vector2.Distance(startTouch, mousePosition);
			
			var directionHasMoved = false;
			if (Mathf.Abs(mousePosition.x - startTouch.x) > Mathf.Abs(mousePosition.y - startTouch.y))
			{
				directionHasMoved = TryPerformHorizontalMovement(distance, mousePosition);


			} else {
				directionHasMoved = TryPerformVerticalMovement(distance, mousePosition);
			}
			
			if (directionHasMoved) {
				startTouch = mousePosition;
			}
			
		}

		
	}

	/// <summary>
	/// Dragging left steps c up and dragging right steps it down, using up one step distance per
	/// step. For example, a 0.5 drag left with a step distance of 0.2 gives two steps and leaves
	/// 0.1, which ends the loop.
	/// </summary>
	bool TryPerformHorizontalMovement(float distance, Vector2 mousePosition) {
		var hasMoved = false;
		while (distance > 0) {
			var valueToNextStep = m_sinusViewController.playSinusWaveController.sinusEquation.c.NextValueDistance() * m_sinusViewController.currentScale;
			if (distance > valueToNextStep && startTouch.x > mousePosition.x)
			{
				distance -= valueToNextStep;
				m_sinusViewController.playSinusWaveController.sinusEquation.c.StepUp();
				hasMoved = true;
			}
			else
			{
				var valueToPreviousStep = m_sinusViewController.playSinusWaveController.sinusEquation.c.PreviousValueDistance() * m_sinusViewController.currentScale;
				if (distance > valueToPreviousStep && startTouch.x < mousePosition.x)
				{
					distance -= valueToPreviousStep;
					m_sinusViewController.playSinusWaveController.sinusEquation.c.StepDown();
					hasMoved = true;
				}
				else
				{
					break;
				}
			}
		}

		return hasMoved;
	}

	/// <summary>
	/// Runs the same loop for d, except that upward drags step up and downward drags step down.
	/// </summary>
	bool TryPerformVerticalMovement(float distance, Vector2 mousePosition) {
		var hasMoved = false;
		while (distance > 0) {
			var valueToNextStep = m_sinusViewController.playSinusWaveController.sinusEquation.d.NextValueDistance() * m_sinusViewController.currentScale;
			if (distance > valueToNextStep && startTouch.y < mousePosition.y) {
				distance -= valueToNextStep;
				m_sinusViewController.playSinusWaveController.sinusEquation.d.StepUp();
				hasMoved = true;
			} else {
				var valueToPreviousStep = m_sinusViewController.playSinusWaveController.sinusEquation.d.PreviousValueDistance() * m_sinusViewController.currentScale;
				if (distance > valueToPreviousStep && startTouch.y > mousePosition.y) {
					distance -= valueToPreviousStep;
					m_sinusViewController.playSinusWaveController.sinusEquation.d.StepDown();
					hasMoved = true;
				} else {
					break;
				}
			}
		}

		return hasMoved;
	}






}

}// namespace end
