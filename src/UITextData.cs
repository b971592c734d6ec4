/*
 * Loads the localized UIText.txt through CFileManager and keeps its entries in five dictionaries,
 * one per LIST value, each keyed by the entry number as a string. The constructor reads the file
 * for the current language, and ReadFileManual clears the dictionaries and fills them from another
 * language's file. GetText looks up one entry by section and number, and GetTipText picks a random
 * tip.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class UITextData
{

    public enum LIST
    {
        COMMON,
        MAINMENU,
        INGAME,
        POPUP,
        TIP,
    }

    /// <summary>
    /// Set when ReadFileManual replaces the text; nothing in this class resets it.
    /// </summary>
    public bool ChangedManualiy = false;

    /// <summary>
    /// Section markers used as split separators; the markers themselves are dropped from the split
    /// result.
    /// </summary>
    string[] splitMainStrings = {
                                "*Common Text",
                                "*MainMenu Text",
                                "*InGame Text",
                                "*Popup Text",
                                "*Game Tip",
                                "textEnd;"
                            };

    /// <summary>
    /// Within a section, "@" separates key from value and line breaks separate entries. Lone "\r"
    /// and "\n" also split, so any line ending works, and no value can contain "@" or a line break.
    /// </summary>
    string[] splitSubStrings = {
                                "@",
                                "\n",
                                "\r",
                                "\r\n",
                            };
    readonly string filename = "UIText.txt";

    SortedDictionary<string, string>
                            commonTextList = new SortedDictionary<string, string>(),
                            mainmenuTextList = new SortedDictionary<string, string>(),
                            ingameTextList = new SortedDictionary<string, string>(),
                            popupTextList = new SortedDictionary<string, string>(),
                            tipTextList = new SortedDictionary<string, string>();

    public UITextData()
    {
        ReadFile();
    }

    /// <summary>
    /// Besides returning the text, this tells the SelectFont component on mine which section and
    /// number it shows, so mine must carry that component whenever it is not null.
    /// </summary>
    public string GetText(GameObject mine, LIST uiExistSpace, int index)
    {
        string returnString = null;
        returnString = GetText(uiExistSpace, index);
        if (mine != null)
        {
            mine.GetComponent<SelectFont>().SetTextNumber(uiExistSpace, index);            
        }
        return returnString;
    }

    /// <summary>
    /// Returns null when the number is not in that section, because TryGetValue sets the out value
    /// to null on a miss.
    /// </summary>
    public string GetText(LIST uiExistSpace, int index)
    {

        string returnString = null;

        switch (uiExistSpace)
        {
            case LIST.COMMON:
                commonTextList.TryGetValue(index.ToString(), out returnString);
                break;

            case LIST.MAINMENU:
                mainmenuTextList.TryGetValue(index.ToString(), out returnString);
                break;

            case LIST.INGAME:
                ingameTextList.TryGetValue(index.ToString(), out returnString);
                break;

            case LIST.POPUP:
                popupTextList.TryGetValue(index.ToString(), out returnString);
                break;

            case LIST.TIP:
                tipTextList.TryGetValue(index.ToString(), out returnString);
                break;
        }

        return returnString;
    }

    public string GetTipText()
    {
        string returnString = string.Empty;
        // The integer Random.Range excludes its upper bound, so the index runs from 1 to Count.
        // This assumes tips are numbered from 1 with no gaps; a missing number gives null.
        int index = UnityEngine.Random.Range(1, tipTextList.Count + 1);
        tipTextList.TryGetValue(index.ToString(), out returnString);
        return returnString;
    }

    void ReadFile()
    {
        CFileManager fileManager = CFileManager.GetInstance;

        MemoryStream obj = fileManager.LoadFile(LocalizationScript.GetLocalizePath() + filename) as MemoryStream;

        // A byte order mark in the file overrides the system default encoding.
        StreamReader reader = new StreamReader(obj, System.Text.Encoding.Default, true);

        string readerToEnd = reader.ReadToEnd();

        string[] allTexts = null;
        // RemoveEmptyEntries drops empty pieces. The pieces at indexes 0, 2, 4, 6 and 8 are read
        // as the five sections in LIST order, and the pieces between them are skipped.
        string[] texts = readerToEnd.Split(splitMainStrings, StringSplitOptions.RemoveEmptyEntries);

        // Pieces alternate key and value: "1@Start\r\n2@Quit" splits into 1, Start, 2, Quit,
        // mapping 1 to Start and 2 to Quit, and the empty piece between \r and \n is removed. The
        // count must be even and the keys unique, or the index lookup or Add throws.
        allTexts = texts[0].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            commonTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[2].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            mainmenuTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[4].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            ingameTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[6].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            popupTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[8].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            tipTextList.Add(allTexts[i], allTexts[i + 1]);
        }
    }

    public void ReadFileManual(LanguageState state)
    {
        CFileManager fileManager = CFileManager.GetInstance;

        MemoryStream obj = fileManager.LoadFile(LocalizationScript.GetLocalizePathManual(state) + filename) as MemoryStream;

        StreamReader reader = new StreamReader(obj, System.Text.Encoding.Default, true);

        string readerToEnd = reader.ReadToEnd();

        string[] allTexts = null;
        // The dictionaries are cleared before refilling so the new file replaces the old entries,
        // since Add throws on a key that is already present.
        this.ChangedManualiy = true;
        commonTextList.Clear();
        mainmenuTextList.Clear();
        ingameTextList.Clear();
        popupTextList.Clear();
        tipTextList.Clear();

        string[] texts = readerToEnd.Split(splitMainStrings, StringSplitOptions.RemoveEmptyEntries);

        // Parsed the same way as in ReadFile.
        allTexts = texts[0].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            commonTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[2].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            mainmenuTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[4].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            ingameTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[6].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            popupTextList.Add(allTexts[i], allTexts[i + 1]);
        }

        allTexts = texts[8].Split(splitSubStrings, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < allTexts.Length; i += 2)
        {
            tipTextList.Add(allTexts[i], allTexts[i + 1]);
        }
    }

}
