/*
 * Each road tile is a tappable button in a two-player race. A tap on a tile ahead of the car
 * starts LerpRoutine, which animates the car hop by hop along the next links, and starts
 * waitForPlayer, which updates the turn display or declares the winner once running_coroutine
 * clears. All game state lives on the multiplayer controller two levels up the hierarchy and on
 * the play screen component three levels up, so these scripts must sit at exactly those depths. A
 * move of 1 or 2 counted tiles passes the turn; a longer move is animated, marked red and undone.
 */
using UnityEngine;
using System;
using System.Collections;
using Module012;

namespace Module012
{
	public class Module011_RoadTile_Button_Multiplayer : MonoBehaviour
	{
	    /// <summary>
	    /// Holds this tile's number. OnMouseDown parses it as an int, so non-numeric text makes
	    /// Int32.Parse throw.
	    /// </summary>
	    public TextMesh value;
		/// <summary>
		/// Z angle in degrees given to the car when it leaves a pass-through tile onto this one,
		/// and when an undone move puts the car back here.
		/// </summary>
		public int rotation;
		/// <summary>
		/// Tile and car position saved before a move longer than 2, so that the move can be undone.
		/// </summary>
		GameObject save;
		Vector3 save_pos;
		/// <summary>
		/// Following tile on the road. LerpRoutine walks this chain, so every tile the car can
		/// reach needs it set.
		/// </summary>
		public GameObject next;
		/// <summary>
		/// -1 marks a pass-through tile: the car keeps driving onto next, and that hop does not
		/// count as a step.
		/// </summary>
		public int turn_count;
	
	    void Start()
	    {

	    }
	
	    void Update()
	    {
	    }

		/// <summary>
		/// Resets a game: puts the car on the start tile, gives the turn to player 1 with the red
		/// car and player 1's label highlighted, then re-runs the controller's Start, which resets
		/// current_car, current_tile and the panels.
		/// </summary>
		public void Restart()
		{
			Vector3 pos = new Vector3 (((transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().startTile.transform.position).x),
				                    (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().startTile.transform.position).y, -1);
			// Alpha 0.29 fades the label of the waiting player; full black marks the player on
			// turn.
			Color col_fadded = new Color (0, 0, 0, 0.29f);
			Color col = new Color (0, 0, 0);

			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().car.transform.position = pos;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1 = true;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = col;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = col_fadded;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().red_car;
			// Must come after the car is moved, because Start records the car's position as
			// startPosition.
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().Start ();
		}
	    
		/// <summary>
		/// Animates a move of iterat counted steps starting from tile curr. A move of 1 or 2 steps
		/// is committed and passes the turn; any other move is undone.
		/// </summary>
		IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr) //FUNKCIA KTORA ANIMUJE POSUVANIE AUTICKA OD TEJTO DLAZDICE PO TU KAM SA "PRESUNE"
        {
            //NASTAVI PREMENNE AKO BEZI COROUTINE, PREMENNA SA NASTAVI AJ V AiMPlayScreenu
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().running_coroutine = true;
			// StartCoroutine runs this body up to its first yield, so these flags are already set
			// when OnMouseDown starts waitForPlayer, and that routine waits for the animation.
			transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen> ().coroutine = true;
            transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().moving = true;

            //KED HRAC POSUNIE O VIAC AKO 2, ULOZI JEHO POLOZKU A POZICIU ABY SA DALA VRATIT
            if (iterat > 2)
			{
				save = curr;
				save_pos = new Vector3 (car.transform.position.x, car.transform.position.y, car.transform.position.z);
			}
            //SEKVENCIA NA 1 PRESUN
            float elapsedTime = 0;
            // The duration argument is replaced here, so every hop, pass-through hops included,
            // takes 0.5 / iterat seconds. A 2-step move spends 0.25 s per hop.
            duration = 0.5f;
			for (int i = 0; i < iterat; i++) {
				elapsedTime = 0;

				//NAJPRV POSUN VPRED
				Vector3 targetp = this.transform.position;
				targetp = curr.GetComponent<Module011_RoadTile_Button_Multiplayer> ().next.transform.position;
				targetp = new Vector3 (targetp.x, targetp.y, -1); 
				Vector3 startp = car.transform.position;
				// Lerp clamps its factor at 1, so once elapsedTime reaches duration / iterat the
				// car sits exactly on targetp and this equality test ends the loop.
				while (car.transform.position != targetp) {
					elapsedTime += Time.deltaTime;
					car.transform.position = Vector3.Lerp (startp, targetp, elapsedTime / (duration / iterat));
					yield return null;
				}
				// curr is now the tile the car stands on.
				curr = curr.GetComponent<Module011_RoadTile_Button_Multiplayer> ().next;

				//TERAZ SA ROBI ZATACKA AK NA DLAZDICI JE ZATACKA
                while (curr.GetComponent<Module011_RoadTile_Button_Multiplayer>().turn_count == -1)
				{ 
					elapsedTime = 0;

					Vector3 start = car.transform.position;
					// The car turns to the rotation of the tile it is about to enter before it
					// moves.
					car.transform.localEulerAngles = new Vector3 (0, 0, curr.GetComponent<Module011_RoadTile_Button_Multiplayer>().next.GetComponent<Module011_RoadTile_Button_Multiplayer>().rotation);
					Vector3 target = curr.GetComponent<Module011_RoadTile_Button_Multiplayer>().next.transform.position;
					target = new Vector3 (target.x, target.y, -1);

		            while (car.transform.position != target)
		            {
		                elapsedTime += Time.deltaTime;
		                car.transform.position = Vector3.Lerp(start, target, elapsedTime / (duration / iterat));
		                yield return null;
		            }
					curr = curr.GetComponent<Module011_RoadTile_Button_Multiplayer>().next;
				}
			}
            // The car stays on curr, which becomes current_car, and the turn flips. current_tile
            // was already set by OnMouseDown.
            if (iterat <= 2 && iterat > 0)  //IBA KED JE POSUN MOZNY SA ZMENI HRAC
            {
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().current_car = curr;
                if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().hrac1)
                {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1 = false;
                }
                else
                {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1 = true;
                }
            }
            else       //AK NIE TAK SA NASTAVIA ZASE ULOZENE HODNOTY, NASTAVI PUVODNU POZICIU
            {
				// The car goes back to the tile and position saved at the start. OnMouseDown
				// reaches this branch only with iterat above 2, so save has been set.
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().current_car = save;
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().car.transform.position = save_pos;
				car.transform.localEulerAngles = new Vector3 (0, 0, transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().current_car.GetComponent<Module011_RoadTile_Button_Multiplayer> ().rotation);
				// Remembers the tile where the car ended so the next accepted tap can turn it back
				// from red.
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile = curr;
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored = true;

                //AK JE POSUN NEMOZNY TAK SA DA TERAZ DLAZDICI KAM SA PRESUNUL HRAC CERVENA, A HRAC TAM NEZOSTANE
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal")
                {
					// Each normal sprite is swapped, matched by name, for its red version. A tile
					// with any other sprite name keeps it.
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().red_road;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal")
                {
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().red_left;
                }
                if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal")
                {
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().red_right;
                }

                // Vibrates the handheld device to signal the refused move.
                Handheld.Vibrate();

            }
			// moving clears now, but running_coroutine stays set 0.8 s longer. Taps stay blocked
			// and waitForPlayer holds the turn display until that pause ends.
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().moving = false;

            yield return new WaitForSeconds(0.8f);
			transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().running_coroutine = false;
			transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen> ().coroutine = false;
        }
        
