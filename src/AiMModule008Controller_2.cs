/*
 * Module entry that lets the player pick one of two sub-games, each under its own GameObject.
 * Enabling shows the main background. Each button handler hides the background and the other
 * sub-game, then activates the chosen one along with its named start screen child. Disabling hides
 * all three.
 */
using UnityEngine;

public class AiMModule008Controller_2 : MonoBehaviour, AiMIModule {

	private static AiMModule008Controller_2 m_singleton = null;
	
	public Texture2D m_module_icon = null;

	public GameObject main_bg;
	public GameObject geometricks_GO;
	public GameObject arithmetricks_GO;
	
	public static AiMModule008Controller_2 GetSingleton() {
		return m_singleton;
	}
	
	void Awake() {
		m_singleton = this;
	}
	
	void OnEnable() {
		main_bg.SetActive (true);
	}

	void OnDisable() {
		main_bg.SetActive (false);
		arithmetricks_GO.SetActive (false);
		geometricks_GO.SetActive (false);
	}
	
	/// <summary>
	/// This id is separate from the 8 that AiMModule008Controller returns, which the arithmetic
	/// screens use for scores and leaderboards.
	/// </summary>
	public int GetModuleId() {
		return 77;
	}

	public string GetModuleName() {
		return AiMTranslator.Translate("House of Cards");
	}
	
	public Texture2D GetModuleIcon() {
		return m_module_icon;
	}

	public int GetCategoryId() {
		return 2;
	}

	public void GeometricksButton() {
		main_bg.SetActive (false);
		arithmetricks_GO.SetActive (false);
		geometricks_GO.SetActive (true);
		// The start screen is found by its child name; if that child is renamed, FindChild returns
		// null and this line throws.
		geometricks_GO.transform.FindChild ("Module009StartScreen").gameObject.SetActive (true);
	}

	public void ArithmetricksButton() {
		main_bg.SetActive (false);
		geometricks_GO.SetActive (false);
		arithmetricks_GO.SetActive (true);
		arithmetricks_GO.transform.FindChild ("Module008StartScreen").gameObject.SetActive (true);
	}

}
