/*
 * Maps a LanguageState to the folder prefix for localized resource files, giving for example
 * "Localization/Kor/" for Korean. GetLocalizePath reads the language from the GameContext
 * instance, while GetLocalizePathManual takes it as an argument so a caller can load a language
 * other than the current one. Both use the same table and fall back to "Eng/".
 */
using UnityEngine;

public class LocalizationScript {

    /// <summary>
    /// Root prefix that every returned path starts with; the language folder is appended after it,
    /// so each result ends in a slash.
    /// </summary>
    private const string folder = "Localization/";

	public static string GetLocalizePath()
    {
        string localizing = "Eng/";

        GameContext context = GameContext.GetInstance;

        // English and any LanguageState not listed here both give "Eng/".
        switch (context.currentLanguage)
        {
            case LanguageState.Korean:
                localizing = "Kor/";
                break;

            case LanguageState.English:
                localizing = "Eng/";
                break;

            case LanguageState.Japanese:
                localizing = "Jpn/";
                break;

            case LanguageState.Chinese_Sim:
                localizing = "Chs/";
                break;

            case LanguageState.Chinese_Old:
                localizing = "Cht/";
                break;

            case LanguageState.French:
                localizing = "Frn/";
                break;

            case LanguageState.German:
                localizing = "Ger/";
                break;

            default:
                localizing = "Eng/";
                break;
                
        }



        return folder + localizing ;
	}

    /// <summary>
    /// Same table as GetLocalizePath, but for the given state rather than the current language;
    /// UITextData.ReadFileManual uses it to reload text in a chosen language.
    /// </summary>
    public static string GetLocalizePathManual(LanguageState state)
    {
        string localizing = "Eng/";
        switch (state)
        {
            case LanguageState.Korean:
                localizing = "Kor/";
                break;

            case LanguageState.English:
                localizing = "Eng/";
                break;

            case LanguageState.Japanese:
                localizing = "Jpn/";
                break;

            case LanguageState.Chinese_Sim:
                localizing = "Chs/";
                break;

            case LanguageState.Chinese_Old:
                localizing = "Cht/";
                break;

            case LanguageState.French:
                localizing = "Frn/";
                break;

            case LanguageState.German:
                localizing = "Ger/";
                break;

            default:
                localizing = "Eng/";
                break;
                
        }

        return folder + localizing;
    }
}
