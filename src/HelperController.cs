using UnityEngine;

/// <summary>
/// Shows selection feedback while the pointer is held on this sprite; it needs both a GUIText and a
/// SpriteRenderer.
/// </summary>
public class HelperController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	void OnMouseDown() {
		GetComponent<GUIText>().text = "selected";
		GetComponent<SpriteRenderer>().color = Color.yellow;
	}
	
	void OnMouseUp() {
		GetComponent<GUIText>().text = string.Empty;
		GetComponent<SpriteRenderer>().color = Color.green;
	}
	

}
