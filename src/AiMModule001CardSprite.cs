/*
 * Drives one memory card shown as a sprite. It turns a tap on the card into a flip, and it
 * animates flips by turning the card about its vertical axis and swapping the face-down and
 * face-up sprites halfway. It also slides a card into a bin while shrinking it. Init must run
 * before the first Update, because Update uses the camera and text child that Init stores. Callers
 * drive the card through Flip, SentToBin and SetLock, and read it through GetState and GetValue;
 * all other state advances only inside Update.
 */
using UnityEngine;

public class AiMModule001CardSprite : MonoBehaviour {

  public Sprite m_face_down_sprite;
  public Sprite m_face_up_sprite;
  
  /// <summary>
  /// Card centre in screen pixels, with y measured down from the top edge; Update flips y when it
  /// converts this to world space.
  /// </summary>
  private Vector2 m_pos = new Vector2(0.0f, 0.0f);
  /// <summary>
  /// Card side in pixels, used as a square hit box reaching half this size out from m_pos.
  /// </summary>
  private float m_size = 10;  
  private Vector2 m_bin_pos = new Vector2(0.0f, 0.0f);
  private int m_value = 1;
  private CardState m_card_state;
  private bool m_show_roman;  
  private Camera m_camera;
  /// <summary>
  /// Degrees turned during a flip, or a 0..1 blend factor while moving to the bin; it is reset to 0
  /// when each animation starts and when it ends.
  /// </summary>
  private float m_animation_param = 0f;
  private bool m_locked = false;
  private GameObject m_text_mesh;
  private float m_moving_start_scale;  
  /// <summary>
  /// Set when the first touch begins on the card, so a flip needs both the press and the release on
  /// it, not a release alone.
  /// </summary>
  private bool m_touch_down = false;

 	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    // Only the first touch is tested, against a square box; e.g. size 100 at m_pos (200,300)
    // accepts x from 150 to 250 and, measured from the top, y from 250 to 350.
    if (m_card_state == CardState.FaceDown) {
      if (Input.touchCount > 0) {
        if (Mathf.Abs(Input.touches[0].position.x - m_pos.x) < 0.5f * m_size) {
          if (Mathf.Abs((Screen.height - Input.touches[0].position.y) - m_pos.y) < 0.5f * m_size) {
            if (!m_locked) {
              if (Input.touches[0].phase == TouchPhase.Began) {
                m_touch_down = true;
              }
              if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
                if (m_touch_down) {
                  Flip();
                }
              }
            }  
          }
        }
      } 
    }    
    
    // Runs after the hit test, so an Ended touch can still flip the card in this frame before the
    // press flag is cleared; a release anywhere on screen clears it.
    if (Input.touchCount > 0) {
      if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled) {
        m_touch_down = false;
      }
    }
    
    // Handle animation    
    if (m_card_state == CardState.FlippingUp) {
      // Animate flipping of card up
      m_animation_param += 450*Time.deltaTime;
      // At 450 degrees per second a flip lasts 0.4 s. Past 90 degrees the card is edge-on, so the
      // angle counts back down (120 gives 60) while the face-up sprite and its number show.
      if (m_animation_param > 90) {
        transform.eulerAngles = new Vector3(0, 180 - m_animation_param, 0);
        m_text_mesh.gameObject.SetActive(true);        
        GetComponent<SpriteRenderer>().sprite = m_face_up_sprite;      
      } else {
        transform.eulerAngles = new Vector3(0, m_animation_param, 0);
        m_text_mesh.gameObject.SetActive(false);        
        GetComponent<SpriteRenderer>().sprite = m_face_down_sprite;
      }
      // Snaps to an unrotated, settled face-up card, since the last frame may overshoot 180.
      if (m_animation_param >= 180) {
        m_card_state = CardState.FaceUp;   
        transform.eulerAngles = new Vector3(0, 0, 0);
        m_animation_param = 0;
      }
    }

    // Mirrors flipping up at 550 degrees per second (about 0.33 s), and shows the face only until
    // the card is edge-on.
    if (m_card_state == CardState.FlippingDown) {
      // Animate flipping of card down
      m_animation_param += 550*Time.deltaTime;
      if (m_animation_param > 90) {
        transform.eulerAngles = new Vector3(0, 180 - m_animation_param, 0);
        m_text_mesh.gameObject.SetActive(false);
        GetComponent<SpriteRenderer>().sprite = m_face_down_sprite;
      } else {
        transform.eulerAngles = new Vector3(0, m_animation_param, 0);
        m_text_mesh.gameObject.SetActive(true);
        GetComponent<SpriteRenderer>().sprite = m_face_up_sprite;        
      }
      if (m_animation_param >= 180) {
        m_card_state = CardState.FaceDown;
        transform.eulerAngles = new Vector3(0, 0, 0);
        m_animation_param = 0;
      }
    }
        
    if (m_card_state == CardState.MovingBin) {      
      // Animate sliding of card into bin
      m_animation_param += 0.9f*Time.deltaTime;
      // Linear blend from the card's spot to the bin at 0.9 per second, taking about 1.1 s, while
      // the scale shrinks toward zero alongside it.
      Vector2 pos = (1-m_animation_param)*m_pos + m_animation_param*m_bin_pos;
      transform.localPosition = m_camera.ScreenToWorldPoint(new Vector3(pos.x, Screen.height - pos.y, 0));
      float scale = m_moving_start_scale*(1-m_animation_param);
      transform.localScale = new Vector3(scale, scale, scale);

      // A raised sorting order draws the moving card and its text over cards still at rest.
      m_text_mesh.GetComponent<MeshRenderer>().sortingOrder = 1;
      gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
      
      // Once the blend reaches 1 the card is hidden, which also stops its Update from running.
      if (m_animation_param >= 1) {
        m_pos = m_bin_pos;
        gameObject.SetActive(false);
        m_card_state = CardState.InBin;
      }
    } else {
      // Update world position
      Vector3 world_pos = m_camera.ScreenToWorldPoint(new Vector3(m_pos.x, Screen.height - m_pos.y, 0));
      transform.localPosition = world_pos;
    }
	}
	
	/// <summary>
	/// Places the card and resets it to face down with its number hidden.
	/// </summary>
	public void Init(Vector2 pos, float size, Vector2 bin_pos, int value, bool show_roman, Camera camera) {
	  m_pos = pos;
	  m_size = size;
	  m_bin_pos = bin_pos;
	  m_value = value;
	  m_show_roman = show_roman;
	  m_camera = camera;
	  m_touch_down = false;	  
    m_card_state = CardState.FaceDown;
    // Expects the number's TextMesh to be the first child.
    m_text_mesh = transform.GetChild(0).gameObject;
    m_text_mesh.SetActive(false);
    string text = value.ToString();
    if (m_show_roman) {
      text = AiMModule001Controller.GetSingleton().ConvertToRomanNumber(value);
      // Long numerals are shrunk to fit: "VIII" has 4 letters, giving a scale of 0.32/4 = 0.08.
      if (text.Length > 3) {
        float scale = 0.32f/text.Length;
        m_text_mesh.transform.localScale = new Vector3(scale, scale, scale);
      }
    }
    m_text_mesh.gameObject.GetComponent<TextMesh>().text = text;
    // The world y of a point size pixels above screen centre is divided by the sprite's world
    // height to give a uniform scale.
    Vector3 box_world_size = m_camera.ScreenToWorldPoint(new Vector3(0, 0.5f*Screen.height + size, 0));
    float local_scale = box_world_size.y/GetComponent<SpriteRenderer>().sprite.bounds.size.y;
    transform.localScale = new Vector3(local_scale, local_scale, 1);
	}
	
	/// <summary>
	/// Starts the opposite flip from a settled face. In any other state only the parameter is
	/// reset, which restarts a flip in progress or a bin move.
	/// </summary>
	public void Flip() {
    m_animation_param = 0;
    if (m_card_state == CardState.FaceDown) {
      m_card_state = CardState.FlippingUp;
    } else if (m_card_state == CardState.FaceUp) {
      m_card_state = CardState.FlippingDown;
    }	  
	}
	
	public void SentToBin() {
	  m_animation_param = 0;
	  // The starting scale is captured so the shrink in Update is relative to the card's current
	  // size.
	  m_moving_start_scale = transform.localScale.x;
	  m_card_state = CardState.MovingBin;
	}
	
  /// <summary>
  /// A locked card ignores taps but can still be flipped through Flip.
  /// </summary>
  public void SetLock(bool locked) {
    m_locked = locked;
  }
	
	public CardState GetState() {
	  return m_card_state;
	}
	
	public int GetValue() {
	  return m_value;
	}
}
