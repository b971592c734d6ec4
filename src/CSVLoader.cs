using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a comma-separated table (.pdt) from the data folder, one row a line. The reader walks
/// the current row value by value (GetInt/GetString) and the rows line by line (NextLine).
/// Blank lines are skipped; a missing file reads as a table with no rows.
/// </summary>
public class CSVLoader
{
	private List<string[]> lines = new List<string[]>();
	private int line;	// current row, from 0
	private int value;	// next value to read in the row

	public CSVLoader(string path)
	{
		Stream stream = CFileManager.GetInstance.LoadFile(path);
		if (stream == null)
		{
			return;
		}

		StreamReader reader = new StreamReader(stream, Encoding.UTF8, true);
		string text;
		while ((text = reader.ReadLine()) != null)
		{
			if (text.Trim().Length == 0)
				continue;
			lines.Add(text.Split(','));
		}
		reader.Close();
	}

	public int LineMaxNum
	{
		get { return lines.Count; }
	}

	/// <summary>
	/// The number of values in the current row.
	/// </summary>
	public int ValueMaxNum
	{
		get { return line < lines.Count ? lines[line].Length : 0; }
	}

	/// <summary>
	/// Lines are counted from 1, so SetLine(2) skips a header row.
	/// </summary>
	public void SetLine(int lineNumber)
	{
		line = lineNumber - 1;
		value = 0;
	}

	/// <summary>
	/// Moves to the next row; false when there is none.
	/// </summary>
	public bool NextLine()
	{
		line++;
		value = 0;
		return line < lines.Count;
	}

	/// <summary>
	/// The next value of the row, or null past its end.
	/// </summary>
	public string GetString()
	{
		if (line >= lines.Count || value >= lines[line].Length)
		{
			return null;
		}
		return lines[line][value++];
	}

	/// <summary>
	/// The next value as a number; 0 past the end of the row or for a value that is not one.
	/// </summary>
	public int GetInt()
	{
		string str = GetString();
		int result = 0;
		if (str != null)
		{
			int.TryParse(str.Trim(), out result);
		}
		return result;
	}
}
