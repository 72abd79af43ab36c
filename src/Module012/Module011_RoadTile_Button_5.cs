/*
 * Turns a tile into a clickable number button and runs a two-player move game along a linked chain
 * of road tiles. A click works out how many counted tiles separate the controller's current_tile
 * from the button's number. It then animates the shared car through the next links, passing over
 * tiles whose turn_count is -1 without counting them. A move no longer than randomMove is kept,
 * updates current_tile and flips the turn flag hrac1. A longer move is played out, its end tile is
 * painted red and the car is snapped back. Game state lives on the Module012_Level5_Controller two
 * parents up and the AiMModule012PlayScreen three parents up, and the moving and running_coroutine
 * flags block new clicks until a move and its pause finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Module012
{
    /// <summary>
    /// Each instance acts as a road tile in a chain, as a number button, or as both, because
    /// LerpRoutine reads this same component from every tile it walks.
    /// </summary>
    public class Module011_RoadTile_Button_5 : MonoBehaviour
    {
        /// <summary>
        /// Holds the number printed on the button; OnMouseDown parses its text as an integer, so
        /// non-numeric text throws before any move starts.
        /// </summary>
        public TextMesh value;
        /// <summary>
        /// Z angle given to the car when it enters this tile through a pass-through tile, and when
        /// a rejected move restores the car onto this tile.
        /// </summary>
        public int rotation;

        /// <summary>
        /// Following tile in the chain; LerpRoutine reads next from every tile it reaches, so each
        /// tile on a route needs one set.
        /// </summary>
        public GameObject next;
        /// <summary>
        /// A value of -1 marks a pass-through tile that the car crosses without it counting as one
        /// of the move's steps.
        /// </summary>
        public int turn_count;

        /// <summary>
        /// Start tile and exact car position recorded before an overlong move, so the car can be
        /// put back when that move is rejected.
        /// </summary>
        private GameObject save;
        private Vector3 save_pos;

        /// <summary>
        /// Controller consulted only for randomMove, the largest accepted step count; other state
        /// is read through the parent chain.
        /// </summary>
        public GameObject level4;
        // Use this for initialization
        void Start()
        {


        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Resets the round: it clears any red marker, puts the car back on the start tile, gives
        /// the turn to the first side with matching text colours and red car sprite, then reruns
        /// the controller's Start to reinitialise it.
        /// </summary>
        public void Restart()
        {
            // Only one tile is red at a time, so it is swapped back to its normal sprite by name;
            // after one branch matches, the later name checks no longer match.
            if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored) {
                if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_road;
                }
                if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_left;
                }
                if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_right;
                }
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored = false;
            }

            // z is fixed at -1 so the car draws in front of the tiles; every move target uses the
            // same depth.
            Vector3 p = new Vector3(transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().startTile.transform.position.x, transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().startTile.transform.position.y, -1);
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car.transform.position = p;
            Color fade = new Color(0, 0, 0, 0.29f);
            Color black = new Color(0, 0, 0, 1);
            // hrac1 true means the first side is to move; its text is opaque black and the other
            // is faded to alpha 0.29.
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1 = true;

            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;

            // Start is called last so the controller reinitialises after the car, turn and colours
            // above are set.
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().Start();
        }



        /// <summary>
        /// Walks the car iterat counted steps from tile curr, then either commits the move or
        /// reverts it and marks the landing tile red. The duration argument is ignored and forced
        /// to 0.5 seconds.
        /// </summary>
        IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr)
        {

            // These flags are set before the first yield, so they are already true when
            // OnMouseDown starts waitForPlayer right after this routine.
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().running_coroutine = true; 
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().moving = true;

            // Only a move longer than randomMove records its start tile and car position, because
            // only that case restores them.
            if (iterat > level4.GetComponent<Module012_Level5_Controller>().randomMove)
            {
                save = curr;
                save_pos = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z);
            }

            float elapsedTime = 0;
            duration = 0.5f;

            // Each pass advances one counted tile, then keeps going through any pass-through tiles
            // that follow it.
            for (int i = 0; i < iterat; i++)
            {
                elapsedTime = 0;
                Vector3 targetp = transform.position;
                targetp = curr.GetComponent<Module011_RoadTile_Button_5>().next.transform.position;
                targetp = new Vector3(targetp.x, targetp.y, -1);

                Vector3 startp = car.transform.position;

                while (car.transform.position != targetp)
                {

                    elapsedTime += Time.deltaTime;
                    // Each segment, counted or pass-through, lasts duration/iterat seconds; with
                    // iterat 4 that is 0.125 s. Lerp clamps t at 1, so the car lands exactly on
                    // the target and the while loop ends.
                    car.transform.position = Vector3.Lerp(startp, targetp, elapsedTime / (duration/iterat));
                    yield return null;
                }
                // curr moves to the tile just reached; the inner loop then continues while that
                // tile is a pass-through one.
                curr = curr.GetComponent<Module011_RoadTile_Button_5>().next;
                while (curr.GetComponent<Module011_RoadTile_Button_5>().turn_count == -1)
                {
                    elapsedTime = 0;
                    Vector3 start = car.transform.position;
                    // The car is turned to the rotation of the tile it is heading into before it
                    // slides there.
                    car.transform.localEulerAngles = new Vector3(0, 0, curr.GetComponent<Module011_RoadTile_Button_5>().next.GetComponent<Module011_RoadTile_Button_5>().rotation);
                    Vector3 target = curr.GetComponent<Module011_RoadTile_Button_5>().next.transform.position;
                    target = new Vector3(target.x, target.y, -1);

                    while (car.transform.position != target)
                    {

                        elapsedTime += Time.deltaTime;
                        car.transform.position = Vector3.Lerp(start, target, elapsedTime / (duration / iterat));
                        yield return null;
                    }

                    curr = curr.GetComponent<Module011_RoadTile_Button_5>().next;
                }

            }

            // Accepted move, for example current_tile 10, button 8, randomMove 3, which gives 2
            // steps: the car stays on curr, which becomes current_car, and the turn passes to the
            // other side.
            if(iterat <= level4.GetComponent<Module012_Level5_Controller>().randomMove && iterat > 0)
            {
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_car = curr;
                if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1)
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1 = false;
                }
                else
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1 = true;
                }
                
            }
            else
            {
                // Rejected move, for example current_tile 10, button 5, randomMove 3, which gives
                // 5 steps: current_car, position and rotation go back to the saved start, while
                // the tile reached is kept as colored_tile.
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_car = save;
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car.transform.position = save_pos;
                car.transform.localEulerAngles = new Vector3(0, 0, transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_car.GetComponent<Module011_RoadTile_Button_5>().rotation);

                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile = curr;
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored = true;
                // The landing tile's normal sprite is replaced by its red counterpart; the next
                // OnMouseDown or Restart turns it back.
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().red_road;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().red_left;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().red_right;
                }
                // The device also vibrates to signal the rejected move.
                Handheld.Vibrate();
            }
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().moving = false;
            // moving is cleared before this 0.8 s pause, but running_coroutine stays true until it
            // ends, so clicks and waitForPlayer stay blocked until then.
            yield return new WaitForSeconds(0.8f);
            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().running_coroutine = false;
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;
        }

        /// <summary>
        /// Runs after each accepted or rejected move and waits for LerpRoutine to finish. It then
        /// either ends the game or shows whose turn it is.
        /// </summary>
        private IEnumerator waitForPlayer(string value_c)
        {
            // Polls every 0.1 s rather than chaining off LerpRoutine, so it reads hrac1 only after
            // the move has been committed or reverted.
            while (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().running_coroutine)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // Reaching tile 1 ends the game. Because hrac1 has already been flipped, a false value
            // means the first side made the final move and its win text is chosen.
            if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_tile == 1)
            {
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().playing = false;
                if (!transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1)
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().whichWon = "Hráč 1 vyhral!";
                }
                else
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().whichWon = "Hráč 2 vyhral!";
                }
                transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().movePanel.SetActive(true);
            }
            else
            {

                // After a rejected move hrac1 is unchanged, so the same side's colours and car
                // sprite are applied again.
                Color fade = new Color(0, 0, 0, 0.29f);
                Color black = new Color(0, 0, 0, 1);
                // When the second side is to move, the car turns yellow and ComputerText becomes
                // the opaque one.
                if (!transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().hrac1)
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

                }
                else
                {
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
                    transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
                }
            }
        }

        /// <summary>
        /// Handles a tap on a number button, but only while the game is running and no move
        /// animation or pause is in progress.
        /// </summary>
        void OnMouseDown()
        {
            if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().playing && !transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().moving && !transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().running_coroutine)
            {

                int pole = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_tile;
                int h = System.Int32.Parse(value.text);

                
                // Only a number below current_tile can be a move, so a number equal or higher does
                // nothing; for example, with current_tile 3, button 5 gives -2 and is ignored.
                if (pole - h > 0)
                {
                    // Any red marker from an earlier rejected move is cleared before the new move
                    // starts.
                    if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored)
                    {
                        if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_road;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_left;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().normal_right;
                        }
                        transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().colored = false;
                    }
                    GameObject current = transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_car;
                    
                    // The 1 passed as duration has no effect, because LerpRoutine always uses 0.5.
                    StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().car, 1, (pole - h), current));


                    // current_tile is updated right away, not after the animation, so
                    // waitForPlayer sees the new value when it checks for tile 1; a rejected move
                    // leaves it unchanged.
                    if ((pole-h)<=level4.GetComponent<Module012_Level5_Controller>().randomMove && (pole-h)>0)
                    {
                        transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().current_tile = System.Int32.Parse(value.text);
                    }

                    // LerpRoutine does not change playing, so this check passes whenever the click
                    // got this far.
                    if (transform.parent.transform.parent.GetComponent<Module012_Level5_Controller>().playing)
                    {
                        StartCoroutine(waitForPlayer(value.text));
                    }
                }

            }
        }

    }
}
