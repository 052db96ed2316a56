using System;
using System.Globalization;
using System.IO;

namespace calcEcoHeater
{
	/// <summary>
	/// Reads a ';' separated data file into text cells. Rows from a chosen row on can be copied into
	/// a float array whose row 0 is that row; the lookups in Compressor and Condenser index it.
	/// Numbers are parsed culture-invariantly and cells that are not numbers read as 0.
	/// </summary>
	internal class Csv
	{
		private string[][] cells = new string[0][];
		private float[][] values = new float[0][];
		private int valueRowOffset;

		/// <summary>
		/// Replaces any previous content. A file that cannot be read sets error; error is never
		/// cleared here.
		/// </summary>
		public void ReadCsvFile(string path, ref bool error)
		{
			cells = new string[0][];
			values = new float[0][];
			try
			{
				string[] lines = File.ReadAllLines(path);
				cells = new string[lines.Length][];
				for (int i = 0; i < lines.Length; i++)
				{
					cells[i] = lines[i].Split(';');
				}
			}
			catch (Exception)
			{
				error = true;
			}
		}

		/// <summary>
		/// First row whose cell in the column is exactly the text, or -1.
		/// </summary>
		public int getOffsetIncludingStringAtColumn(string text, int column)
		{
			for (int row = 0; row < cells.Length; row++)
			{
				if (cellText(row, column) == text)
				{
					return row;
				}
			}
			return -1;
		}

		public void putRowInFloatArray(int row)
		{
			putRowsInFloatArray(row, 1);
		}

		public void putCellsInFloatArray(int rowStart)
		{
			putRowsInFloatArray(rowStart, cells.Length - rowStart);
		}

		public float readValueFromArray(int row, int col)
		{
			if (row < 0 || row >= values.Length || col < 0 || col >= values[row].Length)
			{
				return 0f;
			}
			return values[row][col];
		}

		public string readStringFromArray(int row, int col, int rowOffset)
		{
			return cellText(rowOffset + row, col);
		}

		/// <summary>
		/// The value in the cell after the key, the key being looked for in the given column.
		/// </summary>
		public float getValueAfterString(string key, int column, ref bool error)
		{
			int row = getOffsetIncludingStringAtColumn(key, column);
			if (row < 0)
			{
				error = true;
				return 0f;
			}
			return toFloat(cellText(row, column + 1));
		}

		/// <summary>
		/// The column of the first cell, in any row, that is exactly the title.
		/// </summary>
		public int getColumnIncludingStringAtColumn(string title, ref bool error)
		{
			for (int row = 0; row < cells.Length; row++)
			{
				int col = Array.IndexOf(cells[row], title);
				if (col >= 0)
				{
					return col;
				}
			}
			error = true;
			return 0;
		}

		/// <summary>
		/// Fills the empty cells of a table, from the row and the column on and down to the end of
		/// the table (the first row without a number in column 0), by a straight line through the
		/// two cells above. A complete table is left as it is.
		/// </summary>
		public void extrapolateRowsInArray(int row, int col, int x, int freq)
		{
			for (int r = row; r < values.Length && isNumber(valueRowOffset + r, 0); r++)
			{
				for (int c = col; c < values[r].Length; c++)
				{
					if (cellText(valueRowOffset + r, c).Trim() == "")
					{
						values[r][c] = 2f * readValueFromArray(r - 1, c) - readValueFromArray(r - 2, c);
					}
				}
			}
		}

		private void putRowsInFloatArray(int rowStart, int count)
		{
			int width = 0;
			foreach (string[] line in cells)
			{
				width = Math.Max(width, line.Length);
			}
			valueRowOffset = rowStart;
			values = new float[Math.Max(count, 0)][];
			for (int r = 0; r < values.Length; r++)
			{
				values[r] = new float[width];
				for (int c = 0; c < width; c++)
				{
					values[r][c] = toFloat(cellText(rowStart + r, c));
				}
			}
		}

		private string cellText(int row, int col)
		{
			if (row < 0 || row >= cells.Length || col < 0 || col >= cells[row].Length)
			{
				return "";
			}
			return cells[row][col];
		}

		private bool isNumber(int row, int col)
		{
			float value;
			return float.TryParse(cellText(row, col), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private static float toFloat(string text)
		{
			float value;
			if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				value = 0f;
			}
			return value;
		}
	}
}
