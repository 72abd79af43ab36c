/*
 * Shows a looping vertical picker over m_min_value to m_max_value using four cards that Update
 * repositions and relabels each frame. A press stops motion. While held, Update follows the first
 * touch. A quick flick on release sets a decaying speed. Once slow, the wheel eases onto the
 * nearest whole position, and m_value is rounded from that position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AiMIntegerSpinner : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public int m_value = 1;
	public int m_min_value = 1;
	public int m_max_value = 10;

	public GameObject[] m_cards;

	private float m_current_position;
	private float m_speed;

	private bool m_pointer_down = false;
	private Vector2 m_pointer_down_pos = new Vector2(0, 0);
	private float m_pointer_down_spinner_pos = 0;
	private float m_pointer_down_time = 0;

	// Use this for initialization
	void Start ()
	{
		m_current_position = m_value - m_min_value;

		RectTransform rt = transform as RectTransform;
		// Needs at least four cards; each gets full width and a third of the spinner's height.
		for(int i=0; i<4; ++i)
		{
			RectTransform crt = m_cards[i].transform as RectTransform;
			crt.sizeDelta = new Vector2(rt.sizeDelta.x, 0.3333f * rt.sizeDelta.y);

			m_cards[i].transform.GetChild(0).GetComponent<Text>().fontSize = (int)(0.25f * rt.sizeDelta.y);
		}
	}

	// pointer events
	public void OnPointerDown(PointerEventData data)
	{
		m_pointer_down = true;
		m_pointer_down_pos = data.position;
		m_pointer_down_time = Time.time;
		m_pointer_down_spinner_pos = m_current_position;

		m_speed = 0.0f;
	}

	public void OnPointerUp(PointerEventData data)
	{
		float dt = Time.time - m_pointer_down_time;

		Vector2 diff = data.position - m_pointer_down_pos;

		// A flick needs under 0.3 s and mostly vertical travel over 25 px; diff.y = 200 gives
		// speed 12.
		if(m_pointer_down && dt < 0.3f && Mathf.Abs(diff.y) > Mathf.Abs(diff.x) && diff.magnitude > 25.0f)
		{
			m_speed = 0.06f * diff.y;
		}

		m_pointer_down = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_pointer_down && Input.touchCount > 0)
		{
			float dy = Input.touches[0].position.y - m_pointer_down_pos.y;

			// Dragging one card height moves the position by 0.14.
			m_current_position = m_pointer_down_spinner_pos + 0.14f * dy / (m_cards[0].transform as RectTransform).sizeDelta.y;
			m_speed = 0.0f;
		}

		if(m_speed != 0)
		{
			m_speed -= Mathf.Sign(m_speed) * Time.deltaTime * 15;
		}

		if(Mathf.Abs(m_speed) < 0.1f)
			m_speed = 0;

		// Once speed is below 0.5 after release, it moves at 0.6 per second toward the nearest
		// integer and snaps exactly once within 0.01.
		if(!m_pointer_down && Mathf.Abs(m_speed) < 0.5f)
		{
			if(Mathf.Abs(Mathf.Round(m_current_position) - m_current_position) > 0.01f)
			{
				m_speed = Mathf.Sign(Mathf.Round(m_current_position) - m_current_position) * 0.6f;
			}
			else
			{
				m_current_position = Mathf.Round(m_current_position);
				m_speed = 0;
			}
		}

		m_current_position += m_speed * Time.deltaTime;

		int nums = m_max_value - m_min_value + 1; // total number of different integers

		// Wraps into [0, nums): with range 1..10, -0.5 becomes 9.5.
		while(m_current_position < 0)
			m_current_position += nums;

		while(m_current_position >= nums)
			m_current_position -= nums;

		int start_number = Mathf.FloorToInt(m_current_position);

		float dim_y = 0.3333f * (transform as RectTransform).sizeDelta.y;

		for(int i=0; i<4; ++i)
		{
			// At position 2.25, cards 0 to 3 show indices 1 to 4, offset upward by 0.25 card.
			m_cards[i].transform.localPosition = new Vector3(m_cards[i].transform.localPosition.x, dim_y * (1.5f - i + m_current_position - start_number));

			int num = start_number - 1 + i;

			while(num >= nums)
				num -= nums;

			while(num < 0)
				num += nums;

			m_cards[i].transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + (m_min_value + num);
		}

		// Darkens card 1 when the position rounds down, else card 2, so the rounded value is the
		// black one.
		if (Mathf.Round(m_current_position) <= m_current_position)
		{
			m_cards[1].transform.GetChild(0).GetComponent<Text>().color = new Color(0,0,0);
			m_cards[2].transform.GetChild(0).GetComponent<Text>().color = new Color(0.235f,0.235f,0.235f);
		}
		else 
		{
			m_cards[1].transform.GetChild(0).GetComponent<Text>().color = new Color(0.235f,0.235f,0.235f);
			m_cards[2].transform.GetChild(0).GetComponent<Text>().color = new Color(0,0,0);
		}

		m_value =  m_min_value + Mathf.RoundToInt(m_current_position);
	}

	public void SetValue(int value)
	{
		// Runs Update at once so the cards show the new value immediately.
		m_value = value;
		m_current_position = m_value - m_min_value;

		Update();
	}
}
