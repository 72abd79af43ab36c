/*
 * Sets up one round of a car-on-road game against the computer. Start picks a random road length
 * and a random largest step, shows only the needed extra tiles, puts the car on the first shown
 * tile and hides the retry and move panels. OnGUI keeps all labels translated on every GUI pass.
 * The other public fields are scene references and turn state that this class only initialises.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Module012
{
    public class Module012_Level3_Controller : MonoBehaviour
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

        public Text reasonText;

        public int randomMove;

        public GameObject moveText;

        public int infinite_stretch;

        // Use this for initialization
        public void Start()
        {
            moving = false;
            // This gives 0 to 5 extra tiles, because the int overload of Random.Range excludes its
            // max.
            infinite_stretch = Random.Range(0, 6);

            // The largest step is 2, 3 or 4, since the upper bound is excluded.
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
            // Shows the last stretch + 1 tiles, so the road always ends at index 5; for example,
            // stretch 2 shows indices 3, 4 and 5.
            for (int x = 5 - infinite_stretch; x < 6; x++)
            {
                infinite_tiles[x].SetActive(true);
            }

            // Doubling the orthographic size gives the visible world height, and the width follows
            // the aspect ratio; for example, size 5 on 1920x1080 gives 10 by about 17.78.
            float orthoSize = transform.parent.GetComponent<Camera>().orthographicSize * 2;
            float width = orthoSize * Screen.width / Screen.height;

            GetComponent<RectTransform>().sizeDelta = new Vector2(width, orthoSize);


            current_car = infinite_tiles[5 - infinite_stretch];
            car.transform.position = new Vector3(current_car.transform.position.x, current_car.transform.position.y, -1);

            startPosition = car.transform.position;

            car.transform.localEulerAngles = new Vector3(0, 0, 0);

            // The number rises by one per extra tile: stretch 0 gives 17 and stretch 5 gives 22.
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
            // OnGUI runs on every GUI event, so it replaces Start's text with the translated form,
            // which always uses the plural ending.
            moveText.GetComponent<TextMesh>().text = AiMTranslator.Translate("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") + randomMove.ToString() + AiMTranslator.Translate(" políčka dopredu.");

            transform.Find("Texts/Header_text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Dostaň autíčko do \ncieľa ako prvý!");
            transform.Find("Texts/Turn_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Na ťahu je:");
            transform.Find("Texts/Player_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč");
            transform.Find("Texts/Computer_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Počítač");
        }

    }
}
