// The start: Module 022 "Trigono" as its scene held it, with the listeners of its uGUI buttons.
using Module022;
using UnityEngine;
using UnityEngine.UI;

public static partial class AiMStart
{
	/// <summary>
	/// Builds the Trigono hierarchy under root: a module object with a Camera and the
	/// GameController, then the choose-type, start and play screens, then the gesture objects. Each
	/// screen's component is added before its buttons, because the button listeners are methods of
	/// that component.
	/// </summary>
	static GameObject BuildModule022(GameObject root) {
		GameObject module = Make("Module022", root);
		module.AddComponent<Camera>();
		GameController controller = module.AddComponent<GameController>();

		GameObject choose = Make("ChooseGameTypeScreen", module);
		ChooseGameTypeScreen choose_screen = choose.AddComponent<ChooseGameTypeScreen>();
		// Both type buttons call into the same ChooseGameTypeScreen, and their labels come from
		// translation keys rather than fixed text.
		MakeTranslatedButton("SinusButton", choose, "GONIOMETRY_SINUS", choose_screen.OnSinusButtonClicked);
		MakeTranslatedButton("CosinusButton", choose, "GONIOMETRY_COSINUS", choose_screen.OnCosinusButtonClicked);
		// The controller's field receives the screen GameObject, not the ChooseGameTypeScreen
		// component. The same holds for the start and play screens.
		SetField(controller, "chooseGameTypeScreen", choose);

		GameObject start = Make("StartScreen", module);
		StartScreen start_screen = start.AddComponent<StartScreen>();
		SetField(start_screen, "title", MakeUIText("Title", start));
		GameObject start_canvas = MakeUI("MainCanvas", start);
		SetField(start_screen, "mainCanvas", start_canvas.AddComponent<Canvas>());
		Button learn = MakeButton("LearnButton", start_canvas, start_screen.OnTrainingButtonClicked);
		// GetChild(0) relies on MakeButton putting the label Text as the button's first child.
		// Every button label in these builders is reached this way.
		SetField(start_screen, "trainingButtonText", learn.transform.GetChild(0).GetComponent<Text>());
		for (int level = 1; level <= 3; level++) {
			// The copy is needed because a C# for variable is one variable shared by all
			// iterations. If the lambda captured level directly, all three listeners would pass 4,
			// its value after the loop. With level_id they pass 1, 2 and 3.
			int level_id = level;
			// Builds Level1Button to Level3Button. Each is labelled with its number and calls
			// OnPlayButtonClicked with that same number.
			MakeButton("Level" + level + "Button", start_canvas, () => start_screen.OnPlayButtonClicked(level_id)).transform.GetChild(0).GetComponent<Text>().text = level.ToString();
		}
		SetField(controller, "startScreen", start);

		GameObject play = Make("PlayScreen", module);
		PlayScreen play_screen = play.AddComponent<PlayScreen>();
		// The sine view and its lines are made with the extra true argument, unlike the screens.
		// The gesture objects below are made the same way.
		GameObject sinus_view = Make("SinusView", play, true);
		SinusViewController view = sinus_view.AddComponent<SinusViewController>();
		SetField(view, "playSinusWave", MakeLine<SinusWaveController>("PlaySinusWave", sinus_view));
		SetField(view, "resultSinusWave", MakeLine<SinusWaveController>("ResultSinusWave", sinus_view));
		SetField(view, "verticalMainLine", MakeLine<Shared021_025.SingleLineController>("VerticalMainLine", sinus_view));
		SetField(view, "horizontalMainLine", MakeLine<Shared021_025.SingleLineController>("HorizontalMainLine", sinus_view));
		// The borderline fields take the whole GameObject returned by MakeLine, not its
		// SinusBorderlineController.
		SetField(view, "topBorderlineGameObject", MakeLine<SinusBorderlineController>("TopBorderline", sinus_view));
		SetField(view, "bottomBorderlineGameObject", MakeLine<SinusBorderlineController>("BottomBorderline", sinus_view));
		SetField(play_screen, "sinusView", sinus_view);

		GameObject canvas = MakeUI("MainCanvas", play);
		SetField(play_screen, "mainCanvas", canvas.AddComponent<Canvas>());
		GameObject equation = MakeUI("SinusEquationText", canvas);
		SinusEquationHolder holder = equation.AddComponent<SinusEquationHolder>();
		SetField(holder, "simpleEquationText", MakeUIText("SimpleEquationText", equation));
		SetField(holder, "textBeforeFraction", MakeUIText("TextBeforeFraction", equation));
		GameObject fraction = MakeUI("FractionHolder", equation);
		FractionRepresentationHolder fraction_holder = fraction.AddComponent<FractionRepresentationHolder>();
		// The fraction holder's fields are public, so they are assigned directly, while the
		// SinusEquationHolder's fields go through SetField.
		fraction_holder.enumerator = MakeUIText("Enumerator", fraction);
		fraction_holder.denominator = MakeUIText("Denominator", fraction);
		fraction_holder.wholeNumber = MakeUIText("WholeNumber", fraction);
		fraction_holder.separator = MakeUI("Separator", fraction);
		// fractionHolder receives the GameObject, not the FractionRepresentationHolder on it.
		SetField(holder, "fractionHolder", fraction);
		SetField(holder, "textAfterFraction", MakeUIText("TextAfterFraction", equation));
		SetField(play_screen, "sinusEquationText", equation);

		SetField(play_screen, "okButton", MakeButton("OKButton", canvas, play_screen.OnConfirmButtonClicked));
		SetField(play_screen, "nextButton", MakeButton("NextButton", canvas, play_screen.OnNextLevelButtonClicked));
		// The zoom button stays active and is kept in a field. The sinus pinch button below starts
		// inactive, so at first only the zoom choice shows.
		SetField(play_screen, "graphZoomButton", MakeButton("GraphZoomButton", canvas, play_screen.OnGraphZoomPinchGestureEnabled));
		Button sinus_pinch = MakeButton("SinusPinchButton", canvas, play_screen.OnSinusPinchGestureEnabled);
		sinus_pinch.gameObject.SetActive(false);
		SetField(play_screen, "sinusPinchButton", sinus_pinch);
		// Reset, Back and Settings are kept in no field; only their listeners tie them to the play
		// screen.
		MakeButton("ResetButton", canvas, play_screen.OnResetPositionButtonClicked);
		MakeButton("BackButton", canvas, play_screen.OnBackButtonClicked);
		MakeButton("SettingsButton", canvas, play_screen.OnSettingsButtonClicked);
		GameObject score_panel = MakeUI("ScorePanel", canvas);
		SetField(play_screen, "scoreText", MakeUIText("ScoreText", score_panel));
		SetField(play_screen, "scorePanel", score_panel);
		GameObject level_done = MakeUI("LevelDonePanel", canvas);
		SetField(play_screen, "levelDoneTitle", MakeUIText("LevelDoneTitle", level_done));
		SetField(play_screen, "scoreSummaryText", MakeUIText("ScoreSummaryText", level_done));
		Button play_again = MakeButton("PlayAgainButton", level_done, play_screen.OnPlayAgainButtonClicked);
		SetField(play_screen, "playAgainButtonText", play_again.transform.GetChild(0).GetComponent<Text>());
		Button next_level = MakeButton("PlayNextLevelButton", level_done, play_screen.OnPlayNextLevelButtonClicked);
		SetField(play_screen, "playNextLevelButtonText", next_level.transform.GetChild(0).GetComponent<Text>());
		SetField(play_screen, "playNextLevelButton", next_level);
		SetField(play_screen, "levelDonePanel", level_done);
		GameObject info = MakeUI("InfoPanel", canvas);
		MakeTranslatedText("InfoText", info, "PLAY_MODE_INFO");
		MakeButton("InfoCloseButton", info, play_screen.OnHideInfoPanelButtonClicked);
		SetField(play_screen, "infoPanel", info);
		// The field holds the button's GameObject rather than the Button component.
		SetField(play_screen, "infoButton", MakeButton("InfoButton", canvas, play_screen.ShowInfoScreen).gameObject);

		// MoveGesture and PinchGesture both receive the sine view GameObject, under different
		// field names.
		GameObject move = Make("MoveGesture", module, true);
		SetField(move.AddComponent<MoveGesture>(), "sinusView", sinus_view);
		GameObject pinch = Make("PinchGesture", module, true);
		SetField(pinch.AddComponent<PinchGesture>(), "sinusViewObject", sinus_view);
		SetField(play_screen, "pinchGestureObject", pinch);
		// LongTouchGesture receives the pinch gesture object, the same one the play screen keeps
		// in pinchGestureObject.
		SetField(Make("LongTouchGesture", module, true).AddComponent<LongTouchGesture>(), "pinchGesture", pinch);
		// playScreen is assigned directly, while startScreen and chooseGameTypeScreen are set
		// through SetField.
		controller.playScreen = play;
		return module;
	}

