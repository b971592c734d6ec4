/*
 * Loads a localized text file of stage-end messages, splits it into sections and returns one line
 * at random from the puzzle section asked for. The file text is cached in a static field that
 * every instance shares, so the constructor reads the file only while that cache is empty.
 * ContentOptimizeManual replaces the cache with the file for a chosen language and parses it
 * again. Sections are separated by '*'. A section whose text starts with "Puzzle=1", "Puzzle=2" or
 * "Puzzle=3" becomes an array of its lines, with the header line as element 0.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class StageEndData
{
	private string[] interString;
	private string[] puzzle3;
	private string[] puzzle2;
	private string[] puzzle1;

	private readonly string m_Filename = "inter.txt";
	/// <summary>
	/// Static, so once any instance has read the file, later instances parse the cached text
	/// without loading it again.
	/// </summary>
	private static String contents = null;

	public StageEndData()
	{
		ContentOptimizer();
	}

	private bool FileRead()
	{
		if (contents != null)
		{
			return true;
		}
		CFileManager file = CFileManager.GetInstance;
		var stream = file.LoadFile(LocalizationScript.GetLocalizePath() + m_Filename);
		if (stream == null)
		{
			return false;
		}
		StreamReader sr = new StreamReader(stream, Encoding.Default, true);
		contents = sr.ReadToEnd();
		sr.Close();
		return true;
	}


	private bool FileReadManual(LanguageState state)
	{
		if(contents != null)
		{
			// Clearing to null lets FileRead reload later when this manual load
			// fails.
			contents = null;
		}

		CFileManager file = CFileManager.GetInstance;
		var stream = file.LoadFile(LocalizationScript.GetLocalizePathManual(state) + m_Filename);
		if(stream == null)
		{
			return false;
		}

		StreamReader sr = new StreamReader(stream, Encoding.Default, true);
		contents = sr.ReadToEnd();
		sr.Close();
		return true;
	}

	public string GetPuzzleString(int puzzleNum)
	{
		string retStr = string.Empty;

		switch (puzzleNum)
		{
			// 1단계
			case 1:
				retStr = puzzle1[Math.Abs(UnityEngine.Random.seed % (puzzle1.Length - 3)) + 1];
				break;
			case 2:
				retStr = puzzle2[Math.Abs(UnityEngine.Random.seed % (puzzle2.Length - 2)) + 1];
				break;
			case 3:
				retStr = puzzle3[Math.Abs(UnityEngine.Random.seed % (puzzle3.Length - 2)) + 1];
				break;
			default:
				break;
		}
		return retStr;
	}



	public void ContentOptimizeManual(LanguageState state)
	{
		if(FileReadManual(state) == true)
		{
			// Blanks the old arrays; the split below then replaces them with new ones.
			for(int i = 0; i < interString.Length; i++)
			{
				interString[i] = string.Empty;
			}

			for(int i = 0; i < puzzle3.Length; i++)
			{
				puzzle3[i] = string.Empty;
			}

			for(int i = 0; i < puzzle2.Length; i++)
			{
				puzzle2[i] = string.Empty;
			}

			for(int i = 0; i < puzzle1.Length; i++)
			{
				puzzle1[i] = string.Empty;
			}

			interString = contents.Split('*');
			foreach (string cat in interString)
			{
				if (cat.StartsWith("Puzzle=3"))
				{
					puzzle3 = cat.Split('\n');
				}
				else if (cat.StartsWith("Puzzle=2"))
				{
					puzzle2 = cat.Split('\n');
				}
				else if (cat.StartsWith("Puzzle=1"))
				{
					puzzle1 = cat.Split('\n');
				}
			}			
		}
		else
		{
			Debug.Log("Cant Read " + m_Filename + "File");
			return;
		}
	}

	private void ContentOptimizer()
	{
		if(FileRead() == true)
		{
			// A section that matches none of the three headers is ignored, and a missing puzzle
			// section leaves its array unset.
			interString = contents.Split('*');
			foreach(string cat in interString)
			{
				if(cat.StartsWith("Puzzle=3"))
				{
					puzzle3 = cat.Split('\n');
				}
				else if (cat.StartsWith("Puzzle=2"))
				{
					puzzle2 = cat.Split('\n');
				}
				else if (cat.StartsWith("Puzzle=1"))
				{
					puzzle1 = cat.Split('\n');
				}
			}
		}
		else
		{
			Debug.Log("Cant Read " + m_Filename + "File");
			return;
		}
	}
}
