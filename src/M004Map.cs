/*
 * Holds a fixed set of tile grids for levels and turns a grid into cell lookups, numbered start
 * and finish positions, a player start cell and on-screen cell rectangles. A static list is filled
 * on first use by GetLevelMap or GetAllMaps, and every caller gets the same instances, so the
 * screen rectangle cached in a map is shared as well. Grids are stored row by row as m_grid[row,
 * column], while the public methods take the column i first and the row j second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class M004Map
{
	// Cell values
	public const int EM = 0;
	public const int FL = 1;
	public const int WL = 2;
	public const int PS = 3;
	/// <summary>
	/// Start codes 11 to 18 and finish codes 21 to 28 are numbered; the last digit minus one
	/// becomes the array index in GetStartCellsPositions and GetFinishCellsPositions, so code 13
	/// lands at index 2.
	/// </summary>
	public const int S1 = 11;
	public const int S2 = 12;
	public const int S3 = 13;
	public const int S4 = 14;
	public const int S5 = 15;
	public const int S6 = 16;
	public const int S7 = 17;
	public const int S8 = 18;
	public const int F1 = 21;
	public const int F2 = 22;
	public const int F3 = 23;
	public const int F4 = 24;
	public const int F5 = 25;
	public const int F6 = 26;
	public const int F7 = 27;
	public const int F8 = 28;

	// Factory of maps
	private static List<M004Map> m_maps = null;
	
	// Number of columns 
	private int m_width;
	// Number of rows
	private int m_height;
	// 2D grid of integers: 0 is empty space, 1 is walk space, 2 is wall, 3 is player start
	// start index is 11 and finish index is 21
	private int [,] m_grid;
	
	// Calculated variables for this map
	private Rect m_screen_rectangle = new Rect(0,0,0,0);
	
	/// <summary>
	/// The constructor stays empty because the factory sets width, height and grid through object
	/// initializers, which can reach the private fields from inside the class.
	/// </summary>
	public M004Map()
	{
	}
	
	public int GetCell(int i, int j)
	{
		// Any cell outside the grid reads as 0, the EM code, so a lookup past the border acts like
		// empty space instead of throwing.
		if (i < 0 || i >= m_width || j < 0 || j >= m_height)
		{
			return 0;
		}
		
		return m_grid[j,i];
	}
	
	public Vector3 GetCellScreenPositionAndSize(int i, int j)
	{
		// Returns an off-screen marker at (-1000,-1000) with size 0 when the grid is empty, i
		// falls outside the columns or j is negative.
		if (m_width*m_height == 0 || i < 0 || i >= m_width || j < 0 || j > m_height)
		{
			return new Vector3(-1000,-1000,0);
		}
		// The grid's screen rectangle is computed on the first call and reused for every later
		// call on this instance.
		if (m_screen_rectangle.size.sqrMagnitude == 0)
		{
			// Find rectangle of the grid on the screen
			Rect screen_space_rect = new Rect(0.22f * Screen.height, AiMHelpers.ConvertDpToPx(8), 
				Screen.width - 0.44f * Screen.height, Screen.height - AiMHelpers.ConvertDpToPx(65));
			// The cell size is the largest square that fits both ways. For the 11 by 7 first map
			// on a 1920 by 1080 screen, the region is 1444.8 wide (1920 - 0.44*1080), giving
			// 131.35 per column. Seven rows then need 919.4, which fits whenever ConvertDpToPx(65)
			// is at most 160.6, so the width decides.
			float cell_size = screen_space_rect.width/m_width;
			if (cell_size*m_height > screen_space_rect.height)
			{
				cell_size = screen_space_rect.height/m_height;
			}
			// Centers the scaled grid inside the region, leaving equal margins on the axis that
			// did not limit the cell size.
			m_screen_rectangle = new Rect(screen_space_rect.center.x - 0.5f*cell_size*m_width, 
				screen_space_rect.center.y - 0.5f*cell_size*m_height, cell_size*m_width, cell_size*m_height);
		}
		float screen_cell_size = m_screen_rectangle.width/m_width;
		// x and y hold the cell center and z holds the cell edge length; cell (0,0) sits half a
		// cell in from the rectangle's corner, and a higher j gives a larger y.
		return new Vector3(m_screen_rectangle.x+0.5f*screen_cell_size+i*screen_cell_size, 
			m_screen_rectangle.y+0.5f*screen_cell_size+j*screen_cell_size, screen_cell_size);
	}
	
	public Vector2 [] GetStartCellsPositions()
	{
		// Counting first gives exactly one slot per start cell. The second pass stores each cell
		// at its code minus 11, so code 12 at column 2, row 2 of the first map goes to index 1 as
		// (2,2). The codes on a map must therefore run upward from 11 without gaps.
		int num_starts = 0;
		for (int i=0; i<m_width; i++)
		{
			for (int j=0; j<m_height; j++)
			{
				if (m_grid[j,i] >= 11 && m_grid[j,i] <= 18)
				{
					num_starts++;
				}
			}
		}
		Vector2 [] start_positions = new Vector2[num_starts];
		for (int i=0; i<m_width; i++)
		{
			for (int j=0; j<m_height; j++)
			{
				if (m_grid[j,i] >= 11 && m_grid[j,i] <= 18)
				{
					start_positions[m_grid[j,i]-11] = new Vector2(i,j);
				}
			}
		}
		return start_positions;
	}
	
	public Vector2 [] GetFinishCellsPositions()
	{
		// Uses the same two-pass scheme with codes 21 to 28 mapping to indices 0 to 7; in the
		// first map, codes 21 to 24 sit in row 2 at columns 6 to 9.
		int num_finishes = 0;
		for (int i=0; i<m_width; i++)
		{
			for (int j=0; j<m_height; j++)
			{
				if (m_grid[j,i] >= 21 && m_grid[j,i] <= 28)
				{
					num_finishes++;
				}
			}
		}
		Vector2 [] finish_positions = new Vector2[num_finishes];
		for (int i=0; i<m_width; i++)
		{
			for (int j=0; j<m_height; j++)
			{
				if (m_grid[j,i] >= 21 && m_grid[j,i] <= 28)
				{
					finish_positions[m_grid[j,i]-21] = new Vector2(i,j);
				}
			}
		}
		return finish_positions;
	}
	
	public Vector2 GetPlayerStartCell()
	{
		// Scans column by column and returns the first cell holding 3; (-1,-1) means the grid has
		// no player start.
		for (int i=0; i < m_width; i++)
		{
			for (int j=0; j < m_height; j++)
			{
				if (m_grid[j,i] == 3)
				{
					return new Vector2(i,j);
				}
			}
		}
		return new Vector2(-1,-1);
	}
	
	public Vector2 GetSize()
	{
		return new Vector2(m_width, m_height);
	}

	// This method will access the map corresponding to the level_id
	public static M004Map GetLevelMap(int level_id)
	{
		// If the map factory is not initialized, fill with layout information
		if (m_maps == null)
		{
			// Filling on first access builds the layouts once for the whole program.
			FillMaps();
		}
		
		// Verify bounds
		if (level_id < 1 || level_id > m_maps.Count)
		{
			// Level ids are 1-based, so 0, negative ids and ids past the list count all yield
			// null.
			return null;
		}
		
		return m_maps[level_id-1];
	}
	
	public static M004Map[] GetAllMaps()
	{
		// If the map factory is not initialized, fill with layout information
		if (m_maps == null)
		{
			FillMaps();
		}
		// ToArray makes a new array, but its elements are the shared map instances.
		return m_maps.ToArray();
	}

	// This method will contain all maps
	private static void FillMaps()
	{
		m_maps = new List<M004Map>();
		
		// Each layout needs m_height rows of m_width entries, because the methods loop over these
		// fields rather than the array's own bounds.
		m_maps.Add(new M004Map()
		{
			m_width = 11, m_height = 7,
			m_grid = new int[,] {
			{2,2,2,2,2,0,0,0,0,0,0},
			{2,1,1,1,2,2,2,2,2,2,2},
			{2,1,12,13,2,2,21,22,23,24,2},
			{2,1,1,1,1,3,1,1,1,1,2},
			{2,1,14,11,2,2,2,1,1,1,2},
			{2,1,1,1,2,0,2,2,2,2,2},
			{2,2,2,2,2,0,0,0,0,0,0}
			}
		});	

		m_maps.Add(new M004Map()
		{
			m_width = 11, m_height = 9,
			m_grid = new int[,] {
			{0,2,2,2,2,2,2,2,2,2,0},
			{2,2,1,1,1,1,1,1,1,2,2},
			{2,1,12,1,1,13,1,1,11,1,2},
			{2,1,1,1,1,1,1,1,1,1,2},
			{2,1,1,1,1,14,1,1,1,1,2},
			{2,1,1,1,1,1,1,1,1,1,2},
			{2,1,1,1,1,3,1,1,1,1,2},
			{2,2,1,1,21,22,23,1,1,2,2},
			{0,2,2,2,2,2,2,2,2,2,0}
			}
		});
		
		m_maps.Add(new M004Map()
		{
			m_width = 10, m_height = 9,
			m_grid = new int[,] {
			{2,2,2,2,2,2,2,2,2,2},
			{2,1,1,2,3,1,2,1,1,2},
			{2,1,1,1,1,1,1,1,1,2},
			{2,1,1,2,1,1,2,1,1,2},
			{2,1,1,2,1,1,2,1,1,2},
			{2,1,1,2,1,1,2,1,1,2},
			{2,1,12,2,1,1,2,11,1,2},
			{2,1,1,2,21,22,2,1,1,2},
			{2,2,2,2,2,2,2,2,2,2}
			}
		});

		m_maps.Add(new M004Map()
		{
			m_width = 11, m_height = 7,
			m_grid = new int[,] {
			{2,2,2,2,2,0,0,0,0,0,0},
			{2,1,1,1,2,2,2,2,2,2,2},
			{2,1,12,13,2,2,21,22,23,24,2},
			{2,1,1,1,1,3,1,1,1,1,2},
			{2,1,14,11,2,2,2,1,1,1,2},
			{2,1,1,1,2,0,2,2,2,2,2},
			{2,2,2,2,2,0,0,0,0,0,0}
			}
		});	

		m_maps.Add(new M004Map()
		{
			m_width = 12, m_height = 8,
			m_grid = new int[,] {
			{2,2,2,2,2,2,2,2,2,2,2,2},
			{2,1,1,1,1,3,21,22,23,24,25,2},
			{2,1,11,1,2,2,2,2,2,2,2,2},
			{2,1,2,1,13,1,2,0,0,0,0,0},
			{2,1,14,1,2,1,2,0,0,0,0,0},
			{2,1,12,1,15,1,2,0,0,0,0,0},
			{2,1,1,1,1,1,2,0,0,0,0,0},
			{2,2,2,2,2,2,2,0,0,0,0,0}
			}
		});	

		m_maps.Add(new M004Map()
		{
			m_width = 8, m_height = 7,
			m_grid = new int[,] {
			{2,2,2,2,2,2,0,0},
			{2,1,1,1,1,2,0,0},
			{2,1,1,1,1,2,2,2},
			{2,2,11,12,13,1,3,2},
			{0,2,21,22,23,1,1,2},
			{0,2,1,1,1,2,2,2},
			{0,2,2,2,2,2,0,0}
			}
		});	

		m_maps.Add(new M004Map()
		{
			m_width = 10, m_height = 9,
			m_grid = new int[,] {
			{2,2,2,2,2,2,2,2,2,2},
			{2,1,1,1,1,1,1,1,1,2},
			{2,1,13,2,1,1,2,12,1,2},
			{2,1,1,2,1,3,2,1,1,2},
			{2,1,1,21,22,23,24,1,1,2},
			{2,1,1,2,1,1,2,1,1,2},
			{2,1,14,2,1,1,2,11,1,2},
			{2,1,1,1,1,1,1,1,1,2},
			{2,2,2,2,2,2,2,2,2,2}
			}
		});
		
		m_maps.Add(new M004Map()
		{
			m_width = 9, m_height = 8,
			m_grid = new int[,] {
			{0,0,0,0,2,2,2,2,0},
			{0,0,0,0,2,1,3,2,2},
			{2,2,2,2,2,12,11,1,2},
			{2,1,1,1,2,1,2,1,2},
			{2,1,2,1,1,1,1,1,2},
			{2,1,2,1,1,1,2,2,2},
			{2,21,22,1,1,1,2,0,0},
			{2,2,2,2,2,2,2,0,0}
			}
		});	
		
		m_maps.Add(new M004Map()
		{
			m_width = 11, m_height = 8,
			m_grid = new int[,] {
			{2,2,2,2,2,2,2,0,0,0,0},
			{2,1,1,1,1,1,2,2,2,2,2},
			{2,1,2,1,2,1,2,1,1,1,2},
			{2,1,11,3,12,13,14,15,2,1,2},
			{2,2,2,21,22,23,24,25,1,1,2},
			{0,0,2,2,1,2,2,1,1,2,2},
			{0,0,0,2,1,1,1,1,1,2,0},
			{0,0,0,2,2,2,2,2,2,2,0}
			}
		});
		
		m_maps.Add(new M004Map()
		{
			m_width = 7, m_height = 7,
			m_grid = new int[,] {
			{0,0,2,2,2,2,2},
			{2,2,2,21,22,23,2},
			{2,1,1,1,1,1,2},
			{2,1,11,1,1,2,2},
			{2,1,13,1,12,3,2},
			{2,1,1,2,2,2,2},
			{2,2,2,2,0,0,0}
			}
		});
		
		m_maps.Add(new M004Map()
		{
			m_width = 12, m_height = 11,
			m_grid = new int[,] {
			{2,2,2,2,2,0,0,0,0,0,0,0},
			{2,1,1,1,2,2,2,2,2,2,0,0},
			{2,1,1,12,1,1,1,1,3,2,2,0},
			{2,2,1,2,2,2,2,2,1,1,2,0},
			{2,1,11,2,21,22,23,24,1,13,2,0},
			{2,1,1,1,1,1,1,2,1,1,2,0},
			{2,1,1,2,2,1,1,2,2,1,2,0},
			{2,2,2,2,2,1,2,2,2,1,2,2},
			{0,0,0,2,1,14,1,1,1,1,1,2},
			{0,0,0,2,1,1,1,2,1,1,1,2},
			{0,0,0,2,2,2,2,2,2,2,2,2}
			}
		});
		
		// This layout uses all eight start codes 11 to 18 but only finish codes 21 to 25, so its
		// start array holds 8 entries and its finish array 5.
		m_maps.Add(new M004Map()
		{
			m_width = 13, m_height = 11,
			m_grid = new int[,] {
			{0,0,0,2,2,2,2,2,2,2,2,2,2},
			{0,0,0,2,1,1,1,1,1,1,1,1,2},
			{0,0,0,2,2,2,2,2,2,2,1,1,2},
			{2,2,2,2,1,1,1,1,1,2,1,1,2},
			{2,1,1,1,14,1,1,1,18,1,1,1,2},
			{2,1,1,15,1,11,1,13,1,16,3,1,2},
			{2,1,1,1,12,1,1,1,17,1,1,1,2},
			{2,1,1,2,1,1,1,1,1,2,2,2,2},
			{2,1,1,2,2,2,2,2,2,2,0,0,0},
			{2,1,1,1,25,24,23,22,21,2,0,0,0},
			{2,2,2,2,2,2,2,2,2,2,0,0,0}
			}
		});
		
		// The last layout has start codes 11 to 15 and finish codes 21 to 24, giving start and
		// finish arrays of different lengths, 5 and 4.
		m_maps.Add(new M004Map()
		{
			m_width = 10, m_height = 11,
			m_grid = new int[,] {
			{2,2,2,2,2,2,2,2,2,2},
			{2,21,22,23,24,1,1,1,1,2},
			{2,2,2,2,2,2,1,15,1,2},
			{2,1,1,1,1,1,1,1,1,2},
			{2,1,2,12,2,2,2,11,2,2},
			{2,1,2,1,1,1,1,1,3,2},
			{2,1,1,1,2,2,2,2,1,2},
			{2,2,2,1,1,1,1,1,1,2},
			{0,0,2,13,2,2,1,14,2,2},
			{0,0,2,1,1,1,1,1,2,0},
			{0,0,2,2,2,2,2,2,2,0}
			}
		});
	}
}
