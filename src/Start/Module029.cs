// The start: Module 029 "Building houses 2" as its scene held it, with the listeners of its uGUI buttons.
using Module029;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the module's tree under root and fills each controller's fields with the children
	/// made here. The play screen is built before the start screen because the start screen's
	/// GamePlay field takes the Game object made inside the play canvas.
	/// </summary>
	static GameObject BuildModule029(GameObject root) {
		GameObject module = Make("Module029 - Building Houses 2", root);
		Module029Controller controller = module.AddComponent<Module029Controller>();
		controller.m_end_screen = Make("EndScreen", module);

		GameObject play = Make("PlayScreen", module);
		PlayScreenController play_screen = play.AddComponent<PlayScreenController>();
		play_screen.Camera = Make("Camera", play, true);
		// Turning orthographic off keeps a perspective projection for the camera set above the
		// towers.
		play_screen.Camera.AddComponent<Camera>().orthographic = false;
		// Above the towers, looking down: each tower's boxes show around its cell, rows going up the screen.
		play_screen.Camera.transform.position = new Vector3(0, 100, 0);
		// A 90° turn about the X axis swings the camera's forward axis from +Z down to −Y.
		play_screen.Camera.transform.eulerAngles = new Vector3(90, 0, 0);
		play_screen.TowersObject = Make("TowersObjects", play, true);
		Make("Ground", play_screen.TowersObject, true);
		Make("Cubes", play_screen.TowersObject, true);
		play_screen.Towers = Make("Towers", play, true);
		TowersController towers = play_screen.Towers.AddComponent<TowersController>();
		towers.GroundPlanePrefab = MakePrefab("GroundPlane");
		towers.CubePrefab = MakePrefab("Cube");
		// Every cube made from this prefab has a scale of 10 across, 5 high and 10 deep, in its
		// own units.
		towers.CubePrefab.transform.localScale = new Vector3(10, 5, 10);
		// The collider gives cubes made from this prefab a shape that physics raycasts can hit.
		towers.CubePrefab.AddComponent<BoxCollider>();
		play_screen.Canvas = MakeUI("Canvas", play);
		play_screen.Canvas.AddComponent<Canvas>();

		GameObject game = MakeUI("Game", play_screen.Canvas);
		play_screen.MainGamePlay = game;
		MainGameController main_game = game.AddComponent<MainGameController>();
		GameController game_controller = game.AddComponent<GameController>();
		RotationController rotation = game.AddComponent<RotationController>();
		InfoController info = game.AddComponent<InfoController>();
		main_game.MessagePanel = MakeUI("MessagePanel", game);
		MakeTranslatedText("MessageText", main_game.MessagePanel, "Only one try");
		// The panel is hidden only after its text is made, so the text exists but stays off until
		// a controller turns the panel on.
		main_game.MessagePanel.SetActive(false);
		main_game.EndLevelPanel = MakeUI("EndLevelPanel", game);
		main_game.EndLevelText = MakeTranslatedText("EndLevelText", main_game.EndLevelPanel, "");
		MakeButton("Next", main_game.EndLevelPanel, main_game.ToNextLevel);
		main_game.EndLevelPanel.SetActive(false);
		main_game.ResultPanel = MakeUI("ResultPanel", game);
		main_game.ScoreText = MakeTranslatedText("ScoreText", main_game.ResultPanel, "");
		main_game.ResultPanel.SetActive(false);
		MakeButton("Check", game, main_game.CheckIt);

		game_controller.TablesParent = MakeUI("Tables", game);
		// TowersPrefab takes the live Towers object with its TowersController, not an object made
		// by MakePrefab.
		game_controller.TowersPrefab = play_screen.Towers;
		GameObject table = MakePrefab("TablePlane");
		// The table prefab gets a RectTransform so it can be laid out as UI under the Tables
		// parent, like the box button and label prefabs below.
		table.AddComponent<RectTransform>();
		TableController table_controller = table.AddComponent<TableController>();
		table_controller.BoxButton = MakePrefab("BoxButton");
		table_controller.BoxButton.AddComponent<RectTransform>();
		table_controller.BoxButton.AddComponent<Image>();
		BoxController box = table_controller.BoxButton.AddComponent<BoxController>();
		// The click listener targets the BoxController on this same prefab object.
		table_controller.BoxButton.AddComponent<Button>().onClick.AddListener(box, b => b.ClickOnBox());
		box.BoxPanel = MakeUI("BoxPanel", table_controller.BoxButton);
		box.BoxPanel.AddComponent<Image>();
		box.BoxPanel.AddComponent<BoxPanelController>();
		table_controller.LabelPanel = MakePrefab("LabelPanel");
		table_controller.LabelPanel.AddComponent<RectTransform>();
		table_controller.LabelPanel.AddComponent<LabelController>().LabelText = MakeUIText("LabelText", table_controller.LabelPanel);
		game_controller.TablePlane = table;

		// The rotation controller keeps each arrow's GameObject as well as taking its click.
		// Further down it also gets the TowersObjects root, which holds Ground and Cubes.
		rotation.LeftArrow = MakeButton("LeftArrow", game, rotation.LeftArrowAction).gameObject;
		rotation.RightArrow = MakeButton("RightArrow", game, rotation.RightArrowAction).gameObject;
		rotation.UpArrow = MakeButton("UpArrow", game, rotation.UpArrowAction).gameObject;
		rotation.DownArrow = MakeButton("DownArrow", game, rotation.DownArrowAction).gameObject;
		rotation.TowersObjects = play_screen.TowersObject;
		MakeButton("InfoButton", game, info.ShowInfoPanel);
		info.InfoPanel = MakeUI("InfoPanel", game);
		MakeTranslatedText("InfoText", info.InfoPanel, "Architect description");
		MakeButton("Close", info.InfoPanel, info.HideInfoPanel);
		// The info panel starts hidden; the InfoButton's ShowInfoPanel and the panel's own Close
		// button switch it.
		info.InfoPanel.SetActive(false);
		controller.m_play_screen = play;

		GameObject start = Make("StartScreen", module);
		StartScreenController start_screen = start.AddComponent<StartScreenController>();
		start_screen.GamePlay = game;
		start_screen.Camera = Make("Camera", start, true);
		start_screen.Canvas = MakeUI("Canvas", start);
		controller.m_start_screen = start;
		return module;
	}

	/// <summary>A uGUI Text that TextController fills with the translation of its key.</summary>
	static GameObject MakeTranslatedText(string name, GameObject parent, string key) {
		Text text = MakeUIText(name, parent);
		text.gameObject.AddComponent<TextController>().TranslateID = key;
		return text.gameObject;
	}
}
