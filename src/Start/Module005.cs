// The start: Module 005 "CombiBus" as its scene held it.
using UnityEngine;

public static partial class AiMStart
{
	/// <summary>
	/// The start and end screens are bare components; the play screen gets seven sprites and three
	/// sounds.
	/// </summary>
	static GameObject BuildModule005(GameObject root) {
		GameObject module = Make("Module005", root);
		AiMModule005Controller controller = module.AddComponent<AiMModule005Controller>();
		controller.m_start_screen = MakeScreen<AiMModule005StartScreen>("StartScreen", module).gameObject;

		GameObject play = Make("PlayScreen", module);
		play.AddComponent<Camera>();
		AiMModule005PlayScreen play_screen = play.AddComponent<AiMModule005PlayScreen>();
		play_screen.m_bus3_sprite = MakeSprite("Bus3", play);
		play_screen.m_bus4_sprite = MakeSprite("Bus4", play);
		play_screen.m_red_boy_sprite = MakeSprite("RedBoy", play);
		play_screen.m_green_boy_sprite = MakeSprite("GreenBoy", play);
		play_screen.m_blue_boy_sprite = MakeSprite("BlueBoy", play);
		play_screen.m_yellow_boy_sprite = MakeSprite("YellowBoy", play);
		play_screen.m_explosion_sprite = MakeSprite("Explosion", play);
		// All three AudioSources sit on the same play object and are told apart only by the field
		// that holds each one.
		play_screen.m_success_audio = play.AddComponent<AudioSource>();
		play_screen.m_failure_audio = play.AddComponent<AudioSource>();
		play_screen.m_fanfare_audio = play.AddComponent<AudioSource>();
		controller.m_play_screen = play;

		controller.m_end_screen = MakeScreen<AiMModule005EndScreen>("EndScreen", module).gameObject;
		return module;
	}
}
