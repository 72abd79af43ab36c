// The start: Module 077 "House of Cards" as its scene held it: the hub's menu and its two card games,
// Arithmetricks (008) and Geometricks (009), with the listeners of their uGUI buttons.
using UnityEngine;
using UnityEngine.Events;

public static partial class AiMStart
{
	static GameObject BuildModule077(GameObject root) {
		GameObject module = Make("Module077", root);
		AiMModule008Controller_2 hub = module.AddComponent<AiMModule008Controller_2>();

		GameObject menu = Make("HouseOfCardsMenu", module);
		menu.AddComponent<AiMModule008Start>();
		MakeUI("background", menu);
		MakeUIText("TitleLabel", menu);
		MakeButton("ArithmetricksButton", menu, hub.ArithmetricksButton);
		MakeButton("GeometricksButton", menu, hub.GeometricksButton);
		hub.main_bg = menu;

		hub.arithmetricks_GO = MakeCardGame<AiMModule008Controller, AiMModule008StartScreen, AiMModule008LearnScreen, AiMModule008FirstLevel,
			AiMModule008SecondLevel, AiMModule008EndScreen, AiMModule008CardController>(module, menu, "Arithmetricks", "Module008StartScreen", "Difference");
		hub.geometricks_GO = MakeCardGame<AiMModule009Controller, AiMModule009StartScreen, AiMModule009LearnScreen, AiMModule009FirstLevel,
			AiMModule009SecondLevel, AiMModule009EndScreen, AiMModule009CardController>(module, menu, "Geometricks", "Module009StartScreen", "Quotient");
		return module;
	}

	/// <summary>
	/// One card game of the hub: its controller and five screens. The two games hold the same fields and
	/// children under their own types; their learn screens name the step that the player sets.
	/// </summary>
	static GameObject MakeCardGame<TController, TStart, TLearn, TFirst, TSecond, TEnd, TCard>(GameObject module, GameObject menu, string name, string start_name, string step)
		where TController : Component where TStart : Component where TLearn : Component where TFirst : Component
		where TSecond : Component where TEnd : Component where TCard : Component {
		GameObject game = Make(name, module);
		TController controller = game.AddComponent<TController>();

		GameObject start = Make(start_name, game);
		SetField(start.AddComponent<TStart>(), "start_screen", menu);
		MakeUI("background", start);
		MakeUIText("TitleLabel", start);
		MakeButton("LearnButton", start, Listener(controller, "ShowPlayScreen", 0));
		for (int level = 1; level <= 3; level++) MakeButton("Level" + level + "Button", start, Listener(controller, "ShowPlayScreen", level));
		SetField(controller, "m_start_screen", start);

		TLearn learn = MakeCardScreen<TLearn, TCard>("LearnScreen", game);
		GameObject step_controller = MakeUI("QuotientController", Field<GameObject>(learn, "help_canvas"));
		MakeUIText("Quotient", step_controller);
		MakeButton("Up", step_controller, Listener(learn, "Increase" + step));
		MakeButton("Down", step_controller, Listener(learn, "Decrease" + step));
		MakeButton("Check", step_controller, Listener(learn, "CheckChoosen" + step));
		SetField(learn, "hit_button", MakeSound("HitButton", learn.gameObject));
		SetField(controller, "m_learn_screen", learn.gameObject);

		TFirst first = MakeCardScreen<TFirst, TCard>("FirstLevel", game);
		SetField(first, "m_red_card_slot_sprite", MakeSprite("RedCardSlot", first.gameObject));
		SetField(controller, "m_first_level", first.gameObject);

		TSecond second = MakeCardScreen<TSecond, TCard>("SecondLevel", game);
		MakeUI("FingerImage", Field<GameObject>(second, "help_canvas")).SetActive(false);
		SetField(second, "m_red_card_slot_sprite", MakeSprite("RedCardSlot", second.gameObject));
		SetField(second, "no_card_sign", MakeSprite("NoCardSign", second.gameObject));
		SetField(second, "flip_card_sound", MakeSound("FlipCardSound", second.gameObject));
		SetField(controller, "m_second_level", second.gameObject);

		GameObject end = Make("EndScreen", game);
		TEnd end_screen = end.AddComponent<TEnd>();
		MakeGradedEndScreen(end, grade => Listener(end_screen, "OnGradeClicked", grade)(), Listener(end_screen, "OnContinueClicked"), Listener(end_screen, "ShowLeaderboardScreen"));
		SetField(end_screen, "hit_button_sound", MakeSound("HitButton", end));
		SetField(controller, "m_end_screen", end);
		return game;
	}

	/// <summary>
	/// A play screen of a card game with its camera: the table (child 0 its message, hidden, child 1 its
	/// picture), the marks, the card prefabs (the level cards judged by the card controller's GUIText), the
	/// sounds, the help overlay with its texts and the finish window.
	/// </summary>
	static TScreen MakeCardScreen<TScreen, TCard>(string name, GameObject game) where TScreen : Component where TCard : Component {
		GameObject screen = Make(name, game);
		screen.AddComponent<Camera>();
		TScreen play = screen.AddComponent<TScreen>();
		GameObject table = MakeTextSprite("Table", screen);
		table.transform.GetChild(0).gameObject.SetActive(false);
		MakeSprite("Picture", table);
		SetField(play, "m_table_sprite", table);
		SetField(play, "m_good_mark", MakeSprite("GoodMark", screen));
		SetField(play, "m_bad_mark", MakeSprite("BadMark", screen));
		GameObject slot = MakePrefab("CardSlot");
		slot.AddComponent<SpriteRenderer>();
		slot.AddComponent<BoxCollider2D>();
		SetField(play, "card_slot_prefab", slot);
		foreach (string sign in new[] { "positive", "negative" }) {
			GameObject card = MakePrefab("Card" + sign);
			card.AddComponent<SpriteRenderer>();
			MakeTextMesh(card);
			MakeTextMesh(card);
			card.AddComponent<TCard>();
			card.AddComponent<GUIText>();
			card.AddComponent<BoxCollider2D>();
			SetField(play, "card_" + sign + "_prefab", card);
		}
		SetField(play, "good_sound", MakeSound("GoodSound", screen));
		SetField(play, "bad_sound", MakeSound("BadSound", screen));

		GameObject help = MakeHelpCanvas(screen, Listener(play, "OKButton"));
		foreach (string text in new[] { "ScoreText", "AttemptsText", "FirstElement" }) MakeUIText(text, help);
		SetField(play, "help_canvas", help);
		GameObject finish = MakeFinishCanvas(screen, Listener(play, "FinishButtonContinue"), Listener(play, "FinishButtonAgain"));
		SetField(play, "handle_finish_canvas", finish);
		SetField(play, "fanfare_sound", MakeSound("FanfareSound", finish));
		return play;
	}

	/// <summary>A listener the scene held, by its method's name: the two card games share their methods under their own types.</summary>
	static UnityAction Listener(Component target, string method, params object[] args) {
		return () => target.GetType().GetMethod(method).Invoke(target, args);
	}
}
