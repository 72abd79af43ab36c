/*
 * Holding a press for more than two seconds without moving it over 20 pixels toggles
 * PinchGesture's graph-pinch flag, which Start turns off.
 */
using UnityEngine;

namespace Module022
{
public class LongTouchGesture : MonoBehaviour 
{
	[SerializeField] private GameObject pinchGesture;

	const int WAIT_TIME = 2; //seconds


	bool m_initialized = false;

	float m_startTime;
	Vector2 m_startPoint = Vector2.zero; 

	void Start()
	{
		pinchGesture.GetComponent<PinchGesture>().isGraphPinchEnabled = false;
	}

	void Update() 
	{
		 
			if (Input.GetMouseButtonDown(0))
			{
				m_initialized = true;
				m_startTime = Time.time;
				m_startPoint = Input.mousePosition;
			}

			if (Input.GetMouseButtonUp(0))
			{
				m_initialized = false;
				return;
			}

			// Moving the pointer more than 20 pixels from the press point cancels the pending
			// hold, so a drag never toggles the flag.
			if (Vector2.Distance(m_startPoint, Input.mousePosition ) > 20)
			{
				m_initialized = false;
				return;
			}
			
			if (m_initialized && Time.time > m_startTime + WAIT_TIME)
			{
				ToogleBetweenPinchGestures();
				m_initialized = false;
			}
	}

	void ToogleBetweenPinchGestures()
	{
			var currentStatus = pinchGesture.GetComponent<PinchGesture>().isGraphPinchEnabled;
			pinchGesture.GetComponent<PinchGesture>().isGraphPinchEnabled = !currentStatus;
	}

}
}
