/*
 * Controls one granny that a click selects and that a coroutine moves downward step by step toward
 * a finish line. A click shows the granny's canvas and sets the animator's selected flag, but only
 * while clickable is true. MoveGranny must be started as a coroutine. It moves the granny one step
 * down in 20 timed sub-moves and raises finish once its y is below the line.
 */
using UnityEngine;

using System.Collections;


// Controller for one Granny instance
public class AiMModule010GrannyController : MonoBehaviour
{
    public GameObject granny;

    public GameObject granny_canvas;

    public bool finish;

    public bool clickable;

    public bool selected;

    public float one_step;

    public float finish_line;

    public int steps;

    // ~~~~~~~~~~~~~
    //  Start
    // ~~~~~~~~~~~~~
    void Start()
    {
        steps = 0;
        clickable = true;
    }

    // ~~~~~~~~~~~~~
    //  Update
    // ~~~~~~~~~~~~~
    private void Update()
    {
    }


    // ~~~~~~~~~~~~~
    //  OnMouseDown
    // ~~~~~~~~~~~~~
    void OnMouseDown()
    {
        if (clickable)
        {
            granny.GetComponent<Animator>().SetBool("selected", true);
            granny_canvas.SetActive(true);

        }
    }
   
    // ~~~~~~~~~~~~~
    //  MoveGranny
    // ~~~~~~~~~~~~~
    public IEnumerator MoveGranny()
    {
        // The step is split into 20 equal sub-moves; for example, a one_step of 2 moves 0.1 units
        // every 0.01 s.
        float distance = one_step / 20f;
        // The step is counted even when the granny is already past the line and does not move.
        steps++;

        for (int i = 0; i < 20; i++)
        {

            // The check runs before each sub-move, so a move can carry the granny below the line,
            // and finish is set only when the next move begins.
            if (granny.transform.position.y < finish_line)
            {

                finish = true;
              
                yield break;
            }
            else
            {
              

                yield return new WaitForSeconds(0.01f);
                // The z coordinate is reset to 0 on every sub-move.
                granny.transform.position = new Vector3(granny.transform.position.x, granny.transform.position.y-distance, 0);
            }
        }
    }
}