	/// <summary>An active object with a LineRenderer and the script that draws it.</summary>
	static GameObject MakeLine<T>(string name, GameObject parent) where T : Component {
		// The LineRenderer is added before T, so it already exists when T's Awake runs inside
		// AddComponent on an active object.
		GameObject line = Make(name, parent, true);
		line.AddComponent<LineRenderer>();
		line.AddComponent<T>();
		return line;
	}

	/// <summary>A uGUI Button whose label TextController fills with the translation of its key.</summary>
	static Button MakeTranslatedButton(string name, GameObject parent, string key, UnityEngine.Events.UnityAction on_click) {
		Button button = MakeButton(name, parent, on_click);
		// The TextController goes on the label child, beside its Text, and receives the key
		// through TranslateID.
		button.transform.GetChild(0).gameObject.AddComponent<TextController>().TranslateID = key;
		return button;
	}

	/// <summary>A serialized field the scene set, private ones included, as Unity's serializer does.</summary>
	static void SetField(object target, string name, object value) {
		// The search starts at the runtime type, so fields of the concrete component are found
		// even when target is passed as object.
		System.Type type = target.GetType();
		System.Reflection.FieldInfo field = null;
		// With DeclaredOnly, GetField never returns a private field declared on a base class. The
		// loop therefore climbs BaseType until some class declares the name, and the most derived
		// declaration wins. For example, mainCanvas set on a screen whose base class declares it
		// is missed on the screen's own type and found one step up.
		for (; field == null && type != null; type = type.BaseType)
			field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
		// If no class in the chain declares the name, field is still null here and this line
		// throws a NullReferenceException. A value of the wrong type makes SetValue throw an
		// ArgumentException.
		field.SetValue(target, value);
	}
}
