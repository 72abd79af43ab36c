/*
 * Slides an arrow sprite up and down between two player objects found by name. Start looks up
 * Player1GO and Player2GO and places the arrow beside Player1. Each ChangePlayer call flips the
 * direction and starts motion. Update then moves the arrow at 150 units per second until it
 * reaches the target player's height. Reset stops the motion, sets the direction back to Up and
 * places the arrow beside Player1 again. Reset depends on Start having found the players first.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    private enum Direction {Up, Down};

    private GameObject Player1;
    private GameObject Player2;

    private bool move;
    private Direction dir;

    private void Start(){
        Player1 = GameObject.Find("Player1GO");
        Player2 = GameObject.Find("Player2GO");

        SetArrow();
    }

    public void Reset(){
        move = false;
        dir = Direction.Up;

        SetArrow();
    }

    private void Update(){

        if(move)
        {   
            // The stop test runs before the move, so the arrow can pass the target by up to one
            // frame's step, about 2.5 units at 60 frames per second.
            if(dir == Direction.Up)
            {
                if(gameObject.transform.position.y >= Player1.transform.position.y)
                {
                    move = false;
                    return;
                }

                // Translate moves along the object's own axes, while the stop tests compare
                // world-space heights.
                gameObject.transform.Translate(new Vector3(0,150 * Time.deltaTime,0));
            }
            else if(dir == Direction.Down)
            {
                if(gameObject.transform.position.y <= Player2.transform.position.y)
                {
                    move = false;
                    return;
                }

                gameObject.transform.Translate(new Vector3(0,-(150 * Time.deltaTime),0));
            }        
        }
    }
    
    /// <summary>
    /// The direction starts at Up after Reset, so the first call sends the arrow down to Player2
    /// and the next sends it back up.
    /// </summary>
    public void ChangePlayer(){
        if(dir == Direction.Down)
        {
            dir = Direction.Up;
            move = true;
        }
        else
        {
            dir = Direction.Down;
            move = true;
        }
    }

    private void SetArrow()
    {
        Camera cam = GameObject.Find("Module026 - Symetry").GetComponent<Camera>();

        var pixelWidthToInches = cam.pixelWidth;
        var pixelHeightToInches = cam.pixelHeight;
        // With a 1920x1080 camera, diff is 840 pixels and space is 336, and that amount is taken
        // directly off Player1's world x.
        var diff = pixelWidthToInches - pixelHeightToInches;
        var space = diff / 2.5f;
        
        // The arrow copies Player1's scale and height and sits at z 0.
        gameObject.transform.localScale = Player1.transform.localScale;
        gameObject.transform.position = new Vector3(Player1.transform.position.x - space,Player1.transform.position.y,0);
    }
}
