// The start: Module 028 "Building houses" as its scene held it: the start screen, the play screen with its
// perspective camera, plan buttons and panels, the three levels sharing them, and the prefabs.
using Module028;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds Building houses: two play levels and a learn mode that share one play screen, its
	/// perspective camera, canvas, panels and prefabs. Unlike the other modules, the module object
	/// here gets no Camera of its own.
	/// </summary>
	static GameObject BuildModule028(GameObject root) {
		GameObject module = Make("Module028 - Building houses", root);
		AiMModule028Controller controller = module.AddComponent<AiMModule028Controller>();
		controller.m_end_screen = Make("EndScreen", module);

		GameObject level1 = Make("GamePlayLevel1", module), level2 = Make("GamePlayLevel2", module), learn = Make("GameLearn", module);
		// The array order (level 1, level 2, learn) also selects each one's message and its
		// NextLevel in the loop below.
		GameController[] levels = { level1.AddComponent<GamePlayController>(), level2.AddComponent<GamePlayLevel2Controller>(), learn.AddComponent<GameLearnController>() };

		GameObject start = Make("StartScreen", module);
		StartScreenController start_screen = start.AddComponent<StartScreenController>();
		start_screen.GamePlayLevel1 = level1;
		start_screen.GamePlayLevel2 = level2;
		start_screen.GameLearn = learn;
		start_screen.PlayLevel1Button = MakeTranslatedButton("PlayLevel1Button", start, "Play building mode", start_screen.PlayGameLevel1).gameObject;
		start_screen.PlayLevel2Button = MakeTranslatedButton("PlayLevel2Button", start, "Play ground plane mode", start_screen.PlayGameLevel2).gameObject;
		start_screen.LearnButton = MakeTranslatedButton("LearnButton", start, "Learn", start_screen.LearnGame).gameObject;
		controller.m_start_screen = start;

		GameObject play = Make("PlayScreenGO", module);
		PlayScreenController play_screen = play.AddComponent<PlayScreenController>();
		// Creates empty Planes, Lines, SidePlanes and Cubes containers directly under the play
		// screen.
		foreach (string container in new[] { "Planes", "Lines", "SidePlanes", "Cubes" }) Make(container, play, true);
		GameObject middle = Make("MiddleOfPlanes", play, true);
		GameObject cam = Make("Cam", play, true);
		// MainCamera is the tag Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		// The camera is perspective and placed at (10, 40, -20).
		cam.AddComponent<Camera>().orthographic = false;
		cam.transform.position = new Vector3(10, 40, -20);
		play_screen.Camera = cam;

		GameObject canvas = MakeUI("Canvas", play);
		canvas.AddComponent<Canvas>();
		play_screen.Canvas = canvas;
		// Sixteen labels for a 4 by 4 plan grid, stored row by row. For example, cell i=2, j=3 is
		// named Plan23, and its Text goes to index 2*4+3 = 11.
		Text[] ground_plane = new Text[16];
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 4; j++) {
				GameObject plan = MakeUI("Plan" + i + j, canvas);
				plan.AddComponent<Image>();
				plan.AddComponent<Button>();
				CoordinatesButtonController cell = plan.AddComponent<CoordinatesButtonController>();
				cell.Iindex = i;
				cell.Jindex = j;
				ground_plane[i * 4 + j] = MakeUIText("Text", plan);
			}
		MakeUI("ZoomIn", canvas).AddComponent<ZoomInController>();
		MakeUI("ZoomOut", canvas).AddComponent<ZoomOutController>();
		GameObject build = MakeUI("BuildAndDeleteButton", canvas);
		build.AddComponent<Image>();
		BuildAndDeleteButtonController build_and_delete = build.AddComponent<BuildAndDeleteButtonController>();
		// The Button's listener calls the controller on the same object.
		build.AddComponent<Button>().onClick.AddListener(build_and_delete.ChangeButtonSettings);
		GameObject time = MakeUI("TimePanel", canvas);
		GameObject checked_panel = MakeUI("CheckedPanel", canvas);
		MakeTranslatedText("SuccessText", checked_panel, "Success build");
		MakeTranslatedText("ScoreSoFarText", checked_panel, "Score so far");
		MakeUIText("ScoreText", checked_panel);
		// The checked panel, the bad message and the delete message all start hidden.
		checked_panel.SetActive(false);
		GameObject bad = MakeTranslatedText("BadMessage", canvas, "Bad message");
		bad.SetActive(false);
		GameObject delete = MakeTranslatedText("DeleteMessage", canvas, "Delete message");
		delete.SetActive(false);
		string[] messages = { "Build message 1", "Build message 2", "Learn message" };
		GameObject plane_system = Make("PlaneSystemCreator", play, true);
		PlanesSystemController planes = plane_system.AddComponent<PlanesSystemController>();
		planes.MiddleOfPlanes = middle;
		planes.PlanePrefab = MakePrefab("Plane");
		planes.PlanePrefab.AddComponent<PlaneController>();
		// A flat 10 by 10 collider with zero height.
		planes.PlanePrefab.AddComponent<BoxCollider>().size = new Vector3(10, 0, 10);
		planes.LineGO = MakePrefab("Line");
		planes.LineGO.AddComponent<LineRenderer>();
		planes.SidePlane = MakePrefab("SidePlane");
		planes.SidePlane.AddComponent<MeshRenderer>();
		planes.SidePlane.AddComponent<SidePlaneController>();
		GameObject cube = MakePrefab("Cube");
		cube.AddComponent<MeshRenderer>();
		// A cube collider with sides of 5.
		cube.AddComponent<BoxCollider>().size = 5 * Vector3.one;
		cube.AddComponent<CubeController>();

		Text time_text = MakeUIText("TimeText", time);
		// Check and Continue get their listeners in code (GameController.SetButtons clears what is there).
		Button check = MakeButton("CheckButton", canvas, delegate {}), next = MakeButton("ContinueButton", checked_panel, delegate {});
		// Every level gets the same shared objects; only Message and NextLevel differ between
		// them.
		for (int level = 0; level < 3; level++) {
			GameController game = levels[level];
			game.Cam = cam;
			// Level 1 leads to level 2, while level 2 and learn both lead to level 1.
			game.NextLevel = level == 0 ? level2 : level1;
			game.CubePrefab = cube;
			game.TimePanel = time;
			game.TimeText = time_text;
			game.BuildAndDeleteButton = build;
			game.PlaneSystemCreator = plane_system;
			game.CheckedPanel = checked_panel;
			game.MiddleOfPlanes = middle;
			game.BadMessage = bad;
			// Each level gets its own Message object, hidden at first; all of them are named
			// Message.
			game.Message = MakeTranslatedText("Message", canvas, messages[level]);
			game.Message.SetActive(false);
			game.DeleteMessage = delete;
			// All three levels share one array of 16 plan labels.
			game.GroundPlane = ground_plane;
			game.CheckButton = check;
			game.ContinueButton = next;
		}
		controller.m_play_screen = play;
		return module;
	}
}
