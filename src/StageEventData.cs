/*
 * Loads four event scripts and a localized dialog script as trimmed strings when constructed. The
 * event files come from fixed paths under "event/" (events1.txt to events4.txt) and are stored in
 * that order in contents. dialog.txt is taken from the current language path. ReadFileManual
 * reloads only the dialog for a chosen language and leaves the events as they are.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class StageEventData
{
    private string scripts;
    private readonly string m_Forder = "event/";
    private readonly string m_EventFilename = "events";
    private readonly string m_DialogFilename = "dialog.txt";
    private readonly string m_Ext = ".txt";

	/// <summary>
	/// Indexes 0 to 3 hold events1.txt to events4.txt, so GetEventData(0) returns the first file's
	/// text.
	/// </summary>
	private string[] contents = new string[4];

	public StageEventData()
    {
        ReadFile();
    }

	public string GetEventData(int type)
    {
		return contents[type];
    }

	public string GetsSripts()
	{
		return scripts;
	}

    private bool ReadFile()
    {
		string dialog = LocalizationScript.GetLocalizePath() + m_DialogFilename;
		string eventOne = m_Forder + m_EventFilename + "1" + m_Ext;
		string eventTwo = m_Forder + m_EventFilename + "2" + m_Ext;
		string eventThree = m_Forder + m_EventFilename + "3" + m_Ext;
		string eventFour = m_Forder + m_EventFilename + "4" + m_Ext;

		CFileManager file = CFileManager.GetInstance;
		var stream1 = file.LoadFile(eventOne);
		var stream2 = file.LoadFile(eventTwo);
		var stream3 = file.LoadFile(eventThree);
		var stream4 = file.LoadFile(eventFour);
		var stream5 = file.LoadFile(dialog);
		// Each reader detects a byte-order mark and otherwise decodes with the platform's default
		// encoding.
		StreamReader sr = new StreamReader(stream1, Encoding.Default, true);
		StreamReader sr2 = new StreamReader(stream2, Encoding.Default, true);
		StreamReader sr3 = new StreamReader(stream3, Encoding.Default, true);
		StreamReader sr4 = new StreamReader(stream4, Encoding.Default, true);
		StreamReader sr5 = new StreamReader(stream5, Encoding.Default, true);
		contents[0] = sr.ReadToEnd().Trim();
		contents[1] = sr2.ReadToEnd().Trim();
		contents[2] = sr3.ReadToEnd().Trim();
		contents[3] = sr4.ReadToEnd().Trim();
		scripts = sr5.ReadToEnd().Trim();
		sr.Close();
		sr2.Close();
		sr3.Close();
		sr4.Close();
		sr5.Close();
        return true;
    }


	public bool ReadFileManual(LanguageState state)
	{
		string dialog = LocalizationScript.GetLocalizePathManual(state) + m_DialogFilename;
		

		scripts = string.Empty;
		
		CFileManager file = CFileManager.GetInstance;
		var stream5 = file.LoadFile(dialog);

		StreamReader sr5 = new StreamReader(stream5, Encoding.Default, true);
		scripts = sr5.ReadToEnd().Trim();
		sr5.Close();
		return true;
	}
}
