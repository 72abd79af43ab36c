/*
 * Wires the module's start screen buttons: Play opens the play screen, and both labels are
 * translated again every frame so a language change shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module026
{
	public class Modul026ButtonController : MonoBehaviour
	{
		public Button PlayButton;
		public Button TeachButton;
		public Text PlayText;
		public Text TeachText;

		void Start()
		{
			SetEvents();
		}

		void Update()
		{
			PlayText.text = AiMTranslator.Translate("Play");
			TeachText.text = AiMTranslator.Translate("Rules");
		}
		private void SetEvents()
		{
			PlayButton.onClick.AddListener(() =>
			{
				GameObject.Find("Module026 - Symetry").GetComponent<AiMModule026Controller>().ShowPlayScreen(0);
			});
		}
	}
}
