/*
 * Builds the grid for the coordinate-system module. Start picks whichever of the play, learn or
 * training objects exists and sets line spacing to a twelfth of the screen height. It scales the
 * line prefabs and then creates NumberOfLines horizontal and vertical lines. Each line gets its
 * offset and number; the middle line of each kind keeps its prefab colour and is registered as the
 * main axis. Every line is handed by loop index to the GameController on the chosen object.
 */
using UnityEngine;

namespace Module027
{
    public class CoordinateSystemController : MonoBehaviour
    {
        public GameObject HorizontalLineGO;
        public GameObject VerticalLineGO;
        private GameObject GameGO;

        /// <summary>
        /// Static, so one count is shared by all instances; it drives both loops and the centring
        /// of line numbers and offsets.
        /// </summary>
        public static int NumberOfLines = 50; // pocet ciar ktore by mali byt v zone 
        private static float horizontalLinesOnScreen = 12f; //pocet riadkov na obrazovku
        private static float sizeBetweenLines;
        public static float SpaceBetweenLines {
            get {
                return sizeBetweenLines;
            }
            set {
                sizeBetweenLines = value;
            }
        }

        public static float HorizontalLinesOnScreen {
            get {
                return horizontalLinesOnScreen;
            }
        }

        void Start()
        {
            // zisti na ktorej hre som a priradi
            if (GameObject.Find("GamePlayGO")) 
                GameGO = GameObject.Find("GamePlayGO");
            else if (GameObject.Find("GameLearnGO"))
                GameGO = GameObject.Find("GameLearnGO");
            else GameGO = GameObject.Find("GameTrainingGO");

            // Spacing in pixels, e.g. 1080 / 12 = 90; kept static so other classes can read it
            // through SpaceBetweenLines.
            sizeBetweenLines = Screen.height / horizontalLinesOnScreen;

            // Prefab scales must be set before the loops, because Instantiate copies the prefab's
            // current scale.
            setLengthOfLines();
            SetGamePlay();

            for (int cycle = 0; cycle < NumberOfLines; cycle++)
            {
                GameObject line = Instantiate(HorizontalLineGO) as GameObject;
                // With 50 lines the main line is cycle 25: number 0 at offset 25 * 90 - 90 * 50 /
                // 2 = 0. Cycle 0 is number -25 at -2250, and cycle 49 is number 24 at 2160.
                if (cycle == (NumberOfLines / 2))
                {
                    line.GetComponent<HorizontalLineController>().DrawLine(cycle * sizeBetweenLines - (sizeBetweenLines * NumberOfLines / 2), -(NumberOfLines / 2) + cycle, (sizeBetweenLines / 2), true);
                    SetHorizontalMainLine(line); //Hlavna horizontalna cara
                }
                else
                {
                    // Non-main lines are tinted black at alpha 100 of 255.
                    line.GetComponent<SpriteRenderer>().color = new Color32(0, 0, 0, 100);
                    line.GetComponent<HorizontalLineController>().DrawLine(cycle * sizeBetweenLines - (sizeBetweenLines * NumberOfLines / 2), -(NumberOfLines / 2) + cycle, (sizeBetweenLines / 2), false);
                }
                // Lines are registered by loop index 0 to 49, not by their signed line number.
                GameGO.GetComponent<GameController>().AddHorizontalLine(line, cycle);
            }
            
            for (int cycle = 0; cycle < NumberOfLines; cycle++)
            {
                GameObject LineGO = Instantiate(VerticalLineGO) as GameObject;
                if (cycle == (NumberOfLines / 2))
                {
                    LineGO.GetComponent<VerticalLineController>().DrawLine(cycle * sizeBetweenLines - (sizeBetweenLines * NumberOfLines / 2), -(NumberOfLines / 2) + cycle, (sizeBetweenLines / 2), true);
                    SetVerticalMainLine(LineGO); //Hlavna vertikalna cara
                }
                else
                {
                    LineGO.GetComponent<SpriteRenderer>().color = new Color32(0, 0, 0, 100);
                    LineGO.GetComponent<VerticalLineController>().DrawLine(cycle * sizeBetweenLines - (sizeBetweenLines * NumberOfLines / 2), -(NumberOfLines / 2) + cycle, (sizeBetweenLines / 2), false);
                }
                GameGO.GetComponent<GameController>().AddVerticalLine(LineGO, cycle);
            }


        }
        
        // Hlavna horizontalna cara
        private void SetHorizontalMainLine(GameObject line) {
            GameGO.GetComponent<GameController>().HorizontalMainLine = line;
        }

        // Hlavna vertikalna cara
        private void SetVerticalMainLine(GameObject line) {
            GameGO.GetComponent<GameController>().VerticalMainLine = line;
        }
        private void SetGamePlay() {
        }       

        private void setLengthOfLines() {
            
            //posunutie vzhladom na pocet riadkov na sirku obrazovky
            Vector3 bounds = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
            // The y scale is 2 * 10 * topY / spriteHeight, where topY is the world y of the
            // screen's top edge under this camera.
            float ratio = bounds.y/ (VerticalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.y);
            VerticalLineGO.transform.localScale = new Vector3(0.1f, ratio * 2 * 10, 0);

            Vector3 bounds2 = GameObject.Find("Module027 - Coordinate System").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.height, 0, 0));
            ratio = bounds2.y / (HorizontalLineGO.GetComponent<SpriteRenderer>().sprite.bounds.size.x);
            HorizontalLineGO.transform.localScale = new Vector3(ratio * 2 * 10, 0.1f, 0);
        }

    }
}