		/// <summary>
		/// Polls every 0.1 s until LerpRoutine clears running_coroutine, then either ends the game
		/// or shows whose turn it is.
		/// </summary>
		IEnumerator waitForPlayer(string value_c)
        {
			while (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().running_coroutine)
				yield return new WaitForSeconds (0.1f);
            
            //AK CIEL TAK ROB VITAZSTVO
			Color fade = new Color(0.0f, 0.0f, 0.0f, 0.29f);
			Color black = new Color(0.0f, 0.0f, 0.0f);
			// Tile 20 is the goal. current_tile reaches it only through a legal move, and that
			// move has already flipped hrac1.
			if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().current_tile == 20)
            {
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().playing = false;
                // The turn flipped after the winning move, so hrac1 false means player 1 made it.
                if (!transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1) {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().whichWon = "Hráč 1 vyhral!";
				} else {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().whichWon = "Hráč 2 vyhral!";
				}
				transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().movePanel.SetActive(true);
            }
            else {
				// hrac1 false means player 2 is on turn: player 1's label fades and the car shows
				// the yellow sprite. Otherwise player 1 gets the red car back.
				if (!transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().hrac1) {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = fade;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = black;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen> ().yellow_car;
				} else {
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = black;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = fade;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer> ().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen> ().red_car;
				}
            }
		}

        /// <summary>
        /// Unity calls this on a click or tap on this tile's collider.
        /// </summary>
        void OnMouseDown()
		{
			// Taps are ignored after the game ends and while a move or its pause is running.
			if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().playing && !transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().moving && !transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().running_coroutine) {
                int tile = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().current_tile;
                // result - tile is the number of counted steps: from tile 3, tapping 5 asks for 2.
                // A tap on the current tile or a tile behind it does nothing.
                int result = System.Int32.Parse(value.text);

                //AK DLAZDICA KAM CHCE IST JE VACSIA AKO AKTUALNA
                if (result - tile > 0)
                {
                    //AK BOLA NEJAKA DLAZDICA CERVENA, VRATI JEJ NORMALNY SPRITE
					if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().colored) 
					{
						// Matching is by sprite name, so the red sprites must carry exactly these
						// asset names.
						if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red")
						{
							transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().normal_road;
						}
						if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red")
						{
							transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().normal_left;
						}
						if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red")
						{
							transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().normal_right;
						}
						transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().colored = false;
					}

					GameObject car_back_c = transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().current_car;
					// current_car is the tile the car stands on; LerpRoutine walks the next links
					// from it.
					StartCoroutine (LerpRoutine(transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer>().car, 1f, result - tile, car_back_c));
					// current_tile is set right away for a legal move, before the animation ends,
					// so waitForPlayer sees it. From tile 18, tapping 20 sets it to 20 and ends
					// the game. A longer request leaves it unchanged.
					if (result - tile <= 2 && result - tile > 0)
                    {
						transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().current_tile = System.Int32.Parse (value.text);
                    }

					if (transform.parent.parent.GetComponent<Module012_Level1_Controller_Multiplayer> ().playing) {
						StartCoroutine (waitForPlayer (value.text));
                    }
                }

            }
            
        }
        
	}
}
