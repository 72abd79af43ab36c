// The start: builds in code the scene that Unity would have loaded, then runs the frame loop on typed
// commands (see the README). `--module ID` opens that module directly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class AiMStart
{
	public static void Main(string[] args) {
		int starting_module = 0;
		int index = Array.IndexOf(args, "--module");
		if (index >= 0 && index + 1 < args.Length) {
			starting_module = int.Parse(args[index + 1]);
		}
		Host.Load(() => BuildScene(starting_module));
		Host.Run(Console.In, Console.Out);
	}

	/// <summary>
	/// The whole scene: the root with AiMCore and AiMUserData, the shell screens, every module and the
	/// overlays last, so that an overlay's Update runs after the screen below it (one Escape, one action).
	/// </summary>
	public static void BuildScene(int starting_module) {
		GameObject root = new GameObject("AiM");
		root.SetActive(false);
		AiMCore core = root.AddComponent<AiMCore>();
		root.AddComponent<AiMUserData>();
		core.m_testing_starting_module = starting_module;

		core.m_welcome_screen = MakeScreen<AiMWelcomeScreen>("WelcomeScreen", root).gameObject;
		core.m_login_screen = MakeScreen<AiMLoginScreen>("LoginScreen", root).gameObject;
		AiMCategoriesScreen categories = MakeScreen<AiMCategoriesScreen>("CategoriesScreen", root);
		categories.m_categories_textures = new Texture2D[] {
			Art("Numbers"), Art("Functions"), Art("Geometry"), Art("Chance"), Art("Logic")
		};
		core.m_categories_screen = categories.gameObject;
		core.m_choose_module_screen = MakeScreen<AiMChooseModuleScreen>("ChooseModuleScreen", root).gameObject;

		List<GameObject> modules = new List<GameObject>();
		modules.Add(BuildModule001(root));
		modules.Add(BuildModule002(root));
		modules.Add(BuildModule003(root));
		modules.Add(BuildModuleM004(root));
		modules.Add(BuildModule005(root));
		modules.Add(BuildModule006(root));
		modules.Add(BuildModule007(root));
		modules.Add(BuildModule010(root));
		modules.Add(BuildModule011(root));
		modules.Add(BuildModule012(root));
		modules.Add(BuildModule013(root));
		modules.Add(BuildModule014(root));
		modules.Add(BuildModule021(root));
		modules.Add(BuildModule022(root));
		modules.Add(BuildModule023(root));
		modules.Add(BuildModule024(root));
		modules.Add(BuildModule026(root));
		modules.Add(BuildModule027(root));
		modules.Add(BuildModule028(root));
		modules.Add(BuildModule029(root));
		modules.Add(BuildModule030(root));
		modules.Add(BuildModule032(root));
		modules.Add(BuildModule033(root));
		modules.Add(BuildModule050(root));
		modules.Add(BuildModule077(root));
		core.m_modules = modules.ToArray();

		core.m_options_screen = MakeScreen<AiMOptionsScreen>("OptionsScreen", root).gameObject;
		core.m_leaderboard_screen = MakeScreen<AiMLeaderboardScreen>("LeaderboardScreen", root).gameObject;

		Host.FillDefaults();
		root.SetActive(true);
	}

	// ---- ---- ---- ----

	/// <summary>An object under parent, inactive unless said otherwise.</summary>
	static GameObject Make(string name, GameObject parent, bool active = false) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T MakeScreen<T>(string name, GameObject parent) where T : Component {
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>A prefab: kept outside the scene, only copied by Instantiate.</summary>
	static GameObject MakePrefab(string name) {
		GameObject go = new GameObject(name);
		go.inScene = false;
		return go;
	}

	/// <summary>An active child with a SpriteRenderer; its sprite is blank art.</summary>
	static GameObject MakeSprite(string name, GameObject parent) {
		GameObject go = Make(name, parent, true);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>A child "Text" with TextMesh and MeshRenderer, as child 0.</summary>
	static GameObject MakeTextMesh(GameObject parent) {
		GameObject go = Make("Text", parent, true);
		go.AddComponent<TextMesh>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// <summary>A sprite with a text child, as the cards are.</summary>
	static GameObject MakeTextSprite(string name, GameObject parent) {
		GameObject go = MakeSprite(name, parent);
		MakeTextMesh(go);
		return go;
	}

	/// <summary>An active uGUI object: a RectTransform under parent.</summary>
	static GameObject MakeUI(string name, GameObject parent) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static Text MakeUIText(string name, GameObject parent) {
		return MakeUI(name, parent).AddComponent<Text>();
	}

	/// <summary>A uGUI Button with its listener and a child 0 Text, as the scene's buttons are.</summary>
	static Button MakeButton(string name, GameObject parent, UnityAction on_click) {
		GameObject go = MakeUI(name, parent);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(on_click);
		MakeUIText("Text", go);
		return button;
	}

	/// <summary>
	/// The graded end screen that 006, 007, 008, 009 and 033 share: a score title, grade stars with their shade, Continue and
	/// View Leaderboard, and the HitButton sound.
	/// </summary>
	static void MakeGradedEndScreen(GameObject end, Action<int> on_grade, UnityAction on_continue, UnityAction on_leaderboard) {
		MakeUI("background", end);
		MakeUIText("Score", MakeUIText("TitleLabel", end).gameObject);
		MakeUIText("GradeText", end);
		MakeButton("LeaderboardButton", end, on_leaderboard);
		MakeButton("ContinueButton", end, on_continue);
		MakeUI("GradeShadeBack", end);
		for (int grade = 1; grade <= 5; grade++) {
			int grade_id = grade;
			MakeButton("Grade" + grade + "Button", end, () => on_grade(grade_id));
		}
	}

	/// <summary>The help overlay of the play screens that 033 and 077 share: its panel with the text and OK.</summary>
	static GameObject MakeHelpCanvas(GameObject screen, UnityAction on_ok) {
		GameObject help = MakeUI("HelpCanvas", screen);
		GameObject background = MakeUI("background", help);
		MakeUIText("Text", background);
		MakeTranslatedButton("OK", background, "OK_BUTTON", on_ok);
		return help;
	}

	/// <summary>
	/// The finish window of the play screens that 006, 007, 010, 033 and 077 share: its background with the
	/// message, Continue, and Again where the screen has one.
	/// </summary>
	static GameObject MakeFinishCanvas(GameObject screen, UnityAction on_continue, UnityAction on_again = null) {
		GameObject finish = Make("HandleFinishCanvas", screen);
		GameObject background = MakeUI("background", finish);
		background.AddComponent<Image>();
		MakeUIText("Text", background);
		MakeTranslatedButton("Continue", background, "Continue", on_continue).interactable = false; // a pass turns it on
		if (on_again != null) MakeTranslatedButton("Again", background, "Again", on_again);
		return finish;
	}

	/// <summary>An active object with an AudioSource, as the scene's sound objects are.</summary>
	static GameObject MakeSound(string name, GameObject parent) {
		GameObject go = Make(name, parent, true);
		go.AddComponent<AudioSource>();
		return go;
	}

	/// <summary>A data file that ships beside a module's code, as its TextAsset.</summary>
	static TextAsset Data(string file) {
		using (System.IO.StreamReader reader = new System.IO.StreamReader(typeof(AiMStart).Assembly.GetManifestResourceStream(file))) {
			return new TextAsset(reader.ReadToEnd()) { name = System.IO.Path.GetFileNameWithoutExtension(file) };
		}
	}

	static Texture2D Art(string name) {
		return Host.Placeholder<Texture2D>(name);
	}
}
