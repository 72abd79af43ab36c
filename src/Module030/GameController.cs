/*
 * Drives the sequence of stages, from two learning stages through three play levels, and keeps the
 * current Level, the score and a level status counter. Each start instantiates the graph prefab,
 * builds it with a column count and hands control to LearnController or PlayController. Learning
 * stages show the average, median and mode labels. Play levels hide those labels, reset the score
 * and status, and build 9 columns for level 2 and 10 otherwise. NextLevel advances the stage and
 * ResetValues destroys the current graph before restarting, so one graph exists at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Module030
{
    public class GameController : MonoBehaviour
    {
        public GameObject GraphController; //Dostupné v inspektore, objekt grafu
        public GameObject LearnMode; //Dostupné v inspektore, objekt učiteľskej časti
        public GameObject PlayMode; //Dostupné v inspektore, objekt hernej časti
        public GameObject DescriptionText; //Dostupné v inspektore, objekt textu v ľavom paneli
        public GameObject EndScreenPanel; //Dostupné v inspektore, objekt konca hry
        public GameObject ScoreText; //Dostupné v inspektore, objekt scoru v konci hry
        public GameObject SidePanel; //Dostupné v inspektore, objekt ľavého panela
        public GameObject AverageQM; //Dostupné v inspektore, objekt priemeru v ľavom paneli
        public GameObject MedianQM; //Dostupné v inspektore, objekt mediánu v ľavom paneli
        public GameObject ModusQM; //Dostupné v inspektore, objekt modu v ľavom paneli
        public GameObject NextLevelPanel; //Dostupné v inspektore, objekt prechodu medzi levelmi
        private GameObject graph; //Aktuálny graf
        internal Level level = Level.Learn1; //Aktuálny level
        internal int score = 0; //Skóre v hre
        private int levelStatus = 0; //Status Levelu

        /// <summary>
        /// Learn1 and Learn2 are the teaching stages; ShowInfo, SetDescriptionText and ResetGraph
        /// treat every other value as a play level.
        /// </summary>
        public enum Level
        {
            Learn1, Learn2,
            Level1, Level2, Level3
        }

        public GameObject Info;
        public GameObject InfoText;

        public void NextLevel()
        {
            // Each non-final stage steps to the next and ResetValues rebuilds it; from Level3 the
            // default branch shows the end screen, destroys the graph and returns before
            // ResetValues, so nothing restarts.
            switch (this.level)
            {
                case Level.Learn1: this.level = Level.Learn2; break;
                case Level.Learn2: this.level = Level.Level1; break;
                case Level.Level1: this.level = Level.Level2; break;
                case Level.Level2: this.level = Level.Level3; break;
                default: EndScreenPanel.SetActive(true); this.EndGame(); return;
            }
            this.ResetValues();
        }

        public void ShowInfo()
        {
            // Both learning stages share one help text and all three play levels share the other.
            if (level == Level.Learn1 || level == Level.Learn2)
                InfoText.GetComponent<TextController>().TranslateID = "Learn info";
            else
                InfoText.GetComponent<TextController>().TranslateID = "Play info";
            Info.SetActive(true);
        }

        public void HideInfo()
        {
            Info.SetActive(false);
        }

        public void ShowNextLevelPanel()
        {
            // The score is copied into the text before ResetScore clears it, so the panel shows
            // the finished level's score rather than 0.
            SetScoreText();
            ResetScore();
            NextLevelPanel.SetActive(true);
        }

        public void HideNextLevelPanel()
        {
            NextLevelPanel.SetActive(false);
        }

        public void StartLearnMode1()
        {
            level = Level.Learn1;
            // Learn1 builds an odd column count (9) and Learn2 an even one (10), giving the median
            // a middle column or a pair of middle columns.
            StartLearnMode(9);
        }

        public void StartLearnMode2()
        {
            level = Level.Learn2;
            StartLearnMode(10);
        }

        public void StartLevel1()
        {
            level = Level.Level1;
            this.StartLevel(1);
        }

        public void StartLevel2()
        {
            level = Level.Level2;
            this.StartLevel(2);
        }

        public void StartLevel3()
        {
            level = Level.Level3;
            this.StartLevel(3);
        }

        /// <summary>
        /// The counter grows by one per call and the new value goes to PlayController; StartLevel
        /// sets it back to 0.
        /// </summary>
        public void NextLevelStatus()
        {
            levelStatus++;
            PlayMode.GetComponent<PlayController>().NextLevelStatus(levelStatus);
        }

        private void ResetScore()
        {
            score = 0;
        }

        private void SetScoreText()
        {
            ScoreText.GetComponent<TextController>().PostFix = score.ToString();
        }

        /// <summary>
        /// Score and status are reset and any previous graph is destroyed before a new one is
        /// instantiated; PlayController receives status 0 before StartLevel runs.
        /// </summary>
        private void StartLevel(int levelID)
        {
            EndScreenPanel.SetActive(false);
            DeactivateQM();
            ResetScore();
            levelStatus = 0;
            // For example, levelID 2 builds 9 columns, while 1 or 3 builds 10.
            int columns = (levelID == 2) ? 9 : 10;
            if (graph != null) //Ak je graf nastavený, tak sa vykoná metóda na ukončenie hry
                this.EndGame();
            SetDescriptionText();
            graph = Instantiate(GraphController) as GameObject; //Vytvorí sa graf podla prefabu
            graph.GetComponent<GrafController>().CreateGraph(columns);
            PlayMode.GetComponent<PlayController>().SetLevelStatus(levelStatus); //Nastaví sa Level status
            PlayMode.GetComponent<PlayController>().StartLevel(levelID); //Spustí sa metóda na herný režim
        }

        public void SetDescriptionText()
        {
            // Undoes the green or red colouring applied after a check, so the panel returns to
            // neutral.
            DescriptionText.GetComponent<Text>().color = Color.black;
            SidePanel.GetComponent<Image>().color = new Color32(200, 200, 200, 200);
            switch (level)
            {
                case Level.Level1:
                    DescriptionText.GetComponent<TextController>().PreFix = "Level 1\n";
                    DescriptionText.GetComponent<TextController>().TranslateID = "Level_1_2_description";
                    break;
                case Level.Level2:
                    DescriptionText.GetComponent<TextController>().PreFix = "Level 2\n";
                    DescriptionText.GetComponent<TextController>().TranslateID = "Level_1_2_description";
                    break;
                case Level.Level3:
                    DescriptionText.GetComponent<TextController>().PreFix = "Level 3\n";
                    DescriptionText.GetComponent<TextController>().TranslateID = "Level_3_description";
                    break;
                // Covers both learning stages, which show no level heading.
                default:
                    DescriptionText.GetComponent<TextController>().PreFix = string.Empty;
                    DescriptionText.GetComponent<TextController>().TranslateID = "LearnLevel";
                    break;
            }

        }

        /// <summary>
        /// Unlike StartLevel this does not destroy an existing graph; ResetValues and ResetGraph
        /// call EndMode before reaching it.
        /// </summary>
        private void StartLearnMode(int numberOfColumns)
        {
            EndScreenPanel.SetActive(false);
            graph = Instantiate(GraphController) as GameObject;
            SetDescriptionText();
            ActiveteQM();
            graph.GetComponent<GrafController>().CreateGraph(numberOfColumns);
            // StartSettings reads the graph through GetGraph, so the instantiation above must
            // happen first; Recalculate then fills the statistic labels.
            LearnMode.GetComponent<LearnController>().StartSettings();
            LearnMode.GetComponent<LearnController>().Recalculate();
        }

        private void ActiveteQM()
        {
            AverageQM.SetActive(true);
            MedianQM.SetActive(true);
            ModusQM.SetActive(true);
        }

        private void DeactivateQM()
        {
            AverageQM.SetActive(false);
            MedianQM.SetActive(false);
            ModusQM.SetActive(false);
        }

        private void EndMode()
        {
            // Unity removes the object at the end of the frame; clearing the field makes GetGraph
            // return null and stops StartLevel from calling EndGame on it.
            Object.Destroy(graph);
            graph = null;
        }

        /// <summary>
        /// Restarts the current stage from scratch, and every branch destroys the graph before
        /// building a new one.
        /// </summary>
        public void ResetValues()
        {
            switch (this.level)
            {
                case Level.Learn1: 
                    EndMode();
                    StartLearnMode1();
                    break;
                case Level.Learn2: 
                    EndMode();
                    StartLearnMode2(); 
                    break;
                case Level.Level1:
                    EndMode();
                    this.StartLevel1(); 
                    break;
                case Level.Level2:
                    EndMode();
                    StartLevel2();
                    break;
                case Level.Level3:
                    EndMode();
                    this.StartLevel3(); 
                    break;
            }
        }

        public void ResetGraph()
        {
            // Learning stages are rebuilt entirely, while play levels keep the graph and let
            // PlayController reset it.
            switch (level)
            {
                case Level.Learn1: 
                    EndMode();
                    StartLearnMode1(); 
                    break;
                case Level.Learn2: 
                    EndMode();
                    StartLearnMode2();
                    break;
                default: PlayMode.GetComponent<PlayController>().ResetGraph(); break;
            }
        }

        /// <summary>
        /// Destroys the graph without changing level, score or status.
        /// </summary>
        public void EndGame()
        {
            EndMode();
        }

        void Update()
        {

        }

        /// <summary>
        /// Returns null before the first start and after EndMode.
        /// </summary>
        public GameObject GetGraph()
        {
            return graph;
        }
    }
}
