using UnityEngine;

/// <summary>
/// Start, OnMouseDown and Update are empty; clicking it does nothing.
/// </summary>
public class TryAgain_button : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnMouseDown() {
	}

	// Update is called once per frame
	void Update () {
	
	}

}
