/*
 * Runs a turn-based game in which a car moves along a chain of road tiles. The components share
 * their state through a controller on the grandparent object and a play screen on the
 * great-grandparent. When the player clicks a tile, OnMouseDown works out a step count and starts
 * LerpRoutine, which moves the car one linked tile at a time and undoes moves that are too long.
 * Once a legal move lands, waitForPlayer waits for the animation to finish, lets playComputer pick
 * the opponent's step, and then checks whether the opponent has reached tile 1. The flags moving,
 * running_coroutine, comps_move and comp_av gate clicks and the turn order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Module012
{
    /// <summary>
    /// Each road tile carries this component, so the same code serves as the clickable number
    /// button and as a node in the linked path the car follows.
    /// </summary>
    public class Module011_RoadTile_Button_2 : MonoBehaviour
    {
        /// <summary>
        /// Holds the tile's number; OnMouseDown parses it as an int, so it must hold digits only.
        /// </summary>
        public TextMesh value;
        /// <summary>
        /// Z angle the car takes when it drives onto this tile through a tile whose turn_count is
        /// -1.
        /// </summary>
        public int rotation;

        /// <summary>
        /// A value of -1 marks a pass-through tile that the car crosses without it counting as a
        /// step.
        /// </summary>
        public int turn_count;
        /// <summary>
        /// Next tile along the path; LerpRoutine follows this link from tile to tile.
        /// </summary>
        public GameObject next;

        /// <summary>
        /// Position snapshot from before a move of more than two steps, so a move longer than three
        /// steps can be undone.
        /// </summary>
        private GameObject save;
        private Vector3 save_pos;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Puts the car back on the controller's start tile and reruns the controller's Start to
        /// reset the level.
        /// </summary>
        public void Restart()
        {
            // Keeps the start tile's x and y but forces z to -1, the same depth LerpRoutine uses
            // for every target.
            Vector3 tmp_p = new Vector3(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().startTile.transform.position.x, transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().startTile.transform.position.y,-1);
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car.transform.position = tmp_p;
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().Start();
        }
        /// <summary>
        /// Moves the car iterat counted steps starting from tile curr. A move of 1 to 3 steps is
        /// kept; any other count is animated and then reverted. The duration argument is ignored
        /// because it is overwritten with 0.5.
        /// </summary>
        private IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr)
        {
            // Sets the busy flags before any yield, so clicks and the waiting coroutines see the
            // move as running straight away.
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine = true;
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;

            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().moving = true;
            // The snapshot is taken only here, and the revert branch below reads it; a long move
            // always passes this check because it has more than three steps.
            if (iterat > 2)
            {
                save = curr;
                save_pos = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z);
            }
            float elapsedTime = 0f;
            duration = 0.5f;
            // Each step lasts 0.5 / iterat seconds, so the whole move takes about half a second
            // whatever its length; for 3 steps each takes about 0.167 s.
            for (int i = 0; i < iterat; i++)
            {

                elapsedTime = 0f;
                Vector3 targetp = transform.position;
                targetp = curr.GetComponent<Module011_RoadTile_Button_2>().next.transform.position;
                targetp = new Vector3(targetp.x, targetp.y, -1);
                Vector3 startp = car.transform.position;
                // Vector3.Lerp clamps t at 1, so the car ends exactly on targetp and this loop
                // stops.
                while (car.transform.position != targetp)
                {
                    elapsedTime += Time.deltaTime;

                    car.transform.position = Vector3.Lerp(startp, targetp, elapsedTime / (duration / iterat));
                    yield return null;
                }
                // Advances to the tile just reached before checking for pass-through tiles that
                // follow it.
                curr = curr.GetComponent<Module011_RoadTile_Button_2>().next;
                // Tiles marked -1 are crossed in extra hops that add nothing to i, so a curve
                // costs no step from the count.
                while (curr.GetComponent<Module011_RoadTile_Button_2>().turn_count == -1)
                {
                    elapsedTime = 0f;
                    Vector3 start = car.transform.position;
                    // The car faces the rotation of the tile it is heading to, which is set before
                    // this hop starts.
                    car.transform.localEulerAngles = new Vector3(0, 0, curr.GetComponent<Module011_RoadTile_Button_2>().next.GetComponent<Module011_RoadTile_Button_2>().rotation);
                    Vector3 target = curr.GetComponent<Module011_RoadTile_Button_2>().next.transform.position;
                    target = new Vector3(target.x, target.y, -1.0f);
                    while (car.transform.position != target)
                    {
                        elapsedTime += Time.deltaTime;
                        car.transform.position = Vector3.Lerp(start, target, elapsedTime / (duration / iterat));
             
                        yield return null;
                    }
                    curr = curr.GetComponent<Module011_RoadTile_Button_2>().next;
       
                }

            }
            // The move is kept only for 1 to 3 steps: the controller's current_car becomes the
            // tile reached.
            if(iterat<=3 && iterat>0)
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_car = curr;
            else
            {
                // For a longer move the car jumps back to its saved tile, position and rotation.
                // The tile it would have reached stays marked for OnMouseDown to clear on the next
                // legal click.
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_car = save;
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car.transform.position = save_pos;
                car.transform.localEulerAngles = new Vector3(0, 0, transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_car.GetComponent<Module011_RoadTile_Button_2>().rotation);

                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile = curr;
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored = true;

                // Swaps only the three known normal sprites for their red versions, matched by
                // sprite name; any other sprite stays as it is.
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().red_road;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().red_left;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().red_right;
                }
				Handheld.Vibrate ();
            }
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().moving = false;
            // Waits 0.8 s before clearing the running flags, so the waiting coroutines and clicks
            // stay blocked for that time.
            yield return new WaitForSeconds(0.8f);
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine = false;
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;
        }
        /// <summary>
        /// Runs the computer's turn after a legal player move. It polls every 0.1 s until nothing
        /// is animating and comp_av is set, then shows the turn with a yellow car and fades the
        /// player's label.
        /// </summary>
        private IEnumerator waitForPlayer(string value_c)
        {
            while (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine || transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comp_av==false)
            {
                yield return new WaitForSeconds(0.1f);
            }
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comps_move = true;
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;
            playComputer(value_c);
			Color fade = new Color (0f, 0f, 0f, 0.29f);
			Color black = new Color (0f, 0f, 0f);
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            while (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // The computer's step has already been subtracted in playComputer, so a value of 1
            // here means the computer reached the last tile. That adds 16 to the score for level
            // 2, ends play and shows the retry panel.
            if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile == 1)
            {
                AiMCore.GetSingleton().GetUserData().SetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 2, AiMCore.GetSingleton().GetUserData().GetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 2) + 16);
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().playing = false;
                transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().retryPanel.SetActive(true);

            }
            // Hands the turn back to the player by clearing both computer flags, restoring the
            // label styles and turning the car red again.
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comps_move = false;
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comp_av = false;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;
        }
        /// <summary>
        /// Used when the player's move brings current_tile to 1: once the car stops moving, the
        /// move panel is shown.
        /// </summary>
        private IEnumerator waitForComputer()
        {
            while (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine || transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().moving == true)
            {
                yield return new WaitForSeconds(0.1f);
            }
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().movePanel.SetActive(true);

        }
        /// <summary>
        /// Picks the computer's step count from the tiles left. From 2, 3 or 4 it steps 1, 2 or 3
        /// to land on 1; from 6, 7 or 8 it does the same to land on 5. The check on tmp_tile == 2
        /// repeats the default value of 1.
        /// </summary>
        void playComputer(string value_c)
        {
            GameObject tmp = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_car;
            int tmp_tile = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile;
            int val = 1;
            if (tmp_tile == 2)
            {
                val = 1;
            }
            else if (tmp_tile == 3)
            {
                val = 2;
            }
            else if (tmp_tile == 4)
            {
                val = 3;
            }
            else if (tmp_tile == 5)
            {
                // Random.Range with int arguments leaves out the upper bound, so this gives 1, 2
                // or 3.
                val = UnityEngine.Random.Range(1, 4);
            }
            else if (tmp_tile == 6)
            {
                val = 1;
            }
            else if (tmp_tile == 7)
            {
                val = 2;
            }
            else if (tmp_tile == 8)
            {
                val = 3;
            }
            else if (tmp_tile >= 9)
            {
                // Gives only 1 or 2 for 9 or more tiles left.
                val = UnityEngine.Random.Range(1, 3);
            }
            StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car, 1, val, tmp));
            // The count drops as soon as the coroutine starts, before the car arrives; for
            // example, from 7 the computer picks 2 and current_tile becomes 5.
            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile -= val;
        }

        /// <summary>
        /// Handles a click on this tile, which is taken as a move to the number it shows.
        /// </summary>
        void OnMouseDown()
        {

            // Clicks are ignored during play-over, during any animation or wait, and while the
            // computer is taking its turn.
            if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().playing && transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().moving == false && transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comps_move == false && transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().running_coroutine==false)
            {
                int tmp = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile;
                int val = int.Parse(value.text);
                // The step count is the current tile minus the clicked number and must be
                // positive; for example, with current_tile 8, clicking 6 gives 2 steps.
                if (tmp - val > 0)
                {
                    // Before a new move starts, the tile turned red by the last rejected move goes
                    // back to its normal sprite.
                    if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored)
                    {
                        if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().normal_road;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().normal_left;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().normal_right;
                        }
                        transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().colored = false;
                    }

                    GameObject tmp_car = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_car;

                    // The move starts even when it is longer than three steps; LerpRoutine
                    // animates it and then reverts it.
                    StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().car, 1, tmp - val, tmp_car));
                    transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comps_move = false;
                    // Only a legal move of 1 to 3 steps updates current_tile and allows the
                    // computer to reply; for a longer move, current_tile stays the same.
                    if (tmp - val <= 3 && tmp - val > 0)
                    {
                        transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile = int.Parse(value.text);
                        transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comp_av = true;
                    }
                    // Reaching tile 1 ends play on the player's move, and waitForComputer then
                    // shows the move panel.
                    if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().current_tile == 1)
                    {
                        transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().playing = false;
                        StartCoroutine(waitForComputer());
                    }
                    else if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comp_av && transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().playing)
                    {
                        // Sets comps_move right away to block further clicks until waitForPlayer
                        // finishes the computer's turn.
                        transform.parent.transform.parent.GetComponent<Module012_Level2_Controller>().comps_move = true;
                        StartCoroutine(waitForPlayer(value.text));
                    }
                }


            }

               

        }
    }
}
