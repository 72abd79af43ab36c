/*
 * Runs a turn-based race between the player and the computer along a chain of road tiles linked
 * through next. Clicking a tile whose number is one or two ahead of the controller's current_tile
 * animates the car there through LerpRoutine. waitForPlayer then waits for that animation, lets
 * playComputer advance one or two tiles, and hands the turn back. A click more than two ahead is
 * animated, then rolled back, and its target tile is marked red. The phases share flags on the
 * Module012_Level1_Controller two parents up and on the play screen three parents up, and each
 * coroutine polls these flags to keep its turn in order.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Collections;

namespace Module012
{
    public class Module011_RoadTile_Button : MonoBehaviour
    {
        /// <summary>
        /// Holds this tile's number; OnMouseDown parses it with Int32.Parse, which throws if the
        /// text is not a whole number.
        /// </summary>
        public TextMesh value; 
        /// <summary>
        /// The z Euler angle given to the car when it enters a pass-through tile leading here, and
        /// when a rejected move restores the car onto this tile.
        /// </summary>
        public int rotation; 

        /// <summary>
        /// The following tile in the chain; LerpRoutine dereferences it at every step, so any tile
        /// a move can reach or pass through needs one set.
        /// </summary>
        public GameObject next;
        /// <summary>
        /// A value of -1 marks a tile the car drives through without spending a step; any other
        /// value ends a step.
        /// </summary>
        public int turn_count; 

        /// <summary>
        /// The tile and car position at the start of a move longer than two steps, restored when
        /// that move finishes.
        /// </summary>
        GameObject save;
        Vector3 save_pos; 

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Puts the car on the start tile at the same z of -1 that LerpRoutine uses, then re-runs
        /// the controller's Start.
        /// </summary>
        public void Restart()
        {
            // Reset player back to beginning of map
            Vector3 vec = new Vector3(transform.parent.parent.GetComponent<Module012_Level1_Controller>().startTile.transform.position.x,
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().startTile.transform.position.y, -1);
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().car.transform.position = vec;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().Start();
        }

        // Smoothly move the car along the road tiles; a move of more than two
        // tiles is undone and the target tile is marked red
        IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr)
        {
            // While running_coroutine is true, OnMouseDown ignores clicks and waitForPlayer and
            // waitForComputer keep waiting.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine = true;
            transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().moving = true;

            // Only moves that will be rejected record where the car began, so the else branch
            // below can put it back.
            if (iterat > 2)
            {
                save = curr;
                save_pos = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z);
            }

            float elapsedTime = 0;
            // The duration argument is ignored; each counted step takes 0.5 / iterat seconds, so
            // with iterat 2 each step and each pass-through hop lasts 0.25 s.
            duration = 0.5f;
            for (int i = 0; i < iterat; i++)
            {
                elapsedTime = 0;
                Vector3 targetp = transform.position;
                targetp = curr.GetComponent<Module011_RoadTile_Button>().next.transform.position;
                targetp = new Vector3(targetp.x, targetp.y, -1);
                Vector3 startp = car.transform.position;
                // Vector3.Lerp clamps its factor at 1, so once elapsedTime reaches the step time
                // the car lands exactly on the target and the loop ends.
                while (car.transform.position != targetp)
                {
                    elapsedTime += Time.deltaTime;
                    car.transform.position = Vector3.Lerp(startp, targetp, elapsedTime / (duration / iterat));
                    yield return null;
                }

                curr = curr.GetComponent<Module011_RoadTile_Button>().next;

                // Drives on through tiles marked -1 without counting them, so one counted step can
                // cover several tiles.
                while (curr.GetComponent<Module011_RoadTile_Button>().turn_count == -1)
                {
                    elapsedTime = 0;
                    Vector3 start = car.transform.position;
                    // The car is turned to the angle of the tile it is about to enter before it
                    // moves there.
                    car.transform.localEulerAngles = new Vector3(0, 0, curr.GetComponent<Module011_RoadTile_Button>().next.GetComponent<Module011_RoadTile_Button>().rotation);
                    Vector3 target = curr.GetComponent<Module011_RoadTile_Button>().next.transform.position;
                    target = new Vector3(target.x, target.y, -1);

                    while (car.transform.position != target)
                    {
                        elapsedTime += Time.deltaTime;
                        car.transform.position = Vector3.Lerp(start, target, elapsedTime / (duration / iterat));
                        yield return null;
                    }

                    curr = curr.GetComponent<Module011_RoadTile_Button>().next;
                }
            }

            // A move of one or two steps is kept, and the tile the car ended on becomes the
            // controller's current_car.
            if (iterat <= 2 && iterat > 0)
            {
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_car = curr;
            }
            else
            {
                // Otherwise the car snaps back to the saved tile, position and angle, and the tile
                // it reached is remembered so the next click can clear it.
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_car = save;
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().car.transform.position = save_pos;
                car.transform.localEulerAngles = new Vector3(0, 0, transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_car.GetComponent<Module011_RoadTile_Button>().rotation);
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile = curr;
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored = true;
                // The red sprite is chosen by the current sprite's asset name; a tile with any
                // other sprite keeps its look.
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().red_road;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().red_left;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().red_right;
                }

                // The phone vibrates to signal a rejected move.
                Handheld.Vibrate();
            }

            // moving clears first, but running_coroutine stays set for 0.8 s more, which gives a
            // pause before the computer's turn or the next click.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().moving = false;
            yield return new WaitForSeconds(.8f);

            transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine = false;
            transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;
        }

        // Function that waits for the player's move to finish, then plays the computer's turn
        IEnumerator waitForPlayer(string value_c)
        {
            // Polls every 0.1 s until the player's animation and its pause are over and a valid
            // player move has set comp_av.
            while (transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine || !transform.parent.parent.GetComponent<Module012_Level1_Controller>().comp_av)
            {
                yield return new WaitForSeconds(.1f);
            }

            // Keeps comps_move set so OnMouseDown stays blocked for the whole computer turn.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().comps_move = true;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;
            // StartCoroutine runs LerpRoutine up to its first yield at once, so running_coroutine
            // is already true when the wait loop below first checks it.
            playComputer(value_c);

            // Fade player text and highlight computer text
            Color fade = new Color(0, 0, 0, .29f);
            Color black = new Color(0, 0, 0);

            transform.parent.parent.GetComponent<Module012_Level1_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

            // playComputer has already advanced current_tile, so this wait only holds the finish
            // check until the car has visibly arrived.
            while (transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine)
            {
                yield return new WaitForSeconds(.1f);
            }

            // Tile 20 ends the game after the computer's move; for example, from tile 18 the
            // computer takes 2 steps and lands on 20.
            if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile == 20)
            {
                // Adds 20 to the stored score for this module's id at level 1.
                AiMCore.GetSingleton().GetUserData().SetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1, AiMCore.GetSingleton().GetUserData().GetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1) + 20);

                transform.parent.parent.GetComponent<Module012_Level1_Controller>().playing = false;
                transform.parent.parent.GetComponent<Module012_Level1_Controller>().retryPanel.SetActive(true);
            }

            // Clearing comps_move and comp_av reopens input and makes the next computer turn wait
            // for a new valid player move.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().comps_move = false;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().comp_av = false;

            transform.parent.parent.GetComponent<Module012_Level1_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

            // Restores the car sprite shown during the player's turn.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().red_car;
        }

        // Function that waits for the car to stop moving then shows movePanel
        IEnumerator waitForComputer()
        {
            // Used when the player reaches tile 20; it waits for the animation, its pause and the
            // moving flag before showing the panel.
            while (transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine || transform.parent.parent.GetComponent<Module012_Level1_Controller>().moving)
            {
                yield return new WaitForSeconds(.1f);
            }

            transform.parent.parent.GetComponent<Module012_Level1_Controller>().movePanel.SetActive(true);
        }

        // Function to play computer's turn every time the user plays
        void playComputer(string value_c)
        {
            // The computer moves from the same shared car tile and counter that the player's moves
            // update.
            GameObject curr = transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_car;
            int cur_ti = transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile;
            int turns = 1;
            // Random.Range with int arguments excludes its upper bound, so up to tile 13 the
            // computer takes 1 or 2 steps. From 14 a fixed table applies, so 14 goes to 15, 17, 18
            // and 20; any tile above 19 falls back to 1.
            if (cur_ti <= 13)
            {
                turns = UnityEngine.Random.Range(1, 3);
            }
            else if (cur_ti == 14)
            {
                turns = 1;
            }
            else if (cur_ti == 15)
            {
                turns = 2;
            }
            else if (cur_ti == 16)
            {
                turns = 1;
            }
            else if (cur_ti == 17)
            {
                turns = 1;
            }
            else if (cur_ti == 18)
            {
                turns = 2;
            }
            else if (cur_ti == 19)
            {
                turns = 1;
            }

            StartCoroutine(LerpRoutine(transform.parent.parent.GetComponent<Module012_Level1_Controller>().car, 1f, turns, curr));
            // current_tile advances as soon as the animation starts, not when it ends.
            transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile += turns;
        }

        // Mouse click to roll car
        void OnMouseDown()
        {
            // Clicks count only while the game is on and no move, computer turn or animation pause
            // is in progress.
            if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().playing &&
                !transform.parent.parent.GetComponent<Module012_Level1_Controller>().moving &&
                !transform.parent.parent.GetComponent<Module012_Level1_Controller>().comps_move &&
                !transform.parent.parent.GetComponent<Module012_Level1_Controller>().running_coroutine)
            {
                int cur = transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile;
                int val = Int32.Parse(value.text);
                // Tiles at or behind the current one do nothing; for example, with current_tile 5,
                // clicking tile 5 or 3 is ignored.
                if (val - cur > 0)
                {
                    // Before a new move, the tile left red by the last rejected move gets its
                    // normal sprite back by asset name.
                    if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored)
                    {
                        if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
                        {
                            transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().normal_road;
                        }

                        if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
                        {
                            transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().normal_left;
                        }

                        if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
                        {
                            transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller>().normal_right;
                        }

                        transform.parent.parent.GetComponent<Module012_Level1_Controller>().colored = false;
                    }
                    GameObject curr = transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_car;
                    // With current_tile 5, clicking tile 7 drives two steps and is kept, while
                    // clicking tile 9 drives four steps and LerpRoutine rolls it back.
                    StartCoroutine(LerpRoutine(transform.parent.parent.GetComponent<Module012_Level1_Controller>().car, 1f, val - cur, curr));
                    transform.parent.parent.GetComponent<Module012_Level1_Controller>().comps_move = false;
                    // Only a move of one or two updates current_tile and earns the computer a
                    // turn; a rejected move leaves both unchanged, so the player clicks again.
                    if (val - cur <= 2 && val - cur > 0)
                    {
                        transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile = Int32.Parse(value.text);
                        transform.parent.parent.GetComponent<Module012_Level1_Controller>().comp_av = true;
                    }

                    // Reaching tile 20 stops play, and the computer gets no further turn.
                    if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().current_tile == 20)
                    {
                        transform.parent.parent.GetComponent<Module012_Level1_Controller>().playing = false;
                        StartCoroutine(waitForComputer());
                    }
                    else if (transform.parent.parent.GetComponent<Module012_Level1_Controller>().comp_av && transform.parent.parent.GetComponent<Module012_Level1_Controller>().playing)
                    {
                        // comps_move is set here as well as in waitForPlayer, so clicks stay
                        // blocked while that coroutine waits for the animation to end.
                        transform.parent.parent.GetComponent<Module012_Level1_Controller>().comps_move = true;
                        StartCoroutine(waitForPlayer(value.text));
                    }
                }
            }
        }
    }
}
