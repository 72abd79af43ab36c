using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Module030
{
    /// <summary>
    /// Shared base for the learn and play screens: column dragging, value recalculation and the
    /// timed result after a check.
    /// </summary>
    public abstract class MainLevelsController : MonoBehaviour
    {
        public GameObject GameController; //Dostupné v inspektore, objekt ovládania hlavnej hry
        public GameObject NextButton; //Dostupné v inspektore, objekt tlačidla na pokračovanie
        public GameObject CheckButton; //Dostupné v inspektore, objekt tlačidla na kontrolu
        protected bool isChecked = false; //Informácia o stlačnutí tlačidla na kontrolu
        protected bool isCorrect = false; //Informácia o správnosti hráčovho riešenia
        protected float timeAfterCheck = 0; //Čas od stlaenia tlačidla na kontrolu
        protected int tryNumber = 0; //Počet pokusov hráča
        protected float average = 0, median = 0; //Hodnoty Priemeru a Mediánu
        protected List<int> modus; //Zoznam modusových hodnôt
        protected GameObject Graph; //Aktuálny graf
        protected bool isDragged = false; //Informácia o tom či je niekto draggnutý
        protected int indexOfDraggedColumn = -1; //Index draggovaného stĺpca
        protected int numberOfInputs = 0; //Štatistika na kontrolu viacerých hnutí stĺpcom

        /// <summary>
        /// Metóda na spustenie draggovania
        /// </summary>
        /// <param name="index">Index draggovaného stĺpca</param>
        public void StartDragging(int index)
        {
            indexOfDraggedColumn = index; //Priradí sa index draggovaného stĺpca
            isDragged = true; //Dragging je zahájený
            BlockOtherColumns(); //Ostatné stĺpce sú zablokované
        }

        // Update is called once per frame
        void Update()
        {
            // Move runs on every frame while the button is held, not once per drag.
            if (isDragged && Input.GetMouseButton(0))
            {
                Move(); //Ak je dragging zahájený a je stlačený ľavý tlačiteko myši tak sa to posunie
            } else if (isDragged && Input.GetMouseButtonUp(0))
            {
                isDragged = false; //Dragging sa ukončí
                indexOfDraggedColumn = -1; //Resetuje sa index dragovaného stlpca
            }
            // Zero marks a check not yet shown; setting it to 0.1 makes the feedback display only
            // once.
            if (isChecked && timeAfterCheck == 0) 
            {
                timeAfterCheck = 0.1f; //Automatické zvýšenie času od stlačenia tlačidla na kontrolu
                if (isCorrect) //Ak je hráčove riešenie správne zafarbí sa výsledok hráča na správnu farbu 
                {
                    GameController.GetComponent<GameController>().SidePanel.GetComponent<Image>().color = new Color32(70, 190, 0, 200);
                    GameController.GetComponent<GameController>().DescriptionText.GetComponent<Text>().color = Color.green;
                    GameController.GetComponent<GameController>().DescriptionText.GetComponent<TextController>().TranslateID = "Good message";
                }
                else //Ak nie je sprivné zafarbí sa výsledok na zlú farbu
                {
                    GameController.GetComponent<GameController>().SidePanel.GetComponent<Image>().color = new Color32(255, 66, 0, 200);
                    GameController.GetComponent<GameController>().DescriptionText.GetComponent<Text>().color = Color.red;
                    GameController.GetComponent<GameController>().DescriptionText.GetComponent<TextController>().TranslateID = "Wrong message";
                }
            }
            else if (isChecked && timeAfterCheck > 0 && timeAfterCheck < 2) //Ak je správa o vyhodnotení aktívna čaká sa 2 sekundy
            {
                timeAfterCheck += Time.deltaTime;
            }
            else if (isChecked && timeAfterCheck >= 2) //Po 2 sekundách sa vyhodnotia informácie  
            {
                GameController.GetComponent<GameController>().SetDescriptionText(); //Vypíše sa informačný text ľavého panela
                if (isCorrect) //Ak bola odpoveď správna informuje hernú časť o konci levelu
                {
                    GameController.GetComponent<GameController>().NextLevelStatus();
                }
                else if (!isCorrect && tryNumber < 2) //Ak hráč zle a je to prvý alebo druhý pokus reset grafu
                {
                    tryNumber++;
                    GameController.GetComponent<GameController>().ResetGraph();
                }
                else //Inak sa sa prejde na ďalší sub-level levelu
                {
                    tryNumber++;
                    GameController.GetComponent<GameController>().NextLevelStatus();
                }
                isChecked = false;
                isCorrect = false;
                timeAfterCheck = 0;
            }
        }

        protected void MoveColumn()
        {
            
            // Column indices are set from 1, so they are shifted back for the array.
            GameObject column = Graph.GetComponent<GrafController>().GetColumns()[indexOfDraggedColumn - 1]; //Získa sa stĺpec na ktorom je zahájený dragging
            GameObject[] lines = Graph.GetComponent<GrafController>().GetLines(); //Získa sa zoznam čiar
            float minDistanceFromEnd = (Screen.height - Graph.GetComponent<RectTransform>().sizeDelta.y) / 2; //Minimálna vzdialenosť od spodu obrazovky
            float space = lines[1].GetComponent<RectTransform>().anchoredPosition.y - lines[0].GetComponent<RectTransform>().anchoredPosition.y; //Priestor medzi čiarami
            // Maps the cursor height to a line index from 1 to 8, measured from the bottom margin
            // of the graph.
            int number = (int) ((Input.mousePosition.y-minDistanceFromEnd) / space)+1; //číslo riadku, v ktorom sa nachádza kurzor
            if (number < 1 || number > 8)  //Ak sa nachádza pod prvym a nad posledným riadkom nič sa nevykoná
                return;
            column.GetComponent<RectTransform>().sizeDelta = new Vector2(column.GetComponent<RectTransform>().sizeDelta.x, lines[number].GetComponent<RectTransform>().anchoredPosition.y - lines[0].GetComponent<RectTransform>().anchoredPosition.y); //Zmení sa veľkosť stĺpca tak aby končil v danom riadku
            // Recalculation runs only when the value actually changes, not on every drag frame.
            if (column.GetComponent<ColumnPanelController>().GetValue()!=number) //Ak sa nový koniec nerovná pôvodnému prepočíta sa
            {
                column.GetComponent<ColumnPanelController>().SetValue(number);
                Recalculate();
            }
        }

        /// <summary>
        /// Metóda na prepočítanie priemeru, mediánu, a modusu
        /// </summary>
        public void Recalculate()
        {
            // Modus has to come before the others because SelectModusColumns reads its list.
            RecalculateAverage(); //Prepočíta sa priemer
            RecalculateModus(); //Prepočíta sa modus
            RecalculateMedian(); //Prepočíta sa median
        }

        /// <summary>
        /// Nová hodnota priemeru sa zapíše do textu v ľavom paneli
        /// </summary>
        protected void ChangeAverage()
        {
            GameObject AverageValueTextObject = GameObject.Find("PriemerText"); //Načíta sa objekt s vypisom priemeru
            AverageValueTextObject.GetComponent<TextController>().PostFix = " = " + average; //Nastaví hodnotu priemeru
        }

        /// <summary>
        /// Nová hodnota mediánu sa zapíše do textu v ľavom paneli
        /// </summary>
        protected void ChangeMedian()
        {
            GameObject MedianValueTextObject = GameObject.Find("MedianText"); //Načíta sa objekt s vypisom mediánu
            MedianValueTextObject.GetComponent<TextController>().PostFix = " = "+median; //Nastaví hodnotu mediánu

        }

        /// <summary>
        /// Nové hodnoty modusu sa zapíšu do textu v ľavom paneli
        /// </summary>
        protected void ChangeModus()
        {
            GameObject ModusValueTextObject = GameObject.Find("ModusText"); //Načíta sa objekt s vypisom modus
            string controlString = " = ";
            // Modus values are stored as value minus 1, so 1 is added back for display; ties are
            // separated by "; ".
            for (int i = 0; i < modus.Count; i++)
            {
                if (i+1 == modus.Count)
                {
                    controlString += (modus[i] + 1);
                }
                else
                { 
                    controlString += (modus[i] + 1) + "; ";
                }
            }
                ModusValueTextObject.GetComponent<TextController>().PostFix = controlString; //Nastaví hodnotu modu
            
        }

        protected abstract void Move();

        protected abstract void RecalculateAverage();

        protected abstract void RecalculateModus();

        protected abstract void RecalculateMedian();

        protected virtual void BlockOtherColumns()
        {

        }

        protected virtual void ActivateNextButton()
        {

        }


    }
}
