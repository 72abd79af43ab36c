/*
 * Handles a tap on one numbered road tile in a two-player game where turns move a shared car along
 * a chain of tiles toward lower numbers, ending at tile 1. OnMouseDown turns the gap between the
 * controller's current tile number and this tile's number into a step count. It then starts
 * LerpRoutine to animate the car along each tile's next link, and waitForPlayer to settle the turn
 * once the animation ends. A move of one to three steps is kept and passes the turn; a longer move
 * is played out, undone, and the tile it reached is shown in red until the next accepted tap. Turn
 * state lives on the Module012_Level2_Controller_Multiplayer on the grandparent transform, and car
 * sprites come from the AiMModule012PlayScreen one level above that.
 */
using UnityEngine;
using System.Collections;

namespace Module012
{

	public class Module011_RoadTile_Button_2_Multiplayer : MonoBehaviour {

		/// <summary>
		/// Its text must parse as an integer; it is the tile's number, compared with the
		/// controller's current_tile to get a step count.
		/// </summary>
		public TextMesh value;
		/// <summary>
		/// Z angle in degrees given to the car when the turn loop in LerpRoutine moves it onto this
		/// tile.
		/// </summary>
		public int rotation;
		/// <summary>
		/// Tile the car moves to from this one; LerpRoutine follows these links, so every tile a
		/// move can reach needs one set.
		/// </summary>
		public GameObject next;
		/// <summary>
		/// A value of -1 marks a tile the car passes through without it counting as a step; any
		/// other value counts.
		/// </summary>
		public int turn_count; 

		/// <summary>
		/// Tile the car stood on before a move of more than three steps, restored once that move
		/// has been played out.
		/// </summary>
		GameObject save;
		/// <summary>
		/// Copy of the car's position at the start of such a move, restored with save.
		/// </summary>
		Vector3 save_pos;

		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		/// <summary>
		/// Puts the car back on the start tile and resets the labels and car sprite to the state
		/// where the hrac1 side moves.
		/// </summary>
		public void Restart(){
			// Keeps the start tile's x and y but forces z to -1, the same depth LerpRoutine uses
			// for every target.
			Vector3 startPos = new Vector3 (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().startTile.transform.position.x, transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().startTile.transform.position.y, -1f);
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().car.transform.position = startPos;

			Color fade = new Color (0f, 0f, 0f, 0.29f);
			Color black = new Color (0f, 0f, 0f);

			// These settings match the else branch of waitForPlayer: PlayerText solid,
			// ComputerText faded and the red car.
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().hrac1 = true;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = black;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = fade;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;
			// The controller's Start runs again only after the car and labels are reset.
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().Start ();

		}

		/// <summary>
		/// Animates the car step by step from curr and then either keeps the move and passes the
		/// turn or undoes it and marks the tile reached.
		/// </summary>
		IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr) {

			// Raised before the first yield, so a waitForPlayer started in the same frame already
			// sees running_coroutine set and waits for this routine.
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().running_coroutine = true;
			transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().moving = true;

			// Only an overlong move is undone later, so only then are the starting tile and a copy
			// of the car's position kept.
			if (iterat > 3) {
				save = curr;
				save_pos = new Vector3 (car.transform.position.x, car.transform.position.y, car.transform.position.z);
			}

			float elapsedTime = 0;
			// The duration argument is ignored and the whole move takes about 0.5 seconds split
			// evenly: for iterat 5 each segment gets 0.5 / 5 = 0.1 s.
			duration = 0.5f;

			// Each pass is one step: a move to the next tile, then any run of turn_count -1 tiles
			// after it.
			for (int i = 0; i < iterat; i++) {

				elapsedTime = 0f;
				Vector3 targetp = this.transform.position;
				targetp = curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().next.transform.position;
				targetp = new Vector3 (targetp.x, targetp.y, -1f);
				Vector3 startp = car.transform.position;

				// Vector3.Lerp clamps its fraction to 1, so once elapsedTime passes the segment
				// time the car lands exactly on targetp and this exact comparison ends the loop.
				while (car.transform.position != targetp) {
					elapsedTime += Time.deltaTime;

					car.transform.position = Vector3.Lerp (startp, targetp, (elapsedTime / (duration/iterat)));
					yield return null;
				}

				curr = curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().next;

				// Tiles marked -1 are crossed within the same step, each time turning the car to
				// the following tile's rotation before moving; a step with no such tiles leaves
				// the heading unchanged.
				while (curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().turn_count == -1) {
					elapsedTime = 0f;
					Vector3 start = car.transform.position;
					car.transform.localEulerAngles = new Vector3 (0, 0, curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer> ().next.GetComponent<Module011_RoadTile_Button_2_Multiplayer> ().rotation);
					Vector3 target = curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer> ().next.transform.position;
					target = new Vector3 (target.x, target.y, -1f);
					while (car.transform.position != target) {
						elapsedTime += Time.deltaTime;

						car.transform.position = Vector3.Lerp (start, target, (elapsedTime / (duration/iterat)));
						yield return null;
					}
					curr = curr.GetComponent<Module011_RoadTile_Button_2_Multiplayer>().next;
				}
				
			}

			// From OnMouseDown iterat is always positive, so this branch is a legal move of one to
			// three steps: the car stays where it ended and hrac1 flips to pass the turn.
			if (iterat <= 3 && iterat > 0) {
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().current_car = curr;
				if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().hrac1) {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().hrac1 = false;
				} else {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().hrac1 = true;
				}
			} else {
				// A move of more than three steps is undone: the car returns to the saved tile,
				// position and heading, and the tile it reached becomes colored_tile without the
				// turn changing.
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().current_car = save;
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().car.transform.position = save_pos;
				car.transform.localEulerAngles = new Vector3 (0, 0, transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().current_car.GetComponent<Module011_RoadTile_Button_2_Multiplayer> ().rotation);
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile = curr;
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored = true;
				// The reached tile's sprite is swapped to its red version by sprite name, and
				// OnMouseDown checks the red names to swap back; a sprite with any other name is
				// left as it is.
				if (curr.GetComponent<SpriteRenderer> ().sprite.name == "module012_road_normal") {
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().red_road;
				}
				if (curr.GetComponent<SpriteRenderer> ().sprite.name == "module012_turn_left_normal") {
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().red_left;
				}
				if (curr.GetComponent<SpriteRenderer> ().sprite.name == "module012_turn_right_normal") {
					curr.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().red_right;
				}
				// The device vibrates only on this rejected move.
				Handheld.Vibrate ();
			}

