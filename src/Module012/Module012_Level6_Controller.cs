/*
 * Sets up one round of the two-player car-on-road game in which the finish moves. Start randomises
 * how many extra tiles extend the road and the largest step, then resets all five extra tiles. It
 * then marks the last shown tile with a trophy and the win sprite, or marks the fixed min_tile
 * when none show. The car stays where the scene put it and starts on startTile as tile 1. OnGUI
 * keeps every label and the whichWon reason translated on each GUI pass.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Module012
{
    public class Module012_Level6_Controller : MonoBehaviour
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

        public string whichWon;

        public int randomMove;

        public GameObject moveText;

        public int infinite_stretch;

        public GameObject min_trophy;
        public GameObject min_tile;

        // Use this for initialization
        public void Start()
        {
            moving = false;
            // This gives 0 to 4 extra tiles because the max is excluded, so index 4 is never shown
            // and never becomes the finish.
            infinite_stretch = Random.Range(0, 5);

            randomMove = Random.Range(2,5);

            // The text is built translated from the start, always with the plural ending, and
            // OnGUI rewrites it the same way.
            moveText.GetComponent<TextMesh>().text = AiMTranslator.Translate("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") + randomMove.ToString();
            moveText.GetComponent<TextMesh>().text += AiMTranslator.Translate(" políčka dopredu.");

            // Trophy a cesta
            min_trophy.SetActive(false);
            min_tile.GetComponent<SpriteRenderer>().sprite = normal_road;

            // Tiles
            for (int x = 0; x < 5; x++)
            {
                // Each tile loses its trophy and win sprite, so no finish marker from an earlier
                // setup stays.
                infinite_tiles[x].SetActive(false);
                infinite_tiles[x].GetComponent<Module011_RoadTile_Button_6>().trophy.SetActive(false);
                infinite_tiles[x].GetComponent<SpriteRenderer>().sprite = normal_road;
            }
            for (int x = 0; x < infinite_stretch; x++)
            {
                infinite_tiles[x].SetActive(true);
            }
            // For example, stretch 2 shows indices 0 and 1 and marks index 1 as the finish, while
            // stretch 0 moves the finish to min_tile.
            if(infinite_stretch != 0)
            {
                infinite_tiles[infinite_stretch - 1].GetComponent<Module011_RoadTile_Button_6>().trophy.SetActive(true);
                infinite_tiles[infinite_stretch - 1].GetComponent<SpriteRenderer>().sprite = win_road;
            }
            else
            {
                min_trophy.SetActive(true);
                min_tile.GetComponent<SpriteRenderer>().sprite = win_road;
            }


            // Doubling the orthographic size gives the visible height, and the width scales by the
            // screen aspect. The result is a float since the multiply runs first.
            float orthoSize = transform.parent.GetComponent<Camera>().orthographicSize * 2;
            float width = orthoSize * Screen.width / Screen.height;

            GetComponent<RectTransform>().sizeDelta = new Vector2(width, orthoSize);


            current_car = startTile;

            startPosition = car.transform.position;

            car.transform.localEulerAngles = new Vector3(0, 0, 0);

            // The start counts as tile 1 whatever the road length.
            current_tile = 1;

            playing = true;

            retryPanel.SetActive(false);
            movePanel.SetActive(false);

        }
        void OnGUI()
        {
            moveText.GetComponent<TextMesh>().text = AiMTranslator.Translate("Posúvať ho môžeš o 1 alebo \nnanajvýš až ") + randomMove.ToString() + AiMTranslator.Translate(" políčka dopredu.");

            transform.Find("Texts/Header_text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Dostaň autíčko do \ncieľa ako prvý!");
            transform.Find("Texts/Turn_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("Na ťahu je:");
            transform.Find("Texts/Player_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč 1");
            transform.Find("Texts/Computer_Text").GetComponent<TextMesh>().text = AiMTranslator.Translate("- Hráč 2");
            

            // This is refreshed on every GUI pass, so a new whichWon value appears without any
            // further call.
            reasonText.text = AiMTranslator.Translate(whichWon);
        }

    }
}
