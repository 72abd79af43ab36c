/*
 * Shows a fixed truth table for one two-input operator: columns A, B and "A op B", over four rows
 * in the order 00, 01, 10, 11. SetExpressionValue must run before the table is shown, because
 * CreateHeaders reads the operator symbol and CreateRows calls the evaluator on each input pair to
 * fill the third column.
 */
using UnityEngine;
using System;
using Shared021_025;

namespace Module023 {
	public class ExpressionTableView : AbstractTableView<TableCell> {
		
		[SerializeField] private GameObject stringCell;

		private string m_expressionConjuctor;
		private Func<bool, bool, bool> m_expressionEvaluator;

		public void SetExpressionValue(string expressionsConjuctor, Func<bool, bool, bool> expressionEvaluator) {
			m_expressionConjuctor = expressionsConjuctor;
			m_expressionEvaluator = expressionEvaluator;
		}

		protected override int GetColumnsCount() {
			return 3;
		}

		protected override int GetValueRowCount() {
			return 4;
		}
		
		protected override void CreateHeaders() {
			AddHeaderCell(0, InstantiateHeaderCell("A", GetCellBounds(0, 0)));
			AddHeaderCell(1, InstantiateHeaderCell("B", GetCellBounds(1, 0)));
			AddHeaderCell(2, InstantiateHeaderCell("A " + m_expressionConjuctor + " B", GetCellBounds(2, 0)));
		}

		protected override void CreateRows() {
			// Each pair is one input row. For example, with the AND evaluator the pair {true,
			// false} gives the row 1, 0, 0.
			bool[][] values = new bool[][] {new bool[] {false, false}, new bool[] {false, true}, new bool[] {true, false}, new bool[] {true, true}};
			for (int i = 0; i < values.Length; i++) {
				// The grid row is one below the value-row index i, because grid row 0 holds the
				// headers.
				int row = i + 1;
				AddValueCells(0, i, InstantiateStringCell(0, row, BoolToString(values[i][0])));
				AddValueCells(1, i, InstantiateStringCell(1, row, BoolToString(values[i][1])));
				AddValueCells(2, i, InstantiateStringCell(2, row, BoolToString(m_expressionEvaluator.Invoke(values[i][0], values[i][1]))));
			}
		}
		
		private StringCell InstantiateStringCell(int column, int row, string text) {
			GameObject cell = InstantiateCell(this.stringCell, GetCellBounds(column, row));
			StringCell stringCell = cell.GetComponent<StringCell>();
			stringCell.text = text;
			return stringCell;
		}

		private string BoolToString(bool value) {
			return value ? "1" : "0";
		}
	}
}
