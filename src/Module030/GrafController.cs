using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Module030
{
    /// <summary>
    /// Builds the bar chart: 9 horizontal lines and always 10 column objects, with those beyond the
    /// requested count hidden.
    /// </summary>
    public class GrafController : MonoBehaviour
    {
        public GameObject RowLinePanel; //Dostupné v inspektore, objekt riadkov
        public GameObject ColumnPanel; //Dostupné v inspektore, objekt stĺpca
        private GameObject CanvasPanel; //Objekt miesta kde vznikne graf
        private int numberOfActiveColumns = 9;
        private int numberOfLines = 9;
        private int maxColumns = 10;
        private float freeSpaceBetweenLines; //Veľkosť voľného miesta medzi čiarami
        private float freeSpaceBetwwenColumns; //Veľkosť voľného miesta medzi stlpcami
        private GameObject[] columns; //Zoznam stĺpcov v grafe
        private GameObject[] lines; //Zoznam riadkov v grafe

        /// <summary>
        /// Keyed by column position from 0; values are line indices from 1 to 8 on the chart.
        /// </summary>
        private Dictionary<int, int> originalColumnsValues = new Dictionary<int, int>();

        private Dictionary<int, int> columnsValues = new Dictionary<int, int>();

        private bool isMedianSorted = false;

        public void CreateGraph(int numberOfColumns)
        {
            SetCanvas();
            CreateLines();
            CreateColumns(numberOfColumns);
            this.ResetOriginalColumnsValues();
        }

        /// <summary>
        /// Uses Add, so it only works on a fresh instance; a repeated call on the same object
        /// throws on duplicate keys. Each graph is a new prefab instance.
        /// </summary>
        private void ResetOriginalColumnsValues()
        {
            // Runs after CreateColumns updates numberOfActiveColumns, so it fills one key per
            // active column.
            for(int i = 0; i < numberOfActiveColumns; i++)
            {
                this.originalColumnsValues.Add(i, 4);
                this.columnsValues.Add(i, 4);
            }
        }

        /// <summary>
        /// Copies only active columns; a hidden 10th column never enters the dictionaries.
        /// </summary>
        private void SetOriginalColumnsValues()
        {
            for(int i = 0; i < maxColumns; i++)
            {
                if (columns[i].activeSelf)
                {
                    this.columnsValues[i] = columns[i].GetComponent<ColumnPanelController>().GetValue();
                    this.originalColumnsValues[i] = columns[i].GetComponent<ColumnPanelController>().GetValue();
                }
            }
        }


        /// <summary>
        /// Nastaví plátno pre graf
        /// </summary>
        private void SetCanvas()
        {
            CanvasPanel = GameObject.Find("PlaceForGraph");
            gameObject.GetComponent<RectTransform>().transform.SetParent(CanvasPanel.transform, false); //umiestni plátno na dané miesto
            // The graph fills 70% of the screen in both width and height.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.7f, Screen.height * 0.7f); //Nastaví rozmery plátna
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width * 0.7f / 2, -Screen.height * 0.55f); //Umiestni plátno
        }

        /// <summary>
        /// Vytvorí zadaný počet čiar pre graf
        /// </summary>
        private void CreateLines()
        {
            lines = new GameObject[numberOfLines]; //inicializuje zoznam čiar
            float minDistanceFromEnd = 0.1f; // minimálna vzdialenosť medzi koncom plátna a čiarou
            // Example: on a 1080 px high screen, (1080 - 216) / 9 gives 96 px between lines.
            freeSpaceBetweenLines = (Screen.height - Screen.height * minDistanceFromEnd * 2) / numberOfLines; //vypočíta voľný priestor medzi čiarami
            for (int i = 0; i < numberOfLines; i++)
            {
                GameObject Line = Instantiate(RowLinePanel) as GameObject; // vytvorí prefab čiary
                Line.GetComponent<RectTransform>().transform.SetParent(gameObject.transform, false); // umiestni prefab do plátna grafu
                Line.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, 4f); // Nastaví rozměry čiar
                // The 0.1 offset is a fraction, not pixels, so line 0 sits at y = 0.1 and line i
                // at 0.1 + i*96 on that screen.
                Line.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, minDistanceFromEnd+( i * freeSpaceBetweenLines)); //umiestni čiaru na miesto
                Line.GetComponent<RowLineController>().SetRowNumber(i); //nastaví číslo čiary
                lines[i] = Line; //priradí čiaru do zoznamu čiar 
            }
        }

        /// <summary>
        /// Vytvorí stĺpce
        /// </summary>
        /// <param name="numberOfColumns">zadaný počet stĺpcov</param>
        private void CreateColumns(int numberOfColumns)
        {
            columns = new GameObject[maxColumns]; //inicializuje zoznam stĺpcov
            numberOfActiveColumns = numberOfColumns;

            float widhtOfGraph = gameObject.GetComponent<RectTransform>().sizeDelta.x; //uloží šírku plátna
            float minDistanceFromEnd = 0.1f * widhtOfGraph; // Minimálna vzdialenosť koncom plátna a časti stĺpcov
            // The column width is a tenth of 90% of the width; the remaining 10% is split into
            // gaps of 1% of the width between columns.
            freeSpaceBetwwenColumns = (widhtOfGraph-minDistanceFromEnd)/10;

            for (int i = 0; i < maxColumns; i++)
            {
                GameObject Column = Instantiate(ColumnPanel) as GameObject; // vytvorí prefab stĺpca
                Column.GetComponent<RectTransform>().transform.SetParent(gameObject.transform, false); //umiestni prefab do plátna grafu
                // The initial height spans lines 0 to 4, which matches the starting value 4 set
                // below.
                Column.GetComponent<RectTransform>().sizeDelta = new Vector2(freeSpaceBetwwenColumns, lines[4].GetComponent<RectTransform>().anchoredPosition.y - lines[0].GetComponent<RectTransform>().anchoredPosition.y); //nastaví veľkosti stĺpcu
                Column.GetComponent<RectTransform>().anchoredPosition = new Vector2((i * minDistanceFromEnd / 10) + (i * freeSpaceBetwwenColumns) + Column.GetComponent<RectTransform>().sizeDelta.x / 2, lines[0].GetComponent<RectTransform>().anchoredPosition.y); //umiestní stĺpec na miesto
                Column.GetComponent<ColumnPanelController>().SetIndex(i + 1); //nastaví index stĺpca
                Column.GetComponent<ColumnPanelController>().SetValue(4); //nastaví hodnotu stĺpca
                // The negative width makes the drag hitbox narrower than the column by 20% of its
                // width.
                Column.GetComponent<ColumnPanelController>().DragButton.GetComponent<RectTransform>().sizeDelta = new Vector2(-0.2f * Column.GetComponent<RectTransform>().sizeDelta.x, freeSpaceBetweenLines); //nastaví veľkosť hitboxu pre kurzor
                columns[i] = Column; //zapíše stĺpec do zoznamu stĺpcov

                // All 10 columns are built so that indices stay fixed; the extra ones are hidden.
                if (i + 1 > numberOfActiveColumns)
                {
                    Column.SetActive(false); //Deaktivuje stĺpec
                }
            }
        }

        /// <summary>
        /// Redraws the bars in ascending value order and marks the middle one, or the middle two
        /// for an even count. Each bar keeps its original index label.
        /// </summary>
        public void MedianSort()
        {
            if (!this.isMedianSorted)
            {
                this.SetOriginalColumnsValues();
            }
            this.isMedianSorted = true;

            int column = 0;

            // OrderBy is a stable sort, so equal values keep their column order.
            foreach (KeyValuePair<int, int> pair in originalColumnsValues.OrderBy(key => key.Value))
            {
                columns[column].GetComponent<RectTransform>().sizeDelta = new Vector2(freeSpaceBetwwenColumns, lines[pair.Value].GetComponent<RectTransform>().anchoredPosition.y - lines[0].GetComponent<RectTransform>().anchoredPosition.y);
                columns[column].GetComponent<ColumnPanelController>().SetIndex(pair.Key + 1);
                columns[column].GetComponent<ColumnPanelController>().SetValue(pair.Value);
                // Example: with 10 values the bars at sorted positions 4 and 5 are marked; with 9
                // values the bar at position 4.
                if (originalColumnsValues.Count % 2 == 0)
                {
                    if (column == (originalColumnsValues.Count / 2) || column == ((originalColumnsValues.Count / 2) - 1))
                    {
                        columns[column].GetComponent<ColumnPanelController>().SetMedianColor();
                    }
                }
                else
                {
                    if(column == originalColumnsValues.Count/2)
                    {
                        columns[column].GetComponent<ColumnPanelController>().SetMedianColor();
                    }
                }
                column++;
            }
        }

        /// <summary>
        /// Returns the bars to their original positions from the saved values and clears the median
        /// colouring.
        /// </summary>
        public void ResetMedianSort()
        {
            this.isMedianSorted = false;
            int column = 0;
            foreach(KeyValuePair<int, int> pair in originalColumnsValues.OrderBy(key => key.Key))
            {
                columns[column].GetComponent<RectTransform>().sizeDelta = new Vector2(freeSpaceBetwwenColumns, lines[pair.Value].GetComponent<RectTransform>().anchoredPosition.y - lines[0].GetComponent<RectTransform>().anchoredPosition.y);
                columns[column].GetComponent<ColumnPanelController>().SetIndex(pair.Key + 1);
                columns[column].GetComponent<ColumnPanelController>().SetValue(pair.Value);
                columns[column].GetComponent<ColumnPanelController>().ResetColor();
                column++;
            }
        }

        public GameObject[] GetLines()
        {
            return lines;
        }

        public GameObject[] GetColumns()
        {
            return columns;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
