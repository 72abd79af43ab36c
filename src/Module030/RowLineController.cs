/*
 * Holds a row number set by SetRowNumber and returns it unchanged through GetROwNumber.
 */
using UnityEngine;

namespace Module030
{
    public class RowLineController : MonoBehaviour
    {
        private int rowNumber;

        public void SetRowNumber(int number)
        {
            rowNumber = number;
        }

        public int GetROwNumber()
        {
            return rowNumber;
        }
    }
}
