/*
 * Loads stage names from a localized CSV into a table keyed by themeLevel*100+stageLevel, so theme
 * 3, stage 12 gives key 312.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageName
{
	string fileName = "Stagenames.pdt";
	SortedDictionary<int, string> nameTable = new SortedDictionary<int, string>();
	
	public StageName() 
	{		
		ReadFile();
	}	
	
	public string GetName(int themeLevel, int stageLevel)
	{		
		int fileIndex = themeLevel * 100 + stageLevel;
		return GetName(fileIndex);
	}
	
	public string GetName(int fileIndex)
	{
		string srt = string.Empty;
		// On a missing key TryGetValue sets srt to null, so unknown indices return null rather
		// than an empty string.
		nameTable.TryGetValue(fileIndex, out srt);
		return srt;
	}

	void ReadFile()
	{
		CSVLoader csv = new CSVLoader(LocalizationScript.GetLocalizePath() + fileName);

		int index = 0;
		string str = string.Empty;
		for(int loop = 0; loop < csv.LineMaxNum; ++loop)
		{
			index = csv.GetInt();
			str = csv.GetString();
			str = str.Trim();

			// Add throws on a repeated index, so each index may appear only once per file.
			nameTable.Add(index, str);
			csv.NextLine();
		}
		
		csv = null;
	}
	
	public void ReadFileManual(LanguageState state)
	{		
		CSVLoader csv = new CSVLoader(LocalizationScript.GetLocalizePathManual(state) + fileName);
		
		// Cleared first so the table holds only the chosen language's names.
		nameTable.Clear();
		
		int index = 0;
		string str = string.Empty;
		for(int loop = 0; loop < csv.LineMaxNum; ++loop)
		{
			index = csv.GetInt();
			str = csv.GetString();
			str = str.Trim();

			nameTable.Add(index, str);
			csv.NextLine();
		}
		
		csv = null;
	}
}
