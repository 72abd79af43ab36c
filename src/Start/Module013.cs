// The start: Module 013 "Labyrinth" as its scene held it. The scene's mazes are laid out here plainly, each
// solvable: grid points everywhere but on the walls, and a marker on every place just off the grid that the
// x/y buttons reach, but the start and the treasure.
using System;
using System.Linq;
using Module013;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Labyrinth module: a start screen with an info panel, a play screen with a
	/// tutorial, and a pannable, zoomable level wrapper. It adds x/y, go and zoom controls, seven
	/// mazes and a bare end screen.
	/// </summary>
	static GameObject BuildModule013(GameObject root) {
		GameObject module = Make("Module013", root);
		AiMModule013Controller controller = module.AddComponent<AiMModule013Controller>();
		GameObject start = Make("StartScreen", module);
		start.AddComponent<AiMModule013StartScreen>();
		controller.m_start_screen = start;

		GameObject play = MakeUI("PlayScreen", module);
		play.SetActive(false);
		play.AddComponent<Camera>().orthographicSize = 360; // a world unit a pixel, the scale at which a pan follows the finger
		AiMModule013PlayScreen play_screen = play.AddComponent<AiMModule013PlayScreen>();
		play_screen.Tutorial = Make("Tutorial", play);
		play_screen.Tutorial.AddComponent<AiMModule013TutorialBackground>();
		GameObject wrapper = Make("LevelWrapper", play, true);
		AiMModule013levelsController levels = wrapper.AddComponent<AiMModule013levelsController>();
		GameObject axis = Make("Axis", play, true);
		// PinchZoom sits on the wrapper, with level and levels both pointing at that same wrapper.
		PinchZoom pinch = wrapper.AddComponent<PinchZoom>();
		pinch.level = wrapper;
		pinch.levels = wrapper;
		pinch.axis = axis;
		// The drag area moves the wrapper, the same object PinchZoom and ZoomController scale.
		Make("DragArea", play, true).AddComponent<AiMModule013DragScreen>().drag = wrapper;

		play_screen.controls = Make("Controls", play);
		GameObject x_value = MakeTextMesh(play_screen.controls), y_value = MakeTextMesh(play_screen.controls);
		x_value.name = "XValue";
		y_value.name = "YValue";
		// Both coordinate TextMeshes start at "0". The value controllers and every maze share
		// these two objects.
		x_value.GetComponent<TextMesh>().text = y_value.GetComponent<TextMesh>().text = "0";
		AiMModule013xValueController x = x_value.AddComponent<AiMModule013xValueController>();
		x.value = x_value;
		x.playScreen = play;
		AiMModule013yValueController y = y_value.AddComponent<AiMModule013yValueController>();
		y.value = y_value;
		y.playScreen = play;
		ZoomController zoom = play_screen.controls.AddComponent<ZoomController>();
		zoom.zoomableLevels = wrapper;
		// Each of the seven control buttons gets a noPin pointing at the wrapper.
		foreach (Button button in new[] {
			MakeButton("XPlus", play_screen.controls, x.raiseValue), MakeButton("XMinus", play_screen.controls, x.lowerValue),
			MakeButton("YPlus", play_screen.controls, y.raiseValue), MakeButton("YMinus", play_screen.controls, y.lowerValue),
			MakeButton("Go", play_screen.controls, play_screen.walkNow),
			MakeButton("ZoomIn", play_screen.controls, zoom.zoomIn), MakeButton("ZoomOut", play_screen.controls, zoom.zoomOut) })
			button.gameObject.AddComponent<noPin>().levelWrapper = wrapper;

		// The 12×7 grid of levels 1–3 (x −2..9, y 3..−3), its walls two columns.
		int[][] walls = Enumerable.Range(-2, 6).Select(row => new[] { 3, row + 1 }).Concat(Enumerable.Range(-3, 6).Select(row => new[] { 6, row })).ToArray();
		// The walls are x 3 at y −1..4 and x 6 at y −3..2. y 4 lies off this grid's y 3..−3, so it
		// matches no point. That leaves gaps at x 3, y −3 and −2, and at x 6, y 3. Levels 1 and 3
		// start at (−3, 3), the treasure is at (10, −3), and x/y run −3..10 and −4..4.
		play_screen.Level1 = MakeMaze<AiMModule013Level1Controller>("Level1", wrapper, play_screen, x_value, y_value, -2, 9, 3, -3, walls, new[] { -3, 3 }, new[] { 10, -3 }, -3, 10, -4, 4);
		// Level 2 differs from levels 1 and 3 only in starting at the bottom-left, (−3, −3).
		play_screen.Level2 = MakeMaze<AiMModule013Level2Controller>("Level2", wrapper, play_screen, x_value, y_value, -2, 9, 3, -3, walls, new[] { -3, -3 }, new[] { 10, -3 }, -3, 10, -4, 4);
		play_screen.Level3 = MakeMaze<AiMModule013Level3Controller>("Level3", wrapper, play_screen, x_value, y_value, -2, 9, 3, -3, walls, new[] { -3, 3 }, new[] { 10, -3 }, -3, 10, -4, 4);
		// The 3×3 grids (x −1..1, y 1..−1).
		play_screen.Level4 = MakeMaze<AiMModule013Level4Controller>("Level4", wrapper, play_screen, x_value, y_value, -1, 1, 1, -1, new[] { new[] { 0, -1 }, new[] { 0, 1 } }, new[] { -2, -1 }, new[] { 2, 0 }, -2, 2, -2, 2);
		// Here the open cell of the middle column is (0, −1), between the walls at (0, 0) and (0,
		// 1).
		play_screen.Level5 = MakeMaze<AiMModule013Level5Controller>("Level5", wrapper, play_screen, x_value, y_value, -1, 1, 1, -1, new[] { new[] { 0, 0 }, new[] { 0, 1 } }, new[] { -2, 0 }, new[] { 2, -1 }, -2, 2, -2, 2);
		play_screen.Level6 = MakeMaze<AiMModule013Level6Controller>("Level6", wrapper, play_screen, x_value, y_value, -1, 1, 1, -1, new[] { new[] { 0, 0 }, new[] { 0, -1 } }, new[] { -2, 0 }, new[] { 2, 1 }, -2, 2, -2, 2);
		// The 6×5 grid (x −2..3, y 2..−2).
		play_screen.Level7 = MakeMaze<AiMModule013Level7Controller>("Level7", wrapper, play_screen, x_value, y_value, -2, 3, 2, -2, new[] { new[] { 0, 2 }, new[] { 0, 0 }, new[] { 2, -1 } }, new[] { -3, 2 }, new[] { 4, 1 }, -3, 4, -4, 3);
		controller.m_play_screen = play;

		// The info object hangs under the start screen, but it also holds the wrapper and the play
		// controls.
		GameObject info = Make("Info", start, true);
		AiMModule014InfoController info_controller = info.AddComponent<AiMModule014InfoController>();
		info_controller.instructionsPanel = MakeUI("InstructionsPanel", info);
		MakeTranslatedText("InstructionsText", info_controller.instructionsPanel, "m013_panel1");
		MakeButton("CloseButton", info_controller.instructionsPanel, info_controller.hidePanel);
		// The instructions panel is switched off after its children are made, so it starts hidden.
		info_controller.instructionsPanel.SetActive(false);
		info_controller.levels = wrapper;
		info_controller.control = play_screen.controls;
		info_controller.showInfoButton = true;
		controller.m_end_screen = Make("EndScreen", module);
		return module;
	}

	/// <summary>
	/// A level: grid points (an Image with a "Text" TextMesh; none on a wall) placed 60 units apart at their coordinates,
	/// in the order the level's getIndex reads them, the walls, the markers off the grid within the x/y
	/// range, the knight, start, treasure and the panel shown at the end.
	/// </summary>
	static GameObject MakeMaze<T>(string name, GameObject wrapper, AiMModule013PlayScreen play_screen, GameObject x_value, GameObject y_value,
		int min_x, int max_x, int max_y, int min_y, int[][] walls, int[] start, int[] goal, int range_min_x, int range_max_x, int range_min_y, int range_max_y) where T : Component {
		GameObject level = Make(name, wrapper);
		T controller = level.AddComponent<T>();
		// A point sits 60 units per grid step and is labelled "x,y". For example, (−2, 3) goes to
		// (−120, 180, 0) with text "-2,3".
		Func<string, int, int, GameObject> point = (point_name, px, py) => {
			GameObject go = Make(point_name, level, true);
			go.transform.position = new Vector3(px * 60, py * 60, 0);
			go.AddComponent<Image>();
			MakeTextMesh(go).GetComponent<TextMesh>().text = px + "," + py;
			return go;
		};
		// For levels 1–3 this gives 12 columns and 7 rows, so 84 slots.
		int columns = max_x - min_x + 1, rows = max_y - min_y + 1;
		GameObject[] body = new GameObject[columns * rows], steny = new GameObject[columns * rows];
		for (int py = max_y; py >= min_y; py--)
			for (int px = min_x; px <= max_x; px++) {
				// Slots run row-major from the top row. In levels 1–3, (−2, 3) maps to 0 and (9,
				// −3) to 11 + 12 × 6 = 83.
				int index = px - min_x + columns * (max_y - py);
				// Each slot is filled in exactly one of the two arrays, and the other array's slot
				// stays null.
				if (walls.Any(w => w[0] == px && w[1] == py)) steny[index] = point("Wall", px, py);
				else body[index] = point("Point", px, py);
			}
		SetField(controller, "body", body);
		// Bod is a nested type looked up by name. Only controllers that declare it get the outer
		// markers.
		Type type = typeof(T), bod = type.GetNestedType("Bod");
		if (type.GetField("steny") != null) SetField(controller, "steny", steny);
		if (bod != null) {
			// This takes every (x, y) in the x/y range that lies off the grid, except the start
			// and the treasure. For Level4, 25 range points minus 9 grid points leaves 16, and
			// removing (−2, −1) and (2, 0) leaves 14 markers.
			var outer = Enumerable.Range(range_min_x, range_max_x - range_min_x + 1).SelectMany(px => Enumerable.Range(range_min_y, range_max_y - range_min_y + 1).Select(py => new[] { px, py }))
				.Where(p => (p[0] < min_x || p[0] > max_x || p[1] < min_y || p[1] > max_y) && !p.SequenceEqual(start) && !p.SequenceEqual(goal)).ToArray();
			// The array is created with Bod as its element type, so it matches the controller's
			// typed field.
			Array markers = Array.CreateInstance(bod, outer.Length);
			for (int i = 0; i < outer.Length; i++) {
				// Activator.CreateInstance here needs Bod to be a struct or to have a public
				// parameterless constructor.
				object marker = Activator.CreateInstance(bod);
				// The marker fields are looked up by name, so a missing one leaves GetField null
				// and SetValue throws.
				bod.GetField("xSuradnica").SetValue(marker, outer[i][0]);
				bod.GetField("ySuradnica").SetValue(marker, outer[i][1]);
				bod.GetField("BodGO").SetValue(marker, point("OuterWall", outer[i][0], outer[i][1]));
				markers.SetValue(marker, i);
			}
			SetField(controller, "outerSteny", markers);
		}
		SetField(controller, "xvalue", x_value);
		SetField(controller, "yvalue", y_value);
		GameObject start_point = point("Start", start[0], start[1]);
		SetField(controller, "start", start_point);
		SetField(controller, "finish", point("Finish", goal[0], goal[1]));
		GameObject knight = MakeSprite("Knight", level);
		// The knight starts on the start point's position.
		knight.transform.position = start_point.transform.position;
		SetField(controller, "knight", knight);
		// The treasure and its particle emitter are built under BGImage, and no field keeps a
		// reference to them.
		MakeSprite("ParticleEmitter", Make("Treasure", Make("BGImage", level, true), true));
		GameObject panel = MakeUI("TryAgainPanel", level);
		SetField(controller, "reasonText", MakeUIText("ReasonText", panel).gameObject);
		// The retry button calls the play screen's resetLevel, and its first child is renamed
		// RetryText.
		MakeButton("RetryButton", panel, play_screen.resetLevel).transform.GetChild(0).name = "RetryText";
		SetField(controller, "tryAgainPanel", panel);
		return level;
	}
}
