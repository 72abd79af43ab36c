/*
 * Fills a two-column Level/Score table from an array of level scores. Each level is shown
 * one-based, and each score is shown as a percentage of a maximum set per level. SetValues must be
 * called before the base table reads the row count or builds rows, because both read the array
 * directly.
 */
using Shared021_025;
using UnityEngine;

namespace Module023
{
	public class ScoreTableView : AbstractTableView<TableCell>
	{
		[SerializeField]
		private GameObject stringCell;

		private LevelScore[] m_score;

		public void SetValues(LevelScore[] score)
		{
			m_score = score;
		}

		protected override int GetColumnsCount()
		{
			return 2;
		}

		protected override int GetValueRowCount()
		{
			return m_score.Length;
		}

		protected override void CreateHeaders()
		{
			AddHeaderCell(0, InstantiateHeaderCell("Level", GetCellBounds(0, 0)));
			AddHeaderCell(1, InstantiateHeaderCell("Score", GetCellBounds(1, 0)));
		}

		protected override void CreateRows()
		{
			for (int i = 0; i < m_score.Length; i++)
			{
				int row = i + 1;
				// levelNumber is zero-based, so level 0 is shown as "1".
				var levelCell = (StringCell)InstantiateStringCell(0, row, string.Empty + (m_score[i].levelNumber + 1));
				// Levels for which LevelManager reports a solution table are scored out of 20 and
				// all others out of 5. For example, a levelScore of 4 on a 5-point level gives 4 /
				// 5 * 100 = 80%.
				var maxScore = LevelManager.Instance.ConstainsTableWithSolustions(m_score[i].levelNumber) ? 20 : 5;
				var score = (float)m_score[i].levelScore / maxScore * 100;
				var levelScore = (StringCell)InstantiateStringCell(1, row, string.Empty + (score) + "%");
				// Value cells are indexed from 0 while their bounds use row = i + 1, which leaves
				// row 0 to the headers.
				AddValueCells(0, i, levelCell);
				AddValueCells(1, i, levelScore);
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
