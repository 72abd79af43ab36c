/*
 * Sets up one round of the car-on-road game in which the finish moves. Start randomises how many
 * extra tiles extend the road and the largest step, then resets every extra tile. It then marks
 * the last shown tile with a trophy and the win sprite, or marks the fixed min_tile when no extra
 * tile shows. The car keeps its scene position and starts on startTile as tile 1. OnGUI keeps all
 * labels translated on every GUI pass.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Module012
{
    public class Module012_Level4_Controller : MonoBehaviour
    {

        public GameObject car;

        public bool moving;

        public GameObject current_car;
        public int current_tile = 1;

        public Sprite normal_road;
       public  Sprite red_road;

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

        public GameObject min_trophy;
        public GameObject min_tile;

        public Text reasonText;

        public int randomMove;

        public GameObject moveText;

        public int infinite_stretch;

        public string whichWon;

        // Use this for initialization
        public void Start()
        {
            moving = false;
            // This gives 0 to 5 extra tiles, so the array needs at least five entries, because
            // indices 0 to 4 are used.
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

            // Trophy a cesta
            min_trophy.SetActive(false);
            // The fallback finish is cleared first and is turned back on only when no extra tile
            // is shown.
            min_tile.GetComponent<SpriteRenderer>().sprite = normal_road;

            // Tiles
            for (int x = 0; x < 5; x++)
            {
                // Every tile is hidden and stripped of its trophy and win sprite, so no finish
                // marker from an earlier setup remains.
                infinite_tiles[x].SetActive(false);
                infinite_tiles[x].GetComponent<Module011_RoadTile_Button_4>().trophy.SetActive(false);
                infinite_tiles[x].GetComponent<SpriteRenderer>().sprite = normal_road;
            }
            for (int x = 0; x < infinite_stretch; x++)
            {
                infinite_tiles[x].SetActive(true);
            }
            // The finish goes on the last shown tile. For example, stretch 3 shows indices 0 to 2
            // and marks index 2, while stretch 0 shows none and makes min_tile the finish.
            if(infinite_stretch != 0)
            {
                infinite_tiles[infinite_stretch - 1].GetComponent<Module011_RoadTile_Button_4>().trophy.SetActive(true);
                infinite_tiles[infinite_stretch - 1].GetComponent<SpriteRenderer>().sprite = win_road;
            }
            else
            {
                min_trophy.SetActive(true);
                min_tile.GetComponent<SpriteRenderer>().sprite = win_road;
            }

            // Doubling the orthographic size gives the visible height, and the width scales by the
            // aspect ratio. The result is a float because the multiply runs before the divide.
            float orthoSize = transform.parent.GetComponent<Camera>().orthographicSize * 2;
            float width = orthoSize * Screen.width / Screen.height;

            GetComponent<RectTransform>().sizeDelta = new Vector2(width, orthoSize);


            // The car is not moved here; startPosition records wherever it already stands.
            current_car = startTile;

            startPosition = car.transform.position;

            car.transform.localEulerAngles = new Vector3(0, 0, 0);

            current_tile = 1;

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
            // Each GUI event replaces Start's text with the translated form, which always uses the
            // plural ending.
            moveText.GetComponent<TextMesh>().text = AiMTranslator.Translate("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") + randomMove.ToString() + AiMTranslator.Translate(" políčka dopredu.");

            transform.Find("Texts/Header_text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Dostaň autíčko do \ncieľa ako prvý!");
            transform.Find("Texts/Turn_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Na ťahu je:");
            transform.Find("Texts/Player_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč");
            transform.Find("Texts/Computer_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Počítač");
        }

    }
}
