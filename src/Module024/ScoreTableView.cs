/*
 * Fills a two-column Level/Score table from a dictionary of level number to score, listing levels
 * in ascending order. Level 0 is shown under a translated label. SetValues must be called before
 * the base table reads the row count or builds rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared021_025;
using UnityEngine;

namespace Module024
{
	public class ScoreTableView : AbstractTableView<TableCell>
	{
		[SerializeField]
		private GameObject stringCell;

		private Dictionary<int, int> m_score;

		public void SetValues(Dictionary<int, int> score)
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
			// Keys are sorted so that rows follow level order whatever the dictionary's
			// enumeration order.
			var sortedLevels = m_score.Keys.ToList();
			sortedLevels.Sort();
			var i = 0;
			foreach (var level in sortedLevels)
			{
				int row = i + 1;
				// Level numbers are shown as stored, and level 0 is shown under the translated
				// label instead of a number.
				var displayedLevelNumber = level != 0 ? string.Empty + level : AiMTranslator.Translate("Teach");
				var levelCell = (StringCell)InstantiateStringCell(0, row, string.Empty + displayedLevelNumber);
				var levelScore = (StringCell)InstantiateStringCell(1, row, string.Empty + m_score[level]);
				// i counts value rows from 0 while the cell bounds use i + 1, which places them
				// below the header row.
				AddValueCells(0, i, levelCell);
				AddValueCells(1, i, levelScore);
				i++;
			}
		}

		private StringCell InstantiateStringCell(int column, int row, string text)
		{
			GameObject instantiatedGameObject = InstantiateCell(this.stringCell, GetCellBounds(column, row));
			var cell = instantiatedGameObject.GetComponent<StringCell>();
			cell.text = text;
			return cell;
		}
	}
}
