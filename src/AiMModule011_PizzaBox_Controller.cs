/*
 * Holds four TextMesh references that are assigned in the Inspector; its own Start and Update do
 * nothing with them.
 */
using UnityEngine;

public class AiMModule011_PizzaBox_Controller : MonoBehaviour {

	public TextMesh side_a;
	public TextMesh side_b;
	public TextMesh side_c;
	public TextMesh side_d;

	// Use this for initialization
	void Start () {
	
	}

	void Update()
	{
	}

}
