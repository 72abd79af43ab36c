// The start: Module 014 "Linewalking" as its scene held it, with the listeners of its uGUI buttons.
using Module014;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Linewalking module: a play screen with grid, equation and answer components, and
	/// a flamingo and shadow prefab that all walk levels share. It makes five levels and a bare end
	/// screen. The level objects Level0 to Level4 go into play_screen.Level1 to Level5.
	/// </summary>
	static GameObject BuildModule014(GameObject root) {
		GameObject module = Make("Module014", root);
		AiMModule014Controller controller = module.AddComponent<AiMModule014Controller>();
		controller.m_start_screen = MakeScreen<AiMModule014StartScreen>("StartScreen", module).gameObject;

		GameObject play = Make("Module014PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule014PlayScreen play_screen = play.AddComponent<AiMModule014PlayScreen>();
		play.AddComponent<AiMModule014EquationPicker>();
		play.AddComponent<AiMModule014LevelData>();
		AiMModule014GridController grid = play.AddComponent<AiMModule014GridController>();
		// Grid prefabs: main and sub lines get LineRenderers and the sub-line label a TextMesh.
		// Lines are black, and red when selected.
		grid.mainLinePrefab = MakePrefab("MainLine");
		grid.mainLinePrefab.AddComponent<LineRenderer>();
		grid.subLinePrefab = MakePrefab("SubLine");
		grid.subLinePrefab.AddComponent<LineRenderer>();
		grid.subLineTextPrefab = MakePrefab("SubLineText");
		grid.subLineTextPrefab.AddComponent<TextMesh>();
		grid.color = Color.black;
		grid.selectedColor = Color.red;
		MakeSprite("Correct", play).AddComponent<AiMModule014AnswerGraphic>();
		MakeSprite("Wrong", play).AddComponent<AiMModule014AnswerGraphic>();
		// This one PrikladText TextMesh is passed to each info panel below, so the levels share
		// it.
		GameObject text = MakeTextMesh(play);
		text.name = "PrikladText";

		GameObject flamingo = MakePrefab("Flamingo");
		flamingo.AddComponent<SpriteRenderer>();
		flamingo.AddComponent<BoxCollider2D>();
		flamingo.AddComponent<AiMModule014CharacterDrag>();
		AiMModule014BubbleController bubbles = flamingo.AddComponent<AiMModule014BubbleController>();
		// Each bubble is a sprite under the flamingo, with its own flip component and a TextMesh
		// child.
		bubbles.BubbleLeft = MakeSprite("BubbleLeft", flamingo);
		bubbles.BubbleLeft.AddComponent<AiMModule014BubbleLeftFlip>();
		bubbles.BubbleRight = MakeSprite("BubbleRight", flamingo);
		bubbles.BubbleRight.AddComponent<AiMModule014BubbleRightFlip>();
		bubbles.TextLeft = MakeTextMesh(bubbles.BubbleLeft);
		bubbles.TextRight = MakeTextMesh(bubbles.BubbleRight);
		GameObject shadow = MakePrefab("Shadow");
		shadow.AddComponent<SpriteRenderer>();

		// Level0 goes into the Level1 field; from here on each object name is one below the field
		// it fills.
		GameObject learn_level = MakeWalkLevel<AiMModule014Level1Controller>("Level0", play, flamingo, shadow);
		AiMModule014Level1Controller learn = learn_level.GetComponent<AiMModule014Level1Controller>();
		MakeControlPanel(learn_level, learn.restartujPriklad, learn.dalsiPriklad);
		play_screen.Level1 = learn_level;
		play_screen.LearnScreen = MakeUI("LearnScreen", play);
		MakeTranslatedText("LearnText", play_screen.LearnScreen, "m14_panel1");
		// Each category string is the button's name, its translation key and its label. Button i
		// calls pickLevel(i + 1), so "Všetky" picks 1 and the fifth picks 5.
		string[] categories = { "Všetky", "Sčítavanie", "Odčítavanie", "Račie kroky", "Račie kroky 2" };
		for (int i = 0; i < categories.Length; i++) {
			// level is declared inside the loop body, so each lambda captures its own copy.
			int level = i + 1;
			MakeTranslatedButton(categories[i], play_screen.LearnScreen, categories[i], () => learn.pickLevel(level));
		}

		AiMModule014Level2Controller level1 = MakeWalkLevel<AiMModule014Level2Controller>("Level1", play, flamingo, shadow).GetComponent<AiMModule014Level2Controller>();
		MakeControlPanel(level1.gameObject, level1.restartujPriklad, level1.dalsiPriklad);
		AiMModule014InfoPanelController level1_info = level1.gameObject.AddComponent<AiMModule014InfoPanelController>();
		// The control panel must be built before MakeInfoPanel, which finds "ControlPanel" by
		// name. The check button is made under the level first and handed over.
		MakeInfoPanel(level1_info, level1_info.hidePanel, "m14_panel2", text, MakeTranslatedButton("Skontroluj", level1.gameObject, "Skontroluj", level1.skontrolujVysledok).gameObject);
		play_screen.Level2 = level1.gameObject;
		AiMModule014Level3Controller level2 = MakeWalkLevel<AiMModule014Level3Controller>("Level2", play, flamingo, shadow).GetComponent<AiMModule014Level3Controller>();
		MakeControlPanel(level2.gameObject, level2.restartujPriklad, level2.dalsiPriklad);
		AiMModule014InfoPanelController level2_info = level2.gameObject.AddComponent<AiMModule014InfoPanelController>();
		// This level reuses the m14_panel2 text key of the level before it.
		MakeInfoPanel(level2_info, level2_info.hidePanel, "m14_panel2", text, MakeTranslatedButton("Skontroluj", level2.gameObject, "Skontroluj", level2.skontrolujVysledok).gameObject);
		play_screen.Level3 = level2.gameObject;
		AiMModule014Level4Controller level3 = MakeWalkLevel<AiMModule014Level4Controller>("Level3", play, flamingo, shadow).GetComponent<AiMModule014Level4Controller>();
		MakeControlPanel(level3.gameObject, level3.restartujPriklad, level3.dalsiPriklad);
		// The third walk level uses the Level3 variant of the info controller, the m14_panel3 key
		// and a typed-answer wrapper.
		AiMModule014InfoPanelLevel3Controller level3_info = level3.gameObject.AddComponent<AiMModule014InfoPanelLevel3Controller>();
		MakeInfoPanel(level3_info, level3_info.hidePanel, "m14_panel3", text, MakeTranslatedButton("Skontroluj", level3.gameObject, "Skontroluj", level3.skontrolujVysledok).gameObject);
		MakeAnswerWrapper(level3.gameObject);
		play_screen.Level4 = level3.gameObject;

		// Level4 is built by hand, not through MakeWalkLevel. It gets no grid drawer, and its
		// character controller gets no prefabs here.
		GameObject level4_object = Make("Level4", play);
		AiMModule014Level5Controller level4 = level4_object.AddComponent<AiMModule014Level5Controller>();
		level4_object.AddComponent<AiMModule014CharacterController>();
		AiMModule014InfoPanelLearnController info = level4_object.AddComponent<AiMModule014InfoPanelLearnController>();
		info.instructionsPanel = MakeUI("InstructionsPanel", level4_object);
		MakeTranslatedText("InstructionsText", info.instructionsPanel, "m14_panel4");
		MakeButton("CloseButton", info.instructionsPanel, info.hidePanel);
		GameObject wrapper = MakeAnswerWrapper(level4_object);
		// others holds just the answer wrapper.
		info.others = new[] { wrapper };
		GameObject wrong_text = MakeTextMesh(wrapper);
		wrong_text.name = "ZleText";
		// ZleText starts switched off.
		wrong_text.SetActive(false);
		MakeTranslatedButton("Skontroluj", wrapper, "Skontroluj", level4.skontrolujVysledok);
		play_screen.Level5 = level4_object;
		controller.m_play_screen = play;
		controller.m_end_screen = Make("EndScreen", module);
		return module;
	}

	/// <summary>A level that walks the flamingo along its number line.</summary>
	static GameObject MakeWalkLevel<T>(string name, GameObject play, GameObject flamingo, GameObject shadow) where T : Component {
		GameObject level = Make(name, play);
		level.AddComponent<T>();
		// Every walk level gets the same flamingo and shadow prefabs; only T differs.
		level.AddComponent<AiMModule014GridDrawer>();
		AiMModule014CharacterController character = level.AddComponent<AiMModule014CharacterController>();
		character.characterPrefab = flamingo;
		character.shadowPrefab = shadow;
		return level;
	}

	static void MakeControlPanel(GameObject level, UnityEngine.Events.UnityAction replay, UnityEngine.Events.UnityAction next) {
		// The name "ControlPanel" is what MakeInfoPanel looks up on the level.
		GameObject panel = MakeUI("ControlPanel", level);
		MakeTranslatedButton("Znova", panel, "Znova", replay);
		MakeTranslatedButton("Ďalší", panel, "Ďalší", next);
	}

	/// <summary>A level's instructions, shown first: its Start hides the scene until the panel is closed.</summary>
	static void MakeInfoPanel(Component info, UnityEngine.Events.UnityAction hide, string key, GameObject text, GameObject check) {
		GameObject level = info.gameObject, panel = MakeUI("InstructionsPanel", level);
		MakeTranslatedText("InstructionsText", panel, key);
		MakeButton("CloseButton", panel, hide);
		SetField(info, "instructionsPanel", panel);
		SetField(info, "PrikladText", text);
		SetField(info, "Skontroluj", check);
		// If the level has no ControlPanel child, Find returns null and .gameObject throws, so
		// MakeControlPanel must run first.
		SetField(info, "ControlPanel", level.transform.Find("ControlPanel").gameObject);
	}

	/// <summary>The typed answer: Wrapper with the InputField (its Text child) and the problem's text.</summary>
	static GameObject MakeAnswerWrapper(GameObject level) {
		GameObject wrapper = MakeUI("Wrapper", level);
		// The InputField is added to its own UI object, and a Text child is made under it.
		MakeUIText("Text", MakeUI("InputField", wrapper).AddComponent<InputField>().gameObject);
		MakeTextMesh(wrapper).name = "PrikladText2";
		return wrapper;
	}
}
