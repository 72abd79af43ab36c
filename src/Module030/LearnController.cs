using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module030
{
    /// <summary>
    /// Free practice screen: dragging bars updates the three measures, and explanation panels
    /// highlight the bars behind each one.
    /// </summary>
    public class LearnController : MainLevelsController
    {
        private LearnStatus status = LearnStatus.normal; //Status učiteľskej časti

        private enum LearnStatus
        {
            normal, average, median, modus
        }

        public GameObject AverageDescriptionPanel; //Dostupné v inspektore, objekt vysvetlenia priemeru
        public GameObject AverageDescriptionUpText; //Dostupné v inspektore, objekt vrchnej časti vysvetlenia priemeru
        public GameObject AverageDescriptionDownText; //Dostupné v inspektore, objekt spodnej časti otáznika vysvetlenia priemeru
        public GameObject AverageDescriptionResult; //Dostupné v inspektore, objekt výsledku vo vysvetlení priemeru

        public GameObject MedianDescriptionPanel; //Dostupné v inspektore, objekt vysvetlenia mediánu
        public GameObject MedianDescriptionText; //Dostupné v inspektore, objekt textu vo vysvetlení mediánu

        public GameObject ModusDescriptionPanel; //Dostupné v inspektore, objekt vysvetlenia modu
        public GameObject ModusDescriptionText; //Dostupné v inspektore, objekt textu vo vysvetlení modu

        public void ShowAverageDescriptionPanel() //Zobrazí sa vysvetlenie priemeru
        {
            CheckStatus(); //Skontroluje sa status priemeru
            status = LearnStatus.average;
            SelectAverageColumns();
            AverageDescriptionPanel.SetActive(true); //Je zobrazené vysvetlenie
            SetAverageDescriptionText(); //Nastaví sa vysvetlenie priemeru
        }

        public void ShowMedianDescriptionPanel() //Zobrazí sa vysvetlenie Mediánu
        {
            CheckStatus(); //Skontroluje sa status mediánu
            status = LearnStatus.median;
            SelectMedianColumns();
            MedianDescriptionPanel.SetActive(true); //Je zobrazené vysvetlenie
            SetMedianDescriptionText(); //Nastaví sa vysvetlenie mediánu
        }

        public void ShowModusDescriptionPanel() //Zobrazí sa vysvetlenie Modu
        {
            CheckStatus(); //Skontroluje sa status modu
            status = LearnStatus.modus;
            SelectModusColumns();
            ModusDescriptionPanel.SetActive(true); //Je zobrazené vysvetlenie
        }

        public void HideModusDescriptionPanel() //Skryje sa vysvetlenie Modu
        {
            ModusDescriptionPanel.SetActive(false); //Vysvetlenie je skryté
            CheckStatus(); //skontroluje sa status modu
        }

        public void HideAverageDescriptionPanel() //Skryje sa vysvetlenie Priemeru
        {
            AverageDescriptionPanel.SetActive(false); //Vysvetlenie je skryté
            CheckStatus(); //Skontroluje sa status priemeru
        }

        public void HideMedianDescriptionPanel() //Skryje sa vysvetlenie Mediánu
        {
            MedianDescriptionPanel.SetActive(false); //Vysvetlenie je skryté
            UnselectMedianColumns(); //Zruší výber stĺpcov z mediánu
            CheckStatus(); //skontroluje sa status mediánu
        }


        /// <summary>
        /// Nastaví parametre učiteľskej časti
        /// </summary>
        public void StartSettings()
        {
            Graph = GameController.GetComponent<GameController>().GetGraph();
            GameController.GetComponent<GameController>().HideNextLevelPanel(); //schová button na ďalšiu úroveň
            numberOfInputs = 0;
            // Goes through CheckStatus so that any highlight from a previous explanation is
            // cleared.
            this.HideAverageDescriptionPanel();
            CheckButton.SetActive(false); //deaktivuje sa button
            NextButton.SetActive(false); //deaktivuje sa button
        }

        public void SelectMedianColumns()
        {
            Graph.GetComponent<GrafController>().MedianSort();
        }

        public void UnselectMedianColumns()
        {
            Graph.GetComponent<GrafController>().ResetMedianSort();
        }

        public void SelectModusColumns() //Označí stĺpce ktore tvoria modus
        {
            CheckStatus(); //Skontroluje sa status modu
            status = LearnStatus.modus;
            GameObject[] columns = Graph.GetComponent<GrafController>().GetColumns(); //získa sa zoznam stĺpcov
            foreach (GameObject Column in columns)
            {
                ColumnPanelController script = Column.GetComponent<ColumnPanelController>();
                // Modus entries are value minus 1 (counter index), so the column value is shifted
                // the same way before the lookup.
                if (modus.IndexOf(script.GetValue() - 1) != -1) //získa sa zoznam modusov a zistí sa či patrí tento stĺpec do modu
                {
                    script.SetModusColor();
                }
            }
        }

        /// <summary>
        /// Leaves any open explanation: clears the bar colours and returns to normal status. Only
        /// the average panel is hidden here; the other panels hide themselves.
        /// </summary>
        public void CheckStatus()
        {
            if (status!=LearnStatus.normal) //skontroluje sa či je zobrazené niektoré vysvetlenie
            {
                GameObject[] columns = Graph.GetComponent<GrafController>().GetColumns(); //získa sa zoznam stĺpcov
                foreach (GameObject Column in columns)
                {
                    Column.GetComponent<ColumnPanelController>().ResetColor(); //zrušia sa farby stĺpcov
                }
                if(status == LearnStatus.average)
                {
                    this.AverageDescriptionPanel.SetActive(false);
                }
                status = LearnStatus.normal;
            }
        }

        /// <summary>
        /// In learn mode the Next button appears after enough drags, not after a check.
        /// </summary>
        protected override void ActivateNextButton()
        {
            NextButton.SetActive(true); //Zaktivuje sa button na pokračovanie
        }

        private void DeactivateNextButton()
        {
            NextButton.SetActive(false); //Deaktivuje sa button na pokračovanie
        }

        protected override void RecalculateMedian() //Prepočíta sa medián
        {
            List<int> columns = new List<int>();
            GameObject[] allColumns = Graph.GetComponent<GrafController>().GetColumns(); //Získa sa zoznam všetkých stĺpcov
            foreach(GameObject column in allColumns)
            {
                if (column.activeSelf)
                columns.Add(column.GetComponent<ColumnPanelController>().GetValue());
            }
            columns.Sort();
            // Example: sorted 1,2,4,4,5,6,7,8,8,9 is even, so the median is (5+6)/2 = 5.5; the
            // result is rounded to 2 decimals.
            if (columns.Count % 2 != 0) //Ak je počet stĺpcov nepárny tak sa medián vezme zo stredného stĺpca
            {
                median=columns[columns.Count/2];
            }
            else //Ak je parny tak sa vypocita podla instrukcií
            {
                median=Mathf.Round((columns[(columns.Count/2)]+columns[(columns.Count/2)-1])/2f*100)/100;
            }
            ChangeMedian();
        }

        protected override void RecalculateModus() //Prepočíta sa modus
        {
            GameObject[] existingColumns = Graph.GetComponent<GrafController>().GetColumns(); //Získa sa zoznam všetkých stĺpcov
            // One slot per value 1 to 8, stored at index value - 1.
            int[] counter = new int[8]; //Vytvorí sa pole pre počty hodnôt
            for(int i = 0; i < counter.Length; i++) 
            counter[i]=0;
            foreach (GameObject column in existingColumns)
            {
                if (column.activeSelf)
                counter[column.GetComponent<ColumnPanelController>().GetValue() - 1]++; //Prechádza sa pole stĺpcov a inkrementuje sa príslušný index
            }
            int maxValue = 0;
            modus = new List<int>(); //Inicializuje sa zoznam
            for (int i = 0; i < counter.Length; i++)
            {
                // Equal counts add to the list and a higher count restarts it, so all tied values
                // stay in ascending order. Values that never occur have count 0 and are skipped
                // once any value is present.
                if (counter[i] == maxValue) //Ak sú dve a viac najväčších hodnôt hodnoty sa pridajú do zoznamu
                {
                    modus.Add(i);
                }
                if (counter[i] > maxValue) //Ak je nájdená väčšia hodnota vyprázdni sa zoznam a nová hodnota je pridaná
                {
                    modus= new List<int>(); 
                    modus.Add(i);
                    maxValue = counter[i];
                }
            }
            ChangeModus();
        }

        protected override void RecalculateAverage()
        {
            GameObject[] columns = Graph.GetComponent<GrafController>().GetColumns(); //Získa sa zoznam všetkých stĺpcov
            float averageSum = 0f;
            float numberOfColumns = 0;
            foreach (GameObject col in columns)
            {
                if (col.activeSelf) {
                    averageSum += col.GetComponent<ColumnPanelController>().GetValue(); //Postupne sa sčitajú hodnoty všetkých aktívnych stĺpcov
                    numberOfColumns++;
                }
            }
            // Example: the nine starting values of 4 give 36 / 9 = 4; the result is rounded to 2
            // decimals.
            average = averageSum / numberOfColumns; //Vydelia sa počtom stĺpcov
            average = Mathf.Round(average * 100) / 100;
            ChangeAverage();
        }

        protected override void Move()
        {
            MoveColumn();
            numberOfInputs++;
            // The fourth drag frame and all later ones enable the Next button; this counts frames
            // while the mouse is held, not separate drags.
            if (numberOfInputs > 3) //Ak boli viac ako tri pohyby stĺpcom tak sa zaktivuje button
            {
                ActivateNextButton();
            }
        }

        private void SelectAverageColumns()
        {
            GameObject[] columns = Graph.GetComponent<GrafController>().GetColumns();
            foreach(GameObject column in columns)
            {
                column.GetComponent<ColumnPanelController>().SetAverageColor();
            }
        }

        private void SetAverageDescriptionText() //Nastaví sa vysvetlenie priemeru
        {
            string text = string.Empty; //Text na ktorý zapisujú hodnoty a "+"
            int numberOfActiveColumns = 0;
            GameObject[] columns = Graph.GetComponent<GrafController>().GetColumns(); //Získa sa zoznam stĺpcov
            foreach (GameObject column in columns)
            {
                if (column.activeSelf)
                { 
                    numberOfActiveColumns++;
                    text += column.GetComponent<ColumnPanelController>().GetValue().ToString() + " + ";
                }
            }
            // Drops the trailing " + " that the loop adds after the last value, so at least one
            // active column is needed.
            AverageDescriptionUpText.GetComponent<TextController>().PreFix = text.Substring(0, text.Length - 3);
            AverageDescriptionDownText.GetComponent<TextController>().PreFix = numberOfActiveColumns.ToString();
            AverageDescriptionResult.GetComponent<TextController>().PreFix = "= "+average.ToString();
        }

        private void SetMedianDescriptionText()
        {
            // The last column being hidden means the graph has 9 columns, so the odd-count
            // explanation is chosen.
            if (!Graph.GetComponent<GrafController>().GetColumns()[Graph.GetComponent<GrafController>().GetColumns().Length-1].activeSelf)
            {
                MedianDescriptionText.GetComponent<TextController>().TranslateID = "Median description 9";
            }
            else
            {
                MedianDescriptionText.GetComponent<TextController>().TranslateID = "Median description 10";
            }
        }

    }
}
