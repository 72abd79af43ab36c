/*
 * Holds the shared state of a one-player level whose car starts on tile 16 and may move up to 3
 * tiles. Start sizes this rect to the camera view, puts current_car on the start tile and hides
 * both panels. OnGUI rewrites the translated labels on every GUI event.
 */
using UnityEngine;
using Module012;

namespace Module012
{
	public class Module012_Level2_Controller : MonoBehaviour
	{
		public GameObject car;
		public bool moving;
		public int current_tile;
		public GameObject current_car;

		public Sprite normal_road;
		public Sprite red_road;

		public Sprite normal_left;
		public Sprite normal_right;

		public Sprite red_left;
		public Sprite red_right;

		public GameObject colored_tile;
		public bool colored;

		public GameObject PlayerText;
		public GameObject ComputerText;

		public GameObject startTile;

		public bool running_coroutine;
		public bool comp_av;
		public bool comps_move;

		public Vector3 startPosition;

		public GameObject retryPanel;
		public GameObject movePanel;
		public bool playing = true;

		// Use this for initialization
		public void Start ()
		{
			// Start is public so the level can be reset by calling it again. It re-reads
			// startPosition from wherever the car stands at that moment.
			moving = false;
			// orthographicSize is half the view height, so doubling it gives the full height, and
			// the width follows from the screen ratio. For example, size 5 on a 1920x1080 screen
			// gives 10 by about 17.78 world units.
			float orthoSize = transform.parent.GetComponent<Camera> ().orthographicSize * 2.0f;
			float screenRatio = Screen.width * 1f / Screen.height;
			float viewWidth = orthoSize * screenRatio;
			GetComponent<RectTransform> ().sizeDelta = new Vector2 (viewWidth, orthoSize);
			current_car = startTile;
			startPosition = car.transform.position;
			car.transform.localEulerAngles = new Vector3 (0, 0, 0);
			// The level starts on tile 16.
			current_tile = 16;
			playing = true;
			retryPanel.SetActive(false);
			movePanel.SetActive (false);
		}

		// Update is called once per frame
		void Update ()
		{
		}
		//---------------------------------------------------------------------------
		void OnGUI()
		{
			// The number between the translated parts is the largest allowed step and is not
			// passed through the translator.
			transform.Find ("Texts/Info_text").GetComponent<TextMesh> ().text = AiMTranslator.Translate ("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") +
			                                                                    ("3") +
			                                                                    AiMTranslator.Translate (" políčka dopredu.");
			transform.Find ("Texts/Header_text").GetComponent<TextMesh> ().text = AiMTranslator.Translate ("Dostaň autíčko do \ncieľa ako prvý!");
			transform.Find ("Texts/Turn_Text").GetComponent<TextMesh> ().text = AiMTranslator.Translate ("Na ťahu je:");
			transform.Find ("Texts/Player_Text").GetComponent<TextMesh> ().text = AiMTranslator.Translate ("- Hráč");
			transform.Find ("Texts/Computer_Text").GetComponent<TextMesh> ().text = AiMTranslator.Translate ("- Počítač");
		}
		//---------------------------------------------------------------------------
	}
}
