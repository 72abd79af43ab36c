/*
 * Drives one matching pair: a fixed card with a number's Roman form, a frame beside it, and a
 * draggable card with the decimal value. Init sizes and places all three objects and fills in
 * their texts. Four seconds after OnEnable, the decimal card slides from the frame to its side
 * slot. Update then lets the first touch drag it: released within half a card of the frame it
 * snaps in, otherwise it returns to the side slot. Positions are stored in screen pixels with y
 * measured from the top and converted to world space every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum DoubleCardState {
	Init,
	OnSide,
	Dragging,
	MovingToSide,
	InPlace,
	Finished
}

public class AiMModule001DoubleCard : MonoBehaviour {
	public GameObject m_decimal_card_object;
	public GameObject m_roman_card_object;
	public GameObject m_frame_object;

	private Vector2 m_decimal_sprite_pos;
	private Vector2 m_frame_sprite_pos;
	private Vector2 m_decimal_sprite_side_pos;
	private Vector2 m_roman_sprite_pos;

	private float m_card_size;

	/// <summary>
	/// Moves from Init to MovingToSide to OnSide to Dragging, then back to OnSide or on to InPlace;
	/// an InPlace card stays there because a new drag requires OnSide.
	/// </summary>
	private DoubleCardState m_state;

	private Camera m_camera;
	/// <summary>
	/// Weight of the slide, from 0 at the frame to 1 at the side slot; it grows by 0.8 per second,
	/// so the slide takes 1.25 seconds.
	/// </summary>
	private float m_animation_param;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	    if (m_decimal_card_object != null) {
			if (Input.touchCount > 0) {
				Touch touch = Input.touches[0];

				if (touch.phase == TouchPhase.Began && m_state == DoubleCardState.OnSide) {
					// The hit test is a square of the card's size around its centre, with touch y
					// flipped to match the top-origin positions.
					if (Mathf.Abs(touch.position.x - m_decimal_sprite_pos.x) < 0.5f * m_card_size) {
						if (Mathf.Abs(Screen.height - touch.position.y - m_decimal_sprite_pos.y) < 0.5f * m_card_size) {
							m_state = DoubleCardState.Dragging;
						}
					}
				} else if (touch.phase == TouchPhase.Moved && m_state == DoubleCardState.Dragging) {
					m_decimal_sprite_pos = new Vector2(touch.position.x, Screen.height - touch.position.y);
				} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					if (m_state == DoubleCardState.Dragging) {
					m_decimal_sprite_pos = new Vector2(touch.position.x, Screen.height - touch.position.y);
						// The card snaps only if the release point is within half a card of the
						// frame centre on both axes; e.g. with size 100, offsets of 40 and 30
						// snap, but 60 and 10 do not.
						if (Mathf.Abs(m_decimal_sprite_pos.x - m_frame_sprite_pos.x) < 0.5f * m_card_size && 
						   Mathf.Abs(m_decimal_sprite_pos.y - m_frame_sprite_pos.y) < 0.5f * m_card_size) {
							m_state = DoubleCardState.InPlace;
							m_decimal_sprite_pos = m_frame_sprite_pos;
						} else {
							m_state = DoubleCardState.OnSide;
							m_decimal_sprite_pos = m_decimal_sprite_side_pos;
						}
					}
				}
			}

			if (m_state == DoubleCardState.MovingToSide) {
				m_animation_param = m_animation_param + 0.8f * Time.deltaTime;
				if (m_animation_param >= 1.0f) {
					m_state = DoubleCardState.OnSide;
					m_animation_param = 1.0f;
				}

				m_decimal_sprite_pos = (1.0f - m_animation_param) * m_frame_sprite_pos + m_animation_param * m_decimal_sprite_side_pos;
			}

			// Flips y back to bottom-origin before ScreenToWorldPoint, so the card follows the
			// stored position every frame, during drags and the slide alike.
			Vector3 pos = m_camera.ScreenToWorldPoint(new Vector3(m_decimal_sprite_pos.x, Screen.height - m_decimal_sprite_pos.y, 0.0f));
			m_decimal_card_object.transform.localPosition = pos;
		}
	}

	void OnEnable() {
		StartCoroutine ("DelayMoveToSide");
	}

	void OnDisable() {

	}

	public void Init(int value, Camera camera, float size, Vector2 pos, Vector2 side_pos) {
		m_camera = camera;

		m_roman_sprite_pos = new Vector2(pos.x, pos.y);
		m_frame_sprite_pos = new Vector2(pos.x + size + AiMHelpers.ConvertDpToPx(5), pos.y);
		m_decimal_sprite_side_pos = new Vector2(side_pos.x, side_pos.y);
		m_decimal_sprite_pos = m_frame_sprite_pos;
		m_state = DoubleCardState.Init;
		m_card_size = size;
		
		// The world y of a point size pixels above the screen centre is taken as the card's world
		// height and divided by the sprite's height to give one uniform scale for both cards.
		Vector3 obj_size_in_world_point = m_camera.ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + size, 0.0f));
		float delta = obj_size_in_world_point.y / m_decimal_card_object.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		m_decimal_card_object.transform.localScale = new Vector3(delta, delta, 1.0f);
		m_roman_card_object.transform.localScale = new Vector3(delta, delta, 1.0f);

		Vector3 pos_roman = m_camera.ScreenToWorldPoint(new Vector3(m_roman_sprite_pos.x, Screen.height - m_roman_sprite_pos.y, 0.0f));
		m_roman_card_object.transform.localPosition = pos_roman;

		Vector3 obj_frame_size_in_world_point = m_camera.ScreenToWorldPoint(new Vector3(0, 0.5f * Screen.height + size, 0.0f));
		float delta_frame = obj_frame_size_in_world_point.y / m_frame_object.GetComponent<SpriteRenderer> ().sprite.bounds.size.y;
		m_frame_object.transform.localScale = new Vector3(delta_frame, delta_frame, 1.0f);
		
		Vector3 pos_frame = m_camera.ScreenToWorldPoint(new Vector3(m_frame_sprite_pos.x, Screen.height - m_frame_sprite_pos.y, 0.0f));
		m_frame_object.transform.localPosition = pos_frame;

		string roman_value = AiMModule001Controller.GetSingleton ().ConvertToRomanNumber (value);
		m_decimal_card_object.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = value.ToString();
		m_roman_card_object.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = roman_value;
		m_decimal_card_object.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = m_decimal_card_object.GetComponent<SpriteRenderer>().sortingOrder;
		m_roman_card_object.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = m_roman_card_object.GetComponent<SpriteRenderer>().sortingOrder;

		// Long Roman strings shrink their text: length 4 gives a scale of 0.08, length 8 gives
		// 0.04.
		if (roman_value.Length > 3) {
			float roman_scale = 0.32f / roman_value.Length;
			m_roman_card_object.transform.GetChild(0).localScale = new Vector3(roman_scale, roman_scale, roman_scale);
		}
	}

	public DoubleCardState GetState() {
		return m_state;
	}

	/// <summary>
	/// The slide starts only if the card is still in Init when the four seconds end.
	/// </summary>
	IEnumerator DelayMoveToSide() {
		yield return new WaitForSeconds (4);
		if (m_state == DoubleCardState.Init) {
			m_state = DoubleCardState.MovingToSide;
			m_animation_param = 0.0f;
		}
	}
}
