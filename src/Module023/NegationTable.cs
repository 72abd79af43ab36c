/*
 * Shows a fixed two-column table that pairs each negated two-input expression (AND, OR,
 * implication, equivalence) with its equivalent form. The header texts are passed to
 * InstantiateHeaderCell as the keys written here.
 */
using UnityEngine;
using Shared021_025;

namespace Module023 {
	public class NegationTable : AbstractTableView<TableCell> {
		
		[SerializeField] private GameObject stringCell;

		protected override int GetColumnsCount() {
			return 2;
		}
		
		protected override int GetValueRowCount() {
			return 4;
		}
		
		protected override void CreateHeaders() {
			AddHeaderCell(0, InstantiateHeaderCell("ORIGINAL_EXPRESSION", GetCellBounds(0, 0)));
			AddHeaderCell(1, InstantiateHeaderCell("NEGATED_EXPRESSION", GetCellBounds(1, 0)));
		}
		
		protected override void CreateRows() {
			// AddValueCells takes a 0-based value-row index, while InstantiateStringCell takes a
			// grid row that is one higher because grid row 0 holds the headers.
			AddValueCells(0, 0, InstantiateStringCell(0, 1, "(A ∧ B)'"));
			AddValueCells(1, 0, InstantiateStringCell(1, 1, "A' ∨ B'"));
			AddValueCells(0, 1, InstantiateStringCell(0, 2, "(A ∨ B)'"));
			AddValueCells(1, 1, InstantiateStringCell(1, 2, "A' ∧ B'"));
			AddValueCells(0, 2, InstantiateStringCell(0, 3, "(A => B)'"));
			AddValueCells(1, 2, InstantiateStringCell(1, 3, "A ∧ B'"));
			AddValueCells(0, 3, InstantiateStringCell(0, 4, "(A <=> B)'"));
			AddValueCells(1, 3, InstantiateStringCell(1, 4, "(A ∧ B') ∨ (B ∧ A')"));
		}
		
		private StringCell InstantiateStringCell(int column, int row, string text) {
			GameObject cell = InstantiateCell(this.stringCell, GetCellBounds(column, row));
			StringCell stringCell = cell.GetComponent<StringCell>();
			stringCell.text = text;
			return stringCell;
		}
	}
}
