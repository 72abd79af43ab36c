/*
 * Lays out a grid of prefab-made cells inside the rectangle given by SetBounds, split evenly into
 * columns and into one header row plus the value rows. A subclass supplies the counts and builds
 * the cells. Show sizes the arrays, then calls CreateHeaders and CreateRows, which can place cells
 * with GetCellBounds and InstantiateCell and record them with AddHeaderCell and AddValueCells.
 * SetBounds must be called before those layout calls, since every cell rect comes from m_bounds.
 */
using UnityEngine;

namespace Shared021_025
{
	/// <summary>
	/// A table in its screen bounds: a header row, then value rows of cells made from prefabs.
	/// </summary>
	public abstract class AbstractTableView<T> : MonoBehaviour where T : TableCell
	{
		/// <summary>The highest a row may be; 0 for no limit.</summary>
		public float maxCellHeight;

		[SerializeField]
		protected GameObject headerCellGameObject;

		protected int m_columns;
		protected int m_valueRows;
		protected T[][] m_valueCells;
		protected HeaderCell[] m_headerCells;

		private Rect m_bounds;

		protected abstract int GetColumnsCount();
		protected abstract int GetValueRowCount();
		protected abstract void CreateHeaders();
		protected abstract void CreateRows();

		public void SetBounds(Rect bounds)
		{
			m_bounds = bounds;
		}

		public void Show()
		{
			m_columns = GetColumnsCount();
			m_valueRows = GetValueRowCount();
			// The arrays are sized before CreateHeaders and CreateRows so the Add methods can
			// index straight into them.
			m_valueCells = new T[m_valueRows][];
			for (int row = 0; row < m_valueRows; row++)
			{
				m_valueCells[row] = new T[m_columns];
			}
			m_headerCells = new HeaderCell[m_columns];
			CreateHeaders();
			CreateRows();
		}

		/// <summary>
		/// The cell's rect from the top left of the table; row 0 is the header.
		/// </summary>
		protected Rect GetCellBounds(int column, int row)
		{
			float width = m_bounds.width / m_columns;
			// The +1 is for the header row. Example: a 400×300 table with 3 columns and 4 value
			// rows gives cells of 133.3×60. With maxCellHeight 50 each row is 50 high, and the
			// rows stop 50 short of the bottom.
			float height = m_bounds.height / (m_valueRows + 1);
			if (maxCellHeight > 0)
			{
				height = Mathf.Min(height, maxCellHeight);
			}
			return new Rect(m_bounds.x + column * width, m_bounds.y + row * height, width, height);
		}

		protected HeaderCell InstantiateHeaderCell(string title, Rect bounds)
		{
			HeaderCell cell = InstantiateCell(headerCellGameObject, bounds).GetComponent<HeaderCell>();
			cell.SetTitle(title);
			return cell;
		}

		protected void AddHeaderCell(int column, HeaderCell cell)
		{
			m_headerCells[column] = cell;
		}

		protected void AddValueCells(int column, int valueRow, T cell)
		{
			m_valueCells[valueRow][column] = cell;
		}

		protected GameObject InstantiateCell(GameObject prefab, Rect bounds)
		{
			GameObject cell = Instantiate(prefab);
			cell.transform.SetParent(transform, false);
			// The prefab must carry a TableCell, or GetComponent returns null and SetBounds fails.
			cell.GetComponent<TableCell>().SetBounds(bounds);
			return cell;
		}

		protected void MarkRowWithColor(int row, Color color)
		{
			// row indexes value rows only, so the header is never recoloured; every cell in the
			// row must have been added first, because empty slots are null.
			foreach (T cell in m_valueCells[row])
			{
				cell.SetColor(color);
			}
		}

		protected void MarkRowWithDefaultColors()
		{
			for (int row = 0; row < m_valueRows; row++)
			{
				MarkRowWithColor(row, TableCell.defaultColor);
			}
		}
	}
}
