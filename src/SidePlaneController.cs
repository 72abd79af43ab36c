/*
 * A plate placed beside one edge of the board, with its material chosen by the edge it marks.
 * SetPosition places it in the world and parents it under SidePlanes. SetSide swaps in one of the
 * four assigned materials.
 */
using UnityEngine;

public class SidePlaneController : MonoBehaviour
{
    public Material Front;
    public Material Tail;
    public Material Right;
    public Material Left;

    public enum Sides
    {
        Front,
        Tail,
        Left,
        Right
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPosition(Vector3 pos)
    {
        gameObject.transform.position = pos;
        gameObject.transform.parent = GameObject.Find("SidePlanes").transform;
    }

    public void SetSide(Sides side)
    {
        switch (side)
        {
            case Sides.Front:
                gameObject.GetComponent<Renderer>().material = Front;
                break;
            case Sides.Tail:
                gameObject.GetComponent<Renderer>().material = Tail;
                break;
            case Sides.Left:
                gameObject.GetComponent<Renderer>().material = Left;
                break;
            // Right, and any value outside the four named sides, gets the Right material.
            default:
                gameObject.GetComponent<Renderer>().material = Right;
                break;
        }
    }
}
