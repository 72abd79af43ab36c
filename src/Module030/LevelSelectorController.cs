using System.Collections.Generic;
using UnityEngine;

namespace Module030
{
    /// <summary>
    /// Picks tasks for a play level from a text asset that has one task per line.
    /// </summary>
    public class LevelSelectorController : MonoBehaviour
    {
        public TextAsset Level1; //Dostupné v inspektore, obsahuje úroveň s vedúcou nulou
        public TextAsset Level2; //Dostupné v inspektore, obsahuje úroveň bez vedúceho čisla
        public TextAsset Level3; //Dostupné v inspektore, obsahuje úroveň, kde sa dá ľubovolné číslo pridávať na riadok

        /// <summary>
        /// Vygeneruje zadanie pre rozcestník
        /// </summary>
        /// <param name="level">Vybraný level</param>
        /// <returns>Pole so zadaniami</returns>
        public string [,] GenerateLevel(int level) 
        {
            List<string> allLevels;
            if (level == 1) //Ak je vybraný prvý level načita sa s jeho textového bloku
                allLevels = new List<string>(Level1.text.Split('\n'));
            else if (level == 2) //Ak je vybraný druhý level načita sa s jeho textového bloku
                allLevels = new List<string>(Level2.text.Split('\n'));
            else //Ak je vybraný iný level načita sa s jeho textového bloku
                allLevels = new List<string>(Level3.text.Split('\n'));
            // Always 4 tasks, so the chosen asset must have at least 4 lines or the index goes out
            // of range.
            string[,] counteringLevels = new string[4, 1]; //4 zadania pre rozcestník 
            for (int i = 0; i < 4; i++) //Cyklus, ktorý 4krát vyberie náhodnú riadku zo zoznamu, vypíše ju a vymaže ju zo zoznamu
            {
                int randNum = Random.Range(0, allLevels.Count);
                counteringLevels[i, 0] = allLevels[randNum];
                // Removing each chosen line means no task repeats within one call.
                allLevels.RemoveAt(randNum);
            }
            return counteringLevels;

        }
    }
}
