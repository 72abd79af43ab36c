/*
 * Classifies the end of each touch as a click or as a swipe along the dominant axis, using the
 * start position and time recorded when the touch began. Update must be called once per frame
 * before the Is* getters, which report only what happened in that frame.
 */
using UnityEngine;

public class AiMSwipeDetector {

  private bool m_is_swipe;
  private Vector2 m_finger_start_pos = Vector2.zero;
  private float m_finger_start_time;
  private bool m_is_swipe_left;
  private bool m_is_swipe_right;
  private bool m_is_swipe_up;
  private bool m_is_swipe_down;
  private bool m_is_click;

 	// Call every frame to set states in the class
	public void Update () {
    // The flags are cleared on every call, so a result lasts for a single frame.
    m_is_swipe_left = false;
    m_is_swipe_right = false;
    m_is_swipe_up = false;
    m_is_swipe_down = false;
    m_is_click = false;
    if (Input.touchCount > 0)  {
      foreach (var t in Input.touches) {
        switch (t.phase) {
          case TouchPhase.Began:
            m_is_swipe = true;
            m_finger_start_time = Time.time;
            // There is one shared start record, so with several fingers down the latest touch to
            // begin overwrites it.
            m_finger_start_pos = t.position;
            break;
                
          case TouchPhase.Canceled:
            m_is_swipe = false;
            break;
                
          case TouchPhase.Ended:
            float duration = Time.time - m_finger_start_time;            
            float move_distance = (t.position - m_finger_start_pos).magnitude;
            // Travel under 15 pixels counts as a click, however long the finger was down.
            if (move_distance < 15) {
              m_is_click = true;
            }            
            // A swipe needs a touch that was not cancelled, lasted under half a second and moved
            // over 25 pixels; travel between 15 and 25 pixels is neither a click nor a swipe.
            if (m_is_swipe && duration < 0.5f && move_distance > 25) {
              Vector2 distance = t.position - m_finger_start_pos;
              // The larger of the x and y components picks horizontal or vertical; e.g. a move of
              // (-40, 10) counts as horizontal.
              if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
                if (distance.x < 0) {
                  m_is_swipe_right = true;
                } else {
                  m_is_swipe_left = true;
                }
              } else {
                if (distance.y < 0) {
                  m_is_swipe_up = true;
                } else {
                  m_is_swipe_down = true;
                }
              }
            }
          break;
        }
      }
    }
  }

  public bool IsSwipeLeft() {    
    return m_is_swipe_left;
  }

  public bool IsSwipeRight() {
    return m_is_swipe_right;
  }
  
  public bool IsSwipeUp() {
    return m_is_swipe_up;
  }
  
  public bool IsSwipeDown() {
    return m_is_swipe_down;
  }
  
  public bool IsClick() {
    return m_is_click;
  }
}
