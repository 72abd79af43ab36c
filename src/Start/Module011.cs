// The start: Module 011 "Triangle Similarity" as its scene held it: each level the PizzaMan above three boxes of slices.
using Module011;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Triangle Similarity module: a controller with start, play and end screens. The
	/// play screen holds a warning text, a warning background Image and three pizza levels. Each
	/// level is typed by its own level, drop point and slice components.
	/// </summary>
	static GameObject BuildModule011(GameObject root) {
		GameObject module = Make("Module011", root);
		AiMModule011Controller controller = module.AddComponent<AiMModule011Controller>();
		// MakeScreen returns the screen component, so .gameObject gives the controller the object
		// itself.
		controller.m_start_screen = MakeScreen<AiMModule011StartScreen>("StartScreen", module).gameObject;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule011PlayScreen play_screen = play.AddComponent<AiMModule011PlayScreen>();
		play_screen.warningText = MakeUIText("WarningText", play);
		// The Image is added to the new UI object, so warningBackground holds the Image, not the
		// GameObject.
		play_screen.warningBackground = MakeUI("WarningBackground", play).AddComponent<Image>();
		// The three type arguments pair each level with its own level controller, drop point and
		// slice script. Only the name and these types differ between the three calls.
		play_screen.Level1 = MakePizzaLevel<AiMModule011_Level1_alt, AiMModule011_DropPoint_alt, AiMModule011PizzaLevel1>("Level1", play);
		play_screen.Level2 = MakePizzaLevel<AiMModule011_Level2_alt, AiMModule011_DropPoint2_alt, AiMModule011PizzaLevel2>("Level2", play);
		play_screen.Level3 = MakePizzaLevel<AiMModule011_Level3_alt, AiMModule011_DropPoint3_alt, AiMModule011PizzaLevel3>("Level3", play);
		controller.m_play_screen = play;

		controller.m_end_screen = MakeScreen<AiMModule011EndScreen>("EndScreen", module).gameObject;
		return module;
	}

	/// <summary>A level: its PizzaMan (the drop point, four labels) and Boxes with three boxes, each holding a slice.</summary>
	static GameObject MakePizzaLevel<TLevel, TDrop, TPizza>(string name, GameObject play) where TLevel : Component where TDrop : Component where TPizza : Component {
		GameObject level = Make(name, play);
		level.AddComponent<TLevel>();
		GameObject pizzaman = MakeSprite("PizzaMan", level);
		// Placing PizzaMan at y 2 puts it above the boxes, which sit at y −2.
		pizzaman.transform.position = new Vector3(0, 2, 0);
		pizzaman.AddComponent<BoxCollider2D>();
		pizzaman.AddComponent<TDrop>();
		// Four TextMesh labels are made and assigned in order, first to fourth.
		AiMModule011_PizzamanController labels = pizzaman.AddComponent<AiMModule011_PizzamanController>();
		labels.first_label = MakeTextMesh(pizzaman).GetComponent<TextMesh>();
		labels.second_label = MakeTextMesh(pizzaman).GetComponent<TextMesh>();
		labels.third_label = MakeTextMesh(pizzaman).GetComponent<TextMesh>();
		labels.fourth_label = MakeTextMesh(pizzaman).GetComponent<TextMesh>();
		GameObject boxes = Make("Boxes", level, true);
		for (int i = 0; i < 3; i++) {
			GameObject box = MakeSprite("Box", boxes);
			// 3 * i − 3 gives x −3, 0 and 3 for i = 0, 1, 2: three boxes 3 units apart, centred on
			// x 0.
			box.transform.position = new Vector3(3 * i - 3, -2, 0);
			AiMModule011_PizzaBox_Controller sides = box.AddComponent<AiMModule011_PizzaBox_Controller>();
			sides.side_a = MakeTextMesh(box).GetComponent<TextMesh>();
			sides.side_b = MakeTextMesh(box).GetComponent<TextMesh>();
			sides.side_c = MakeTextMesh(box).GetComponent<TextMesh>();
			sides.side_d = MakeTextMesh(box).GetComponent<TextMesh>();
			GameObject slice = MakeSprite("Slice", box);
			slice.AddComponent<BoxCollider2D>();
			slice.AddComponent<CanvasGroup>();
			// Each slice gets a collider, a CanvasGroup and Draggable_alt, alongside the level's
			// own slice component added next.
			slice.AddComponent<Draggable_alt>();
			// All three slices get the same PizzaMan in their "PizzaMan" field, set by name, so
			// they share one drop target.
			SetField(slice.AddComponent<TPizza>(), "PizzaMan", pizzaman);
		}
		return level;
	}
}
