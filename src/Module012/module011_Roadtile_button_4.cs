/*
 * Runs a turn-based race along a chain of road tiles linked through next. Clicking a numbered tile
 * drives the car there, and the computer then answers with its own move. OnMouseDown checks the
 * controller's flags and starts LerpRoutine; after a legal move it starts waitForPlayer, which
 * waits for the animation to finish and calls playComputer, whose step najdiPohyb picks. Shared
 * state lives on the Module012_Level4_Controller two levels up, while randomMove and
 * infinite_stretch are read from level4. A move longer than randomMove is animated, then undone,
 * and its end tile stays red until the next click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Module012
{
public class Module011_RoadTile_Button_4 : MonoBehaviour {

	/// <summary>
	/// Label whose text is parsed as this tile's number, which OnMouseDown uses as the target tile
	/// index.
	/// </summary>
	public TextMesh value;
	/// <summary>
	/// Z angle in degrees given to the car when it is driven onto this tile past a pass-through
	/// tile, or when an overlong move is undone back onto it.
	/// </summary>
	public int rotation;
	/// <summary>
	/// Following tile in the chain; LerpRoutine advances one hop along it per step.
	/// </summary>
	public GameObject next;
	/// <summary>
	/// A value of -1 marks a pass-through tile, which LerpRoutine drives over without counting it
	/// as a step.
	/// </summary>
	public int turn_count;

	/// <summary>
	/// Tile and car position from before an overlong move; they are set only when iterat exceeds
	/// randomMove and are restored when the move ends.
	/// </summary>
	private GameObject save;
	private Vector3 save_pos;
	public GameObject level4;
	public GameObject trophy;

	void Start () {
	}

	void Update () {
		
	}

	/// <summary>
	/// Puts the car on the controller's startTile at z = -1, keeping the car in front of the tiles,
	/// and then reruns the controller's Start.
	/// </summary>
	public void Restart() {
		Vector3 pozicia = new Vector3(transform.parent.parent.GetComponent<Module012_Level4_Controller>().startTile.transform.position.x, transform.parent.parent.GetComponent<Module012_Level4_Controller>().startTile.transform.position.y, -1);
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().car.transform.position = pozicia;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().Start();
	}


	/// <summary>
	/// Moves the car iterat counted tiles from curr, following next, and then either commits the
	/// end tile as current_car or rolls the move back. While it runs, running_coroutine, the play
	/// screen's coroutine flag and moving are all held true.
	/// </summary>
	IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr){

		transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine = true;
		transform.parent.parent.parent.GetComponent <AiMModule012PlayScreen>().coroutine = true;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().moving = true;


		// Only an overlong move records its starting point, because the else branch below needs it
		// to undo the move.
		if (iterat > level4.GetComponent<Module012_Level4_Controller>().randomMove) {
			save = curr;
			save_pos = new Vector3(car.transform.position.x, car.transform.position.y, car.transform.position.z);
		}
			float elapsedTime = 0;
			// The duration argument is overwritten, so each counted hop takes 0.5 / iterat
			// seconds. For example, iterat 2 gives 0.25 s per tile, and the whole move takes about
			// half a second.
			duration = 0.5f;
			for(int i = 0; i < iterat; i++) {
				elapsedTime = 0;
				Vector3 targetp = transform.position;
				targetp =  curr.GetComponent<Module011_RoadTile_Button_4>().next.transform.position;

				targetp = new Vector3(targetp.x, targetp.y, -1);
				Vector3 startp = car.transform.position;
				// Lerp clamps t at 1, so the car lands exactly on targetp and the exact comparison
				// ends the loop.
				while (car.transform.position != targetp) {
					elapsedTime += Time.deltaTime;
					car.transform.position = Vector3.Lerp(startp, targetp, (elapsedTime / (duration/iterat)));
					yield return null;
				}
				curr = curr.GetComponent<Module011_RoadTile_Button_4>().next;
				// Pass-through tiles are crossed in extra hops that don't use up an iteration; the
				// car is turned to the rotation of the tile it is heading for.
				while (curr.GetComponent<Module011_RoadTile_Button_4>().turn_count == -1) {
					elapsedTime = 0;
					Vector3 start = car.transform.position;
					car.transform.localEulerAngles = new Vector3(0, 0, curr.GetComponent<Module011_RoadTile_Button_4>().next.GetComponent<Module011_RoadTile_Button_4>().rotation);
					Vector3 target = curr.GetComponent<Module011_RoadTile_Button_4>().next.transform.position;
					target = new Vector3(target.x, target.y, -1);
					while (car.transform.position != target) {
						elapsedTime += Time.deltaTime;
						car.transform.position = Vector3.Lerp(start, target, (elapsedTime / (duration/iterat)));
						yield return null;
					}
					curr = curr.GetComponent<Module011_RoadTile_Button_4>().next;
				}
			}
		// A legal move of 1 to randomMove tiles leaves the car where it stopped.
		if (iterat <= level4.GetComponent<Module012_Level4_Controller>().randomMove && iterat > 0){
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_car = curr;
		}
		else {
			// An overlong move, or a count of zero or less, sends the car back to save and
			// save_pos. The tile it reached is swapped to its red sprite and remembered in
			// colored_tile, and the device vibrates.
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_car = save;
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().car.transform.position = save_pos;
			car.transform.localEulerAngles = new Vector3(0, 0, transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_car.GetComponent<Module011_RoadTile_Button_4>().rotation);
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile = curr;
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored = true;
			// Each sprite name is matched to its red counterpart; a sprite with any other name is
			// left as it is.
			if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal") {
				curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().red_road;
			}
			if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal") {
				curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().red_left;
			}
			if (curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal") {
				curr.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().red_right;
			}
			Handheld.Vibrate();

		}


		// The moving flag drops at once, but the running flags stay set for another 0.8 s, so a
		// waiting player or computer turn starts only after that pause.
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().moving = false;
		yield return new WaitForSeconds(0.8f);
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine = false;
		transform.parent.parent.parent.GetComponent <AiMModule012PlayScreen>().coroutine = false;
	}

	/// <summary>
	/// Computer turn. It waits until no move is animating and the player's last move was legal
	/// (comp_av). While the computer moves, the car turns yellow, the player label fades to alpha
	/// 0.29 and the computer label turns black; afterwards the labels are swapped back and the car
	/// turns red.
	/// </summary>
	IEnumerator waitForPlayer(string value_c)
	{
		while (transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine || !transform.parent.parent.GetComponent<Module012_Level4_Controller>().comp_av)
		{
			yield return new WaitForSeconds(0.1f);

		}
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().comps_move = true;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;
		playComputer(value_c); 
		Color fade = new Color (0f, 0f, 0f, 0.29f); 
		Color black = new Color (0f, 0f, 0f);
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

		while (transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// current_tile was already advanced by playComputer, so this checks whether the computer's
		// move reached the finish tile, 23 + infinite_stretch.
		if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile == 23 + level4.GetComponent<Module012_Level4_Controller>().infinite_stretch) //vyhra
		{

			// Adds 20 to score slot 1 of this module, ends play and shows the retry panel.
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1, AiMCore.GetSingleton().GetUserData().GetScore(AiMModule012Controller.GetSingleton().GetModuleId(), 1) + 20);
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().playing = false;
			transform.parent.parent.GetComponent<Module012_Level4_Controller>().retryPanel.SetActive(true);
		}

		transform.parent.parent.GetComponent<Module012_Level4_Controller>().comps_move = false;
		// Clearing comp_av means a new legal player move is needed before another computer turn
		// can start.
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().comp_av = false;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.parent.parent.GetComponent<AiMModule012PlayScreen>().red_car;

	}

	/// <summary>
	/// Used when the player reaches the finish: it waits until the car has stopped and the running
	/// flags have cleared, and then shows movePanel.
	/// </summary>
	IEnumerator waitForComputer()
	{



		while (transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine || transform.parent.parent.GetComponent<Module012_Level4_Controller>().moving)
		{
			yield return new WaitForSeconds(0.1f);
		}

		 transform.parent.parent.GetComponent<Module012_Level4_Controller>().movePanel.SetActive(true);
	}



	/// <summary>
	/// Returns the smallest step that lands on a tile number e with e % (randomMove + 1) == 1,
	/// searching up to randomMove - 1 tiles ahead, and falls back to randomMove. With randomMove 3
	/// and start_val 3, e = 5 gives 5 % 4 = 1, so it returns 2; with start_val 2, neither 3 nor 4
	/// matches, so it returns 3.
	/// </summary>
	int najdiPohyb(int start_val)
	{
		for (int e = start_val + 1; e < start_val + level4.GetComponent<Module012_Level4_Controller>().randomMove; e++) { 
			if (e%(level4.GetComponent<Module012_Level4_Controller>().randomMove+1) == 1) {
				return e - start_val;
			}
		}
		return level4.GetComponent<Module012_Level4_Controller>().randomMove;
	}

	/// <summary>
	/// value_c is not read here. The computer's move starts from the controller's current_car and
	/// current_tile.
	/// </summary>
	void playComputer(string value_c){

		GameObject curr = transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_car;
		int start_val = transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile;
		// The step is held to the finish, 23 + infinite_stretch, so the computer never drives past it.
		int iterat = Mathf.Min(najdiPohyb(start_val), 23 + level4.GetComponent<Module012_Level4_Controller>().infinite_stretch - start_val);

		StartCoroutine (LerpRoutine(transform.parent.parent.GetComponent<Module012_Level4_Controller>().car, 1f, iterat, curr));
		// current_tile is advanced as soon as the animation starts, while the car is still moving;
		// waitForPlayer waits on running_coroutine before reading it.
		transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile +=  iterat;
	}




	/// <summary>
	/// Player turn. Clicks are ignored unless play is on and no move, computer turn or animation is
	/// in progress.
	/// </summary>
	void OnMouseDown(){
		if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().playing && !transform.parent.parent.GetComponent<Module012_Level4_Controller>().moving 
		    && !transform.parent.parent.GetComponent<Module012_Level4_Controller>().comps_move && !transform.parent.parent.GetComponent<Module012_Level4_Controller>().running_coroutine) {



			int start_val = transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile;
			int end_val = int.Parse(value.text);
			// Clicking the current tile or one behind it gives zero or less, and nothing happens.
			int iterat = end_val - start_val;
			if (iterat > 0) {

				// Before a new move, the tile left red by an earlier overlong move gets its normal
				// sprite back.
				if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored) {
					if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite.name == "module012_road_red") {
						transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().normal_road;
					}
					if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite.name == "module012_turn_left_red") {
						transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().normal_left;
					}
					if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite.name == "module012_turn_right_red") {
						transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored_tile.GetComponent <SpriteRenderer>().sprite = transform.parent.parent.GetComponent<Module012_Level4_Controller>().normal_right;
					}
					transform.parent.parent.GetComponent<Module012_Level4_Controller>().colored = false;
				}

				GameObject curr = transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_car;
				StartCoroutine (LerpRoutine(transform.parent.parent.GetComponent<Module012_Level4_Controller>().car, 1f, iterat , curr));
				transform.parent.parent.GetComponent<Module012_Level4_Controller>().comps_move = false;
				// Only a legal move of 1 to randomMove tiles updates current_tile and allows the
				// computer to answer. An overlong move leaves current_tile unchanged, because
				// LerpRoutine undoes it.
				if (iterat <= level4.GetComponent<Module012_Level4_Controller>().randomMove && iterat > 0) {
					transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile = int.Parse(value.text);
					transform.parent.parent.GetComponent<Module012_Level4_Controller>().comp_av = true;

				}




				// Reaching the finish tile with this move ends play, and no computer turn follows.
				if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().current_tile == 23 + level4.GetComponent<Module012_Level4_Controller>().infinite_stretch) {
					transform.parent.parent.GetComponent<Module012_Level4_Controller>().playing = false;
					StartCoroutine (waitForComputer ());
				}	
				else if (transform.parent.parent.GetComponent<Module012_Level4_Controller>().comp_av && transform.parent.parent.GetComponent<Module012_Level4_Controller>().playing){
					// Marks the computer's turn at once, so clicks are blocked while waitForPlayer
					// waits for the animation to finish.
					transform.parent.parent.GetComponent<Module012_Level4_Controller>().comps_move = true;
					StartCoroutine (waitForPlayer (value.text));
				}
	
			}

		}

	}
}

}
