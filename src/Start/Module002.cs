// The start: Module 002 "Lucky Hockey" as its scene held it.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// Only the play screen receives scene objects; the start and end screens are bare components.
	/// </summary>
	static GameObject BuildModule002(GameObject root) {
		GameObject module = Make("Module002", root);
		AiMModule002Controller controller = module.AddComponent<AiMModule002Controller>();
		controller.m_start_screen = MakeScreen<AiMModule002StartScreen>("StartScreen", module).gameObject;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		// Besides the play screen's own AudioSource, the player, puck and goalie sprites each
		// carry a separate one.
		play.AddComponent<AudioSource>();
		AiMModule002PlayScreen play_screen = play.AddComponent<AiMModule002PlayScreen>();
		play_screen.m_background_sprite = MakeSprite("Background", play);
		play_screen.m_player_sprite = MakeSprite("Player", play);
		play_screen.m_player_sprite.AddComponent<AudioSource>();
		play_screen.m_puck_sprite = MakeSprite("Puck", play);
		play_screen.m_puck_sprite.AddComponent<AudioSource>();
		play_screen.m_goalie_sprite = MakeSprite("Goalie", play);
		play_screen.m_goalie_sprite.AddComponent<AudioSource>();
		play_screen.m_coin_sprite = MakeSprite("Coin", play);
		// The shot line is created active with a LineRenderer, unlike the inactive screens around
		// it.
		play_screen.m_shot_line = Make("ShotLine", play, true);
		play_screen.m_shot_line.AddComponent<LineRenderer>();
		// Pixels a second: the field's 1.0 default is a placeholder for the scene's value.
		play_screen.m_puck_speed = 600;
		controller.m_play_screen = play;

		controller.m_end_screen = MakeScreen<AiMModule002EndScreen>("EndScreen", module).gameObject;
		return module;
	}
}
