// The start: Module 001 "Roman Memo Game" as its scene held it.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// The module and each screen start inactive, which is Make's default; the controller gets each
	/// screen's GameObject.
	/// </summary>
	static GameObject BuildModule001(GameObject root) {
		GameObject module = Make("Module001", root);
		AiMModule001Controller controller = module.AddComponent<AiMModule001Controller>();
		controller.m_background_color = new Color(0.93f, 0.87f, 0.73f);

		controller.m_start_screen = MakeScreen<AiMModule001StartScreen>("StartScreen", module).gameObject;

		GameObject learn = Make("LearnScreen", module);
		learn.AddComponent<Camera>();
		AiMModule001LearnScreen learn_screen = learn.AddComponent<AiMModule001LearnScreen>();
		learn_screen.m_background_sprite = MakeSprite("Background", learn);
		// The DoubleCard prefab stays out of the scene and serves as the template the learn screen
		// copies; each of its two cards has its text as child 0, and the frame is a third child.
		GameObject double_card = MakePrefab("DoubleCard");
		AiMModule001DoubleCard double_card_script = double_card.AddComponent<AiMModule001DoubleCard>();
		double_card_script.m_roman_card_object = MakeTextSprite("RomanCard", double_card);
		double_card_script.m_decimal_card_object = MakeTextSprite("DecimalCard", double_card);
		double_card_script.m_frame_object = MakeSprite("Frame", double_card);
		learn_screen.m_double_card_prefab = double_card;
		controller.m_learn_screen = learn;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule001PlayScreen play_screen = play.AddComponent<AiMModule001PlayScreen>();
		play_screen.m_background_sprite = MakeSprite("Background", play);
		// The play card keeps its sprite renderer and card script on the root, with the TextMesh
		// child as child 0.
		GameObject card = MakePrefab("Card");
		card.AddComponent<SpriteRenderer>();
		card.AddComponent<AiMModule001CardSprite>();
		MakeTextMesh(card);
		play_screen.m_card_prefab = card;
		controller.m_play_screen = play;

		// Start and end screens get no children here; everything they draw comes from their own
		// components.
		controller.m_end_screen = MakeScreen<AiMModule001EndScreen>("EndScreen", module).gameObject;
		return module;
	}
}
