/*
 * Holds one draggable pizza for level 3. createPizza resets the parent box sprite, shows two
 * angles from a '#'-separated string with a degree sign as the box's first two side labels, and
 * stores the correct-answer flag.
 */
using UnityEngine;

public class AiMModule011PizzaLevel3 : MonoBehaviour
{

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

    }

    public void createPizza(string values, bool spravnost = true)
    {
        transform.parent.GetComponent<SpriteRenderer>().sprite = default_pizza;
        // Empty pieces are dropped, so "50##60" still gives "α: 50°" and "ß: 60°"; fewer than two
        // non-empty pieces throw on args[1].
        string[] args = values.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);

        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_a.text = "α: " + args[0] + "°";
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_b.text = "ß: " + args[1] + "°";

        GetComponent<AiMModule011PizzaLevel3>().spravne = spravnost;
    }

    // Update is called once per frame
    void Update () {
	
	}
    public void spravnost()
    {
        spravne = true;
    }
}
