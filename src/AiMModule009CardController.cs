using UnityEngine;

public class AiMModule009CardController : MonoBehaviour 
{
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnMouseDown()
	{
		// Marks the card as selected on click by replacing its GUIText text.
		transform.GetComponent<GUIText> ().text = "selected";
	}
}
