/*
 * Holds one draggable pizza for level 1. createPizza resets the parent box to the default sprite,
 * writes three '#'-separated side lengths onto the box's side labels and records in spravne
 * whether this pizza is the correct answer, which a drop point reads.
 */
using UnityEngine;

public class AiMModule011PizzaLevel1 : MonoBehaviour {

    public TextMesh first_label;
    public TextMesh second_label;
    public TextMesh third_label;

    public int first_side;
    public int second_side;
    public int third_side;

    public Vector2 position;
    public Quaternion rotation;

    public bool spravne;

    public GameObject PizzaMan;

    public Sprite default_pizza;

	// Use this for initialization
	void Start () {
        // Random.Range with ints excludes the upper bound, so each side is 3 to 7.
        first_side = Random.Range(3, 8);
        second_side = Random.Range(3, 8);
        third_side = Random.Range(3, 8);
    }

    public void createPizza(string values, bool spravnost = true)
    {
        transform.parent.GetComponent<SpriteRenderer>().sprite = default_pizza;
        // values needs at least three pieces, e.g. "3#4#5" gives "a: 3", "b: 4", "c: 5"; fewer
        // pieces throw an index error on args.
        string[] args = values.Split('#');

        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_a.text = "a: " + args[0];
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_b.text = "b: " + args[1];
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_c.text = "c: " + args[2];
                
        GetComponent<AiMModule011PizzaLevel1>().spravne = spravnost;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void spravnost()
    {
        spravne = true;
    }

}