			// moving clears at once, but running_coroutine and the play screen's coroutine flag
			// stay set for another 0.8 s, which blocks taps and holds waitForPlayer until then.
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().moving = false;
			yield return new WaitForSeconds (0.8f);
			transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().running_coroutine = false;
			transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;

		}

		/// <summary>
		/// Polls every 0.1 s until LerpRoutine has fully finished, then either ends the game or
		/// updates the labels and car sprite for the side that moves next.
		/// </summary>
		IEnumerator waitForPlayer(string value_c) {

			while (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().running_coroutine) {
				yield return new WaitForSeconds (0.1f);
			}

			// current_tile was set by OnMouseDown before the car moved, so a legal move onto tile
			// 1 ends the game; hrac1 was already flipped after that move, so false here means the
			// hrac1 side made the winning move and gets the first message.
			if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().current_tile == 1) {
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().playing = false;
				if (!transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().hrac1) {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().whichWon = "Hráč 1 vyhral!";
				} else {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().whichWon = "Hráč 2 vyhral!";
				}
				transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().movePanel.SetActive (true);
			} else {
				
				Color fade = new Color (0f, 0f, 0f, 0.29f);
				Color black = new Color (0f, 0f, 0f);

				// Highlights the side about to move: with hrac1 false, ComputerText turns solid,
				// PlayerText fades and the car becomes yellow; otherwise the reverse with the red
				// car.
				if (!transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().hrac1) {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = fade;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = black;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;

				} else {
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().color = black;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().PlayerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().color = fade;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().ComputerText.GetComponent<TextMesh> ().fontStyle = FontStyle.Normal;
					transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;
				}
			}
		}

		/// <summary>
		/// Starts a move toward this tile when the game is running and idle, using the tapped
		/// tile's number to size the move.
		/// </summary>
		void OnMouseDown(){
			// Taps are ignored after the game ends and while a move or its 0.8 s tail is running.
			if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().playing && !transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().moving && !transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().running_coroutine) {
				int val_c = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer> ().current_tile;
				// int.Parse throws on text that is not an integer. Example: current_tile 10 and a
				// tapped tile showing 8 give 2 steps; showing 4 gives 6 steps, which is played out
				// and undone; showing 10 or more gives 0 or less and nothing happens.
				int val = int.Parse(value.text);
				int interation = val_c - val;
				if (interation > 0) {
					// Before a new move, a tile left red by an earlier overlong move goes back to
					// its normal sprite and the colored flag clears.
					if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored){
						if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite.name == "module012_road_red"){
							transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().normal_road;
						}
						if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite.name == "module012_turn_left_red"){
							transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().normal_left;
						}
						if(transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite.name == "module012_turn_right_red"){
							transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored_tile.GetComponent<SpriteRenderer> ().sprite = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().normal_right;
						}
						transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().colored = false;
					}
					// The move starts from current_car, the tile the car last stopped on after a
					// legal move.
					GameObject cur_car = transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().current_car;
				StartCoroutine(LerpRoutine (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().car, 1f, val_c - val, cur_car));
					// current_tile advances only for a legal move, and right away, before the
					// animation finishes; waitForPlayer reads it once the car has stopped.
					if (val_c - val <= 3 && val_c - val > 0) {
						transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().current_tile = int.Parse (value.text);
					}
					if (transform.parent.transform.parent.GetComponent<Module012_Level2_Controller_Multiplayer>().playing) {
						StartCoroutine (waitForPlayer (value.text));
					}
				}

			}
		}

	}
}
