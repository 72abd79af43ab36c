/*
 * Runs a timed logarithm puzzle drawn on a bomb sprite, with levels 2 to 5 of current_level, each
 * played as five rounds. SetCurrentLevel builds a round: it destroys the previous pieces, chooses
 * which bomb parts show and, for levels 4 and 5, picks a fixed puzzle from LevelData before
 * creating the draggable elements and operators and starting the StartCounter countdown. Each
 * frame, Update sends input to the level's controller, which snaps dropped pieces into slot
 * placeholders. When time runs out, StartCounter calls the level's CheckResult, whose ShowResult
 * colours the pieces, adds to score and starts TapForContinue. TapForContinue advances
 * current_level_game and rebuilds the round, and after round five Update opens the finish window,
 * whose buttons save the best score and then move on or replay.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AiMModule033PlayScreen : MonoBehaviour
{
	/// <summary>
	/// Button images drawn by OnGUI: options at the top right, back at the top left, and help to
	/// the left of options.
	/// </summary>
	public Texture2D			m_image_options;
	public Texture2D			m_image_back;
	public Texture2D			help_image;

	/// <summary>
	/// Background sprite that Start stretches over the screen; its child Text carries the
	/// tap-to-continue prompt, drawn at sorting order 100.
	/// </summary>
	public GameObject			m_table_sprite;
	public GameObject			fanfare_sound;
	public GameObject			bomb_tick_sound;
	public GameObject			handle_finish_canvas;
	public GameObject			help_canvas;
	/// <summary>
	/// Gate for input: Update, the OnGUI buttons and StartCounter's loop act only while it is true.
	/// The ShowResult methods and HandleFinishWindow clear it, and TapForContinue and the finish
	/// buttons set it again.
	/// </summary>
	public bool 				click;

	/// <summary>
	/// Object being dragged, with element_index as its position in elements; on release both are
	/// reset to null and -1.
	/// </summary>
	private GameObject 			draged_element;
	private GameObject 			draged_operator;
	private int 				element_index;
	private int 				operator_index;
	/// <summary>
	/// Pieces of the current round. ShowResult2 and ShowResult3 also append answer copies here, so
	/// SetCurrentLevel destroys those copies with the rest.
	/// </summary>
	private List<Element>		elements = new List<Element>();
	/// <summary>
	/// Points in this level: 1, 2 or 3 per correct round at levels 2, 3 and 4–5. The finish buttons
	/// reset it to 0.
	/// </summary>
	private int					score;
	/// <summary>
	/// Round within the level, counted from 1. TapForContinue increments it, and Update opens the
	/// finish window when it reaches 6, after five rounds.
	/// </summary>
	private int					current_level_game;

	/// <summary>
	/// Seconds left in the round; StartCounter takes one off each second.
	/// </summary>
	private int 				time;
	public GameObject 			time_arrow;
	
	public GameObject 			time_bomb;
	public GameObject 			bomb_explosion;
	
	/// <summary>
	/// Level being played. The shown branches handle 2 to 5, and HandleFinishWindow reports the
	/// level to the player as current_level - 1.
	/// </summary>
	public int					current_level;
	public GameObject 			log_prefab;
	public GameObject 			number_prefab;

	/// <summary>
	/// Level 2's single drop slot. Value -10 with index -1 marks it empty; -10 lies below every
	/// random element value, which ranges from -4 to 4.
	/// </summary>
	private ElementPlaceholder	first_level_placeholder;
	/// <summary>
	/// Four element slots for levels 3 to 5, indexed by the 1-based number in a cable child's name,
	/// minus one.
	/// </summary>
	private ElementPlaceholder[] borders_elements_sequence = new ElementPlaceholder[4];
	
	public GameObject 			operators;
	/// <summary>
	/// Three operator slots between the four element slots, used at levels 4 and 5; an empty type
	/// and index -1 mean the slot is empty.
	/// </summary>
	private OperatorPlaceholder[] operators_sequence = new OperatorPlaceholder[3];
	private List<Operator> 		operators_list = new List<Operator>();

	/// <summary>
	/// Set by TapForContinue and cleared by the next mouse press in Update; while it is set, Update
	/// ignores all other input.
	/// </summary>
	private bool 				tap_for_continue;
	/// <summary>
	/// LevelData row ids already used in this level's rounds, so a puzzle is not repeated; it is
	/// cleared on round 1.
	/// </summary>
	private List<int>			levels_id = new List<int>();
	private LevelData			current_level_data;
	/// <summary>
	/// Indexed by current_level - 1: five rounds times the points per round. For example, level 3
	/// gives 5 × 2 = 10.
	/// </summary>
	private int[]				maximum_score = new int[5]{0, 5, 10, 15, 15};
	/// <summary>
	/// Loop condition for BlickClocks; setting it to false ends the pulse at the next 0.2 s step.
	/// </summary>
	private bool 				blick_clocks;
	/// <summary>
	/// True from a result check until TapForContinue ends, so BlickClocks keeps the green or red
	/// clock colour instead of resetting it to white.
	/// </summary>
	private bool				check_result;

	#region level result check

	/// <summary>
	/// Level 2 check: the round is won by placing the element with the largest value. It finds the
	/// maximum, collects every index that holds it (ties all count) and compares the maximum with
	/// the placed value. Example: values 2, -1, 2, 0 give result 2 and correct_logs {0, 2}. An
	/// empty slot keeps -10, so it always loses.
	/// </summary>
	public void CheckResult1()
	{
		check_result = true;

		blick_clocks = false;
		StopCoroutine(BlickClocks());

		// Starts below -4, the lowest value SetValue can draw, so the first element always
		// replaces it.
		float result = -10;
		List<int> correct_logs = new List<int>();

		for(int i=0; i<elements.Count; i++)
		{
			if(result < elements[i].value)
			{
				result = elements[i].value;
			}
		}

		for(int i=0; i<elements.Count; i++)
		{
			if(elements[i].value == result)
			{
				correct_logs.Add(i);
			}
		}
		
		if(result == first_level_placeholder.value)
		{
			time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.green;
			score++;
		}
		else
		{
			time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.red;
			// A wrong answer starts the explosion animation, which runs while the result is on
			// screen.
			StartCoroutine(BombExplosion());
		}
		
		element_index = -1;
		StopCoroutine(StartCounter());				

		ShowResult1(correct_logs);
	}

	/// <summary>
	/// Colours each element green if it held the maximum and red otherwise, reveals its value as "=
	/// v" through its value_border and value_text children, then waits for a tap.
	/// </summary>
	private void ShowResult1(List<int> correct_logs)
	{
		// Blocks input and ends StartCounter's loop until TapForContinue sets it again.
		click = false;

		for(int i=0; i<elements.Count; i++)
		{
			if(correct_logs.Contains(i))
			{
				elements[i].prefab.GetComponent<SpriteRenderer>().color = Color.green;
			}
			else
			{
				elements[i].prefab.GetComponent<SpriteRenderer>().color = Color.red;
			}

			elements[i].prefab.transform.FindChild("value_border").gameObject.SetActive(true);

			elements[i].prefab.transform.FindChild("value_text").gameObject.SetActive(true);
			elements[i].prefab.transform.FindChild("value_text").GetComponent<TextMesh>().text = "= " + elements[i].value;
		}

		StartCoroutine(TapForContinue());
	}

	/// <summary>
	/// Level 3 check: the four slots must hold the elements in ascending order of value. It copies
	/// the elements into an array, sorts the array and hands it to ShowResult2. Example: values 3,
	/// -1, 0, 2 sort to -1, 0, 2, 3.
	/// </summary>
	public void CheckResult2()
	{
		check_result = true;

		blick_clocks = false;
		StopCoroutine(BlickClocks());

		// Sized for the four elements that level 3 creates.
		Element[] correct_logs = new Element[4];

		for(int i=0; i<elements.Count; i++)
		{
			correct_logs[i] = elements[i];
		}

		// For each i, any later smaller value is swapped into position i, so i ends up holding the
		// i-th smallest value.
		for(int i=0; i<elements.Count-1; i++)
		{
			for(int j=i+1; j<elements.Count; j++)
			{
				if(correct_logs[i].value > correct_logs[j].value)
				{
					Element aux = correct_logs[j];
					correct_logs[j] = correct_logs[i];
					correct_logs[i] = aux;
				}
			}
		}

		ShowResult2(correct_logs);
	}

	/// <summary>
	/// Compares slot i with the i-th smallest value. On a mismatch it colours that cable's border
	/// red, shows the matching answer border and places a copy of the correct element there; a
	/// match turns green and hides that border. Only a full match scores 2 points; any miss starts
	/// the explosion.
	/// </summary>
	private void ShowResult2(Element[] correct_logs)
	{
		click = false;
		bool correct_result = true;

		time_bomb.transform.FindChild("cables").FindChild("correct_logs").gameObject.SetActive(true);
		GameObject log_borders = time_bomb.transform.FindChild("cables").FindChild("correct_logs").FindChild("logs_border").gameObject;

		// The comparison is by value, so elements with equal values are interchangeable, and an
		// empty slot's -10 never matches.
		for(int i=0; i<4; i++)
		{
			if(correct_logs[i].value != borders_elements_sequence[i].value)
			{
				correct_result = false;
				time_bomb.transform.FindChild("cables").GetChild(i).FindChild("log_res_border").GetComponent<SpriteRenderer>().color = Color.red;
				log_borders.transform.GetChild(i).gameObject.SetActive(true);

				Element current_element = new Element();
				current_element.prefab = GameObject.Instantiate(correct_logs[i].prefab) as GameObject;
				current_element.prefab.transform.position = log_borders.transform.GetChild(i).position;
				// Adding the copy to elements makes the next SetCurrentLevel destroy it.
				elements.Add(current_element);
			}
			else
			{
				log_borders.transform.GetChild(i).gameObject.SetActive(false);
				time_bomb.transform.FindChild("cables").GetChild(i).FindChild("log_res_border").GetComponent<SpriteRenderer>().color = Color.green;
			}
		}

		if(correct_result == true)
		{
			time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.green;
			score += 2;
		}
		else
		{
			time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.red;
			StartCoroutine(BombExplosion());
		}

		StartCoroutine(TapForContinue());
	}

	/// <summary>
	/// Levels 4 and 5: evaluates the expression built in the slots and passes it to ShowResult3. If
	/// slots 0 to 2 are all empty, it passes -1 at once. Missing values default to float.MinValue
	/// and missing operators to the empty string, which ComputeLog treats as absent.
	/// </summary>
	public void CheckResult3()
	{
		check_result = true;

		blick_clocks = false;
		StopCoroutine(BlickClocks());

		int start_display_index = 0;
		// Skips empty slots and stops at 3 at most; stopping at 3 means slots 0 to 2 are empty.
		for(; borders_elements_sequence[start_display_index].element_index == -1 && start_display_index < 3 ; start_display_index++){}

		if(start_display_index == 3)
		{
			ShowResult3(-1);
			return;
		}

		float result = elements[borders_elements_sequence[start_display_index].element_index].value;
		for(int i=start_display_index; i<3; i++)
		{
			if(borders_elements_sequence[i+1].element_index == -1)
			{
				break;
			}

			float values = elements[borders_elements_sequence[i+1].element_index].value;
			result = ComputeLog(result * 1.0f, values * 1.0f, operators_sequence[i].operator_type);
		}

		// float.MinValue marks an empty slot. Example: with v1 empty, o1 empty and v2 = 0.3,
		// ComputeLog(v1, v2, o1) returns 0.3.
		float v1 = float.MinValue;
		float v2 = float.MinValue;
		float v3 = float.MinValue;
		float v4 = float.MinValue;

		string o1 = operators_sequence[0].operator_type;
		string o2 = operators_sequence[1].operator_type;
		string o3 = operators_sequence[2].operator_type;

		if(borders_elements_sequence[0].element_index > -1)
		{
			v1 = elements[borders_elements_sequence[0].element_index].value;
		}

		if(borders_elements_sequence[1].element_index > -1)
		{
			v2 = elements[borders_elements_sequence[1].element_index].value;
		}
				
		if(borders_elements_sequence[2].element_index > -1)
		{
			v3 = elements[borders_elements_sequence[2].element_index].value;
		}
		
		if(borders_elements_sequence[3].element_index > -1)
		{
			v4 = elements[borders_elements_sequence[3].element_index].value;
		}

		// This value, worked out with * and / before + and -, is the one ShowResult3 judges.
		result = ComputeLevel4Log(v1, v2, v3, v4, o1, o2, o3);

		ShowResult3(result);
	}

	/// <summary>
	/// A result within 0.001 of log10 of the puzzle's log_result wins 3 points; for example, log 2
	/// + log 3 ≈ 0.7782 matches log 6. On a miss it shows the answer from correct_result and starts
	/// the explosion. Finally it colours the cables and the clock, and hides operators that never
	/// left their start position.
	/// </summary>
	private void ShowResult3(float log_value)
	{
		click = false;
		Color mark_color = Color.red;

		// log_value is in base-10 log units because level 4 and 5 pieces store log10 of their
		// number.
		if(Mathf.Abs(Mathf.Log10(current_level_data.log_result) - log_value) < 0.001f)
		{
			mark_color = Color.green;
			score += 3;
		}
		else
		{
			time_bomb.transform.FindChild("cables").FindChild("correct_logs").gameObject.SetActive(true);
			GameObject log_borders =  time_bomb.transform.FindChild("cables").FindChild("correct_logs").FindChild("logs_border").gameObject;
			GameObject operator_borders = time_bomb.transform.FindChild("cables").FindChild("correct_logs").FindChild("operators_border").gameObject;

			int log_nr = 0;
			int op_nr = 0;
			// Even positions index elements and odd positions index operators_list, and -1 ends
			// the answer. For example, a row starting 1, 0, 2, -1 places element 1, operator 0 and
			// element 2. log_nr and op_nr count the borders filled so far.
			for(int i=0; i<current_level_data.correct_result.Length; i++)
			{
				if(current_level_data.correct_result[i] == -1)
				{
					break;
				}

				if(i%2 == 0)
				{
					log_borders.transform.GetChild(log_nr).gameObject.SetActive(true);
					Element current_element = new Element();
					int element_id = current_level_data.correct_result[i];
					current_element.prefab = GameObject.Instantiate(elements[element_id].prefab) as GameObject;
					current_element.prefab.transform.position = log_borders.transform.GetChild(log_nr).position;
					elements.Add(current_element);
					log_nr++;
				}
				else
				{
					operator_borders.transform.GetChild(op_nr).gameObject.SetActive(true);
					Operator current_operators = new Operator();
					int operator_id = current_level_data.correct_result[i];
					current_operators.game_object = GameObject.Instantiate(operators_list[operator_id].game_object) as GameObject;
					current_operators.game_object.transform.position = operator_borders.transform.GetChild(op_nr).position;
					// Like the element copies, these are destroyed by the next SetCurrentLevel
					// because they are in operators_list.
					operators_list.Add(current_operators);
					op_nr++;
				}
			}

			time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.red;
			StartCoroutine(BombExplosion());
		}

		for(int i=0; i<4; i++)
		{
			time_bomb.transform.FindChild("cables").GetChild(i).FindChild("log_res_border").GetComponent<SpriteRenderer>().color = mark_color;
		}

		time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = mark_color;

		// Operators still at start_pos were never placed; hiding them leaves only the used
		// operators and the answer copies visible.
		for(int i=0; i<operators_list.Count; i++)
		{
			if(operators_list[i].game_object.transform.position == operators_list[i].start_pos)
			{
				operators_list[i].game_object.SetActive(false);
			}
		}

		StartCoroutine(TapForContinue());
	}

	/// <summary>
	/// Applies +, -, * or / to two values. Any other type, such as an empty slot's string.Empty,
	/// returns value_1 unless value_1 is the float.MinValue empty marker, in which case it returns
	/// value_2. A missing operator therefore keeps whichever operand exists. Division by zero
	/// follows float rules and gives infinity or NaN.
	/// </summary>
	private float ComputeLog(float value_1, float value_2, string operator_type)
	{
		if(operator_type == "+")
		{
			return value_1 + value_2;
		}
		else if(operator_type == "-")
		{
			return value_1 - value_2;
		}
		else if(operator_type == "*")
		{
			return value_1 * value_2;
		}
		else if(operator_type == "/")
		{
			return value_1 / value_2;
		}
		
		if(value_1 != System.Single.MinValue)
		{
			return value_1;
		}
		
		return value_2;
	}

	/// <summary>
	/// This evaluates v1 o1 v2 o2 v3 o3 v4 with * and / binding tighter than + and -. For example,
	/// 1 + 2 * 3 - 4 gives (1 + 6) - 4 = 3.
	/// </summary>
	private float ComputeLevel4Log(float v1, float v2, float v3, float v4, string o1, string o2, string o3)
	{
		if(o2 == "*" || o2 == "/")
		{
			// aux holds v2 o2 v3, which binds first in this branch.
			float aux = ComputeLog(v2, v3, o2);

			if(o1 == "*" || o1 == "/")
			{
				// Both o1 and o2 bind tightly. Example: 2 * 3 * 4 - 1 gives aux = 12, then 2 * 12
				// = 24, then 24 - 1 = 23.
				return ComputeLog(ComputeLog(v1, aux, o1), v4, o3);
			}
			else
			{
				// When o1 is + or -, (v2 o2 v3) o3 v4 is built first and joined to v1 if o3 is *
				// or /; otherwise the terms are joined left to right.
				if(o3 == "*" || o3 == "/")
				{
					// Example: 1 + 2 * 3 / 4 gives aux = 6, then 1 + (6 / 4) = 2.5.
					return ComputeLog(v1, ComputeLog(aux, v4, o3), o1);
				}

				// Example: 1 - 2 * 3 + 4 gives (1 - 6) + 4 = -1.
				return ComputeLog(ComputeLog(v1, aux, o1), v4, o3);
			}
		}
		else
		{
			// When o2 is + or -, it is the weakest operator, so both sides are evaluated first,
			// unless o3 is + or - too; then the terms are joined left to right.
			if(o3 == "+" || o3 == "-")
			{
				// Example: 5 - 2 + 3 - 1 gives ((5 - 2) + 3) - 1 = 5.
				return ComputeLog(ComputeLog(ComputeLog(v1, v2, o1), v3, o2), v4, o3);
			}

			// Example: 2 * 3 - 4 / 2 gives 6 - 2 = 4, and 1 + 2 - 3 * 4 gives 3 - 12 = -9.
			return ComputeLog(ComputeLog(v1, v2, o1), ComputeLog(v3, v4, o3), o2);
		}
	}

	#endregion

	/// <summary>
	/// Instantiates the round's pieces on the right side of the screen and gives each a value: four
	/// log pieces, or at level 5 two log pieces and three number pieces. Below level 4 the values
	/// are random and are redrawn until no two pieces share an element_string; levels 4 and 5 take
	/// them from current_level_data. Each piece is parented to this object and drawn at sorting
	/// order 5. Its start_pos is where a missed drop returns it.
	/// </summary>
	private void CreateElements()
	{
		float y_pos = 0.0f;

		int elements_number = 4;
		if(current_level == 5)
		{
			elements_number = 5;
		}

		for(int i=0; i<elements_number; i++)
		{
			Element current_element = new Element();
			
			// Log pieces stack at x = 0.825 of the width, starting at y = 0.15 and stepping 0.17:
			// 0.15, 0.32, 0.49 and 0.66.
			Vector3 position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.825f * Screen.width, (0.15f + y_pos) * Screen.height, 0.0f));
			// At level 5, pieces 2 to 4 are numbers on a diagonal. y_pos restarts at 0 and steps
			// by 0.125, which places them at (0.775, 0.55), (0.8375, 0.675) and (0.9, 0.8) of the
			// screen.
			if(current_level == 5 && i > 1)
			{
				if(i == 2)
				{
					y_pos = 0.0f;
				}
					
				current_element.prefab = GameObject.Instantiate(number_prefab) as GameObject;
				position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3((0.775f + y_pos/2.0f) * Screen.width, (0.55f + y_pos) * Screen.height, 0.0f));
				y_pos += 0.125f;
			}
			else
			{
				current_element.prefab = GameObject.Instantiate(log_prefab) as GameObject;
				y_pos += 0.17f;
			}

			current_element.prefab.transform.parent = this.transform;
			current_element.prefab.SetActive(true);
			current_element.SeElementSortingOrder(5);

			current_element.start_pos = position;
			current_element.prefab.transform.position = current_element.start_pos;

			if(current_level < 4)
			{
				current_element.SetValue(current_level, -1);

				// element_string holds both base and value, so only exact duplicates are redrawn;
				// equal values with different bases are kept.
				while(CheckLogsValues(current_element.element_string) == true)
				{
					current_element.SetValue(current_level, -1);
				}
			}
			else if(current_level == 5 && i > 1)
			{
				// Level -1 makes SetValue show the raw number and use it as the value.
				current_element.SetValue(-1, current_level_data.values[i]);
			}
			else
			{
				// Passes the puzzle number, which SetValue turns into its base-10 log.
				current_element.SetValue(current_level, current_level_data.values[i]);
			}

			elements.Add(current_element);
		}
	}

	/// <summary>
	/// Returns true when an existing element has the same element_string. It runs before the new
	/// element is added, so the element never matches itself.
	/// </summary>
	private bool CheckLogsValues(string log_string)
	{
		for(int i=0; i<elements.Count; i++)
		{
			if(elements[i].element_string == log_string)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Instantiates one copy of each of the first four children of operators in a row along the
	/// bottom: x = 0.075, 0.275, 0.475 and 0.675 of the width, at y = 0.1, each scaled to 8% of the
	/// screen height. The type comes from the template child's name.
	/// </summary>
	private void CreateOperators()
	{
		float x_pos = 0.0f;

		for(int i=0; i<4; i++)
		{
			Operator current_operator = new Operator();

			Vector3 position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3((0.075f + x_pos) * Screen.width, (0.1f) * Screen.height, 0.0f));

			current_operator.game_object = GameObject.Instantiate(operators.transform.GetChild(i).gameObject) as GameObject;
			ScaleObject(current_operator.game_object, 0.08f);
			current_operator.game_object.transform.parent = this.transform;
			current_operator.game_object.transform.position = position;
			current_operator.start_pos = position;
			current_operator.operator_type = SetOperatorType(operators.transform.GetChild(i).gameObject);

			operators_list.Add(current_operator);

			x_pos += 0.2f;
		}
	}

	/// <summary>
	/// Maps the name by substring in the order plus, minus, div, multi, and the first match wins. A
	/// name that matches none gives string.Empty, which ComputeLog treats as no operator.
	/// </summary>
	private string SetOperatorType(GameObject go)
	{
		string type = string.Empty;

		if(go.name.Contains("plus"))
		{
			type = "+";
		}
		else if(go.name.Contains("minus"))
		{
			type = "-";
		}
		else if(go.name.Contains("div"))
		{
			type = "/";
		}
		else if(go.name.Contains("multi"))
		{
			type = "*";
		}

		return type;
	}

	#region level handling

	/// <summary>
	/// Shows the end-of-level dialog. The pass mark is 60% of maximum_score truncated to an int: 5
	/// → 3, 10 → 6, 15 → 9. A pass colours the dialog green and enables Continue; a failure colours
	/// it red and states the minimum. Both show the score out of the maximum. Clearing click makes
	/// Update return early, so this runs once.
	/// </summary>
	private void HandleFinishWindow()
	{
		string message = string.Empty;
		
		handle_finish_canvas.SetActive(true);
		click = false;

		bool level_score = (score >= (int)(0.6f * maximum_score[current_level-1]));

		if(level_score == true)
		{
			handle_finish_canvas.gameObject.transform.FindChild("background").GetComponent<Image>().color = Color.green;
			handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = true;

			message = AiMTranslator.Translate("Congratulations") + "! " + AiMTranslator.Translate("You finished Level ") + (current_level-1) + " !\n";
		}
		else
		{
			handle_finish_canvas.gameObject.transform.FindChild("background").GetComponent<Image>().color = Color.red;

			message = AiMTranslator.Translate("failed_finish_level") + (current_level-1) + " !\n";
			message += string.Format(AiMTranslator.Translate("minimum_score"), (int)(0.6f * maximum_score[current_level-1]));
		}
		
		message += AiMTranslator.Translate("Score027") + score + "/" + maximum_score[current_level-1] + " !\n";
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Text").GetComponent<Text>().text = message;
	}
	
	/// <summary>
	/// Saves the best score, resets the round state and opens the help background, then shows the
	/// end screen after level 5 or the next level otherwise.
	/// </summary>
	public void FinishButtonContinue()
	{
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;		

		// The stored score is replaced only when this run beats it.
		if(AiMCore.GetSingleton().GetUserData().GetScore(AiMModule033Controller.GetSingleton().GetModuleId(), current_level) < score)
		{
			AiMCore.GetSingleton().GetUserData().SetScore(AiMModule033Controller.GetSingleton().GetModuleId(), current_level, score);
		}

		score = 0;
		current_level_game = 1;
		handle_finish_canvas.SetActive(false);
		click = true;
				
		// With help open, the next level's countdown waits until OKButton closes it, because
		// StartCounter pauses while help is active.
		help_canvas.transform.FindChild("background").gameObject.SetActive(true);

		if(current_level == 5)
		{
			AiMModule033Controller.GetSingleton().ShowEndScreen();			
		}
		else
		{
			AiMModule033Controller.GetSingleton().ShowPlayScreen(current_level + 1);
		}
	}
	
	/// <summary>
	/// Replays the same level from round 1 with score 0; SetCurrentLevel rebuilds the pieces and
	/// restarts the countdown.
	/// </summary>
	public void FinishButtonAgain()
	{
		handle_finish_canvas.gameObject.transform.FindChild("background").gameObject.transform.FindChild("Continue").GetComponent<Button>().interactable = false;
		handle_finish_canvas.SetActive(false);
		current_level_game = 1;
		score = 0;
		click = true;

		StopCoroutine(BombExplosion());

		SetCurrentLevel(current_level);
	}

	#endregion

	#region legacy Mono functions

	private void OnDisable()
	{

	}
	
	/// <summary>
	/// Resets drag and round state each time the screen is enabled; -1 means no element or operator
	/// is being dragged.
	/// </summary>
	private void OnEnable()
	{
		click = true;
		draged_element = null;
		draged_operator = null;
		element_index = -1;
		operator_index = -1;
		score = 0;
		current_level_game = 1;
	}

	/// <summary>
	/// Draws the options, help and back buttons in immediate-mode GUI, sized from 50 dp and spaced
	/// by 10 dp, and draws nothing while an overlay is open. Each button acts only while click is
	/// true, so it does nothing while a result is shown. Back reopens the help background before
	/// leaving for the start screen.
	/// </summary>
	private void OnGUI()
	{
		if(help_canvas.transform.FindChild("background").gameObject.activeSelf ||
		    handle_finish_canvas.activeSelf ||
			AiMCore.GetSingleton().IsOptionsScreenVisible() || 
			AiMCore.GetSingleton().IsLeaderboardScreenVisible())
		{
			return;
		}

		float space = AiMHelpers.ConvertDpToPx(10);
		float button_size = AiMHelpers.ConvertDpToPx(50);

		//Buton de setari
		Rect options_rect = new Rect(UnityEngine.Screen.width - 0.5f * space - button_size, 0.5f * space, button_size, button_size);
		if(GUI.Button(options_rect, m_image_options, AiMCore.GetSingleton().m_empty_button_style))
		{
			if(click == true)
			{
				AiMCore.GetSingleton().ShowOptionsScreen();
			}
		}

		//Buton de help
		Rect help_image_rect = new Rect(UnityEngine.Screen.width - 1.0f * space - button_size * 2, 0.5f * space, button_size, button_size);
		if(GUI.Button(help_image_rect, help_image, AiMCore.GetSingleton().m_empty_button_style))
		{
			if(click == true)
			{
				help_canvas.transform.FindChild("background").gameObject.SetActive(true);
			}
		}

		//Buton de back
		Rect back_rect = new Rect(0.5f * space, 0.5f * space, button_size, button_size);
		if(GUI.Button(back_rect, m_image_back, AiMCore.GetSingleton().m_empty_button_style))
		{
			if(click == true)
			{
				help_canvas.transform.FindChild("background").gameObject.SetActive(true);
				AiMModule033Controller.GetSingleton().ShowStartScreen();
			}
		}
	}

	/// <summary>
	/// Closes help; Update and StartCounter resume once it is inactive.
	/// </summary>
	public void OKButton()
	{
		help_canvas.transform.FindChild("background").gameObject.SetActive(false);
	}

	#endregion
	
	#region level initialization

	/// <summary>
	/// Builds one round of level_id. It destroys every element and operator object, including
	/// answer copies, and resets the bomb colours. It scales the bomb and log template to the
	/// aspect ratio, then sets the time, arrow angle, slots and visible bomb parts for the level.
	/// It then starts the countdown, creates the elements and runs Update once, so visibility is
	/// applied at once.
	/// </summary>
	public void SetCurrentLevel(int level_id)
	{
		current_level = level_id;

		for(int i=0; i<elements.Count; i++)
		{
			GameObject.Destroy(elements[i].prefab);
		}

		elements.Clear();

		for(int i=0; i<operators_list.Count; i++)
		{
			GameObject.Destroy(operators_list[i].game_object);
		}
		
		operators_list.Clear();

		time_bomb.transform.FindChild("clock").GetComponent<SpriteRenderer>().color = Color.white;
		for(int i=0; i<4; i++)
		{
			time_bomb.transform.FindChild("cables").GetChild(i).FindChild("log_res_border").GetComponent<SpriteRenderer>().color = Color.white;
		}

		float aspect_ratio = Screen.width * 1.0f/Screen.height;
		float scale_bomb = 0.5f;
		float scale_log = 0.12f;
		// Screens no wider than 3:2, such as 4:3 at 1.33, use smaller bomb and log sizes than 16:9
		// at 1.78.
		if(aspect_ratio <= 1.5f)
		{
			scale_bomb = 0.38f;
			scale_log = 0.1f;
		}

		ScaleObject(time_bomb, scale_bomb);
		// Scaling log_prefab, the template, sets the size that every later instance copies.
		ScaleObject(log_prefab, scale_log);

		time_bomb.transform.position = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.35f * Screen.width, 0.75f * Screen.height, 0.0f));

		if(current_level == 2)
		{
			// Start angles pair with the time. At 6 degrees per second, 30, 45 and 60 seconds turn
			// the arrow 180, 270 and 360 degrees from 0, -90 and -180, so it always ends at 180.
			time = 30;
			first_level_placeholder = new ElementPlaceholder(-10, -1);

			time_arrow.transform.localEulerAngles = new Vector3(0, 0, 0);
			SetBombElements(true, false, false, false, false, false);
		}
		else if(current_level == 3)
		{
			for(int i=0; i<4; i++)
			{
				ElementPlaceholder current_log = new ElementPlaceholder(-10, -1);
				borders_elements_sequence[i] = current_log;
			}
			
			time = 45;

			time_arrow.transform.localEulerAngles = new Vector3(0, 0, -90);
			SetBombElements(false, true, false, true, false, false);
		}
		else if(current_level == 4)
		{
			blick_clocks = true;
			// Levels 4 and 5 pulse the clock from the start; levels 2 and 3 start the pulse only
			// once their slots are filled.
			StartCoroutine(BlickClocks());

			if(current_level_game == 1)
			{
				levels_id.Clear();
			}

			for(int i=0; i<4; i++)
			{
				ElementPlaceholder current_log = new ElementPlaceholder(-10, -1);
				borders_elements_sequence[i] = current_log;
			}
			
			for(int i=0; i<3; i++)
			{
				OperatorPlaceholder current_operator = new OperatorPlaceholder(string.Empty, -1);
				operators_sequence[i] = current_operator;
			}

			current_level_data = new LevelData(current_level);
			// -1 picks any of the 19 rows. The loop redraws until the row is unused in this level,
			// and it ends because five rounds use at most five rows.
			int data_level_id = current_level_data.GetLevelData(-1, 0);

			while(levels_id.Contains(data_level_id))
			{
				data_level_id = current_level_data.GetLevelData(-1, 0);
			}
			
			levels_id.Add(data_level_id);
			
			SetLevelResultTable();
			// Two calls give two copies of each operator, eight in operators_list. The second set
			// starts on top of the first, so the same operator type can fill two slots.
			CreateOperators();
			CreateOperators();

			CreateElements();

			time = 60;
			time_arrow.transform.localEulerAngles = new Vector3(0, 0, -180);
			SetBombElements(false, true, true, false, true, true);

		}
		else if(current_level == 5)
		{
			blick_clocks = true;
			StartCoroutine(BlickClocks());

			if(current_level_game == 1)
			{
				levels_id.Clear();
			}

			for(int i=0; i<4; i++)
			{
				ElementPlaceholder current_log = new ElementPlaceholder(-10, -1);
				borders_elements_sequence[i] = current_log;
			}
			
			for(int i=0; i<3; i++)
			{
				OperatorPlaceholder current_operator = new OperatorPlaceholder(string.Empty, -1);
				operators_sequence[i] = current_operator;
			}
			
			current_level_data = new LevelData(current_level);

			int data_level_id = -1;

			// Round 1 draws from rows 0 to 7, because Random.Range excludes the upper bound. Later
			// rounds reach the else below, where 19 is clamped to the 18 rows, giving rows 0 to
			// 17.
			if(current_level_game < 2)
			{
				data_level_id = current_level_data.GetLevelData(0, 8);
				
				while(levels_id.Contains(data_level_id))
				{
					data_level_id = current_level_data.GetLevelData(0, 8);
				}
			}
			else if(current_level < 4)
			{
				data_level_id = current_level_data.GetLevelData(8, 19);
				
				while(levels_id.Contains(data_level_id))
				{
					data_level_id = current_level_data.GetLevelData(8, 19);
				}
			}
			else
			{
				data_level_id = current_level_data.GetLevelData(0, 19);
				
				while(levels_id.Contains(data_level_id))
				{
					data_level_id = current_level_data.GetLevelData(0, 19);
				}
			}

			levels_id.Add(data_level_id);
			
			SetLevelResultTable();
			CreateOperators();
			CreateOperators();
			
			CreateElements();

			time = 60;
			time_arrow.transform.localEulerAngles = new Vector3(0, 0, -180);
			SetBombElements(false, true, true, false, true, true);
		}

		// Each round starts its own countdown from the time set above.
		StartCoroutine(StartCounter());

		CreateElements();

		Update();
	}

	/// <summary>
	/// Turns bomb parts on or off and sets every current operator active or inactive. Level 2 shows
	/// only log_res_border, level 3 shows cables and comparisons, and levels 4 and 5 show cables,
	/// operator borders, operators and the result link.
	/// </summary>
	private void SetBombElements(bool log_res_border, bool cables, bool cables_operators_borders, bool cables_comparisons, bool operators_bool, bool cable_link_result)
	{
		time_bomb.transform.FindChild("log_res_border").gameObject.SetActive(log_res_border);
		time_bomb.transform.FindChild("cables").gameObject.SetActive(cables);
		time_bomb.transform.FindChild("cables").FindChild("operators_borders").gameObject.SetActive(cables_operators_borders);
		time_bomb.transform.FindChild("cables").FindChild("comparisons").gameObject.SetActive(cables_comparisons);
		time_bomb.transform.FindChild("cable_link_result").gameObject.SetActive(cable_link_result);

		for(int i=0; i<operators_list.Count; i++)
		{
			operators_list[i].game_object.SetActive(operators_bool);
		}
	}

	/// <summary>
	/// Writes "log " followed by the target number into the result label at sorting order 6, for
	/// example "log 6".
	/// </summary>
	private void SetLevelResultTable()
	{
		GameObject result_go = time_bomb.transform.FindChild("cable_link_result").FindChild("help_bg").FindChild("value").gameObject;
		result_go.GetComponent<MeshRenderer>().sortingOrder = 6;
		result_go.GetComponent<TextMesh>().text = "log " + current_level_data.log_result.ToString();
	}

	#endregion

	#region Mono functions

	/// <summary>
	/// Puts the prompt text above other sprites and scales both dialogs to the screen width, using
	/// reference widths of 900 and 500 pixels. It then stretches the table sprite by dividing the
	/// world point of (1.5 × width, 1.5 × height) by the sprite's size.
	/// </summary>
	public void Start()
	{
		current_level_game = 1;
		
		m_table_sprite.transform.FindChild("Text").GetComponent<MeshRenderer>().sortingOrder = 100;

		// Example: a 1800 pixel wide screen gives 1800 × 0.9 / 900 = 1.8.
		float aspect_ratio = Screen.width * 0.9f/900;
		handle_finish_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(aspect_ratio, aspect_ratio, 1.0f);
		help_canvas.transform.FindChild("background").GetComponent<RectTransform>().localScale = new Vector3(aspect_ratio, aspect_ratio, 1.0f);

		aspect_ratio = Screen.width * 0.9f/500;
		help_canvas.transform.FindChild("ScoreText").GetComponent<RectTransform>().localScale = new Vector3(aspect_ratio, aspect_ratio, 1.0f);

		Rect window_rect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);

		Vector3 right_corner = gameObject.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.5f * Screen.width + window_rect.width, 0.5f * Screen.height + window_rect.height, 0.0f));

		float x_scale = right_corner.x/m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		float y_scale = right_corner.y/m_table_sprite.GetComponent<SpriteRenderer>().sprite.bounds.size.y;

		m_table_sprite.transform.localScale = new Vector3(x_scale, y_scale, 1.0f);
	}

	/// <summary>
	/// Scales go uniformly toward a target height: the world y of a point ratio × screen height
	/// above the screen centre. scale_border removes the sprite's top border share, border.w pixels
	/// out of the texture height. Example: with ratio 0.1 and no top border, scale_border is 1 and
	/// the scale is that world y divided by the sprite height.
	/// </summary>
	private void ScaleObject(GameObject go, float ratio)
	{
		Sprite current_log = go.GetComponent<SpriteRenderer>().sprite;
		
		float current_height = ratio * Screen.height;
		Vector3 scale_point = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0.0f, 0.5f * Screen.height + current_height, 0.0f));
		
		float scale_border = 1.0f - (current_log.border.w/current_log.texture.height);
		
		float image_scale = scale_point.y/current_log.bounds.size.y/scale_border;
		go.transform.localScale = new Vector3(image_scale, image_scale, 0.0f);
	}

	/// <summary>
	/// Per-frame dispatcher. A pending tap swallows input until a mouse press, and click false
	/// stops everything. While an overlay is open it sets the level's help text and hides the
	/// pieces and the bomb. Otherwise it shows them, handles Escape, refreshes the score and time
	/// line, and mutes the fanfare unless sound is on and score exceeds 2. It then runs the level's
	/// controller and opens the finish window at round 6.
	/// </summary>
	private void Update()
	{
		if(tap_for_continue == true)
		{
			if(Input.GetMouseButtonDown(0))
			{
				tap_for_continue = false;
			}

			return;
		}

		if(click == false)
		{
			return;
		}

		if(AiMCore.GetSingleton().IsOptionsScreenVisible() || 
			AiMCore.GetSingleton().IsLeaderboardScreenVisible() ||
			handle_finish_canvas.activeSelf ||
			help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf)
		{
			string translate = string.Empty;
			// Levels 2 and 3 get help texts 1 and 2; levels 4 and 5 share text 3.
			if(current_level == 2)
			{
				translate = AiMTranslator.Translate("logi_level_1_help");
			}
			else if(current_level == 3)
			{
				translate = AiMTranslator.Translate("logi_level_2_help");
			}
			else if(current_level == 4 || current_level == 5)
			{
				translate = AiMTranslator.Translate("logi_level_3_help");
			}
			
			help_canvas.transform.FindChild("background").FindChild("Text").GetComponent<Text>().text = translate;
			help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(false);

			for(int i=0; i<elements.Count; i++)
			{
				elements[i].prefab.SetActive(false);
			}

			for(int i=0; i<operators_list.Count; i++)
			{
				operators_list[i].game_object.SetActive(false);
			}

			time_bomb.SetActive(false);

			return;
		}

		help_canvas.transform.FindChild("ScoreText").gameObject.SetActive(true);

		for(int i=0; i<elements.Count; i++)
		{
			elements[i].prefab.SetActive(true);
		}
		
		for(int i=0; i<operators_list.Count; i++)
		{
			operators_list[i].game_object.SetActive(true);
		}

		time_bomb.SetActive(true);

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AiMModule033Controller.GetSingleton().ShowStartScreen();
		}

		help_canvas.transform.FindChild("ScoreText").GetComponent<Text>().text = AiMTranslator.Translate("Score") + " : " + score + "    " + AiMTranslator.Translate("TIME") + " " + time;

		m_table_sprite.SetActive(true);
		fanfare_sound.GetComponent<AudioSource>().mute = (AiMCore.GetSingleton().IsSoundEnabled() && score > 2) ? false : true;

		if(current_level == 2)
		{
			FirstLevelController();
		}
		else if(current_level == 3)
		{
			SecondLevelController();
		}
		else if(current_level == 4)
		{
			ThirdLevelController();
		}
		else if(current_level == 5)
		{
			FourthLevelController();
		}

		// Round 6 is reached only after TapForContinue finishes round 5.
		if(current_level_game == 6)
		{
			HandleFinishWindow();
		}
	}

	/// <summary>
	/// Level 2 drop handling for one slot. A release over the empty log_res_border snaps the piece
	/// in, records its value and starts the clock pulse; a release elsewhere returns the piece.
	/// With the slot full, any released piece goes back, and if it was the placed piece the slot
	/// empties and the pulse stops.
	/// </summary>
	private void FirstLevelController()
	{
		ElementDragging();

		if(Input.GetMouseButtonUp(0))
		{
			if(draged_element != null)
			{
				if(first_level_placeholder.element_index == -1)
				{
					if(time_bomb.transform.FindChild("log_res_border").GetComponent<SpriteRenderer>().bounds.Intersects(draged_element.GetComponent<SpriteRenderer>().bounds) == true)
					{
						draged_element.transform.position = time_bomb.transform.FindChild("log_res_border").transform.position;
						first_level_placeholder = new ElementPlaceholder(elements[element_index].value, element_index);

						blick_clocks = true;
						StartCoroutine(BlickClocks());
					}
					else
					{
						draged_element.transform.position = elements[element_index].start_pos;
					}
				}
				else
				{
					draged_element.transform.position = elements[element_index].start_pos;

					if(first_level_placeholder.element_index == element_index)
					{
						first_level_placeholder = new ElementPlaceholder(-10, -1);

						blick_clocks = false;
						StopCoroutine(BlickClocks());
					}
				}

				elements[element_index].SeElementSortingOrder(5);
				draged_element = null;
				element_index = -1;
			}
		}
	}

	/// <summary>
	/// Level 3 drop handling for four slots. Each child of cables whose name contains "link" is a
	/// slot, and the piece snaps into the first empty slot whose log_res_border overlaps it.
	/// Afterwards, any other slot still holding this piece is cleared. The clock pulses only while
	/// all four slots are filled.
	/// </summary>
	private void SecondLevelController()
	{
		ElementDragging();

		if(Input.GetMouseButtonUp(0))
		{
			if(draged_element != null)
			{
				bool valid_position = false;
				int border_id = -2;

				foreach(Transform go in time_bomb.transform.FindChild("cables"))
				{
					if(go.gameObject.name.Contains("link"))
					{
						// The slot number is the third part of the name split on "_", counted from
						// 1; a name like cable_link_2 gives slot index 1.
						string[] sequence = go.gameObject.name.Split('_');
						border_id = int.Parse(sequence[2]);

						if(borders_elements_sequence[border_id-1].element_index == -1)
						{
							Bounds current_bounds = go.FindChild("log_res_border").GetComponent<SpriteRenderer>().bounds;
							
							if(current_bounds.Intersects(draged_element.GetComponent<SpriteRenderer>().bounds) == true)
							{
								borders_elements_sequence[border_id-1].SetValues(elements[element_index].value, element_index);
								draged_element.transform.position = go.FindChild("log_res_border").transform.position;
								valid_position = true;
								break;
							}
						}
					}
				}

				if(valid_position == false)
				{
					// -2 makes border_id - 1 equal -3, which matches no slot, so the loop below
					// clears every slot this piece held.
					border_id = -2;
					draged_element.transform.position = elements[element_index].start_pos;
				}

				int number_of_elements = 0;

				for(int i=0; i<4; i++)
				{
					// Example: a piece moved from slot 0 to slot 2 fills slot 2, then this clears
					// slot 0 because i = 0 differs from border_id - 1 = 2.
					if(borders_elements_sequence[i].element_index == element_index && i != (border_id - 1))
					{
						borders_elements_sequence[i].SetValues(-10, -1);
					}

					if(borders_elements_sequence[i].element_index != -1)
					{
						number_of_elements++;
					}
				}

				if(number_of_elements == 4)
				{
					blick_clocks = true;
					StartCoroutine(BlickClocks());
				}
				else
				{
					blick_clocks = false;
					StopCoroutine(BlickClocks());
				}


				elements[element_index].SeElementSortingOrder(5);
				draged_element = null;
				element_index = -1;
			}
		}
	}

	/// <summary>
	/// Level 4 drop handling: pieces as at level 3, plus operators. The children of the
	/// operators_borders object are the three operator slots, each named with its 1-based number as
	/// the third "_" part. One release can settle a dragged piece and a dragged operator, and each
	/// search runs only while its drag index is set.
	/// </summary>
	private void ThirdLevelController()
	{
		ElementDragging();
		OperatorDragging();

		if(Input.GetMouseButtonUp(0))
		{
			bool valid_element_position = false;
			bool valid_operator_position = false;
			int border_id = -2;
			int operator_id = -2;

			foreach(Transform go in time_bomb.transform.FindChild("cables"))
			{
				if(go.gameObject.name.Contains("link") && element_index != -1)
				{
					string[] sequence = go.gameObject.name.Split('_');
					border_id = int.Parse(sequence[2]);
					
					if(borders_elements_sequence[border_id-1].element_index == -1)
					{
						Bounds current_bounds = go.FindChild("log_res_border").GetComponent<SpriteRenderer>().bounds;
						
						if(current_bounds.Intersects(draged_element.GetComponent<SpriteRenderer>().bounds) == true)
						{
							borders_elements_sequence[border_id-1].SetValues(elements[element_index].value, element_index);
							draged_element.transform.position = go.FindChild("log_res_border").transform.position;
							valid_element_position = true;
							break;
						}
					}
				}

				if(go.gameObject.name.Contains("operators_borders") && operator_index != -1)
				{
					foreach(Transform borders in go.transform)
					{
						string[] sequence = borders.gameObject.name.Split('_');
						operator_id = int.Parse(sequence[2]);

						if(operators_sequence[operator_id-1].operator_index == -1)
						{
							Bounds current_bounds = borders.GetComponent<SpriteRenderer>().bounds;

							if(current_bounds.Intersects(draged_operator.GetComponent<SpriteRenderer>().bounds))
							{
								operators_sequence[operator_id-1].SetValues(operators_list[operator_index].operator_type, operator_index);
								draged_operator.transform.position = borders.transform.position;
								valid_operator_position = true;
								break;
							}
						}
					}
				}
			}

			if(element_index != -1)
			{
				if(valid_element_position == false)
				{
					draged_element.transform.position = elements[element_index].start_pos;
					border_id = -2;
				}
				
				for(int i=0; i<4; i++)
				{
					if(borders_elements_sequence[i].element_index == element_index && i != (border_id - 1))
					{
						borders_elements_sequence[i].SetValues(-10, -1);
					}
				}
				
				elements[element_index].SeElementSortingOrder(5);
				draged_element = null;
				element_index = -1;
			}
			
			if(operator_index != -1)
			{
				if(valid_operator_position == false)
				{
					draged_operator.transform.position = operators_list[operator_index].start_pos;
					operator_id = -2;
				}
				
				for(int i=0; i<3; i++)
				{
					// Clears any other operator slot holding this operator, as for pieces, so each
					// operator sits in at most one slot.
					if(operators_sequence[i].operator_index == operator_index && i != (operator_id - 1))
					{
						operators_sequence[i].SetValues(string.Empty, -1);
					}
				}
				
				draged_operator = null;
				operator_index = -1;
			}
		}
	}

	/// <summary>
	/// Level 5 drop handling. It repeats ThirdLevelController step for step, so the two must be
	/// changed together.
	/// </summary>
	private void FourthLevelController()
	{
		ElementDragging();
		OperatorDragging();
		
		if(Input.GetMouseButtonUp(0))
		{
			bool valid_element_position = false;
			bool valid_operator_position = false;
			int border_id = -2;
			int operator_id = -2;
			
			foreach(Transform go in time_bomb.transform.FindChild("cables"))
			{
				if(go.gameObject.name.Contains("link") && element_index != -1)
				{
					string[] sequence = go.gameObject.name.Split('_');
					border_id = int.Parse(sequence[2]);
					
					if(borders_elements_sequence[border_id-1].element_index == -1)
					{
						Bounds current_bounds = go.FindChild("log_res_border").GetComponent<SpriteRenderer>().bounds;
						
						if(current_bounds.Intersects(draged_element.GetComponent<SpriteRenderer>().bounds) == true)
						{
							borders_elements_sequence[border_id-1].SetValues(elements[element_index].value, element_index);
							draged_element.transform.position = go.FindChild("log_res_border").transform.position;
							valid_element_position = true;
							break;
						}
					}
				}
				
				if(go.gameObject.name.Contains("operators_borders") && operator_index != -1)
				{
					foreach(Transform borders in go.transform)
					{
						string[] sequence = borders.gameObject.name.Split('_');
						operator_id = int.Parse(sequence[2]);
						
						if(operators_sequence[operator_id-1].operator_index == -1)
						{
							Bounds current_bounds = borders.GetComponent<SpriteRenderer>().bounds;
							
							if(current_bounds.Intersects(draged_operator.GetComponent<SpriteRenderer>().bounds))
							{
								operators_sequence[operator_id-1].SetValues(operators_list[operator_index].operator_type, operator_index);
								draged_operator.transform.position = borders.transform.position;
								valid_operator_position = true;
								break;
							}
						}
					}
				}
			}
			
			if(element_index != -1)
			{
				if(valid_element_position == false)
				{
					draged_element.transform.position = elements[element_index].start_pos;
					border_id = -2;
				}
				
				for(int i=0; i<4; i++)
				{
					if(borders_elements_sequence[i].element_index == element_index && i != (border_id - 1))
					{
						borders_elements_sequence[i].SetValues(-10, -1);
					}
				}
				
				elements[element_index].SeElementSortingOrder(5);
				draged_element = null;
				element_index = -1;
			}
			
			if(operator_index != -1)
			{
				if(valid_operator_position == false)
				{
					draged_operator.transform.position = operators_list[operator_index].start_pos;
					operator_id = -2;
				}
				
				for(int i=0; i<3; i++)
				{
					if(operators_sequence[i].operator_index == operator_index && i != (operator_id - 1))
					{
						operators_sequence[i].SetValues(string.Empty, -1);
					}
				}
				
				draged_operator = null;
				operator_index = -1;
			}
		}
	}

	/// <summary>
	/// On a mouse press, starts a drag when the 2D collider under the pointer is tagged Logarithm
	/// or Number, and finds the piece's index in elements. Each frame it then keeps the piece at
	/// the pointer and raises it to sorting order 10, above the resting pieces at 5.
	/// </summary>
	private void ElementDragging()
	{
		Vector3 mouse_position = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		
		if(Input.GetMouseButtonDown(0))
		{
			if(draged_element == null)
			{
				// A ray with a zero direction reports the collider at the point itself.
				RaycastHit2D hit = Physics2D.Raycast(mouse_position, Vector2.zero);
				
				if(hit.collider != null)
				{
					if(hit.transform.gameObject.tag == "Logarithm" || hit.transform.gameObject.tag == "Number")
					{
						draged_element = hit.transform.gameObject;
						
						for(int i=0; i<elements.Count; i++)
						{
							if(draged_element == elements[i].prefab.gameObject)
							{
								element_index = i;
								break;
							}
						}
					}
				}
			}
		}
		
		if(draged_element != null)
		{
			draged_element.transform.position = mouse_position;
		}
		
		if(element_index != -1)
		{
			elements[element_index].SeElementSortingOrder(10);
		}
	}
	
	/// <summary>
	/// Works like ElementDragging for objects tagged Operator, without changing the sorting order.
	/// </summary>
	private void OperatorDragging()
	{
		Vector3 mouse_position = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		
		if(Input.GetMouseButtonDown(0))
		{
			if(draged_operator == null)
			{
				RaycastHit2D hit = Physics2D.Raycast(mouse_position, Vector2.zero);
				
				if(hit.collider != null)
				{
					if(hit.transform.gameObject.tag == "Operator")
					{
						draged_operator = hit.transform.gameObject; 
						
						for(int i=0; i<operators_list.Count; i++)
						{
							if(draged_operator == operators_list[i].game_object)
							{
								operator_index = i;
								break;
							}
						}
					}
				}
			}
		}
		
		if(draged_operator != null)
		{
			draged_operator.transform.position = mouse_position;
		}
	}

	/// <summary>
	/// Countdown. Each 0.5 s step turns the arrow 3 degrees, and every second step plays the tick
	/// (if sound is on) and takes a second off time. It waits while help, options or the
	/// leaderboard is shown, and ends when time reaches 0 or click is cleared. On a timeout it
	/// calls the level's check, with CheckResult3 for levels 4 and 5. Example: 30 s is 60 steps, or
	/// 180 degrees.
	/// </summary>
	private IEnumerator StartCounter()
	{
		int tmp_counter = 0;

		while(time > 0 && click == true)
		{
			while(help_canvas.gameObject.transform.FindChild("background").gameObject.activeSelf || 
			     AiMCore.GetSingleton().IsOptionsScreenVisible() || 
			     AiMCore.GetSingleton().IsLeaderboardScreenVisible())
			{
				yield return null;
			}

			// tmp_counter alternates 0 and 1, so the tick and the decrement happen once per two
			// half-second steps.
			if(tmp_counter == 1)
			{
				if(AiMCore.GetSingleton().IsSoundEnabled() == true)
				{
					bomb_tick_sound.GetComponent<AudioSource>().Play();
				}
			}

			if(tmp_counter == 1)
			{
				time--;
				tmp_counter = 0;
			}
			else
			{
				tmp_counter++;
			}

			time_arrow.transform.Rotate(new Vector3(0,0,3));
			yield return new WaitForSeconds(0.5f);
		}

		if(time == 0)
		{
			if(current_level == 2)
			{
				CheckResult1();
			}
			else if(current_level == 3)
			{
				CheckResult2();
			}
			else
			{
				CheckResult3();
			}
		}
	}

	/// <summary>
	/// Grows the explosion object from scale 0 to 24.5 in 50 steps of 0.02 s, about one second,
	/// then hides it; its sound is muted when sound is off.
	/// </summary>
	private IEnumerator BombExplosion()
	{
		bomb_explosion.SetActive(true);
		bomb_explosion.transform.GetChild(0).GetComponent<AudioSource>().mute = !AiMCore.GetSingleton().IsSoundEnabled();

		int i = 0;
		while(i < 50)
		{
			bomb_explosion.transform.localScale = new Vector3(0.5f * i, 0.5f * i, 0.0f);
			yield return new WaitForSeconds(0.02f);
			i++;
		}

		bomb_explosion.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		bomb_explosion.SetActive(false);
	}

	/// <summary>
	/// Holds the result on screen, then starts the next round. The loop runs every 0.2 s while the
	/// tap is pending or fewer than 30 steps have passed, so a result stays at least 6 s. The
	/// prompt appears only after step 30, so a tap before that means it never shows. It hides the
	/// answer borders, restores click, advances current_level_game and calls SetCurrentLevel.
	/// </summary>
	private IEnumerator TapForContinue()
	{
		tap_for_continue = true;
		GameObject tap_for_continue_text = m_table_sprite.transform.FindChild("Text").gameObject;
		tap_for_continue_text.GetComponent<TextMesh>().text = AiMTranslator.Translate("tap_for_continue");
		
		int counter = 0;
		int wait_counter = 0;
		int add = 1;

		while(tap_for_continue == true || wait_counter < 30)
		{ 
			if(wait_counter > 30)
			{
				tap_for_continue_text.SetActive(true);
			}
			else
			{
				tap_for_continue_text.SetActive(false);
			}

			// counter bounces between 0 and 5, so the prompt grows and shrinks by 0.01 per step
			// and its colour moves from red toward orange.
			if(counter == 0)
			{
				add = 1;
			}
			
			if(counter == 5)
			{
				add = -1;
			}
			
			wait_counter++;
			counter += add;
			
			tap_for_continue_text.transform.localScale = new Vector3(tap_for_continue_text.transform.localScale.x + add * 0.01f, tap_for_continue_text.transform.localScale.y + add * 0.01f, 1.0f);
			tap_for_continue_text.GetComponent<TextMesh>().color = new Color(1.0f, counter * 0.1f, 0.0f);
			
			yield return new WaitForSeconds(0.2f);
		};

		time_bomb.transform.FindChild("cables").FindChild("correct_logs").gameObject.SetActive(false);
		
		tap_for_continue_text.transform.localScale = new Vector3(0.05f, 0.05f, 0.0f);
		tap_for_continue_text.SetActive(false);

		click = true;
		check_result = false;

		current_level_game++;
		SetCurrentLevel(current_level);
	}

	/// <summary>
	/// Pulses the clock every 0.2 s while blick_clocks is true. As counter bounces between 0 and 5,
	/// it grows and shrinks by 0.01 per step and its blue channel moves between 0 and 0.5. When the
	/// pulse ends it restores the saved scale.
	/// </summary>
	private IEnumerator BlickClocks()
	{
		GameObject bomb_clock = time_bomb.transform.FindChild("clock").gameObject;
		Vector3 original_clock_scale = bomb_clock.transform.localScale;

		int counter = 0;
		int add = 1;
		
		while(blick_clocks == true)
		{	
			if(counter == 0)
			{
				add = 1;
			}
			
			if(counter == 5)
			{
				add = -1;
			}

			counter += add;

			bomb_clock.transform.localScale = new Vector3(bomb_clock.transform.localScale.x + add * 0.01f, bomb_clock.transform.localScale.y + add * 0.01f, 1.0f);
			bomb_clock.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, counter * 0.1f);
			
			yield return new WaitForSeconds(0.2f);
		};

		bomb_clock.transform.localScale = original_clock_scale;

		// While a result is showing, the clock keeps its green or red mark instead of turning
		// white.
		if(check_result == false)
		{
			bomb_clock.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f);
		}
	}

	#endregion

	#region helper classes

	/// <summary>
	/// One draggable piece: its object, the value used by the checks, element_string describing
	/// base and value for duplicate checks, and start_pos, where missed drops return it.
	/// </summary>
	private class Element
	{
		public GameObject		prefab;
		public float			value;
		public string 			element_string;
		public Vector3			start_pos;

		/// <summary>
		/// Sets the piece's draw order and puts its text one above. An empty element_string is the
		/// number-piece layout, with its text as the first child; otherwise every child except
		/// value_border must carry a MeshRenderer.
		/// </summary>
		public void SeElementSortingOrder(int order)
		{
			if(element_string == string.Empty)
			{
				prefab.GetComponent<SpriteRenderer>().sortingOrder = order;
				prefab.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = order + 1;
			}
			else
			{
				prefab.GetComponent<SpriteRenderer>().sortingOrder = order;

				foreach(Transform go in prefab.transform)
				{
					if(go.gameObject.name == "value_border")
					{
						go.GetComponent<SpriteRenderer>().sortingOrder = order;
					}
					else
					{
						go.GetComponent<MeshRenderer>().sortingOrder = order + 1;
					}
				}
			}
		}

		/// <summary>
		/// level_id -1 makes a plain number piece showing x_value. Otherwise an integer value is
		/// drawn. At levels 2 and 3, random_order 1 sets b_value, and random_order 0 hides the
		/// lower base and sets a_value. Each base is drawn from 2 to 5, or is 10 one time in five.
		/// Levels 4 and 5 hide every base, use a_value 10 and take value = log10(x_value).
		/// </summary>
		public void SetValue(int level_id, float x_value)
		{
			element_string = string.Empty;

			if(level_id == -1)
			{
				prefab.transform.FindChild("value").GetComponent<TextMesh>().text = "" + x_value;
				value = x_value;
			}
			else
			{
				// Random.Range with ints excludes the upper bound, so the value is -4 to 4.
				value = UnityEngine.Random.Range(-4, 5);

				int a_value = 1;
				int b_value = 1;
				
				int random_order = UnityEngine.Random.Range(0, 2);
				
				if(level_id == 2 || level_id == 3)
				{
					if(random_order == 1)// order == log b (n)
					{
						b_value = UnityEngine.Random.Range(2, 6);
						// exponent is a one-in-five draw; a result of 4 swaps the base for 10.
						int exponent = UnityEngine.Random.Range(0, 5);

						if(exponent == 4)
						{
							b_value = 10;
						}
					}
					else // order == lg n
					{
						prefab.transform.FindChild("dash_base").gameObject.SetActive(false);
						prefab.transform.FindChild("b_base").gameObject.SetActive(false);
						a_value = UnityEngine.Random.Range(2, 6);
						int exponent = UnityEngine.Random.Range(0, 5);

						if(exponent == 4)
						{
							a_value = 10;
						}
					}
				}
				else if(level_id == 4 || level_id == 5)
				{
					prefab.transform.FindChild("dash_base").gameObject.SetActive(false);
					prefab.transform.FindChild("b_base").gameObject.SetActive(false);
					prefab.transform.FindChild("a_base").gameObject.SetActive(false);
					a_value = 10;
					value = Mathf.Log10(x_value);

					random_order = 0;
				}

				prefab.transform.FindChild("a_base").GetComponent<TextMesh>().text = "" + a_value;
				prefab.transform.FindChild("b_base").GetComponent<TextMesh>().text = "" + b_value;

				element_string += "base = " + a_value + "/" + b_value + ", value = " + value;

				// Chooses SetLogNumerator's layout: the numerator is hidden for value 0, for
				// negative values with random_order 1 and for positive values with random_order 0.
				// Example: random_order 0 with value -2 shows it.
				if(value == 0 || (random_order == 1 && value < 0) || (random_order == 0 && value > 0))
				{
					SetLogNumerator(false);
				}
				else
				{
					SetLogNumerator(true);
				}


				// Example: b_value 3 with value -2 shows 9, and a_value 2 with value 3 shows 8.
				if(a_value == 1)// log_b(n)
				{
					prefab.transform.FindChild("value").GetComponent<TextMesh>().text = Mathf.Pow(b_value, Mathf.Abs(value)) + "";
				}
				else if(x_value != -1)
				{
					// The decimal point becomes a comma, so 1.5 shows as 1,5.
					string pp = x_value.ToString();
					prefab.transform.FindChild("value").GetComponent<TextMesh>().text = pp.Replace('.', ',');
				}
				else
				{
					prefab.transform.FindChild("value").GetComponent<TextMesh>().text = Mathf.Pow(a_value, Mathf.Abs(value)) + "";
				}

			}
		}

		/// <summary>
		/// Shows or hides one_value and dash_value and moves the value text to match: smaller,
		/// offset right and centred when they are shown, larger and left-aligned near the origin
		/// when they are hidden.
		/// </summary>
		private void SetLogNumerator(bool active)
		{
			prefab.transform.FindChild("one_value").gameObject.SetActive(active);
			prefab.transform.FindChild("dash_value").gameObject.SetActive(active);

			if(active == true)
			{
				prefab.transform.FindChild("value").transform.localScale = new Vector3(0.0065f, 0.0065f, 1.0f);
				prefab.transform.FindChild("value").transform.localPosition = new Vector3(0.66f, -0.2f, 0.0f);
				prefab.transform.FindChild("value").GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
			}
			else
			{
				prefab.transform.FindChild("value").transform.localScale = new Vector3(0.008f, 0.008f, 1.0f);
				prefab.transform.FindChild("value").transform.localPosition = new Vector3(0.0f, -0.15f, 0.0f);
				prefab.transform.FindChild("value").GetComponent<TextMesh>().anchor = TextAnchor.MiddleLeft;
			}
		}
	}

	/// <summary>
	/// Drop slot for an element: the value copied at drop time and the index into elements, with
	/// -10 and -1 meaning empty.
	/// </summary>
	private class ElementPlaceholder
	{
		public float 	value;
		public int 		element_index;

		public ElementPlaceholder(float new_value, int new_log_index)
		{
			SetValues(new_value, new_log_index);
		}

		public void SetValues(float new_value, int new_log_index)
		{
			value = new_value;
			element_index = new_log_index;
		}
	}

	/// <summary>
	/// Drop slot for an operator: the copied type and the index into operators_list, with
	/// string.Empty and -1 meaning empty.
	/// </summary>
	private class OperatorPlaceholder
	{
		public string operator_type;	
		public int operator_index;
		
		public OperatorPlaceholder(string new_type, int new_operator_index)
		{
			SetValues(new_type, new_operator_index);
		}
		
		public void SetValues(string new_type, int new_operator_index)
		{
			operator_type = new_type;
			operator_index = new_operator_index;
		}
	}

	/// <summary>
	/// Draggable operator with its "+", "-", "*" or "/" type and the start_pos that missed drops
	/// return it to.
	/// </summary>
	private class Operator
	{
		public GameObject	game_object;
		public Vector3 		start_pos;
		public string 		operator_type;
	}

	/// <summary>
	/// Fixed puzzles for levels 4 and 5. It is constructed with the level; GetLevelData then fills
	/// log_result, values and correct_result from one table row and returns the row number.
	/// </summary>
	private class LevelData
	{
		/// <summary>
		/// In levels_4 and levels_5, column 0 of row r is the target number and the later columns
		/// are the piece numbers. The matching correct_results row lists the answer as alternating
		/// element and operator indexes, and -1 ends a shorter answer.
		/// </summary>
		private class LevelsDatabase
		{
			public float[,] levels_4;
			public int[,] correct_results_4;

			public float[,] levels_5;
			public int[,] correct_results_5;

			public LevelsDatabase()
			{
				SetLevels4();
				SetLevels5();
			}

			private void SetLevels4()
			{
				// 19 rows of 5: the target plus four log-piece numbers.
				levels_4 = new float[19, 5]
				{
					{6, 24, 2, 18, 8},			//0
					{8, 60, 1.5f, 5, 3},		//1
					{10, 6, 5, 3, 4},			//2
					{10, 8, 5, 4, 6},			//3
					{12, 2, 3, 8, 9},			//4
					{15, 90, 2, 3, 10},			//5
					{14, 210, 5, 3, 7},			//6
					{14, 21, 2, 5, 35},			//7
					{18, 2, 6, 10, 24},			//8
					{20, 2, 5, 8, 12},			//9
					{20, 16, 15, 4, 3},			//10
					{16, 3.2f, 10, 9.6f, 2},	//11
					{16, 1, 3, 5, 240},			//12
					{24, 2, 3, 4, 36},			//13
					{24, 2, 6, 8, 14},			//14
					{24, 2, 8, 14, 96},			//15
					{30, 2, 5, 12, 90},			//16
					{30, 2, 5, 7.5f, 25},		//17
					{36, 4, 5, 16, 45},			//18
				};

				correct_results_4 = new int[19, 5]
				{
					{0,1,1,1,1},//0
					{0,1,1,1, 2},//1
					{0, 0, 1, 1, 2},//2
					{0, 0, 1, 1, 2},//3
					{2, 0, 1, 1, 0},//4
					{0, 1, 2, 1, 1},//5
					{0, 1, 1, 1, 2},//6
					{3, 1, 2, 0, 1},//7
					{1, 0, 1, 1, 0},//8
					{0, 0, 0, 0, 1},//9
					{1, 0, 2, 1, 3},//10
					{0, 0, 1, 1, 3},//11
					{3, 1, 2, 1, 1},//12
					{3, 0, 0, 1, 1},//13
					{2, 0, 1, 1, 0},//14
					{3, 1, 0, 1, 0},//15
					{1, 0, 2, 1, 0},//16
					{0, 0, 0, 0, 2},//17
					{3, 0, 0, 1, 1},//18
				};
			}

			private void SetLevels5()
			{
				// 18 rows of 6: the target plus five numbers. CreateElements turns the first two
				// into log pieces and the last three into plain numbers.
				levels_5 = new float[18, 6]
				{
					{125, 5, 25, 2, 3, 5},//0
					{64, 2, 4, 3, 6, 8},//1
					{27, 3, 9, 3, 81, 2},//2
					{81, 3, 9, 2, 4, 9},//3
					{25, 5, 12.5f, 4, 5, 2},//4
					{32, 2, 4, 5, 8, 3},//5
					{16, 2, 4, 4, 2, 8},//6
					{216, 6, 3, 3, 72, 36},//7
					{75, 5, 3, 2, 15, 5},//8
					{80, 4, 5, 2, 16, 4},//9
					{56, 2, 7, 3, 8, 28},//10
					{96, 2, 3, 5, 32, 48},//11
					{63, 3, 7, 2, 9, 21},//12
					{45, 3, 5, 2, 9, 15},//13
					{54, 3, 2, 3, 6, 9},//14
					{162, 3, 2, 4, 81, 27},//15
					{175, 5, 7, 2, 25, 15},//16
					{180, 6, 5, 18, 2, 10},//17
				};
				
				correct_results_5 = new int[18, 5]
				{
					{3, 2, 0, -1, -1},//0
					{3, 2, 0, -1, -1},//1
					{2, 2, 0, -1, -1},//2
					{2, 2, 1, -1, -1},//3
					{4, 2, 0, -1, -1},//4
					{2, 2, 0, -1, -1},//5
					{2, 2, 0, -1, -1},//6
					{2, 2, 0, -1, -1},//7
					{2, 2, 0, 0, 1},//8
					{2, 2, 0, 0, 1},//9
					{2, 2, 0, 0, 1},//10
					{2, 2, 0, 0, 1},//11
					{2, 2, 0, 0, 1},//12
					{2, 2, 0, 0, 1},//13
					{2, 2, 0, 0, 1},//14
					{2, 2, 0, 0, 1},//15
					{2, 2, 0, 0, 1},//16
					{3, 2, 0, 0, 1},//17
				};
			}
		}

		/// <summary>
		/// Each LevelData builds its own tables, and SetCurrentLevel creates a new LevelData every
		/// round at levels 4 and 5.
		/// </summary>
		private LevelsDatabase db = new LevelsDatabase();
		public float		log_result;
		public float[]		values;
		public int[]		correct_result;

		private int			current_level;

		public LevelData(int level)
		{
			log_result = 0;
			// Five slots fit level 5; level 4 fills only four values, leaving values[4] at 0.
			values = new float[5];
			correct_result = new int[5];
			current_level = level;
		}

		/// <summary>
		/// start -1 picks any row; otherwise the row runs from start inclusive to end exclusive,
		/// clamped to the table size at level 5. Level 4 reads the level-4 tables, and any other
		/// level reads the level-5 ones.
		/// </summary>
		public int GetLevelData(int start, int end)
		{
			int level_id = 0;

			if(current_level == 4)
			{
				if(start == -1)
				{
					level_id = UnityEngine.Random.Range(0, db.levels_4.GetLength(0));
				}
				else
				{
					level_id = UnityEngine.Random.Range(start, end);
				}

				log_result = db.levels_4[level_id, 0];

				for(int i=0; i<4; i++)
				{
					values[i] = db.levels_4[level_id, i+1];
				}

				for(int i=0; i<5; i++)
				{
					correct_result[i] = db.correct_results_4[level_id, i];
				}
			}
			else
			{
				if(start == -1)
				{
					level_id = UnityEngine.Random.Range(0, db.levels_5.GetLength(0));
				}
				else
				{
					// Example: (0, 19) becomes Range(0, 18), which gives rows 0 to 17.
					level_id = UnityEngine.Random.Range(start, Mathf.Min(end, db.levels_5.GetLength(0)));
				}

				log_result = db.levels_5[level_id, 0];
				
				for(int i=0; i<5; i++)
				{
					values[i] = db.levels_5[level_id, i+1];
				}
				
				for(int i=0; i<5; i++)
				{
					correct_result[i] = db.correct_results_5[level_id, i];
				}
			}

			return level_id;
		}
	}
	
	#endregion
}
