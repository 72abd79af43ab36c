/*
 * Sets up one round of the two-player car-on-road game. Start randomises the road length and the
 * largest step, shows only the needed extra tiles, puts the car on the first shown tile and hides
 * the retry and move panels. OnGUI keeps all labels translated on every GUI pass, including the
 * end-of-round reason taken from whichWon. The other public fields are scene references and turn
 * state that this class only initialises.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Module012
{
    public class Module012_Level5_Controller : MonoBehaviour
    {

        public GameObject car;

        public bool moving;

        public GameObject current_car;
        public int current_tile = 22;

        public Sprite normal_road;
        public Sprite red_road;

        public Sprite normal_left;
        public Sprite normal_right;
        public Sprite red_left;
        public Sprite red_right;

        public Sprite win_road;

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

        public bool hrac1 = true;

        public GameObject[] infinite_tiles;

        public string whichWon;

        public Text reasonText;

        public int randomMove;

        public GameObject moveText;

        public int infinite_stretch;

        // Use this for initialization
        public void Start()
        {
            moving = false;
            // This gives 0 to 5 extra tiles, since the int overload excludes its max.
            infinite_stretch = Random.Range(0, 6);

            randomMove = Random.Range(2,5);

            moveText.GetComponent<TextMesh>().text = "Posúvať ho môžeš o 1 alebo \nnanajvýš až " + randomMove.ToString();
            if (randomMove == 1)
            {
                moveText.GetComponent<TextMesh>().text += " políčko dopredu.";
            }
            if (randomMove >= 2)
            {
                moveText.GetComponent<TextMesh>().text += " políčka dopredu.";
            }

            // Tiles    
            for (int x = 0; x < 6; x++)
            {
                infinite_tiles[x].SetActive(false);
            }
            // Shows the last stretch + 1 tiles, so the road always ends at index 5; stretch 0
            // shows only index 5.
            for (int x = 5 - infinite_stretch; x < 6; x++)
            {
                infinite_tiles[x].SetActive(true);
            }

            float orthoSize = transform.parent.GetComponent<Camera>().orthographicSize * 2;
            float width = orthoSize * Screen.width / Screen.height;

            GetComponent<RectTransform>().sizeDelta = new Vector2(width, orthoSize);


            // The first shown tile is the start, and the car takes its x and y with z fixed at -1.
            current_car = infinite_tiles[5 - infinite_stretch];
            car.transform.position = new Vector3(current_car.transform.position.x, current_car.transform.position.y, -1);

            startPosition = car.transform.position;

            car.transform.localEulerAngles = new Vector3(0, 0, 0);

            // Stretch 0 gives tile 17 and stretch 5 gives 22, which is the field's default.
            current_tile = 17 + infinite_stretch;

            playing = true;

            retryPanel.SetActive(false);
            movePanel.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnGUI()
        {
            moveText.GetComponent<TextMesh>().text = AiMTranslator.Translate("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") + randomMove.ToString() + AiMTranslator.Translate(" políčka dopredu.");

            transform.Find("Texts/Header_text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Dostaň autíčko do \ncieľa ako prvý!");
            transform.Find("Texts/Turn_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Na ťahu je:");
            // Both turn labels name numbered players rather than a computer opponent.
            transform.Find("Texts/Player_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč 1");
            transform.Find("Texts/Computer_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč 2");

            // whichWon is copied into the reason text on every GUI pass, so a later change to it
            // shows without any further call.
            reasonText.text = AiMTranslator.Translate(whichWon);
        }

    }
}
