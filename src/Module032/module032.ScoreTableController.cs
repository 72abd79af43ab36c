/*
 * Builds a two-column table of level numbers and score percentages. The data is a dictionary
 * supplied through SetValues, which must be set before the row count or rows are requested.
 */
using Shared021_025;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Module032
{
    public class ScoreTableController : AbstractTableView<TableCell>
    {
		[SerializeField] private GameObject stringCell;

		private Dictionary<int, float> m_score;


		public void SetValues(Dictionary<int, float> score)
		{
			m_score = score;
		}
		protected override int GetColumnsCount()
		{
			return 2;
		}

		protected override int GetValueRowCount()
		{
			return m_score.Count;
		}

		protected override void CreateHeaders()
		{
			AddHeaderCell(0, InstantiateHeaderCell("Level", GetCellBounds(0, 0)));
			AddHeaderCell(1, InstantiateHeaderCell("Score", GetCellBounds(1, 0)));
		}

		protected override void CreateRows()
		{
			// Keys are sorted so levels appear in ascending order. Value rows are indexed from 0,
			// while their bounds use row+1 because row 0 holds the headers.
			List<int> keys = m_score.Keys.ToList();
			keys.Sort();
			int row = 0;
			foreach (int key in keys)
			{
				int uiRow = row + 1;
				AddValueCells(0, row, InstantiateStringCell(0, uiRow, string.Empty + key));
				// The score is truncated, not rounded, so 87.9 shows as 87%.
				AddValueCells(1, row, InstantiateStringCell(1, uiRow, string.Empty + (int)m_score[key] + "%"));
				row++;
			}
		}

		private StringCell InstantiateStringCell(int column, int row, string text)
		{
			GameObject uiObject = InstantiateCell(stringCell, GetCellBounds(column, row));
			StringCell tableCell = uiObject.GetComponent<StringCell>();
			tableCell.text = text;
			return tableCell;
		}
	}
}
