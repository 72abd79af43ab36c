/*
 * Holds one draggable pizza for level 2, where each pizza shows a chosen subset of three sides and
 * three angles. createPizza clears the parent box's four side labels, stores the correct-answer
 * flag and hands the '#'-separated values to setPizza. setPizza reads six slots in the fixed order
 * a, b, c, α, β, γ and treats "&" as an absent slot. It prints up to four present slots in colour
 * on the box and picks this object's sprite from which angles are present.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiMModule011PizzaLevel2 : MonoBehaviour {

    public TextMesh first_label;
    public TextMesh second_label;
    public TextMesh third_label;
    public TextMesh fourth_label;
    public TextMesh fifth_label;
    public TextMesh sixth_label;

    public Vector2 position;
    public Quaternion rotation;

    public bool spravne;

    public GameObject PizzaMan;

    public Sprite default_pizza;

    public Sprite alpha;
    public Sprite beta;
    public Sprite gamma;
    public Sprite alpha_beta;
    public Sprite alpha_gamma;
    public Sprite beta_gamma;

    // Use this for initialization
    void Start () {

    }

    public void setPizza(string[] input)
    {
        // label and rightString are indexed by slot position, so slot k is always printed with
        // label[k] and the colour parsed from rightString[k].
        string[] label = { "a", "b", "c", "α", "β", "γ" };
        string[] rightString = { "#00C401FF", "#000000FF", "#000CFFFF", "#B30000FF", "#E6FF00FF", "#00D4FFFF" };

        List<int> InScore = new List<int>();

        int i = 0;
        // InScore collects the positions of present slots in input order; an empty piece from a
        // doubled or trailing '#' is not "&" and so counts as present.
        for (int y = 0; y < input.Length; y++)
        {
            if (input[y] != "&")
            {
                InScore.Add(y);
                i = i + 1;
            }
        }

        Color newCol = new Color();
        
        // At least one slot must be present, or InScore[0] throws; present slots past the fourth
        // are not shown.
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_a.text = label[InScore[0]] + ": " + input[InScore[0]];
        ColorUtility.TryParseHtmlString(rightString[InScore[0]], out newCol);
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_a.color = newCol;

        if (InScore.Count > 1)
        {
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_b.text = label[InScore[1]] + ": " + input[InScore[1]];
            ColorUtility.TryParseHtmlString(rightString[InScore[1]], out newCol);
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_b.color = newCol;
        }
        if (InScore.Count > 2)
        {
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_c.text = label[InScore[2]] + ": " + input[InScore[2]];
            ColorUtility.TryParseHtmlString(rightString[InScore[2]], out newCol);
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_c.color = newCol;
        }
        if (InScore.Count > 3)
        {
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_d.text = label[InScore[3]] + ": " + input[InScore[3]];
            ColorUtility.TryParseHtmlString(rightString[InScore[3]], out newCol);
            transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_d.color = newCol;
        }

        // Slots 3 to 5 are the angles: exactly one or two present angles choose the matching
        // sprite, while none or all three leave the sprite as it was. For input "5#&#7#40#&#&",
        // InScore is [0, 2, 3], so the box reads "a: 5", "c: 7", "α: 40" and the sprite becomes
        // alpha.
        if (InScore.Contains(3) && !InScore.Contains(4) && !InScore.Contains(5))
        {
            GetComponent<SpriteRenderer>().sprite = alpha;
        }
        if (InScore.Contains(4) && !InScore.Contains(3) && !InScore.Contains(5))
        {
            GetComponent<SpriteRenderer>().sprite = beta;
        }
        if (InScore.Contains(5) && !InScore.Contains(4) && !InScore.Contains(3))
        {
            GetComponent<SpriteRenderer>().sprite = gamma;
        }
        if (InScore.Contains(3) && InScore.Contains(4) && !InScore.Contains(5))
        {
            GetComponent<SpriteRenderer>().sprite = alpha_beta;
        }
        if (InScore.Contains(3) && InScore.Contains(5) && !InScore.Contains(4))
        {
            GetComponent<SpriteRenderer>().sprite = alpha_gamma;
        }
        if (InScore.Contains(4) && InScore.Contains(5) && !InScore.Contains(3))
        {
            GetComponent<SpriteRenderer>().sprite = beta_gamma;
        }

        InScore.Clear();
    }

    public void createPizza(string values, bool spravnost = true)
    {
        transform.parent.GetComponent<SpriteRenderer>().sprite = default_pizza;
        string[] args = values.Split('#');
        
        // Clearing all four labels first keeps text from an earlier pizza off the sides that
        // setPizza does not fill when fewer than four slots are present.
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_a.text = string.Empty;
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_b.text = string.Empty;
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_c.text = string.Empty;
        transform.parent.GetComponent<AiMModule011_PizzaBox_Controller>().side_d.text = string.Empty;

        GetComponent<AiMModule011PizzaLevel2>().spravne = spravnost;

        setPizza(args);
    }



    // Update is called once per frame
    void Update () {
	
	}
    public void spravnost()
    {
        spravne = true;
    }
}
