/*
 * Builds a grid of 0/1 cells for one EquationValues. Header row 0 holds one title per variable
 * plus the equation in the last column. Each assignment row is made of fixed constant cells or
 * toggleable variable cells. SetEquation must run before the base class builds the table, because
 * the column count, row count, headers and rows are all read from m_equationValues. Evaluation
 * copies each row's cell values into the equation's variables, compares the result with the last
 * column and colours each row green or red.
 */
using UnityEngine;
using System;
using Shared021_025;

namespace Module023 {
	public class EquationTableView : AbstractTableView<ValueCell> {

		[SerializeField] private GameObject constantCellGameObject;
		[SerializeField] private GameObject variableCellGameObject;

		/// <summary>
		/// Shared with the caller. EvaluateRow writes into its variable objects, so after an
		/// evaluation they hold the values of the last row checked.
		/// </summary>
		private EquationValues m_equationValues;
		
		public enum CellType {
			ZERO, ONE, VAR
		}

		public void SetEquation(EquationValues equationValues) {
			m_equationValues = equationValues;
		}

		public bool EvaluateEquation() {
			return EvaluateEquation (false);
		}

		/// <summary>
		/// Every row is checked and coloured, even after a failure, so the player sees all the
		/// wrong rows. The result is true only when every row matches; with zero rows it stays
		/// true.
		/// </summary>
		public bool EvaluateEquation(bool showMarkJustForWhile) {
			bool evaluateEquation = true;
			for (int i = 0; i < m_valueCells.Length; i++) {
				bool evaluateRow = EvaluateRow(i);
				if(!evaluateRow) {
					evaluateEquation = false;
					MarkRowWithColor(i, Color.red);
				} else {
					MarkRowWithColor(i, Color.green);
				}
			}
			// The marks are reset to default colours after one second; the returned result does
			// not wait for this.
			if(showMarkJustForWhile) {
				StartCoroutine(Timer.Start(1, false, () => {
					MarkRowWithDefaultColors();
				}));
			}

			return evaluateEquation;
		}

		/// <summary>
		/// Returns one "1"/"0" string per variable, then the result column. For example, with A=1,
		/// B=0 and result 1 this gives {"1","0","1"}. The last column index is m_columns - 1, which
		/// equals variables.Length because of GetColumnsCount.
		/// </summary>
		public string[] GetValueAssignmentFromFirstRow() {
			string[] result = new string[m_equationValues.variables.Length + 1];
			for(int i = 0; i < m_equationValues.variables.Length; i++ ) {
				result[i] = m_valueCells[0][i].value ? "1" : "0";
			}
			result[result.Length - 1] = m_valueCells[0][m_columns - 1].value ? "1" : "0";
			return result;
		}

		protected override int GetColumnsCount() {
			return m_equationValues.variables.Length + 1;
		}

		protected override int GetValueRowCount() {
			return m_equationValues.valueAssignments.Count;
		}

		protected override void CreateRows() {
			for (int i = 0; i < m_equationValues.valueAssignments.Count; i++) {
				AddRow(i, m_equationValues.valueAssignments[i]);
			}
		}

		protected override void CreateHeaders()	{
			// The header array is sized from the variable count. The equation title is placed in
			// the last column without being stored in m_headerCells.
			if(m_equationValues.variables.Length > m_columns) {
				throw new ArgumentException("Try to add more than " + m_columns + " values to header: " + m_equationValues.variables.Length);
			}
			
			m_headerCells = new HeaderCell[m_equationValues.variables.Length];
			for(int i = 0; i < m_equationValues.variables.Length; i++) {
				string title = m_equationValues.variables[i].ToString();
				m_headerCells[i] = InstantiateHeaderCell(title, GetCellBounds(i, 0));
			}
			InstantiateHeaderCell (m_equationValues.equation.ToString (), GetCellBounds (m_columns - 1, 0));
		}

		/// <summary>
		/// For example, with variables A and B, cells 1 and 0, and a result cell of 0: A∧B
		/// evaluates to false, which equals 0, so the row counts as correct.
		/// </summary>
		private bool EvaluateRow(int row) {
			for (int i = 0; i < m_equationValues.variables.Length; i++) {
				m_equationValues.variables[i].value = m_valueCells[row][i].value;
			}
			return m_equationValues.equation.Evaluate() == m_valueCells[row][m_columns - 1].value; 
		}

		private void AddRow(int rowIndex, EquationValues.ValueType[] columnValues) {
			if(rowIndex >= m_valueRows) {
				throw new ArgumentException("Table doesn't contains row with index " + rowIndex);
			}
			// Each assignment must supply exactly one ValueType per column, result column
			// included.
			if(columnValues.Length != m_columns) {
				throw new ArgumentException("Try to add more than " + m_columns + " values to row: " + columnValues.Length);
			}
			for(int i = 0; i < m_columns; i++) {
				// The row index is shifted by one because grid row 0 belongs to the headers.
				Rect cellBounds = GetCellBounds(i, rowIndex + 1);
				ValueCell cell = null;
				switch(columnValues[i]) {
				case EquationValues.ValueType.CONSTANT_ZERO:
					cell = InstantiateConstantCell(Constant.ZERO.GetValue(), cellBounds);
					break;	
				case EquationValues.ValueType.CONSTANT_ONE:
					cell = InstantiateConstantCell(Constant.ONE.GetValue(), cellBounds);
					break;
				case EquationValues.ValueType.VARIABLE:
					cell = InstantiateVariableCell(cellBounds);
					break;
				default:
					throw new ArgumentException("Not implemented CellType " + columnValues[i]);
				}
				m_valueCells[rowIndex][i] = cell;
			}
		}
		
		private ValueCell InstantiateConstantCell(bool value, Rect bounds) {
			GameObject cell = InstantiateCell(constantCellGameObject, bounds);
			ValueCell valueCell = cell.GetComponent<ValueCell>();
			valueCell.value = value;
			return (valueCell);
		}
		
		private VariableCell InstantiateVariableCell(Rect bounds) {
			GameObject cell = InstantiateCell(variableCellGameObject, bounds);
			VariableCell variableCell = cell.GetComponent<VariableCell>();
			return variableCell;
		}
	}
}
