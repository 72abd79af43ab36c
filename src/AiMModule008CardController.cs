using UnityEngine;

/// <summary>
/// Marks the card as selected on press; it needs a GUIText and never clears the text.
/// </summary>
public class AiMModule008CardController : MonoBehaviour {

	public AiMModule008CardController() {
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown() {
		transform.GetComponent<GUIText>().text = "selected";
	}
}
