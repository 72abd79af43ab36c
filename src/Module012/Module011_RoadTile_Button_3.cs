/*
 * Handles a click on one numbered road tile in a turn-based race toward tile 1 against the
 * computer, and animates the car along the chain of tiles linked through next. Each tile reads and
 * writes shared state on the Module012_Level3_Controller two levels up (current_tile, current_car
 * and the flags moving, running_coroutine, comps_move and comp_av), plus a coroutine flag on the
 * AiMModule012PlayScreen three levels up. A click on a lower-numbered tile starts LerpRoutine for
 * the player. After a legal move, waitForPlayer waits for that animation to end and then runs
 * playComputer, which picks the computer's step count with najdiPohyb and starts another
 * LerpRoutine. A move longer than randomMove is animated, then undone, and the tile it would have
 * reached is shown red until the next move click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Module012
{
    public class Module011_RoadTile_Button_3 : MonoBehaviour
    {
        /// <summary>
        /// Its text is parsed as an int and taken as the tile's number; a click moves the car by
        /// current_tile minus this number.
        /// </summary>
        public TextMesh value;
        /// <summary>
        /// Z angle in degrees given to the car when it moves onto this tile inside a run of turn
        /// tiles.
        /// </summary>
        public int rotation;
        /// <summary>
        /// Following tile on the road; LerpRoutine walks this link one hop at a time, so every tile
        /// the car leaves from needs it set.
        /// </summary>
        public GameObject next;
        /// <summary>
        /// A value of -1 marks a tile that LerpRoutine passes through without counting it as a
        /// step.
        /// </summary>
        public int turn_count;

        /// <summary>
        /// Tile and car position snapshot taken before a move longer than randomMove, so
        /// LerpRoutine can put the car back afterwards.
        /// </summary>
        private GameObject save;
        private Vector3 save_pos;

        /// <summary>
        /// Controller read only for randomMove; every other controller access goes through the
        /// grandparent transform.
        /// </summary>
        public GameObject level3;

        private void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
        
        }

        /// <summary>
        /// Puts the car on the controller's start tile at z = -1, the depth every move also uses,
        /// then reruns the controller's Start to reset the round.
        /// </summary>
        public void Restart()
        {
            Vector3 pos = new Vector3(transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().startTile.transform.position.x, transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().startTile.transform.position.y, -1);
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car.transform.position = pos;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().Start();
        }

        /// <summary>
        /// Moves car forward iterat counted tiles starting from curr. The flags are set before the
        /// first yield, so they are already true when StartCoroutine returns to the caller. The
        /// duration argument is overwritten with 0.5.
        /// </summary>
        IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr)
        {
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine = true;
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().moving = true;
            // A move longer than randomMove is illegal: remember where the car is so it can be
            // returned after the animation.
            if (iterat > level3.GetComponent<Module012_Level3_Controller>().randomMove)
            {
                save = curr;
                save_pos = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z);
            }

            float elapsedTime = 0f;
            duration = 0.5f;
            // Each pass moves one counted tile, then any run of turn tiles after it. Each hop
            // lasts 0.5 / iterat seconds, e.g. iterat 5 gives 0.1 s per hop, so counted hops total
            // about half a second and turn hops add to that.
            for (int i = 0; i < iterat; i++)
            {
                elapsedTime = 0f;
                Vector3 targetp = transform.position;
                targetp = curr.GetComponent<Module011_RoadTile_Button_3>().next.transform.position;
                targetp = new Vector3(targetp.x, targetp.y, -1);
                Vector3 startp = car.transform.position;
                // Lerp clamps its fraction at 1, so the car lands exactly on targetp and the loop
                // ends.
                while (car.transform.position != targetp)
                {
                    elapsedTime += Time.deltaTime;
                    car.transform.position = Vector3.Lerp(startp, targetp,
                        elapsedTime / (duration / iterat));
                    yield return null;
                }
                curr = curr.GetComponent<Module011_RoadTile_Button_3>().next;

                // Turn tiles don't count toward iterat; the car turns to the rotation of the tile
                // it is about to enter and keeps going until it stands on a tile whose turn_count
                // is not -1.
                while (curr.GetComponent<Module011_RoadTile_Button_3>().turn_count == -1)
                {
                    elapsedTime = 0f;
                    Vector3 start = car.transform.position;
                    car.transform.localEulerAngles =
                        new Vector3(0, 0, (float)curr.GetComponent<Module011_RoadTile_Button_3>().next.GetComponent<Module011_RoadTile_Button_3>().rotation);
                    Vector3 target = curr.GetComponent<Module011_RoadTile_Button_3>().next.transform.position;
                    target = new Vector3(target.x, target.y, -1);
                    while (car.transform.position != target)
                    {
                        elapsedTime += Time.deltaTime;
                        car.transform.position = Vector3.Lerp(start, target,
                            elapsedTime / (duration / iterat));
                        yield return null;
                    }
                    curr = curr.GetComponent<Module011_RoadTile_Button_3>().next;
                }
            }
            // Legal move: the tile reached becomes the car's tile. Otherwise the car snaps back to
            // the snapshot, its heading is reset from the saved tile, and the tile the move would
            // have reached is recorded in colored_tile for the next move click to restore.
            if (iterat <= level3.GetComponent<Module012_Level3_Controller>().randomMove && iterat > 0)
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_car = curr;
            else
            {
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_car = save;
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car.transform.position = save_pos;
                car.transform.localEulerAngles =
                        new Vector3(0, 0, (float)transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_car.GetComponent<Module011_RoadTile_Button_3>().rotation);
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile = curr;
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored = true;
                // Sprites are matched by name; only the three normal road sprites have red
                // counterparts, and any other sprite is left as is.
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().red_road;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().red_left;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal")
                {
                    curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().red_right;
                }
                // Handheld.Vibrate is Unity's device vibration call, used here as feedback for the
                // illegal move.
                Handheld.Vibrate();
            }
            // moving drops as soon as the car stops, but running_coroutine and the play screen
            // flag stay set 0.8 s longer, which holds back clicks and the waits in waitForPlayer
            // and waitForComputer.
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().moving = false;
            yield return new WaitForSeconds(0.8f);
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine = false;
            transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;
        }

        /// <summary>
        /// Runs the computer's turn after the player's legal move. It waits until the player's
        /// animation ends and comp_av is set, swaps the car to the yellow sprite and fades
        /// PlayerText, plays, waits for that animation, then restores the player's look and clears
        /// comps_move and comp_av.
        /// </summary>
        IEnumerator waitForPlayer(string value_c)
        {
            while (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine || !transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comp_av)
            {
                yield return new WaitForSeconds(0.1f);
            }

            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comps_move = true;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;
            playComputer(value_c);
            Color fade = new Color(0f, 0f, 0f, 0.29f);
            Color black = new Color(0f, 0f, 0f);
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

            // playComputer has already lowered current_tile, and its LerpRoutine set
            // running_coroutine before returning, so this loop waits out the computer's animation.
            while (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // Reaching tile 1 on the computer's move ends the round: 20 is added to the score
            // stored under this module's id and index 1, and the retry panel is shown.
            if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile == 1)
            {
                AiMCore.GetSingleton().GetUserData().SetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1,
                AiMCore.GetSingleton().GetUserData().GetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1) + 20);
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().playing = false;
                
                transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().retryPanel.SetActive(true);
            }
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comps_move = false;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comp_av = false;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;
        }

        /// <summary>
        /// Used when the player's move lands on tile 1: once movement and the trailing 0.8 s delay
        /// are over, shows movePanel.
        /// </summary>
        IEnumerator waitForComputer()
        {
            while (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine || transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().moving)
            {
                yield return new WaitForSeconds(0.1f);
            }
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().movePanel.SetActive(true);
        }

        /// <summary>
        /// Counts how many tiles the computer moves from start_val, trying 1 up to randomMove - 1
        /// and taking the first that leaves a number congruent to 1 modulo randomMove + 1; if none
        /// does, it moves randomMove. Example with randomMove 3: from 10 it tries 9 (9 % 4 = 1) and
        /// returns 1; from 8 it tries 7 and 6, neither fits, and returns 3, landing on 5, which is
        /// also 1 modulo 4. With randomMove 1 the loop never runs and the move is 1.
        /// </summary>
        private int najdiPohyb(int start_val)
        {
            for(int i = start_val - 1; i > start_val - level3.GetComponent<Module012_Level3_Controller>().randomMove; i -= 1)
            {
                if (i % (level3.GetComponent<Module012_Level3_Controller>().randomMove + 1) == 1)
                {
                    return start_val - i;
                }
            }
            return level3.GetComponent<Module012_Level3_Controller>().randomMove;
        }

        /// <summary>
        /// Starts the computer's animation from the car's current tile, then lowers current_tile by
        /// the chosen count at once; current_car is updated only when the animation ends.
        /// </summary>
        private void playComputer(string value_c)
        {
            GameObject curr = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_car;
            int x = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile;
            int pohyb = najdiPohyb(x);
            StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car, 1f, pohyb, curr));
            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile -= pohyb;
        }

        /// <summary>
        /// Unity calls this when the tile's collider is clicked. Clicks count only while a round is
        /// playing and no movement, computer turn or coroutine is running.
        /// </summary>
        private void OnMouseDown()
        {
            if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().playing && !transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().moving
                && !transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comps_move
                && !transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().running_coroutine)
            {
                int x = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile;
                // int.Parse throws if the label is not a whole number.
                int y = int.Parse(value.text);

                // Only tiles numbered lower than the current one are moves; clicking the current
                // tile or a higher one does nothing.
                if (x - y > 0)
                {
                    // A red tile left by an earlier illegal move is turned back to its normal
                    // sprite, matched by name.
                    if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored)
                    {
                        if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().normal_road;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().normal_left;
                        }
                        if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
                        {
                            transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().normal_right;
                        }
                        transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().colored = false;
                    }

                    

                    GameObject curr = transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_car;
                    // The move length is the difference of the numbers, e.g. from 12 clicking 9
                    // moves 3 counted tiles.
                    StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().car, 1f, x - y,curr));
                    transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comps_move = false;
                    // Only a legal length commits the new number and allows the computer's reply;
                    // an illegal one leaves current_tile unchanged while LerpRoutine animates and
                    // undoes it.
                    if (x - y <= level3.GetComponent<Module012_Level3_Controller>().randomMove && x - y > 0) {
                        transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile = int.Parse(value.text);
                        transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comp_av = true;
                    }
                    // Landing on tile 1 ends the round, and the computer does not reply.
                    if(transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().current_tile == 1)
                    {
                        transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().playing = false;
                        StartCoroutine(waitForComputer());
                    }
                    else if (transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comp_av && transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().playing)
                    {
                        // comps_move blocks further clicks until waitForPlayer has finished the
                        // computer's turn.
                        transform.parent.transform.parent.GetComponent<Module012_Level3_Controller>().comps_move = true;
                        StartCoroutine(waitForPlayer(value.text));
                    }
                }
            }
        }
    }
}
